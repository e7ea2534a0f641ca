// The host's networking library: a packet received, or the stream's new state.
using System;

namespace MitanoServer.Modules.ServerStream
{
    public class StreamEventArgs : EventArgs
    {
        public byte[] Data { get; }
        public StreamState StreamState { get; }

        public StreamEventArgs(byte[] data, StreamState streamState)
        {
            this.Data = data;
            this.StreamState = streamState;
        }
    }
}
