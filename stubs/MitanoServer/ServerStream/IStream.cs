// The host's networking library: a stream of whole packets over a connection.
using System;
using System.Net;

namespace MitanoServer.Modules.ServerStream
{
    public interface IStream
    {
        event EventHandler<StreamEventArgs> DataReceived;
        event EventHandler<StreamEventArgs> StateChanged;

        StreamState State { get; }

        void Connect(EndPoint endPoint);
        void SendData(byte[] data);
        void Disconnect();
    }
}
