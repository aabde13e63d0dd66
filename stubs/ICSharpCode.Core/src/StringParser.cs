// Stand-in for the add-in core library (ICSharpCode.Core): written from the project's calls only.
using System.Text.RegularExpressions;

namespace ICSharpCode.Core
{
    /// <summary>
    /// Expands the <c>${res:key}</c> tags of add-in texts (labels, tooltips) through ResourceService.
    /// </summary>
    public static class StringParser
    {
        static readonly Regex resourceTag = new Regex(@"\$\{res:([^}]+)\}");

        public static string Parse(string input)
        {
            if (input == null)
            {
                return null;
            }
            return resourceTag.Replace(input, m => ResourceService.GetString(m.Groups[1].Value));
        }
    }
}
