using DorriNia;

namespace EngineStandIn
{
    public class ServerConnectionFactory : DorriNia.ServerConnectionFactory
    {
        public serverConnection constructServerConnection(string baseEndpoint, string userName, string password, string account)
        {
            return new ServerConnection { baseEndpoint = baseEndpoint, userName = userName, password = password, account = account };
        }
    }

    /// <summary>
    /// The connection's property bag; the CDS home is the last one set.
    /// </summary>
    public class ServerConnection : serverConnection
    {
        private string cdsHome_ = "";

        public string baseEndpoint { get; set; }
        public string userName { get; set; }
        public string password { get; set; }
        public string account { get; set; }
        public string proxyServer { get; set; }
        public int proxyPort { get; set; }
        public string proxyUserName { get; set; }
        public string proxyPassword { get; set; }

        public serverConnection clone()
        {
            var copy = (ServerConnection)MemberwiseClone();
            return copy;
        }

        public string getServerCodeVersion()
        {
            return typeof(ServerConnection).Assembly.GetName().Version.ToString();
        }

        public string getRecognizerResourcesEndpoint()
        {
            return baseEndpoint;
        }

        public ObjectId getCdsHome()
        {
            return new ObjectIdValue { Root = cdsHome_ };
        }

        public void setGlobalCdsHome(string home)
        {
            cdsHome_ = home;
        }

        public void setSessionCdsHome(string home)
        {
            cdsHome_ = home;
        }
    }

    public class ObjectIdValue : ObjectId
    {
        public string Root { get; set; }
        public string Extension { get; set; }

        public string getRoot() { return Root; }
        public void setRoot(string root) { Root = root; }
        public string getExtension() { return Extension; }
        public void setExtension(string ext) { Extension = ext; }
    }
}
