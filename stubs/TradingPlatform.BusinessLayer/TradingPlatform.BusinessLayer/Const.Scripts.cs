// Stand-in for the trading platform's API: the folder where scripts keep their data (under the user's local
// application data, beside the platform's other folders).
using System;
using System.IO;

namespace TradingPlatform.BusinessLayer
{
    public static partial class Const
    {
        public static string SCRIPTS_DATA_PATH { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TradingPlatform", "ScriptsData");
    }
}
