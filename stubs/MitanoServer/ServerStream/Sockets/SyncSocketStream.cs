// The host's networking library: a TCP socket read by its own thread, whose bytes are cut into packets by T.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MitanoServer.Modules.ServerStream.PacketSeparators;

namespace MitanoServer.Modules.ServerStream.Sockets
{
    public class SyncSocketStream<T> : IStream where T : IPacketSeparator, new()
    {
        private readonly object sendLock = new object();
        private Socket socket;
        private volatile bool disconnecting;
        private EventHandler<StreamEventArgs> dataReceived;
        private Socket reading;

        // Reading starts once both the socket and a receiver are there, so that no packet is lost.
        public event EventHandler<StreamEventArgs> DataReceived
        {
            add { lock (this.sendLock) this.dataReceived += value; this.StartReading(); }
            remove { lock (this.sendLock) this.dataReceived -= value; }
        }
        public event EventHandler<StreamEventArgs> StateChanged;

        public StreamState State { get; private set; }

        public SyncSocketStream(Socket socket = null)
        {
            if (socket != null)
                this.Socket = socket;
        }

        // A connected socket (e.g. an accepted one): reading starts at once.
        public Socket Socket
        {
            get => this.socket;
            set
            {
                this.socket = value;
                this.disconnecting = false;
                this.SetState(StreamState.Connected);
                this.StartReading();
            }
        }

        private void StartReading()
        {
            Socket source;
            lock (this.sendLock)
            {
                source = this.socket;
                if (source == null || this.dataReceived == null || this.reading == source)
                    return;
                this.reading = source;
            }
            new Thread(() => this.Read(source)) { IsBackground = true, Name = nameof(SyncSocketStream<T>) }.Start();
        }

        public void Connect(EndPoint endPoint)
        {
            this.SetState(StreamState.Connecting);
            var client = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                client.Connect(endPoint);
            }
            catch
            {
                client.Dispose();
                this.SetState(StreamState.Disconnected);
                throw;
            }
            this.Socket = client;
        }

        public void SendData(byte[] data)
        {
            var current = this.socket ?? throw new InvalidOperationException("The stream is not connected");
            lock (this.sendLock)
            {
                int sent = 0;
                while (sent < data.Length)
                    sent += current.Send(data, sent, data.Length - sent, SocketFlags.None);
            }
        }

        public void Disconnect()
        {
            this.disconnecting = true;
            var current = this.socket;
            if (current != null)
            {
                try { current.Shutdown(SocketShutdown.Both); } catch (SocketException) { } catch (ObjectDisposedException) { }
                current.Close();
            }
            this.SetState(StreamState.Disconnected);
        }

        private void Read(Socket source)
        {
            var separator = new T();
            var buffer = new byte[64 * 1024];
            try
            {
                while (true)
                {
                    int count = source.Receive(buffer);
                    if (count == 0)
                        break;
                    foreach (var packet in separator.Add(buffer, count))
                        this.dataReceived?.Invoke(this, new StreamEventArgs(packet, this.State));
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
            if (!this.disconnecting && this.socket == source)
                this.SetState(StreamState.Reconnecting);
        }

        private void SetState(StreamState state)
        {
            if (this.State == state)
                return;
            this.State = state;
            this.StateChanged?.Invoke(this, new StreamEventArgs(null, state));
        }
    }
}
