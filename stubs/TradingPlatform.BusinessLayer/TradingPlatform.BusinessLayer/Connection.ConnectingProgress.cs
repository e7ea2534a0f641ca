// Stand-in for the trading platform's API: a connection's connecting progress, as its vendor reports it while it connects
// (ConnectRequestParameters.ConnectingProgress); the platform's connections tell of each report.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        public string ConnectingProgress { get; private set; }

        private sealed class ProgressReport : IProgress<string>
        {
            private readonly Connection connection;

            public ProgressReport(Connection connection) => this.connection = connection;

            public void Report(string value)
            {
                this.connection.ConnectingProgress = value;
                Core.Instance.Connections.OnConnectingProgress(this.connection, value);
            }
        }
    }
}
