// Stand-in for the trading platform's API: the progress of one load that runs on several connections at once. Each
// connection reports how far it has come (0..1) to its own entry; the text handed on names each connection with its
// percentage. A text reported to the whole (e.g. empty when the load is done) is handed on as it is.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class GroupedProgress : IProgress<string>, IDisposable
    {
        private readonly Action<string> report;
        private readonly CancellationToken token;
        private readonly Dictionary<Connection, float> done = new Dictionary<Connection, float>();
        private bool disposed;

        public GroupedProgress(IEnumerable<Connection> connections, CancellationToken token, Action<string> report)
        {
            this.token = token;
            this.report = report;
            this.progressCache = connections.ToDictionary(c => c, c => (IProgress<float>)new Progress(this, c));
        }

        public readonly Dictionary<Connection, IProgress<float>> progressCache;

        public void Report(string value)
        {
            if (!this.disposed && !this.token.IsCancellationRequested)
                this.report?.Invoke(value);
        }

        public void Dispose() => this.disposed = true;

        private void Report(Connection connection, float value)
        {
            string text;
            lock (this.done)
            {
                this.done[connection] = value;
                text = string.Join("; ", this.done.Select(d => $"{d.Key.Name}: {(d.Value * 100).ToString("0", CultureInfo.InvariantCulture)}%"));
            }
            this.Report(text);
        }

        private sealed class Progress : IProgress<float>
        {
            private readonly GroupedProgress owner;
            private readonly Connection connection;

            public Progress(GroupedProgress owner, Connection connection)
            {
                this.owner = owner;
                this.connection = connection;
            }

            public void Report(float value) => this.owner.Report(this.connection, value);
        }
    }
}
