/*
 * Runs a TCP server on a background task that accepts clients, wraps each socket in a stream
 * separated into packets and an RtdClientConnection, and keeps them in a list guarded by a lock on
 * that list. A connection whose receive fails raises RecvDataFailed, and the handler removes and
 * disposes it. Dispose cancels the accept loop, closes the listening socket, then detaches and
 * disposes the remaining connections.
 */
using MitanoServer.Modules.ServerStream.PacketSeparators;
using MitanoServer.Modules.ServerStream.Sockets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.RTD.Internal;

namespace TradingPlatform.RTD;

public sealed class RTDConnectionManager : IDisposable
{
    readonly List<RtdClientConnection> connections = new();
    CancellationTokenSource? cancellationTokenSource;
    Socket? listenSocket;
    readonly IPEndPoint? endPoint;

    public RTDConnectionManager() { }
    // Listens on the given address instead of the host's last address, port 22000.
    public RTDConnectionManager(IPEndPoint endPoint) => this.endPoint = endPoint;

    // Where the server listens, once it does.
    public EndPoint? LocalEndPoint { get; private set; }

    public void StartConnection()
    {
        var tokenSource = cancellationTokenSource = new CancellationTokenSource();
        var token = tokenSource.Token;
        Task.Factory.StartNew(() =>
        {
            try
            {
                IPEndPoint localEndPoint = endPoint ?? new(Dns.GetHostEntry(Dns.GetHostName()).AddressList.Last(), 22000);
                listenSocket = new Socket(localEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                listenSocket.Bind(localEndPoint);
                listenSocket.Listen(10);
                // Read back after binding, so it reports the port the system assigned when the
                // given endpoint asks for port 0.
                LocalEndPoint = listenSocket.LocalEndPoint;
                while (true)
                {
                    // Checked only between accepts: a blocked Accept ends by throwing when Dispose
                    // closes the socket, the inner catch logs that, and this check then sees the
                    // cancellation Dispose requested beforehand.
                    if (token.IsCancellationRequested)
                        return;
                    try
                    {
                        var clientSocket = listenSocket.Accept();
                        SyncSocketStream<ProtobufPacketSeparator> socketStream = new() { Socket = clientSocket };
                        var connection = new RtdClientConnection(socketStream);
                        connection.RecvDataFailed += OnRecvDataFailed;
                        lock (connections)
                            connections.Add(connection);
                    }
                    catch (Exception e)
                    {
                        // A failure with one client is logged and the loop goes on accepting.
                        Core.Instance.Loggers.Log(e);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures while resolving, binding or listening end the task, so no clients are
                // ever accepted.
                Core.Instance.Loggers.Log(e);
            }
        }, token);
    }

    void OnRecvDataFailed(RtdClientConnection connection)
    {
        lock (connections)
            connections.Remove(connection);
        // Detached before disposing, so this handler holds no reference to the connection.
        connection.RecvDataFailed -= OnRecvDataFailed;
        connection.Dispose();
    }

    public void Dispose()
    {
        if (cancellationTokenSource != null)
        {
            cancellationTokenSource.Cancel();
            cancellationTokenSource.Dispose();
            cancellationTokenSource = null;
        }
        if (listenSocket != null)
        {
            try
            {
                if (listenSocket.Connected)
                    listenSocket.Disconnect(true);
                listenSocket.Close();
                listenSocket.Dispose();
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e);
            }
        }
        // A client that drops while the server shuts down removes itself from the list on its receive thread.
        RtdClientConnection[] current;
        lock (connections)
        {
            // Copying and clearing under the lock, then disposing outside it, keeps the lock held
            // only briefly while connections shut down.
            current = connections.ToArray();
            connections.Clear();
        }
        foreach (var connection in current)
        {
            connection.RecvDataFailed -= OnRecvDataFailed;
            connection.Dispose();
        }
    }
}
