using System;
using System.Drawing;
using System.Globalization;
using TALLENEX.Interfaces;

namespace TALLENEX.StruCam.Utility
{
    /// <summary>
    /// Conversions between faces and their DSTV profile letters.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Returns the DSTV letter of a face (o, u, v or h); a face without one gives null.
        /// </summary>
        public static string ConvertFaceToProfileChar(Face face)
        {
            return EnumNamer.GetEnumName_Caching(face);
        }

        /// <summary>
        /// Returns the face whose DSTV letter is the given code, or Face.Undefined.
        /// </summary>
        public static Face GetFaceFromProfileCode(string code)
        {
            foreach (Face face in Enum.GetValues(typeof(Face)))
            {
                if (ConvertFaceToProfileChar(face) == code)
                {
                    return face;
                }
            }
            return Face.Undefined;
        }
    }

    /// <summary>
    /// Number formatting for the CAM file; always in the invariant culture.
    /// </summary>
    public static class Format
    {
        /// <summary>
        /// Writes a whole number padded on the left to the width (0 for no padding).
        /// </summary>
        public static string IntToString(int value, int width, char padding)
        {
            return value.ToString(CultureInfo.InvariantCulture).PadLeft(width, padding);
        }

        /// <summary>
        /// Writes a number with the given decimal places, padded on the left to the width (0 for no
        /// padding).
        /// </summary>
        public static string DblToString(double value, int width, char padding, int decimalPlaces)
        {
            return value.ToString("F" + decimalPlaces, CultureInfo.InvariantCulture).PadLeft(width, padding);
        }

        /// <summary>
        /// Rounds to the given decimal places, halves away from zero.
        /// </summary>
        public static double RoundToDP(double value, int decimalPlaces)
        {
            return Math.Round(value, decimalPlaces, MidpointRounding.AwayFromZero);
        }
    }

    /// <summary>
    /// Comparisons with a tolerance.
    /// </summary>
    public static class Checks
    {
        /// <summary>
        /// True when the two values differ by no more than the tolerance.
        /// </summary>
        public static bool TolEQ(double first, double second, double tolerance)
        {
            return Math.Abs(first - second) <= tolerance;
        }
    }

    /// <summary>
    /// How the post-processor reports; whoever runs it listens to MessageEvent.
    /// </summary>
    public static class Output
    {
        /// <summary>
        /// Raised for every message, in red for an error.
        /// </summary>
        public static event OutputTextEventHandler MessageEvent;

        public static void OutputMessage(string message, bool isError)
        {
            MessageEvent?.Invoke(null, new OutputTextEventArgs(message, isError ? Color.Red : Color.Black));
        }
    }
}
