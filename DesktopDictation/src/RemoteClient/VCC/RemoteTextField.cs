using WelreVan.VCC.CustomProtocolService;
using DesktopDictation.DictationTarget;

namespace DesktopDictation.RemoteClient.VCC
{
    // we don't neet to implement the singleton pattern here, because
    // this object will only be created by the parent class, which will have
    // already been created by the JNI caller
    public class RemoteTextField : DesktopDictation.RemoteClient.RemoteTextField, IOpenApplication
    {
        /// <summary>
        /// Each call replaces the proxy, so reopening after a reconnect rebinds to the new host.
        /// </summary>
        public void Open(ProxyHost proxyHost)
        {
            service = proxyHost.CreateProxy<IApplicationTextField>();
        }

        public override void Close()
        {
        }
    }
}
