/*
 * Contract for opening an application through a supplied ProxyHost.
 */
using WelreVan.VCC.CustomProtocolService;

namespace DesktopDictation.RemoteClient.VCC
{
    interface IOpenApplication
    {
        void Open(ProxyHost proxyHost);
    }
}
