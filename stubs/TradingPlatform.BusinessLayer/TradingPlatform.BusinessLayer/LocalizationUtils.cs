// Stand-in for the trading platform's API: forms that a localized text is given in.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class LocalizationUtils
    {
        /// <summary>"Save Changes" gives "Save changes": each capitalized word after the first starts in lower case
        /// (words in capitals, such as "ID", stay).</summary>
        public static string TitleCaseToSentenceCase(string text) => text == null ? null : string.Join(" ", text.Split(' ')
            .Select((word, i) => i > 0 && word.Length > 0 && char.IsUpper(word[0]) && word.Skip(1).All(c => !char.IsUpper(c)) ? char.ToLowerInvariant(word[0]) + word.Substring(1) : word));
    }
}
