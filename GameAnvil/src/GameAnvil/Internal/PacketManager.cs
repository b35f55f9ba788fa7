/*
 * Sends InternalPackets over the connector's client socket and matches replies to requests.
 * Request gives each packet a sequence number from 1 to 1024 and stores a TaskCompletionSource in
 * futures at that index. It then sends the frame and waits until OnReply completes that entry with
 * the reply carrying the same Seq, or until timeout or cancellation. OnCallback routes other
 * incoming packets to a user agent or to the connector, by custom message id or by descriptor.
 * Every send first passes GetSocketAndValidate, which enforces authentication and login state, and
 * the static helpers turn a reply's ErrorCode and body into an ErrorResult.
 */
using System;
using System.Net.Sockets;
using Com.Privilix.Gameanvil.Protocol;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using GameAnvil.Defines;
using GameAnvil.Exceptions;
using GameAnvil.Internal.Packets;
using System.Threading;
using System.Threading.Tasks;

namespace GameAnvil.Internal
{

    /// <summary>
    /// GameAnvil부터 메시지 타입 패킷을 수신하는 클래스.
    /// msg queue로 수신한 패킷을 GameAnvilConnector(GameAnvilUser)에 넘겨준다.
    /// </summary>
    internal sealed class PacketManager
    {
        private readonly GameAnvilConnector connector;
        internal const int MaxHeaderSize = 255;
        /// <summary>
        /// Sequence numbers run from 1 to MaxPacketSeq, so Request never uses slot 0 of futures.
        /// </summary>
        internal const uint MaxPacketSeq = 1024;
        private const int connectionServiceId = 0;

        /// <summary>
        /// Starts at -1 so that the first Increment yields 0, which maps to sequence 1.
        /// </summary>
        private int packetSeq = -1;
        private int GetNextPacketSequenceId()
        {
            // Interlocked gives concurrent callers distinct counter values. The uint cast keeps
            // the modulo non-negative after the int counter wraps: int.MinValue becomes
            // 2147483648, and 2147483648 % 1024 = 0 gives 1. Counter 1023 gives 1024 and counter
            // 1024 gives 1, so slots are reused every 1024 requests.
            return (int)((uint)Interlocked.Increment(ref packetSeq) % MaxPacketSeq) + 1;
        }

        /// <summary>
        /// Sized MaxPacketSeq + 1 so that index 1024 is valid.
        /// </summary>
        private readonly TaskCompletionSource<InternalPacket>[] futures = new TaskCompletionSource<InternalPacket>[MaxPacketSeq + 1];
        
        internal PacketManager(GameAnvilConnector connector)
        {
            this.connector = connector;
        }

        internal void Reset()
        {
            // Cancels every pending request; each Request's finally block then clears its own
            // slot.
            foreach(var tcs in futures) {
                tcs?.TrySetCanceled();
            }
        }

        /// <summary>
        /// GameAnvil에서 패킷을 수신하면 해당 메시지의 callback을 호출한다.
        /// 수신한 메시지가 user agent에 대한 것이면 해당 GameAnvilUser 객체의 callback을 호출한다.
        /// 그 외에는 GameAnvilConnector의 callback을 호출한다.
        /// </summary>
        internal async Task OnCallback(InternalPacket packet)
        {
            //default callback
            InternalPacketDispatcher dispatcher = connector;

            // if GameAnvil ID is given, callback of the corresponding instance is called.
            if (packet.SubId != connectionServiceId
                && connector.Users.TryGetUserAgent(packet.ServiceId, packet.SubId, out var agent)) {
                // A user agent receives the packet only when SubId is non-zero and an agent is
                // registered under (ServiceId, SubId); otherwise the connector handles it.
                dispatcher = agent;
            }

            // Custom ids are dispatched by raw message id to the custom table; all other ids must
            // first resolve to a descriptor.
            if (GameAnvilProtocolManager.IsMsgIdWithCustomMsgId(packet.MsgId)) {
                await dispatcher.DoDispatch(packet.MsgId, packet);
            }
            else {
                if (!GameAnvilProtocolManager.TryGetMessageDescriptor(packet.MsgId, out var descriptor)) {
                    // A message id with no known descriptor is dropped after this warning.
                    GameAnvilLogger.Warn($"cannot found callback MessageDescriptor {nameof(packet.MsgId)}: {packet.MsgId}");
                    return;
                }

                await dispatcher.DoDispatch(descriptor, packet);
            }
        }

