// Stand-in for the trading platform's API: the progress of one load that runs on several connections at once. Each
// connection reports to its own entry; the text handed on names each connection that has something to say.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class GroupedProgress : IProgress<string>, IDisposable
    {
        private readonly Action<string> report;
        private readonly CancellationToken token;
        private readonly Dictionary<Connection, string> texts = new Dictionary<Connection, string>();
        private bool disposed;

        public GroupedProgress(IEnumerable<Connection> connections, CancellationToken token, Action<string> report)
        {
            this.token = token;
            this.report = report;
            this.progressCache = connections.ToDictionary(c => c, c => (IProgress<string>)new Progress(this, c));
        }

        public readonly Dictionary<Connection, IProgress<string>> progressCache;

        public void Report(string value)
        {
            if (!this.disposed && !this.token.IsCancellationRequested)
                this.report?.Invoke(value);
        }

        public void Dispose() => this.disposed = true;

        private void Report(Connection connection, string value)
        {
            string text;
            lock (this.texts)
            {
                this.texts[connection] = value;
                text = string.Join("; ", this.texts.Where(t => !string.IsNullOrEmpty(t.Value)).Select(t => $"{t.Key.Name}: {t.Value}"));
            }
            this.Report(text);
        }

        private sealed class Progress : IProgress<string>
        {
            private readonly GroupedProgress owner;
            private readonly Connection connection;

            public Progress(GroupedProgress owner, Connection connection)
            {
                this.owner = owner;
                this.connection = connection;
            }

            public void Report(string value) => this.owner.Report(this.connection, value);
        }
    }
}
