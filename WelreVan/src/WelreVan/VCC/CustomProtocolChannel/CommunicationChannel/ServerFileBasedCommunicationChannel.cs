using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


using log4net;

using WelreVan.VCC.CustomProtocolChannel.Concurrent.Queues;
using WelreVan.VCC.CustomProtocolChannel.Utility;

namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
    /// <summary>
    /// A communication channel old data in a file system location that gets polled by Server to pickup
    /// new data
    /// Note: Except for path and read/write methods all else is identical to that of client based file comm
    /// channel
    /// </summary>
    public class ServerFileBasedCommunicationChannel : ICommunicationChannel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ClientFileBasedCommunicationChannel));

        /// <summary>
        /// Reported through ChannelMaxPacketSize. Write does not check data against it.
        /// </summary>
        private int channelMaxPacketSize = 2044;

        /// <summary>Gets whether the channel has been opened or not.</summary>
        public bool IsOpened
        {
            get;
            private set;
        }

        /// <summary>Gets the max writable packet size the channel supports.</summary>
        public int ChannelMaxPacketSize
        {
            get { return channelMaxPacketSize; }
        }

        /// <summary>Initializes a new instance of FileBasedCommunicationChannel.</summary>
        public ServerFileBasedCommunicationChannel()
        {
         }

        /// <summary>Opens a two way communication channel.</summary>
        public void Open()
        {
            // Repeated calls do nothing once the channel is open. CreateDirectory also does
            // nothing for a folder that already exists.
            if (!IsOpened)
            {
                if (!Directory.Exists(FileBasedCommunicationChannelConstant.CommunicationRootFolder))
                {
                    Directory.CreateDirectory(FileBasedCommunicationChannelConstant.CommunicationRootFolder);
                }
                if (!Directory.Exists(FileBasedCommunicationChannelConstant.ServerCommunicationFolder))
                {
                    Directory.CreateDirectory(FileBasedCommunicationChannelConstant.ServerCommunicationFolder);
                }
                IsOpened = true;
            }
        }

        /// <summary>Reads a packet from the client using the channel.</summary>
        /// <param name="data">(out) Data read as bytes.</param>
        /// <returns>Number of bytes read.</returns>
        public int Read(out byte[] data)
        {
            int bytesRead = 0;
            data = null;

            //Get the list of files from Server directory
            List<string> files = new List<string>(Directory.GetFiles(FileBasedCommunicationChannelConstant.ServerCommunicationFolder));
            // An empty folder returns 0 with data null, so callers must poll.
            if(files.Count > 0)
            {
                //Sort the list of files before getting the head of the list
                files.Sort(new AlphanumComparator(Order.ASC));

                // The first file after an ascending AlphanumComparator sort is taken. Only one
                // file is consumed per call.
                string file = files.First();
                try
                {
                    // Deleting after reading removes the file from later polls. If the delete
                    // fails, the data is still returned and the same file is read again on the
                    // next call.
                    data = File.ReadAllBytes(file);
                    if (data != null)
                    {
                        bytesRead = data.Length;
                    }
                    File.Delete(file);
                }
                catch(Exception e)
                {
                    // Errors are logged, not thrown. A failed read returns 0, while a failed
                    // delete still returns the data.
                    log.Error(e.Message + e.GetType());
                }
                
            }
            
            return bytesRead;
        }

        /// <summary>
        /// The counter is per instance and starts at 1 for every new instance, producing names
        /// DATA_1, DATA_2 and so on.
        /// </summary>
        private int dataWriteCount = 0;
        /// <summary>Writes the data onto the communication channel.</summary>
        /// <param name="data">Data in bytes.</param>
        /// <param name="length">Length of the data.</param>
        /// <returns>True if the data was written, false otherwise.</returns>
        public bool Write(byte[] data, int length)
        {
            // length is not used; the whole data array is written.
            bool retValue = false;
            // Writes go to the client folder. If that folder is missing, the client is treated as
            // not ready and nothing is written.
            if(!Directory.Exists(FileBasedCommunicationChannelConstant.ClientCommunicationFolder))
            {
                //Client should have put up this directory, this will the directory that client is looking to test
                //to ensure all channels are open and ready to use
                return retValue = false;
            }

            //Name the file with a running write count
            string fileName = "DATA_" + ++dataWriteCount;

            //Write the file onto the drive
            File.WriteAllBytes(Path.Combine(FileBasedCommunicationChannelConstant.ClientCommunicationFolder, fileName), data);

            retValue = true;
            return retValue;
        }

        public void Close()
        {
            // No files are touched, and unread files stay in the folder.
            IsOpened = false;
        }
        
    }
}
