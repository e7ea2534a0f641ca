// Stand-in for the trading platform's API: the platform's folders of its vendors' files (logos) and of its assemblies
// (the running program's folder).
using System;
using System.IO;

namespace TradingPlatform.BusinessLayer
{
    public static partial class FilesHelper
    {
        public static string Assemblies { get; set; } = AppContext.BaseDirectory;

        public static string VendorsFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "vendors");
    }
}