        internal void OnReply(InternalPacket packet)
        {
            int seq = packet.Seq;
            // Accepts seq from 0 to 1024, exactly the valid indices of futures.
            if (seq < 0 || seq > MaxPacketSeq) {
                GameAnvilLogger.Warn($"Request Seq({seq}) is error");
                return;
            }
            var tcs = futures[seq];
            // The slot is null when no request is waiting under that seq, for example after a
            // timeout, so late or unmatched replies are dropped.
            if (tcs == null) {
                GameAnvilLogger.Debug("<< [" + packet.MsgName + "] Requested packet not matching. Received packet will be ignored.");
                return;
            }
            // The slot is cleared before completing, so a second reply with the same seq is
            // ignored.
            futures[seq] = null;
            tcs.TrySetResult(packet);
        }

        /// <summary>
        /// GameAnvilConnector의 ClientSocket을 반환 한다.
        /// </summary>
        /// <returns>ClientSocket 객체</returns>
        private Sockets.BaseClientSocket GetSocketAndValidate(InternalPacket packet)
        {
            Sockets.BaseClientSocket clientSocket;
            try {
                // Reading ClientSocket may throw; the error is rethrown as NotConnected with the
                // message name appended.
                clientSocket = connector.ClientSocket;
            }
            catch (Exception e) {
                throw new NotConnected(e.Message + " messageName=" + packet.MsgName + ")");
            }

            //인증되지 않은 state : 인증 메시지를 전송하는 state. 다른게 들어오면 wrong state exception.
            if (!connector.IsAuthenticated && !GameAnvilProtocolManager.IsMessage(packet, AuthenticationReq.Descriptor)) {
                // Until the connector is authenticated, AuthenticationReq is the only packet
                // allowed through.
                var message = "Connection agent not authenticated.(messageName=" + packet.MsgName + ")";
                GameAnvilLogger.Error(message);
                throw new NotAuthenticated(message);
            }

            //로그인 되지 않은 state : userAgentId가 있으면서 로그인 메시지를 전송하지 않는 state. 다른게 들어오면 wrong state exception.
            if (packet.ServiceId != connectionServiceId
                && !connector.Users.IsLoggedIn(packet.ServiceId, packet.SubId)
                && !GameAnvilProtocolManager.IsMessage(packet, LoginReq.Descriptor)) {
                // For a non-zero ServiceId, any packet other than LoginReq requires the user
                // identified by (ServiceId, SubId) to be logged in.
                var message = "User agent not logged in.(messageName=" + packet.MsgName + ")";
                GameAnvilLogger.Error(message);
                throw new NotLoggedIn(message);
            }
            return clientSocket;
        }

        internal static ErrorResult<ResultCode, TResponse> PacketToProtoBufferForConnectorUser<TResponse>(InternalPacket internalPacket)
            where TResponse : class, IMessage, new()
        {
            var errorCode = internalPacket.ErrorCode;
            // A non-zero error code skips body parsing. The code maps to the ResultCode with the
            // same numeric value when one is defined, and to SYSTEM_ERROR otherwise.
            if (errorCode != default(ErrorCode)) {
                GameAnvilLogger.Warn($"{typeof(TResponse).FullName} bad response ${errorCode}");
                var resultCode = ResultCode.SYSTEM_ERROR;
                if (Enum.IsDefined(typeof(ResultCode), (int)errorCode)) {
                    resultCode = (ResultCode)errorCode;
                }
                return Result.New<ResultCode, TResponse>(resultCode, default(TResponse));
            }

            TResponse response;
            try {
                response = internalPacket.ToProtoBufferMessage<TResponse>();
            }
            catch (Exception e) {
                GameAnvilLogger.Warn($"ProtoBuffer parse fail {typeof(TResponse).FullName} {e}");
                // A body that fails to parse yields PARSE_ERROR with a null response instead of
                // throwing.
                return Result.New<ResultCode, TResponse>(ResultCode.PARSE_ERROR, default(TResponse));
            }
            return Result.New<ResultCode, TResponse>(ResultCode.SUCCESS, response);
        }

        internal static ErrorResult<ResultCode, Packet> PacketForConnectorUser(InternalPacket internalPacket)
        {
            var errorCode = internalPacket.ErrorCode;
            if (errorCode != default(ErrorCode)) {
                GameAnvilLogger.Warn($"bad response ${errorCode}");
                var resultCode = ResultCode.SYSTEM_ERROR;
                if (Enum.IsDefined(typeof(ResultCode), (int)errorCode)) {
                    resultCode = (ResultCode)errorCode;
                }
                // Unlike the typed helper, the raw packet is returned even when the reply carries
                // an error code.
                return Result.New<ResultCode, Packet>(resultCode, internalPacket.Packet);
            }
            return Result.New<ResultCode, Packet>(ResultCode.SUCCESS, internalPacket.Packet);
        }

