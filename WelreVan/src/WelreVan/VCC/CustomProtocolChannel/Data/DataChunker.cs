using ChunkingAlgorithmTest;
using System;
using System.Collections.Generic;

namespace WelreVan.VCC.CustomProtocolChannel.Data
{
    public class DataChunker
    {
        /// <summary>
        /// maxChannelSize must be greater than DataPacket.SizeOfMetadata (16). A value of exactly
        /// 16 gives a zero payload size and a division by zero.
        /// </summary>
        public static List<byte[]> Chunk(byte[] dataToChunk, int maxChannelSize, int msgNum)
        {
            List<byte[]> returnVal = new List<byte[]>();

            //Define length of the header that is to be appended to each chunk
            int headerLenInBytes = DataPacket.SizeOfMetadata;

            //Calculate the size of byte array per chunk
            int maxPayloadSizePerChunk = maxChannelSize - headerLenInBytes;

            //Calculate number of chunks needed to be created for this data
            int totalChunks = dataToChunk.Length / maxPayloadSizePerChunk + ((dataToChunk.Length % maxPayloadSizePerChunk) > 0 ? 1 : 0);

            //Create packet / chunk one by one
            int index = 0;
            // Example: 5000 bytes with maxChannelSize 2044 gives 2028 bytes per chunk and 3 chunks
            // of 2028, 2028 and 944 bytes.
            int payloadLen = dataToChunk.Length > maxPayloadSizePerChunk ? maxPayloadSizePerChunk : dataToChunk.Length;

            // Chunk numbers start at 1.
            int chunkNum = 1;
            for (int chunkIndex = 0; chunkIndex < totalChunks; chunkIndex++)
            {
                DataPacket curChunk = new DataPacket();
                curChunk.MsgNumber = msgNum;
                curChunk.ChunkNumber = chunkNum;
                curChunk.PayloadLength = payloadLen;
                curChunk.TotalChunk = totalChunks;
                
                //Chunk the byte array only if the dataToChunk.Length is greater than max payload size
                if (totalChunks > 1)
                {
                    byte[] payload = new byte[payloadLen];
                    Array.Copy(dataToChunk, index, payload, 0, payloadLen);
                    curChunk.PayLoad = payload;
                }
                else
                {
                    // A single chunk carries the caller's array itself, not a copy. Empty input
                    // gives zero chunks and an empty list.
                    curChunk.PayLoad = dataToChunk;
                }

                returnVal.Add(curChunk.ToByteArray());

                index += payloadLen;
                // Shrinks the length only for the last, partial chunk.
                payloadLen = (payloadLen + index) > dataToChunk.Length ? (dataToChunk.Length - index) : payloadLen;

                chunkNum++;
            }
            return returnVal;
        }
    }
}
