namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
    public class FileBasedCommunicationChannelConstant
    {
        /// <summary>
        /// The Client and Server folders are built from this root at compile time.
        /// </summary>
        public const string CommunicationRootFolder = @"\\fileshare.example\C$\JoshH\FileBasedCommunication";

        public const string ClientCommunicationFolder = CommunicationRootFolder + @"\Client";
        public const string ServerCommunicationFolder = CommunicationRootFolder + @"\Server";
    }
}
