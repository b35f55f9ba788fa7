/*
 * Sends the authentication request for a connection and turns the server's reply into connection
 * state and callbacks. Authentication stores the credentials on the connection agent's auth data
 * and builds the request from that stored copy. OnResponse later reads the account id back from
 * the same auth data, so the two methods share it. OnResponse first rebuilds the service
 * name-to-id table, then sets the agent authenticated or not, converts the logged-in user list and
 * hands everything to Dispatch. OnError either routes a failure through Dispatch or falls back to
 * the generic command error listeners, depending on configuration.
 */
using System.Collections.Generic;
using GameAnvil.Defines;
using GameAnvil.Connection;
using GameAnvil.Connection.Defines;
using GameAnvil.Connection.Interface;
using CoreProtocol = Com.Privilix.Gameanvilcore.Protocol;
using GameAnvil.Internal;
using GameAnvil.Network;

namespace GameAnvil.Connection.Command
{
    internal class AuthenticationHandler : ConnectionRequestResponseHandler<CoreProtocol.AuthenticationReq, CoreProtocol.AuthenticationRes>
    {
        public AuthenticationHandler(Core core, ConnectionAgent connectionAgent) : base(core, connectionAgent)
        {

        }

        protected override Commands GetCommand()
        {
            return Commands.AUTHENTICATE;
        }

        public void Authentication(string deviceId, string accountId, string passwd, Payload payload, DelConnectionOnAuthentication instantCallback)
        {
            core.logger.Info(string.Format(">> Request method called."));
            // A null payload becomes an empty one, so ToBasePayloads always receives an object.
            if (payload == null)
            {
                payload = new Payload();
            }


            // The credentials are stored before sending because OnResponse takes the account id
            // from this stored value, not from the reply.
            core.agentManager.GetConnectionAgent().authData.Set(accountId, passwd, deviceId);

            CoreProtocol.AuthenticationReq request = new CoreProtocol.AuthenticationReq();
            request.AccountId = core.agentManager.GetConnectionAgent().authData.accountId;
            request.Password = core.agentManager.GetConnectionAgent().authData.passwd;
            request.DeviceId = core.agentManager.GetConnectionAgent().authData.deviceId;
            request.Payload.Add(PayloadHelper.ToBasePayloads(payload));

            Request(new Packet(request), instantCallback);
        }

        public override bool OnResponse(InternalPacket internalPacket, System.Delegate instantCallback)
        {
            core.logger.Info(string.Format("<< Response method called."));
            CoreProtocol.ErrorCode errorCode = internalPacket.GetHeaderErrorCode();
            CoreProtocol.AuthenticationRes response = PacketHelper.GetMessage<CoreProtocol.AuthenticationRes>(internalPacket.getPacket());

            // The table is cleared and refilled from every reply, whether it succeeded or failed.
            // It must be filled before the user list below, because GetServiceName maps each
            // user's ServiceId through it.
            core.agentManager.ClearServiceIds();
            foreach (KeyValuePair<string, int> kv in response.ServiceIds)
            {
                core.agentManager.AddServiceId(kv.Key, kv.Value);
            }

            // Only Success counts. Any other code leaves the account id untouched and marks the
            // agent unauthenticated.
            bool authenticated = (errorCode == CoreProtocol.ErrorCode.Success);

            if (authenticated)
            {
                connectionAgent.SetAccountId(core.agentManager.GetConnectionAgent().authData.accountId);
            }

            connectionAgent.SetAuthenticated(authenticated);

            List<ConnectionAgent.LoginedUserInfo> loginedUserInfoList = new List<ConnectionAgent.LoginedUserInfo>();
            foreach (CoreProtocol.LoginedUserInfo lui in response.UserList)
            {
                loginedUserInfoList.Add(new ConnectionAgent.LoginedUserInfo(core.agentManager.GetServiceName(lui.ServiceId), lui.UserId, lui.SubId, lui.UserType, lui.ChannelId));
            }

            core.agentManager.UpdateUserAccountID();

            // Dispatch's result is returned as is: true when a public listener or the argument
            // callback ran.
            ResultCodeAuth resultCode = ToDefinesErrorCode<ResultCodeAuth>(errorCode);
            return Dispatch(resultCode, loginedUserInfoList, response.Message, PayloadHelper.ToGameAnvilPayload(response.Payload), instantCallback);
        }

        /// <summary>
        /// Internal listeners always run first and do not count toward the result. Public listeners
        /// run unless useArgumentDelegateOnly is set and a callback was passed, and the callback
        /// runs whenever it is present. Example: with useArgumentDelegateOnly true and a callback,
        /// only the internal listeners and the callback fire, and the method returns true. With no
        /// public listeners and no callback, it returns false.
        /// </summary>
        bool Dispatch(ResultCodeAuth resultCode, List<ConnectionAgent.LoginedUserInfo> loginedUserInfoList, string message, Payload payload, System.Delegate instantCallback)
        {
            // Internal onAuth listener
            if (connectionAgent.onAuthenticationInternalListeners != null)
            {
                connectionAgent.onAuthenticationInternalListeners(connectionAgent, resultCode, loginedUserInfoList, message, payload);
            }

            bool called = false;

            if (connectionAgent.onAuthenticationListeners != null)
            {
                if (!core.config.useArgumentDelegateOnly || instantCallback == null)
                {
                    called = true;
                    connectionAgent.onAuthenticationListeners(connectionAgent, resultCode, loginedUserInfoList, message, payload);
                }
            }

            // Argument instantCallback
            if (instantCallback != null)
            {
                called = true;
                ((DelConnectionOnAuthentication)instantCallback)(connectionAgent, resultCode, loginedUserInfoList, message, payload);
            }

            return called;

        }

        public override void OnError(ErrorCode errorCode, System.Delegate instantCallback)
        {
            // When this is on, the error reaches the same listeners as a reply would, with an
            // empty user list, an empty message and a null payload. Otherwise the base class's
            // command error listeners handle it.
            if (core.config.useArgumentDelegateOrListenersOnError)
            {
                bool called = Dispatch(ToResultCode<ResultCodeAuth>(errorCode), new List<ConnectionAgent.LoginedUserInfo>(), "", null, instantCallback);

                if (!called)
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
