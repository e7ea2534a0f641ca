// Stand-in for the trading platform's API: the folder of the platform's sound files.
using System.IO;

namespace TradingPlatform.BusinessLayer
{
    public static partial class FilesHelper
    {
        public static string SoundsFolder { get; set; } = Path.Combine(Root, "Sounds");
    }
}
