/*
 * Moves packets between processes through folders on disk. Open makes sure the root folder and the
 * client folder exist. Write drops each packet into the server folder as a new numbered file. Read
 * takes the lowest-named file from the client folder, returns its bytes and deletes it, so each
 * file is consumed once. Folder paths come from FileBasedCommunicationChannelConstant, and the
 * alphanumeric sort lets a name ending in 10 follow one ending in 9.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using WelreVan.VCC.CustomProtocolChannel.Utility;
using System.Runtime.ExceptionServices;
using log4net;

namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
    public class ClientFileBasedCommunicationChannel : ICommunicationChannel
    {
        private static ILog log = LogManager.GetLogger(typeof(ClientFileBasedCommunicationChannel));

        public ClientFileBasedCommunicationChannel()
        {

        }
        public bool IsOpened { private set; get; }

        public void Open()
        {
            // A second Open while already open does nothing, so repeated calls are harmless.
            if (IsOpened == false)
            {
                if (Directory.Exists(FileBasedCommunicationChannelConstant.CommunicationRootFolder) == false)
                {
                    Directory.CreateDirectory(FileBasedCommunicationChannelConstant.CommunicationRootFolder);
                }
                if (Directory.Exists(FileBasedCommunicationChannelConstant.ClientCommunicationFolder) == false)
                {
                    Directory.CreateDirectory(FileBasedCommunicationChannelConstant.ClientCommunicationFolder);
                }
                IsOpened = true;
            }
        }

        /// <summary>
        /// The packet limit reported to callers; Read and Write here move whole files and arrays
        /// without cutting them to this size.
        /// </summary>
        private int channelMaxPacketSize = 2044;

        public int ChannelMaxPacketSize
        {
            get { return channelMaxPacketSize; }
        }

        public int Read(out byte[] data)
        {
            int readCount = 0;
            data = null;
            // With an empty client folder nothing is read, and the call returns 0 with data null.
            List<string> files = Directory.GetFiles(FileBasedCommunicationChannelConstant.ClientCommunicationFolder).ToList();
            if (files.Count > 0)
            {
                // Digit runs compare as numbers, so DATA_9 is read before DATA_10; a plain string
                // sort would reverse them.
                files.Sort(new AlphanumComparator(Order.ASC));
                string fileToRead = files.First();
                try
                {
                    data = File.ReadAllBytes(fileToRead);
                    if (data != null)
                    {
                        readCount = data.Length;
                    }
                    // Deleting the file after reading it means the next Read moves on to the
                    // following file. If reading throws, the error is only logged, and the call
                    // returns 0 with data null.
                    File.Delete(fileToRead);
                }
                catch (Exception ex)
                {
                    log.Error(ex.Message);
                }
            }

            return readCount;
        }

        /// <summary>
        /// A per-instance counter for outgoing file names; it is pre-incremented, so the first
        /// packet is named DATA_1.
        /// </summary>
        private int dataWriteCount = 0;

        public bool Write(byte[] data, int length)
        {
            bool result = false;
            // If the server folder is missing, false is returned and nothing is written; this
            // method never creates that folder.
            if (Directory.Exists(FileBasedCommunicationChannelConstant.ServerCommunicationFolder) == false)
            {
                return result = false;
            }

            string newData = string.Concat("DATA_", ++dataWriteCount);
            File.WriteAllBytes(Path.Combine(FileBasedCommunicationChannelConstant.ServerCommunicationFolder, newData), data);
            result = true;
            return result;
        }

        public void Close()
        {
            IsOpened = false;
        }
    }
}
