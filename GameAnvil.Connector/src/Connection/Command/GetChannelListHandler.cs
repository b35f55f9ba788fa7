/*
 * Fetches the channel id list for a named service. GetChannelList sends a request with the service
 * id resolved by the agent manager. OnResponse turns the reply's ChannelList field into a
 * List<string>, converts the header's error code to ResultCodeChannelList and hands both to
 * Dispatch. OnError dispatches the converted code itself when
 * useArgumentDelegateOrListenersOnError is set; otherwise the base class handles it.
 */
using System;
using System.Collections.Generic;
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Connection.Defines;
using GameAnvil.Connection.Interface;
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;
using System.Linq;

namespace GameAnvil.Connection.Command
{
    internal class GetChannelListHandler :
			ConnectionRequestResponseHandler<GetChannelListReq, GetChannelListRes>
    {
        public GetChannelListHandler(Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {
        }

        protected override Commands GetCommand() {
            return Commands.CHANNEL_LIST;
        }

        public void GetChannelList(string serviceName, DelConnectionOnChannelList instantCallback)
	    {
		    core.logger.Info(string.Format(">> Request method called."));
		    GetChannelListReq getChannelListReq = new GetChannelListReq();
		    getChannelListReq.ServiceId = core.agentManager.GetServiceId(serviceName);
		    Request(new Packet(getChannelListReq), instantCallback);
	    }

	    public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
	    {
		    core.logger.Info(string.Format("<< Response method called."));
		    Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
		    GetChannelListRes getChannelListRes = internalPacket.getPacket().GetMessage<GetChannelListRes>();
		    ResultCodeChannelList resultCode = ToDefinesErrorCode<ResultCodeChannelList>(errorCode);
		    // ToList builds a new List<string> from the protocol field, the type that Dispatch and
		    // the listeners take.
		    return Dispatch(resultCode, getChannelListRes.ChannelList.ToList(), instantCallback);
	    }

	    /// <summary>
	    /// Internal listeners run first regardless and do not affect the return value. Public
	    /// listeners are bypassed only when useArgumentDelegateOnly is set and a callback exists;
	    /// the callback runs whenever it is non-null.
	    /// </summary>
	    private bool Dispatch(ResultCodeChannelList resultCode, List<string> channelList, Delegate instantCallback)
	    {

		    if (connectionAgent.onChannelListInternalListeners != null)
		    {
			    connectionAgent.onChannelListInternalListeners(connectionAgent, resultCode, channelList);
		    }

		    bool isInvoked = false;
		    if (connectionAgent.onChannelListListeners != null)
		    {
			    if (!core.config.useArgumentDelegateOnly || instantCallback == null)
			    {
				    isInvoked = true;
				    connectionAgent.onChannelListListeners(connectionAgent, resultCode, channelList);
			    }
		    }

		    if (instantCallback != null)
		    {
		        isInvoked = true;
                ((DelConnectionOnChannelList) instantCallback)(connectionAgent, resultCode, channelList);
		    }

		    return isInvoked;
	    }

	    public override void OnError(GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
	    {
		    if (core.config.useArgumentDelegateOrListenersOnError)
		    {
				// Error results carry an empty list, not null, so listeners can iterate without a
				// null check.
				if (!Dispatch(ToResultCode<ResultCodeChannelList>(errorCode), new List<string>(), instantCallback))
				{
					core.logger.Error(string.Format("There is no listeners for command {0}. error is ignored.", GetCommand()));
				}
		    }
		    else
		    {
			    base.OnError(errorCode, instantCallback);
		    }
	    }
    }
}
