/*
 * Gives the network layer typed access to a protocol header message: each property forwards
 * straight to the wrapped BaseHeader, so whatever is set through the wrapper is exactly what
 * ToByteArray serializes.
 */
using Google.Protobuf;
using Com.Privilix.Gameanvilcore.Protocol;

namespace GameAnvil.Network
{
    /// <summary>
    /// Wrapper of the protocol header; every property reads and writes BaseHeader.
    /// </summary>
    internal class Header
    {
        public Com.Privilix.Gameanvilcore.Protocol.Header BaseHeader { get; }

        public Header() : this(new Com.Privilix.Gameanvilcore.Protocol.Header())
        {
        }

        /// <summary>
        /// Starts from a fresh protocol header and sets only the message id; the other fields keep
        /// their protobuf defaults, so Seq is 0 and RequestObject.IsRequest reports false for a
        /// header built this way.
        /// </summary>
        public Header(int msgId) : this()
        {
            BaseHeader.MsgId = msgId;
        }

        /// <summary>
        /// Wraps the given message instead of building one, so writes through this wrapper change
        /// that same instance.
        /// </summary>
        public Header(Com.Privilix.Gameanvilcore.Protocol.Header baseHeader)
        {
            BaseHeader = baseHeader;
        }

        public TargetType TargetType
        {
            get { return BaseHeader.TargetType; }
            set { BaseHeader.TargetType = value; }
        }

        public int MsgId
        {
            get { return BaseHeader.MsgId; }
            set { BaseHeader.MsgId = value; }
        }

        public int ServiceId
        {
            get { return BaseHeader.ServiceId; }
            set { BaseHeader.ServiceId = value; }
        }

        public int Seq
        {
            get { return BaseHeader.Seq; }
            set { BaseHeader.Seq = value; }
        }

        public int SubId
        {
            get { return BaseHeader.SubId; }
            set { BaseHeader.SubId = value; }
        }

        public int UncompressSize
        {
            get { return BaseHeader.UncompressSize; }
            set { BaseHeader.UncompressSize = value; }
        }

        public byte[] ToByteArray()
        {
            return BaseHeader.ToByteArray();
        }
    }
}
