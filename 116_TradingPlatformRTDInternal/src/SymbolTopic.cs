/*
 * Base for topics that stream one value of a named symbol. Start looks the symbol up on a
 * background task. Once the symbol is found, the current value is sent and the subclass attaches
 * its event handlers, each of which calls SendUpdate to re-read GetValue. A failed lookup reaches
 * the client as a text update instead.
 */
using System;
using TradingPlatform.RTD.Protocol;
using TradingPlatform.BusinessLayer;
using System.Threading.Tasks;

namespace TradingPlatform.RTD.Internal;

internal abstract class SymbolTopic<T> : DataTopic
{
    /// <summary>
    /// Null until the background lookup succeeds.
    /// </summary>
    protected Symbol? CurrentSymbol;
    readonly string symbolName, connectionName;
    public SymbolTopic(int topicId, Action<RtdMessageDataBase>? dataHandler, string symbolName, string connectionName) : base(topicId, dataHandler) => (this.symbolName, this.connectionName) = (symbolName, connectionName);
    // Started once the whole topic is built: the search runs on another thread and reads the derived topic's fields
    // (a greek's type), which are set after this constructor.
    public override void Start() => Initialize(symbolName, connectionName);
    public override void Dispose()
    {
        // Handlers exist only if the lookup succeeded, so a topic disposed before or after a
        // failed lookup skips Unsubscribe.
        if (CurrentSymbol != null)
            Unsubscribe();
        base.Dispose();
    }

    protected abstract void Subscribe();
    protected abstract void Unsubscribe();
    protected abstract T GetValue();
    protected void SendUpdate()
    {
        // DataHandler is read once, so the null check and the call use the same delegate.
        var handler = DataHandler;
        if (handler == null)
            return;
        // Each update carries the topic id, so the client can match the value, read on whichever
        // thread raised the event, to its topic.
        var update = new RtdMessageDataUpdate<T>();
        update.TopicId = TopicId;
        update.Data = GetValue();
        handler(update);
    }

    void Initialize(string symbolName, string connectionName)
    {
        Task.Factory.StartNew(() =>
        {
            try
            {
                CurrentSymbol = FindSymbol(symbolName, connectionName);
                if (CurrentSymbol == null)
                    throw new ArgumentException("Symbol '" + symbolName + "' not found");
                if (CurrentSymbol != null)
                {
                    // Sending before subscribing gives the client a value at once, instead of
                    // waiting for the first market event.
                    SendUpdate();
                    Subscribe();
                }
            }
            catch (ArgumentException e)
            {
                // A missing symbol reaches the client as a string update, for example "Symbol
                // 'ABC' not found", in place of a numeric value.
                var handler = DataHandler;
                if (handler == null)
                    return;
                var update = new RtdMessageDataUpdate<string>();
                update.TopicId = TopicId;
                update.Data = e.Message;
                handler(update);
            }
            catch (Exception e)
            {
                // Any other failure is only logged, and the client receives nothing for this
                // topic.
                Core.Instance.Loggers.Log(e);
            }
        }, cancellationToken);
    }
}
