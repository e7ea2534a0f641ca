// The host's networking library: splits the bytes read from a stream into whole packets.
using System.Collections.Generic;

namespace MitanoServer.Modules.ServerStream.PacketSeparators
{
    public interface IPacketSeparator
    {
        // Adds the bytes just read and returns the packets that are now complete.
        List<byte[]> Add(byte[] buffer, int count);
    }
}
