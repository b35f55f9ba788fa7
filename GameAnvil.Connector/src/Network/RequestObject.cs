using System;

namespace GameAnvil.Network
{
    /// <summary>
    /// A framed packet waiting to be sent or to be answered, with the callback for its reply.
    /// </summary>
    internal class RequestObject
    {
        public readonly Header header;
        public readonly byte[] byteSend;
        public readonly Delegate callback;
        public DateTime sendTime;

        private readonly int timeoutSec;

        public RequestObject(Header header, byte[] sendBuffer, int timeoutSec, Delegate callback)
        {
            this.header = header;
            this.byteSend = sendBuffer;
            this.timeoutSec = timeoutSec;
            this.callback = callback;
            this.sendTime = DateTime.Now;
        }

        public void SetSendTimestamp()
        {
            sendTime = DateTime.Now;
        }

        public bool IsExpired()
        {
            return sendTime.AddSeconds(timeoutSec) < DateTime.Now;
        }

        /// <summary>
        /// Sends go out with sequence 0; only a request carries a sequence and awaits a reply.
        /// </summary>
        public bool IsRequest()
        {
            return header.Seq > 0;
        }

        /// <summary>
        /// Base and internal protocol messages belong to the command handlers.
        /// </summary>
        public bool isCommandProtocol()
        {
            return ProtocolManager.GetInstance().IsGameAnvilProtocol(header.MsgId);
        }

        public string getCommand()
        {
            return ProtocolManager.GetInstance().GetMessageName(header.MsgId);
        }
    }
}
