using System;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.RTD.Protocol;

namespace TradingPlatform.RTD.Internal;

// A topic whose values go to the connection through its data handler, until it is disposed.
internal abstract class DataTopic : RtdTopic
{
    readonly CancellationTokenSource cancellationTokenSource = new();
    protected readonly CancellationToken cancellationToken;

    public int TopicId { get; }
    public Action<RtdMessageDataBase>? DataHandler { get; private set; }

    protected DataTopic(int topicId, Action<RtdMessageDataBase>? dataHandler)
    {
        TopicId = topicId;
        DataHandler = dataHandler;
        cancellationToken = cancellationTokenSource.Token;
    }

    // The symbol of that name on the connected connection of that name (any connected one when no name is given).
    protected Symbol? FindSymbol(string symbolName, string connectionName)
    {
        var connections = Core.Instance.Connections.Connected
            .Where(c => string.IsNullOrEmpty(connectionName) || c.Name == connectionName)
            .ToArray();
        if (connections.Length == 0)
            throw new ArgumentException("Connection '" + connectionName + "' is not connected");
        return Core.Instance.Symbols.FirstOrDefault(s => s.Name == symbolName && connections.Any(c => c.Id == s.ConnectionId));
    }

    public override void Dispose()
    {
        DataHandler = null;
        cancellationTokenSource.Cancel();
    }
}
