using System;

namespace ChunkingAlgorithmTest
{
    /// <summary>
    /// A chunk of a message: a 16 byte header (message number, chunk number, payload length, total chunks) followed by the payload.
    /// </summary>
    public struct DataPacket
    {
        /// <summary>
        /// Four Int32 fields of 4 bytes each, in this order: message number, chunk number, payload
        /// length, total chunks.
        /// </summary>
        public const int SizeOfMetadata = 16;

        public int MsgNumber;
        public int ChunkNumber;
        public int PayloadLength;
        public int TotalChunk;
        public byte[] PayLoad;

        /// <summary>
        /// Builds a packet from its byte representation.
        /// </summary>
        /// <param name="sourceBytes">Header followed by payload.</param>
        public DataPacket(byte[] sourceBytes)
        {
            int offset = 0;
            // BitConverter uses the machine's byte order, so sender and receiver must share it.
            MsgNumber = BitConverter.ToInt32(sourceBytes, offset);
            offset += 4;
            ChunkNumber = BitConverter.ToInt32(sourceBytes, offset);
            offset += 4;
            PayloadLength = BitConverter.ToInt32(sourceBytes, offset);
            offset += 4;
            TotalChunk = BitConverter.ToInt32(sourceBytes, offset);
            offset += 4;
            // Rejects a negative length or one that runs past the array; extra trailing bytes are
            // ignored. An array shorter than 16 bytes throws from BitConverter before reaching
            // this check.
            if (PayloadLength < 0 || PayloadLength > sourceBytes.Length - offset)
            {
                throw new ArgumentException("Payload length does not match the packet size.", "sourceBytes");
            }
            PayLoad = new byte[PayloadLength];
            Array.Copy(sourceBytes, offset, PayLoad, 0, PayloadLength);
        }

        /// <summary>
        /// Serializes the header and the payload into one byte array.
        /// </summary>
        /// <returns></returns>
        public byte[] ToByteArray()
        {
            // Example: a PayloadLength of 100 gives a 116-byte array.
            byte[] bytes = new byte[SizeOfMetadata + PayloadLength];
            int offset = 0;
            Array.Copy(BitConverter.GetBytes(MsgNumber), 0, bytes, offset, 4);
            offset += 4;
            Array.Copy(BitConverter.GetBytes(ChunkNumber), 0, bytes, offset, 4);
            offset += 4;
            Array.Copy(BitConverter.GetBytes(PayloadLength), 0, bytes, offset, 4);
            offset += 4;
            Array.Copy(BitConverter.GetBytes(TotalChunk), 0, bytes, offset, 4);
            offset += 4;
            // PayloadLength must not exceed PayLoad.Length. A null PayLoad throws here.
            Array.Copy(PayLoad, 0, bytes, offset, PayloadLength);
            return bytes;
        }
    }
}
