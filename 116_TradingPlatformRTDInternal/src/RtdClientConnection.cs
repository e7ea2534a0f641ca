/*
 * Serves one RTD client over a stream. Each incoming frame is decoded as a protobuf message and
 * handled at once, and connect and disconnect requests create and dispose topics kept by TopicId.
 * Everything sent back, including topic data and a heartbeat every 30 seconds, goes through one
 * outgoing queue that frames and writes it. RecvDataFailed tells the owner that the client asked
 * to disconnect or that the stream is reconnecting; the connection does not dispose itself.
 */
using MitanoServer.Modules.ServerStream;
using MitanoServer.Modules.ServerStream.PacketSeparators;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.RTD.Protocol;

namespace TradingPlatform.RTD.Internal;

internal sealed class RtdClientConnection : IDisposable
{
    public event Action<RtdClientConnection>? RecvDataFailed;

    DateTime lastMsgFromExcelTime;
    public DateTime LastMsgFromExcelTime
    {
        get => lastMsgFromExcelTime;
        private set => lastMsgFromExcelTime = value;
    }

    readonly IStream stream;
    readonly Dictionary<int, RtdTopic> topics = new();
    readonly RtdMessageProcessor incomingProcessor;
    readonly RtdMessageProcessor outgoingProcessor;
    readonly Timer heartBeatTimer;

    public RtdClientConnection(IStream stream)
    {
        // The outgoing processor must be running before the timer below starts, because its due
        // time is zero and it queues the first heartbeat at once.
        incomingProcessor = new RtdMessageProcessor(ProcessMessage); incomingProcessor.Start();
        outgoingProcessor = new RtdMessageProcessor(SendMessage); outgoingProcessor.Start();
        this.stream = stream;
        this.stream.DataReceived += OnDataReceived;
        this.stream.StateChanged += OnStateChanged;
        // The time is set at creation, so the property never holds default(DateTime) before the
        // first message arrives.
        LastMsgFromExcelTime = Core.Instance.TimeUtils.DateTimeUtcNow;
        heartBeatTimer = new Timer(_ => Enqueue(new RtdMessageSocketHeartBeat()), null, TimeSpan.Zero, TimeSpan.FromSeconds(30));
    }
    public void Dispose()
    {
        incomingProcessor.Stop();
        outgoingProcessor.Stop();
        stream.Disconnect();
        stream.DataReceived -= OnDataReceived;
        stream.StateChanged -= OnStateChanged;
        foreach (var topic in topics.Values)
            topic.Dispose();
        topics.Clear();
        heartBeatTimer.Dispose();
    }

    void OnDataReceived(object? sender, StreamEventArgs e)
    {
        try
        {
            using MemoryStream memStream = new(e.Data.Skip(4).ToArray());
            if (ProtoBuf.Serializer.Deserialize<RtdMessageBase?>(memStream) is not RtdMessageBase message)
                return;
            ProcessMessage(message);
        }
        catch (Exception ex)
        {
            Core.Instance.Loggers.Log(ex);
        }
    }
    void ProcessMessage(RtdMessageBase message)
    {
        // This is updated for every message, including types that no case below handles.
        LastMsgFromExcelTime = Core.Instance.TimeUtils.DateTimeUtcNow;
        switch (message)
        {
            case RtdMessageDataConnect connect:
                try
                {
                    // A repeated TopicId replaces the old topic, which is disposed first so that
                    // its subscriptions stop sending.
                    if (topics.TryGetValue(connect.TopicId, out var topic))
                        topic.Dispose();
                    topics[connect.TopicId] = topic = RtdTopic.Create(connect, Enqueue);
                }
                catch (ArgumentException ex)
                {
                    // An ArgumentException from Create is sent back as a string update for the
                    // same TopicId, so the requested cell shows the error text. Other exceptions
                    // reach OnDataReceived's catch and are only logged.
                    var update = new RtdMessageDataUpdate<string>(); update.TopicId = connect.TopicId; update.Data = ex.Message;
                    Enqueue(update);
                }
                break;
            case RtdMessageDataDisconnect disconnect:
                // A disconnect for an unknown TopicId is ignored.
                if (!topics.TryGetValue(disconnect.TopicId, out var existing))
                    break;
                existing.Dispose();
                topics.Remove(disconnect.TopicId);
                break;
            case RtdMessageSocketDisconnect:
                RecvDataFailed?.Invoke(this);
                break;
        }
    }
    void SendMessage(RtdMessageBase message)
    {
        try
        {
            byte[] byteMessageData;
            using (var memStream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(memStream, message);
                byteMessageData = memStream.ToArray();
            }
            // A zero-length body is logged with the message's type name, e.g.
            // "RtdMessageSocketHeartBeat:Message building from protobuf failed", and is not sent.
            if (byteMessageData == null || byteMessageData.Length == 0)
            {
                Core.Instance.Loggers.Log(message.GetType().Name + ":Message building from protobuf failed", LoggingLevel.Error);
                return;
            }
            var byteWithHeader = ProtobufPacketSeparator.AddDataLengthToHeader(byteMessageData);
            stream.SendData(byteWithHeader);
        }
        catch (Exception ex)
        {
            Core.Instance.Loggers.Log(ex);
        }
    }
    /// <summary>
    /// Topics, the error path and the heartbeat timer all send through this queue rather than
    /// writing to the stream themselves.
    /// </summary>
    void Enqueue(RtdMessageBase message) => outgoingProcessor.Push(message);
    void OnStateChanged(object? sender, StreamEventArgs e)
    {
        // Only the Reconnecting state is reported; other state changes are ignored.
        if (e.StreamState == StreamState.Reconnecting)
            RecvDataFailed?.Invoke(this);
    }
}
