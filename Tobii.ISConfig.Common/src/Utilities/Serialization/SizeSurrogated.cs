/*
 * Data-contract form of WPF's System.Windows.Size that stores double Width and then Height in an
 * empty namespace, and rebuilds the Size on demand.
 */
using System.Runtime.Serialization;
using System.Windows;

namespace Tobii.ISConfig.Common.Utilities.Serialization
{
    [DataContract(Namespace = "")]
    public struct SizeSurrogated
    {
        [DataMember(Order = 0)]
        public double Width;

        [DataMember(Order = 1)]
        public double Height;

        public SizeSurrogated(Size size)
        {
            Width = size.Width;
            Height = size.Height;
        }

        public Size Size => new Size(Width, Height);
    }
}
