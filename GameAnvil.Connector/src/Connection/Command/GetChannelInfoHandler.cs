/*
 * Requests information about one channel of a service and delivers it as a Payload. GetChannelInfo
 * resolves the service name to an id through the agent manager and sends the request. OnResponse
 * converts the reply's payload entries and passes them, with the header's result code, to
 * Dispatch, which serves internal listeners, public listeners and the per-call callback. OnError
 * either dispatches a converted result code or defers to the base class, depending on
 * configuration.
 */
using System;
using Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Connection.Defines;
using GameAnvil.Connection.Interface;
using GameAnvil.Defines;
using GameAnvil.Internal;
using GameAnvil.Network;

namespace GameAnvil.Connection.Command
{
    internal class GetChannelInfoHandler :
			ConnectionRequestResponseHandler<GetChannelInfoReq, GetChannelInfoRes>
    {
        public GetChannelInfoHandler(Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {
        }

        protected override Commands GetCommand() {
            return Commands.CHANNEL_INFO;
        }

        public void GetChannelInfo(string serviceName, string channelId, DelConnectionOnChannelInfo instantCallback)
	    {
		    core.logger.Info(string.Format(">> Request method called."));
		    GetChannelInfoReq getChannelInfoReq = new GetChannelInfoReq();
		    getChannelInfoReq.ServiceId = core.agentManager.GetServiceId(serviceName);
		    getChannelInfoReq.ChannelId = channelId;

            Request(new Packet(getChannelInfoReq), instantCallback);
	    }

	    public override bool OnResponse(InternalPacket internalPacket, Delegate instantCallback)
	    {
		    core.logger.Info(string.Format("<< Response method called."));
		    Com.Privilix.Gameanvilcore.Protocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
		    GetChannelInfoRes getChannelInfoRes = internalPacket.getPacket().GetMessage<GetChannelInfoRes>();
		    
		    // When the reply carries no ChannelInfo, listeners still receive an empty Payload
		    // rather than null.
		    Payload channelInfo = new Payload();
		    if (null != getChannelInfoRes.ChannelInfo)
		    {
                foreach (Com.Privilix.Gameanvilcore.Protocol.Payload channelPayload in getChannelInfoRes.ChannelInfo.Payload) {
				    channelInfo.Add(channelPayload.ToPacket());
			    }
		    }

		    ResultCodeChannelInfo resultCode = ToDefinesErrorCode<ResultCodeChannelInfo>(errorCode);
		    return Dispatch(resultCode, channelInfo, instantCallback);
	    }

	    /// <summary>
	    /// Internal listeners always run and are not counted. Public listeners are skipped only
	    /// when useArgumentDelegateOnly is set and a callback was passed. Returns true if a public
	    /// listener or the callback ran.
	    /// </summary>
	    private bool Dispatch(ResultCodeChannelInfo resultCode, Payload channelInfo, Delegate instantCallback)
	    {

		    if (connectionAgent.onChannelInfoInternalListeners != null)
		    {
			    connectionAgent.onChannelInfoInternalListeners(connectionAgent, resultCode, channelInfo);
		    }

		    bool isInvoked = false;
		    if (connectionAgent.onChannelInfoListeners != null)
		    {
			    if (!core.config.useArgumentDelegateOnly || instantCallback == null)
			    {
				    isInvoked = true;
				    connectionAgent.onChannelInfoListeners(connectionAgent, resultCode, channelInfo);
			    }
		    }

		    if (instantCallback != null)
            {
		        isInvoked = true;
                ((DelConnectionOnChannelInfo) instantCallback)(connectionAgent, resultCode, channelInfo);
            }

		    return isInvoked;
	    }

	    public override void OnError(GameAnvil.Defines.ErrorCode errorCode, Delegate instantCallback)
	    {
		    if (core.config.useArgumentDelegateOrListenersOnError)
		    {
				// On this path channelInfo is null, unlike the empty Payload that a successful
				// response with no info produces.
				if (!Dispatch(ToResultCode<ResultCodeChannelInfo>(errorCode), null, instantCallback))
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