        internal async Task<ErrorResult<ResultCode, TResponse>> RequestForConnectorUser<TResponse>(InternalPacket reqInternalPacket, CancellationToken token)
            where TResponse : class, IMessage, new()
        {
            int timeoutMillis = GameAnvilConfig.DefaultRequestTimeoutMillis;
            // A cancellable token replaces the default timeout, so the request waits until a reply
            // arrives or the token cancels it; a default token uses DefaultRequestTimeoutMillis.
            if (token.CanBeCanceled) {
                timeoutMillis = Timeout.Infinite;
            }

            var internalPacket = await Request(reqInternalPacket, timeoutMillis, token);
            return PacketToProtoBufferForConnectorUser<TResponse>(internalPacket);
        }

        internal async Task<ErrorResult<ResultCode, Packet>> RequestForConnectorUser(InternalPacket reqInternalPacket, CancellationToken token)
        {
            int timeoutMillis = GameAnvilConfig.DefaultRequestTimeoutMillis;
            if (token.CanBeCanceled) {
                timeoutMillis = Timeout.Infinite;
            }
            var internalPacket = await Request(reqInternalPacket, timeoutMillis, token);
            return PacketForConnectorUser(internalPacket);
        }

        internal async Task<InternalPacket> Request(InternalPacket packet, int timeoutMillis, CancellationToken token=default)
        {
            // Validation runs before a sequence number is taken, so a rejected packet uses no
            // slot.
            var clientSocket = GetSocketAndValidate(packet);
            int seq = GetNextPacketSequenceId();

            TaskCompletionSource<InternalPacket> tcs = new(); //for exception unwrapping
            try {
                // Seq is written into the header before serializing, so the server's reply can be
                // matched in OnReply.
                packet.Header.Seq = seq;
                // The slot is filled before sending, so a reply that arrives immediately still
                // finds it.
                futures[seq] = tcs;
                
                // A token that is already cancelled throws here before anything is sent; finally
                // still clears the slot.
                token.ThrowIfCancellationRequested();
                // Disposing the registration at the end of the block keeps the cancel callback
                // from outliving this request.
                using(var register = token.Register(() => { 
                    tcs.TrySetCanceled(); 
                })) {

                    var streamToNic = packet.GetStreamToNIC();

                    clientSocket.Send(streamToNic, 0, streamToNic.Length);

                    // Timeout.Infinite is -1, so only non-negative timeouts go through
                    // WithTimeout.
                    if (timeoutMillis > Timeout.Infinite) {
                        return await tcs.Task.WithTimeout(timeoutMillis, token);
                    }
                    else {
                        return await tcs.Task;
                    }
                }
            }
            catch (SocketException e) {
                GameAnvilLogger.Error($"Socket exception (socketErrorCode={e.SocketErrorCode}, {e.Message} command={packet.MsgName})\n{e}");
                // The connector is told about the socket failure as a disconnect before the
                // exception is rethrown.
                connector.DisconnectedSocket(ResultCodeDisconnect.SOCKET_ERROR, e);
                throw;
            }
            catch (ObjectDisposedException e) {
                GameAnvilLogger.Debug($"{nameof(ObjectDisposedException)} command={packet.MsgName})\n{e}");
                throw;
            }
            catch(TaskCanceledException) {
                GameAnvilLogger.Debug("task cancel.(command=" + packet.MsgName + ")\n");
                throw;
            }
            catch(OperationCanceledException) {
                GameAnvilLogger.Debug("operation cancel.(command=" + packet.MsgName + ")\n");
                throw;
            }
            finally {
                // This also runs on success, where TrySetCanceled has no effect on the completed
                // task. Clearing the slot makes OnReply ignore any later reply for this seq.
                tcs.TrySetCanceled();
                futures[seq] = null;
            }
        }

        internal void Send(InternalPacket packet)
        {
            // Unlike Request, this assigns no sequence number and waits for no reply.
            var clientSocket = GetSocketAndValidate(packet);
            var streamToNic = packet.GetStreamToNIC();
            clientSocket.Send(streamToNic, 0, streamToNic.Length);

            // Ping sends are not logged unless EnablePingPongLogs is set; the packet has already
            // been sent at this point.
            if (!GameAnvilLogger.EnablePingPongLogs && GameAnvilProtocolManager.IsMessage(packet, Ping.Descriptor)) {
                return;
            }
            GameAnvilLogger.Debug($">> [{packet.MsgName}] Packet manager send packet.(sendTime={DateTime.Now}, serviceId={packet.ServiceId})");
        }
    }
}
