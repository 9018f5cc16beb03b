// Stand-in for UnityScript's global functions (UnityScript.Lang.UnityBuiltins): parseInt and
// parseFloat, which read the number at the start of a string, in the invariant culture.
using System.Globalization;
using System.Text.RegularExpressions;

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        private static readonly Regex LeadingInt = new Regex(@"^\s*[+-]?\d+", RegexOptions.CultureInvariant);
        private static readonly Regex LeadingFloat =
            new Regex(@"^\s*[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?", RegexOptions.CultureInvariant);

        // The leading integer of the string ("12.7px" is 12); 0 when it starts with no digits.
        public static int parseInt(string value)
        {
            Match m = LeadingInt.Match(value ?? string.Empty);
            if (!m.Success) return 0;
            long n;
            if (!long.TryParse(m.Value.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out n))
                return m.Value.Trim().StartsWith("-") ? int.MinValue : int.MaxValue;
            return n > int.MaxValue ? int.MaxValue : n < int.MinValue ? int.MinValue : (int)n;
        }

        public static int parseInt(float value) { return (int)value; }

        public static int parseInt(int value) { return value; }

        // The leading decimal number of the string ("1.5e2m" is 150); NaN when there is none.
        public static float parseFloat(string value)
        {
            Match m = LeadingFloat.Match(value ?? string.Empty);
            if (!m.Success) return float.NaN;
            return float.Parse(m.Value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static float parseFloat(float value) { return value; }

        public static float parseFloat(int value) { return value; }
    }
}
