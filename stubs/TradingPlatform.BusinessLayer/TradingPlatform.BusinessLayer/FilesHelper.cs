// Stand-in for the trading platform's API: the platform's folders for the user's files (under the user's local
// application data; a run may point them elsewhere).
using System;
using System.IO;

namespace TradingPlatform.BusinessLayer
{
    public static partial class FilesHelper
    {
        private static readonly string Root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TradingPlatform");

        public static string PathBackupSettingsFolder { get; set; } = Path.Combine(Root, "Backups");

        public static string HistoryExportDefaultFolderPath { get; set; } = Path.Combine(Root, "HistoryExport");
    }
}
