/*
 * Entry point that creates the stg game, runs its loop, and disposes it once Run returns.
 */
namespace _3DSTG
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        static void Main()
        {
            using (stg stage = new stg())
            {
                stage.Run();
            }
        }
    }
}
