// The host's networking library: the state of a stream.
namespace MitanoServer.Modules.ServerStream
{
    public enum StreamState
    {
        Disconnected,
        Connecting,
        Connected,
        // The peer is lost; the owner decides whether to connect again or drop the stream.
        Reconnecting
    }
}
