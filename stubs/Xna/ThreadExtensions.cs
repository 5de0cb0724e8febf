// Stand-in for the Xbox 360 .NET API Thread.SetProcessorAffinity: a no-op here (the OS picks the cores).
namespace System.Threading
{
    public static class ThreadExtensions
    {
        public static void SetProcessorAffinity(this Thread thread, int[] hardwareThreads)
        {
        }
    }
}
