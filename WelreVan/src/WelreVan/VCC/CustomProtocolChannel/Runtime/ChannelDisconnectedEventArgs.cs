/*
 * Carries the exception that made the runtime stop and raise ChannelDisconnected, in the read-only
 * field e.
 */
using System;

namespace WelreVan.VCC.CustomProtocolChannel.Runtime
{
	 public class ChannelDisconnectedEventArgs : EventArgs
    {
        public readonly Exception e;
        public ChannelDisconnectedEventArgs(Exception ex)
        {
            this.e = ex;
        }
    }

}
