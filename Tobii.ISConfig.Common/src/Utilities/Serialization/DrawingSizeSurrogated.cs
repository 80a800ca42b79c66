/*
 * Data-contract form of System.Drawing.Size that stores integer Width and then Height in an empty
 * namespace, and rebuilds the Size on demand.
 */
using System.Drawing;
using System.Runtime.Serialization;

namespace Tobii.ISConfig.Common.Utilities.Serialization
{
    [DataContract(Namespace = "")]
    public struct DrawingSizeSurrogated
    {
        [DataMember(Order = 0)]
        public int Width;

        [DataMember(Order = 1)]
        public int Height;

        public DrawingSizeSurrogated(Size size)
        {
            Width = size.Width;
            Height = size.Height;
        }

        public Size Size => new Size(Width, Height);
    }
}
