// Stand-in for the trading platform's API: the level the platform logs at, and log folders that connections add.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class LoggersManager
    {
        private readonly List<string> externalLogFolders = new List<string>();

        public LoggingLevel CurrentLogLevel { get; set; } = LoggingLevel.System;

        public IReadOnlyList<string> ExternalLogFolders => this.externalLogFolders;

        public void RegisterExternalLogFolder(string folder)
        {
            lock (this.externalLogFolders)
                if (!this.externalLogFolders.Contains(folder))
                    this.externalLogFolders.Add(folder);
        }
    }
}
