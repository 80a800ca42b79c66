using System.Runtime.Serialization;

namespace Tobii.ISConfig.Common.Utilities.Serialization
{
    /// <summary>
    /// Helps us serialize a System.Windows.Media.Color
    /// by having a surrogate for it that can easily be serialized.
    /// </summary>
    [DataContract(Namespace = "")]    
    public struct ColorSurrogated
    {
        [DataMember(Order = 0)]
        public byte A;
        [DataMember(Order = 1)]
        public byte R;
        [DataMember(Order = 2)]
        public byte G;
        [DataMember(Order = 3)]
        public byte B;

        /// <summary>
        /// Create an instance of the color from given framework element
        /// </summary>
        public ColorSurrogated(System.Windows.Media.Color color)
        {
            A = color.A;
            R = color.R;
            G = color.G;
            B = color.B;
        }

        /// <summary>
        /// Get the underlying System.Windows.Media.Color.
        /// </summary>
        public System.Windows.Media.Color Color
        {
            get { return System.Windows.Media.Color.FromArgb(A, R, G, B); }
        }
    } 
}
