// Stand-in for UnityScript's Extensions (UnityScript.Lang): the `length` property that
// UnityScript adds to builtin arrays and strings.
namespace UnityScript.Lang
{
    public static class Extensions
    {
        public static int get_length(System.Array a) { return a.Length; }

        public static int get_length(string s) { return s.Length; }
    }
}
