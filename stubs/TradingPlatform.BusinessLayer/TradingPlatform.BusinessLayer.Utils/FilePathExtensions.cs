// Stand-in for the trading platform's API: a text made safe to be one part of a file path (each character that a
// file name can't hold is written as its code).
using System.IO;
using System.Linq;
using System.Text;

namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class FilePathExtensions
    {
        private static readonly char[] Invalid = Path.GetInvalidFileNameChars().Append('%').ToArray();

        public static string EncodeFilePathPart(this string part)
        {
            var result = new StringBuilder();
            foreach (var c in part)
                result.Append(Invalid.Contains(c) ? $"%{(int)c:X2}" : c.ToString());
            return result.ToString();
        }
    }
}
