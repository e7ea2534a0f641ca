// The host's networking library: packets framed by a 4-byte little-endian length header before the protobuf body.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;

namespace MitanoServer.Modules.ServerStream.PacketSeparators
{
    public class ProtobufPacketSeparator : IPacketSeparator
    {
        public const int HeaderLength = 4;

        private byte[] pending = Array.Empty<byte>();

        public static byte[] AddDataLengthToHeader(byte[] data)
        {
            var packet = new byte[HeaderLength + data.Length];
            BinaryPrimitives.WriteInt32LittleEndian(packet, data.Length);
            data.CopyTo(packet, HeaderLength);
            return packet;
        }

        // Each packet is returned whole, header included.
        public List<byte[]> Add(byte[] buffer, int count)
        {
            var bytes = new byte[this.pending.Length + count];
            this.pending.CopyTo(bytes, 0);
            Array.Copy(buffer, 0, bytes, this.pending.Length, count);

            var packets = new List<byte[]>();
            int offset = 0;
            while (bytes.Length - offset >= HeaderLength)
            {
                int length = BinaryPrimitives.ReadInt32LittleEndian(bytes.AsSpan(offset));
                if (length < 0)
                    throw new InvalidOperationException("Bad packet length " + length);
                if (bytes.Length - offset - HeaderLength < length)
                    break;
                packets.Add(bytes.AsSpan(offset, HeaderLength + length).ToArray());
                offset += HeaderLength + length;
            }
            this.pending = bytes.AsSpan(offset).ToArray();
            return packets;
        }
    }
}
