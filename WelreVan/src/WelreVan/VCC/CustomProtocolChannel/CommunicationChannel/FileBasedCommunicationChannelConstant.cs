using System.Configuration;
using System.IO;

namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
    public class FileBasedCommunicationChannelConstant
    {
        /// <summary>
        /// The Client and Server folders are built from this root, which the FILE_CHANNEL_ROOT
        /// setting can point elsewhere; both ends must use the same root.
        /// </summary>
        public static readonly string CommunicationRootFolder = ConfigurationManager.AppSettings["FILE_CHANNEL_ROOT"] ?? @"\\fileshare.example\C$\JoshH\FileBasedCommunication";

        public static readonly string ClientCommunicationFolder = Path.Combine(CommunicationRootFolder, "Client");
        public static readonly string ServerCommunicationFolder = Path.Combine(CommunicationRootFolder, "Server");
    }
}
