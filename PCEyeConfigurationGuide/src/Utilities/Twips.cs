/*
 * Represents a length in twips, stored as a signed long, and converts it to and from millimetres,
 * inches, screen pixels and a negated registry string. Pixel conversions go through inches, using
 * the display's pixels per inch for the chosen plane, which is read from Gdi32 on every call.
 * Conversions into twips truncate toward zero. The Add and Subtract methods change the value in
 * place and also return a copy, while the operators only combine raw counts.
 */
using System;
using Tobii.ISConfig.Common.Win32;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.PCEye.ConfigurationGuide.Utilities
{
    public struct Twips : IComparable, IComparable<Twips>, IEquatable<Twips>
    {
        public enum Planes
        {
            Horizontal = 0,
            Vertical = 1
        }

        private long _twipsValue;

        /// <summary>
        /// This is twips per millimetre, close to 1440 divided by 25.4; for example, 10 mm gives
        /// 567 twips.
        /// </summary>
        private const double MillimeterTwipsConstant = 56.7;
        private const double InchTwipsConstant = 1440;
        private const long IconTwipsConstant = 485;

        public long Value
        {
            get { return _twipsValue; }
            set { _twipsValue = value; }
        }

        /// <summary>
        /// Zero and negative counts are treated as invalid, including the zero left by a string
        /// that fails to parse.
        /// </summary>
        public bool HasValidValue { get { return _twipsValue > 0; }}

        public Twips(long twips)
        {
            _twipsValue = twips;
        }

        public Twips(string registryTwipsString)
        {
            long registryValue;
            // The registry holds the value negated: "-1440" parses to -1440 and is stored as 1440,
            // one inch. A failed parse leaves registryValue at 0, and a positive string is still
            // negated. Both cases only log a warning, so the result is zero or negative and
            // HasValidValue reports false.
            if (!long.TryParse(registryTwipsString, out registryValue))
            {
                Log.Warn("The 'registryTwipsString' argument is not a valid string (" + registryTwipsString + ").");
            }

            if (registryValue > 0)
            {
                Log.Warn("The 'registryTwipsString' argument is not negative (" + registryTwipsString + ").");
            }

            _twipsValue = -registryValue;
        }

        public Twips(int pixels, Planes plane)
        {
            int pixelPerInch = (plane == Planes.Horizontal) ? Gdi32.HorizontalPixelPerInch() : Gdi32.VerticalPixelPerInch();
            // At 96 pixels per inch, 48 horizontal pixels are 0.5 inch, stored as 720 twips.
            var inches = (double)pixels / pixelPerInch;
            _twipsValue = (long)(inches * InchTwipsConstant);
        }

        public Twips AddMillimeters(double value)
        {
            // This changes the instance before returning a copy, so calling it on a local variable
            // updates that variable; 1.5 mm adds 85 twips, because 85.05 is truncated.
            _twipsValue += (long)(value * MillimeterTwipsConstant);
            return new Twips(_twipsValue);
        }

        public Twips AddInches(double value)
        {
            _twipsValue += (long)(value * InchTwipsConstant);
            return new Twips(_twipsValue);
        }

        public Twips AddPixels(int value, Planes plane)
        {
            int pixelPerInch = (plane == Planes.Horizontal) ? Gdi32.HorizontalPixelPerInch() : Gdi32.VerticalPixelPerInch();
            // Pixels are turned into inches with the plane's DPI and passed to AddInches, so this
            // also changes the instance.
            return AddInches((double)value / pixelPerInch);
        }

        public Twips AddIconSize()
        {
            _twipsValue += IconTwipsConstant;
            return new Twips(_twipsValue);
        }

        public Twips SubtractIconSize()
        {
            _twipsValue -= IconTwipsConstant;
            return new Twips(_twipsValue);
        }

        public double ToMillimeters()
        {
            return _twipsValue / MillimeterTwipsConstant;
        }

        public double ToInches()
        {
            return _twipsValue / InchTwipsConstant;
        }

        public string ToRegistryTwipsString()
        {
            // The value is negated back to the registry's sign, so a round trip through the string
            // constructor restores the same count.
            return (-_twipsValue).ToString();
        }

        public override string ToString()
        {
            return String.Format("{0} twips", _twipsValue);
        }

        public int ToPixels(Planes plane)
        {
            int pixelPerInch = (plane == Planes.Horizontal) ? Gdi32.HorizontalPixelPerInch() : Gdi32.VerticalPixelPerInch();
            // The result is truncated: 721 twips at 96 pixels per inch is about 48.07 pixels,
            // returned as 48.
            return (int)(ToInches() * pixelPerInch);
        }

        #region IComparable, IComparable<Twips>, IEquatable<Twips> interface

        public int CompareTo(object obj)
        {
            // Null, or any object that is not a boxed Twips, raises ArgumentException.
            if (!(obj is Twips))
            {
                throw new ArgumentException("The 'obj' argument is not a Twips struct.");
            }

            return CompareTo((Twips)obj);
        }

        public int CompareTo(Twips other)
        {
            return _twipsValue.CompareTo(other._twipsValue);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return base.Equals(obj);
            }

            if (!(obj is Twips))
            {
                return false;
            }

            return Equals((Twips)obj);
        }

        public bool Equals(Twips other)
        {
            return (_twipsValue == other._twipsValue);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Operators on type Twips

        public static Twips operator +(Twips t1, Twips t2)
        {
            return new Twips(t1._twipsValue + t2._twipsValue);
        }

        public static Twips operator -(Twips t1, Twips t2)
        {
            return new Twips(t1._twipsValue - t2._twipsValue);
        }

        public static Twips operator *(Twips t1, Twips t2)
        {
            return new Twips(t1._twipsValue * t2._twipsValue);
        }

        public static Twips operator /(Twips t1, Twips t2)
        {
            // This is integer division on the raw counts, truncating toward zero; a zero divisor
            // throws DivideByZeroException.
            return new Twips(t1._twipsValue / t2._twipsValue);
        }

        #endregion

        #region Comparing operators on type Twips

        public static bool operator ==(Twips t1, Twips t2)
        {
            return t1._twipsValue == t2._twipsValue;
        }

        public static bool operator !=(Twips t1, Twips t2)
        {
            return !(t1._twipsValue == t2._twipsValue);
        }

        public static bool operator <(Twips t1, Twips t2)
        {
            return t1._twipsValue < t2._twipsValue;
        }

        public static bool operator >(Twips t1, Twips t2)
        {
            return t1._twipsValue > t2._twipsValue;
        }

        public static bool operator <=(Twips t1, Twips t2)
        {
            return t1._twipsValue <= t2._twipsValue;
        }

        public static bool operator >=(Twips t1, Twips t2)
        {
            return t1._twipsValue >= t2._twipsValue;
        }

        #endregion
    }
}
