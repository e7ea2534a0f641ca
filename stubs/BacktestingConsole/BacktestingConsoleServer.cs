// Stand-in for the backtesting console: answers the console connection's requests on a local TCP port and runs the
// backtest by playing the quote cache of its period (progress, end and result messages; history, trades, PnL).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ConsoleTransportProtocol;
using EmulatorBasedHelper;
using EmulatorBasedHelper.CustomMessages;
using MitanoServer.Modules.ServerStream;
using MitanoServer.Modules.ServerStream.PacketSeparators;
using MitanoServer.Modules.ServerStream.Sockets;
using ProtoBuf.Meta;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;

namespace BacktestingConsole
{
    public sealed class BacktestingConsoleServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly RuntimeTypeModel model = RuntimeTypeModel.Create("messagesModelContainer");
        private readonly List<QuotesHolder> played = new List<QuotesHolder>();
        private readonly ManualResetEventSlim step = new ManualResetEventSlim();
        private IStream stream;
        private SnapshotData snapshot;
        private BacktestingRequestSetBackTestingSpeed speed = new BacktestingRequestSetBackTestingSpeed { BackTestingSpeed = HistoryPlayerSpeed.Max };
        private CancellationTokenSource playing;

        public ManualResetEventSlim Stopped { get; } = new ManualResetEventSlim();

        public int Port => ((IPEndPoint)this.listener.LocalEndpoint).Port;

        /// <summary>Listens on the address and port (0: a free one) and serves one connection.</summary>
        public BacktestingConsoleServer(string address, int port)
        {
            this.model.IncludeDateTimeKind = true;
            this.model[typeof(CustomMessage)].AddSubType(1, typeof(StrategyLogCustomMessage));
            this.model[typeof(CustomMessage)].AddSubType(2, typeof(StrategyMetricsCustomMessage));
            this.model[typeof(CustomMessage)].AddSubType(3, typeof(CustomMessageAllQuotesHaveBeenSent));
            this.model[typeof(CustomMessage)].AddSubType(4, typeof(CustomMessageEmulatorProgress));
            this.model[typeof(CustomMessage)].AddSubType(5, typeof(BacktestingResultCustormMessage));
            this.listener = new TcpListener(IPAddress.Parse(address), port);
            this.listener.Start();
            this.listener.BeginAcceptSocket(this.Accept, null);
        }

