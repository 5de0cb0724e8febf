// Stand-in for the XSI runtime: the container of SAS values; the game uses only its Model matrix.
using Microsoft.Xna.Framework;

namespace XSIXNARuntime
{
    public class XSISASContainer
    {
        public Matrix Model { get; set; }
    }
}
