/*
 * Passes each read from the channel straight to MsgDispatch, if one is set, with no packet
 * framing, and sends data as one unchunked write. A message boundary is therefore whatever the
 * channel delivers per read.
 */
namespace WelreVan.VCC.CustomProtocolChannel.Runtime
{
    public class SimpleMsgRuntime : BaseRuntime
    {
        #region Constructor

        public delegate void MsgDispatchHandler(byte[] data);

        public bool Send(byte[] data)
        {
            return this.SendMsg(data);
        }

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(SimpleMsgRuntime));

        public MsgDispatchHandler MsgDispatch { private get; set; }

        #endregion

        override protected void StartingRead()
        {
            ;
        }

        override protected void ProcessMsg(byte[] msg)
        {
            if (this.MsgDispatch != null)
            {
                this.MsgDispatch(msg);
            }
        }
    }
}