        private void Accept(IAsyncResult result)
        {
            try
            {
                var socket = this.listener.EndAcceptSocket(result);
                var accepted = new SyncSocketStream<ProtobufPacketSeparator>(socket);
                accepted.DataReceived += this.OnData;
                this.stream = accepted;
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void OnData(object sender, StreamEventArgs e)
        {
            var request = (BacktestingRequestBase)this.model.Deserialize(new MemoryStream(e.Data.Skip(4).ToArray()), null, typeof(BacktestingRequestBase));
            switch (request)
            {
                case BacktestingRequestStartBacktesting start:
                    this.Send(new TransportMessage { BacktestingCustormMessage = new BacktestingResponseStartBactesting { ConnectionResult = this.Start(start.BackTestingParameters) } });
                    break;
                case BacktestingRequestSetBackTestingSpeed newSpeed:
                    this.speed = newSpeed;
                    this.step.Set();
                    break;
                case BacktestingRequestHistoryPlayerStep:
                    this.step.Set();
                    break;
                case BacktestingRequestHistory history:
                    this.Send(new TransportMessage { BacktestingCustormMessage = new BacktestingResponseGetHistory { RequestId = history.RequestId, History = this.History(history) } });
                    break;
                case BacktestingRequestUserTrades trades:
                    this.Send(new TransportMessage { BacktestingCustormMessage = new BacktestingResponseGetUserTrades { RequestId = trades.RequestId, History = new List<MessageTrade>() } });
                    break;
                case BacktestingRequestOrdersHistory orders:
                    this.Send(new TransportMessage { BacktestingCustormMessage = new BacktestingResponseGetOrdersHistory { RequestId = orders.RequestId, History = new List<MessageOrderHistory>() } });
                    break;
                case BacktestingRequestCalculatePnL pnl:
                    this.Send(new TransportMessage { BacktestingCustormMessage = new BacktestingResponseCalculatePnL { RequestId = pnl.RequestId, Result = this.PnL(pnl) } });
                    break;
                case BacktestingRequestStopBacktesting:
                    // As the console does, it closes its socket once asked to stop.
                    this.playing?.Cancel();
                    this.stream?.Disconnect();
                    this.Stopped.Set();
                    break;
            }
        }

        /// <summary>Loads the snapshot and the quotes of the period from the cache, then plays them.</summary>
        private ConnectionResult Start(BactestingParameters parameters)
        {
            this.snapshot = parameters?.Snapshot;
            if (this.snapshot == null)
                return ConnectionResult.CreateFail("No snapshot to backtest");
            if (parameters.QuotesCachePath == null || !File.Exists(parameters.QuotesCachePath))
                return ConnectionResult.CreateFail("No quotes cache at " + parameters.QuotesCachePath);
            var from = parameters.QuoteGenerationStartDateTime == default ? parameters.FromTime : parameters.QuoteGenerationStartDateTime;
            var quotes = new List<QuotesHolder>();
            using (var file = File.OpenRead(parameters.QuotesCachePath))
            {
                QuotesHolder holder;
                while ((holder = ProtoBuf.Serializer.DeserializeWithLengthPrefix<QuotesHolder>(file, ProtoBuf.PrefixStyle.Base128)) != null)
                    if (holder.QuoteTime >= from && (parameters.ToTime == default || holder.QuoteTime <= parameters.ToTime))
                        quotes.Add(holder);
            }
            this.speed = parameters.Speed ?? this.speed;
            this.playing = new CancellationTokenSource();
            var token = this.playing.Token;
            new Thread(() => this.Play(quotes, token)) { IsBackground = true }.Start();
            return ConnectionResult.CreateSuccess("Backtesting");
        }

        private void Play(List<QuotesHolder> quotes, CancellationToken token)
        {
            try
            {
                foreach (var holder in quotes)
                {
                    if (this.speed.BackTestingSpeed == HistoryPlayerSpeed.Slow)
                    {
                        this.step.Wait(token);
                        this.step.Reset();
                    }
                    else if (this.speed.BackTestingSpeed == HistoryPlayerSpeed.Mean)
                        token.WaitHandle.WaitOne(this.speed.Delay);
                    token.ThrowIfCancellationRequested();
                    lock (this.played)
                        this.played.Add(holder);
                    this.Send(new TransportMessage { StandartMessage = new CustomMessageEmulatorProgress { LastQuoteTime = holder.QuoteTime } });
                }
                this.Send(new TransportMessage { StandartMessage = new CustomMessageAllQuotesHaveBeenSent() });
                var result = BacktestingResult.From(this.snapshot);
                this.Send(new TransportMessage { StandartMessage = new BacktestingResultCustormMessage { Result = result } });
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>The played ticks of the symbol and type in the range.</summary>
        private IList<IHistoryItem> History(BacktestingRequestHistory request)
        {
            lock (this.played)
                return this.played.Where(h => h.QuoteTime >= request.FromTime && h.QuoteTime < request.ToTime).Select(h => request.HistoryType switch
                {
                    HistoryType.BidAsk when h.Dom?.SymbolId == request.SymbolId => (IHistoryItem)new HistoryItemTick { TicksLeft = h.QuoteTime.Ticks, Bid = h.Dom.GetGeneratedQuotesLevel1().Bid, Ask = h.Dom.GetGeneratedQuotesLevel1().Ask, BidSize = h.Dom.GetGeneratedQuotesLevel1().BidSize, AskSize = h.Dom.GetGeneratedQuotesLevel1().AskSize },
                    HistoryType.Last when h.Last?.SymbolId == request.SymbolId => new HistoryItemLast { TicksLeft = h.QuoteTime.Ticks, Price = h.Last.Price, Volume = h.Last.Size },
                    HistoryType.Mark when h.Mark?.SymbolId == request.SymbolId => new HistoryItemMark { TicksLeft = h.QuoteTime.Ticks, Price = h.Mark.Price, Volume = h.Mark.Size },
                    _ => null,
                }).Where(i => i != null).ToList();
        }

        /// <summary>Gross PnL of the position at its close price, or at the last played trade of its symbol.</summary>
        private PnL PnL(BacktestingRequestCalculatePnL request)
        {
            var symbol = this.snapshot?.SymbolMessages.FirstOrDefault(s => s.Id == request.SymbolId);
            double close = request.ClosePrice;
            if (double.IsNaN(close))
                lock (this.played)
                    close = this.played.LastOrDefault(h => h.Last?.SymbolId == request.SymbolId)?.Last.Price ?? double.NaN;
            double value = (close - request.OpenPrice) * (request.Side == Side.Buy ? 1 : -1) * request.Quantity * (symbol?.LotSize ?? 1);
            return new PnL { GrossPnL = new PnLItem { AssetID = symbol?.QuotingCurrencyAssetID, Value = value } };
        }

        private void Send(TransportMessage message)
        {
            var body = new MemoryStream();
            this.model.Serialize(body, message);
            this.stream?.SendData(ProtobufPacketSeparator.AddDataLengthToHeader(body.ToArray()));
        }

        public void Dispose()
        {
            this.playing?.Cancel();
            this.listener.Stop();
            this.stream?.Disconnect();
        }
    }
}
