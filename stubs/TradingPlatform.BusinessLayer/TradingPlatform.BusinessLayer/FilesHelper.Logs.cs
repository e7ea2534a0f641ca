// Stand-in for the trading platform's API: the application's logs folder, and copying a folder with all it holds.
using System;
using System.IO;

namespace TradingPlatform.BusinessLayer
{
    public static partial class FilesHelper
    {
        public static string PathLogsFolder { get; set; } = 
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TradingPlatform", "Logs");

        public static void CopyFolder(string sourcePath, string targetPath)
        {
            Directory.CreateDirectory(targetPath);
            foreach (string file in Directory.GetFiles(sourcePath))
                File.Copy(file, Path.Combine(targetPath, Path.GetFileName(file)), true);
            foreach (string folder in Directory.GetDirectories(sourcePath))
                CopyFolder(folder, Path.Combine(targetPath, Path.GetFileName(folder)));
        }
    }
}
