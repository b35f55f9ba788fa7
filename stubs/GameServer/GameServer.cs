// Stand-in for the game server, written for this project: loopback TCP and TLS 1.2, in-memory state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Com.Privilix.Gameanvil.Protocol;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Stubs
{
    /// <summary>
    /// Serves GameAnvil clients on 127.0.0.1. Frames are [header size][body size, 2 bytes big-endian]
    /// [Header][body]; message ids are those of GameAnvilProtocolManager. One lock guards all state.
    /// </summary>
    public partial class GameServer
    {
        /// <summary>
        /// Two listeners on the loopback address, one plain and one using TLS 1.2 with a
        /// certificate made at start-up, pass each accepted client to a read loop. The loop reads
        /// one frame at a time and calls Handle under a lock on this object. Describe and MsgId map
        /// message ids to protobuf descriptors and back; once a connection sends a message of
        /// protocol -2, MsgId encodes its replies in the older connector's numbering. Reply, Push
        /// and Pack encode answers with that numbering. When a connection ends, every user logged
        /// in on it is removed along with its room membership. Command lets a console push notices
        /// to users or drop them.
        /// </summary>
        public Dictionary<string, int> ServiceIds { get; } = new() { ["Game"] = 1 };
        public List<string> Channels { get; } = new() { "1", "2" };
        /// <summary>App protocol file name (as RegisterProtocol keys it) to protocol number.</summary>
        public Dictionary<string, int> ProtobufNumbers { get; } = new();
        public int MatchTimeoutMillis { get; set; } = 10000;
        public Action<string> Log { get; set; } = Console.WriteLine;
        public int Port { get; private set; }
        public int SecurePort { get; private set; }

        /// <summary>PEM of the throwaway CA that signs the localhost certificate; one per process.</summary>
        public static string CaFile { get; } =
            Path.Combine(Path.GetTempPath(), $"gameserver-ca-{Environment.ProcessId}.pem");
        private static readonly X509Certificate2 certificate = MakeCertificate();

        private static readonly Dictionary<int, FileDescriptor> protocols = new()
        {
            [-2] = BaseReflection.Descriptor,
            [-7] = SynchronizeReflection.Descriptor,
            [-8] = ClientToServerReflection.Descriptor,
            [-9] = ServerToClientReflection.Descriptor
        };

        /// <summary>
        /// The older connector keeps these messages in its own base protocol (-2) at these indexes;
        /// their field numbers agree with this version's, so the same classes parse them.
        /// </summary>
        private static readonly Dictionary<string, int> oldIndexes = new()
        {
            ["Ping"] = 3, ["Pong"] = 4, ["ClientStateCheck"] = 5, ["ClientStateOK"] = 6,
            ["AuthenticationReq"] = 7, ["AuthenticationRes"] = 8,
            ["GetChannelListReq"] = 38, ["GetChannelListRes"] = 39, ["GetChannelInfoReq"] = 41,
            ["GetChannelInfoRes"] = 42, ["GetAllChannelInfoReq"] = 43, ["GetAllChannelInfoRes"] = 44,
            ["ChannelCountInfo"] = 45, ["GetChannelCountInfoReq"] = 46, ["GetChannelCountInfoRes"] = 47,
            ["GetAllChannelCountInfoReq"] = 48, ["GetAllChannelCountInfoRes"] = 49,
            ["ForceCloseConnectionNoti"] = 51, ["PauseClientStateCheck"] = 57, ["ResumeClientStateCheck"] = 58
        };

        private static readonly string[] commands =
        {
            "notice", "kickout", "forcelogout", "forceleaveroom", "movechannel", "clientstatecheck", "closesession",
            "closeconnection"
        };

        private readonly List<Connection> connections = new();
        private TcpListener listener;
        private TcpListener secureListener;

        private class Connection
        {
            public TcpClient Client;
            public Stream Stream;
            public bool Old;
            public string Account;
            public DateTime PausedUntil;
        }

        public void Start(int port, int securePort)
        {
            listener = Listen(port, false);
            secureListener = Listen(securePort, true);
            Port = ((IPEndPoint) listener.LocalEndpoint).Port;
            SecurePort = ((IPEndPoint) secureListener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            listener?.Stop();
            secureListener?.Stop();
            lock (this)
            {
                foreach (var c in connections.ToList())
                {
                    c.Client.Close();
                }
            }
        }

        private TcpListener Listen(int port, bool secure)
        {
            var l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            // on the thread pool, free of any caller's synchronization context
            _ = Task.Run(() => Accept(l, secure));
            return l;
        }

        private async Task Accept(TcpListener l, bool secure)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await l.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }

                _ = Serve(client, secure);
            }
        }

        private async Task Serve(TcpClient client, bool secure)
        {
            var c = new Connection { Client = client, Stream = client.GetStream() };
            try
            {
                if (secure)
                {
                    var ssl = new SslStream(c.Stream);
                    await ssl.AuthenticateAsServerAsync(certificate, false, SslProtocols.Tls12, false);
                    c.Stream = ssl;
                }

                lock (this)
                {
                    connections.Add(c);
                }

                Log($"connected {client.Client.RemoteEndPoint}{(secure ? " (TLS)" : "")}");
                var prefix = new byte[3];
                while (true)
                {
                    await c.Stream.ReadExactlyAsync(prefix);
                    var header = new byte[prefix[0]];
                    var body = new byte[(prefix[1] << 8) | prefix[2]];
                    await c.Stream.ReadExactlyAsync(header);
                    await c.Stream.ReadExactlyAsync(body);
                    lock (this)
                    {
                        try
                        {
                            Handle(c, Header.Parser.ParseFrom(header), body);
                        }
                        catch (Exception e) when (e is not IOException)
                        {
                            Log($"error {e.Message}");
                        }
                    }
                }
            }
            catch (Exception e) when (e is IOException or ObjectDisposedException or AuthenticationException)
            {
                Log($"closed {e.GetType().Name}");
            }
            finally
            {
                lock (this)
                {
                    connections.Remove(c);
                    foreach (var u in users.Where(u => u.Conn == c).ToList())
                    {
                        Remove(u);
                    }
                }

                client.Close();
            }
        }

        /// <summary>Null for a message of no known protocol: an app message.</summary>
        private static MessageDescriptor Describe(Connection c, int msgId)
        {
            // Bit 20 gives the sign of the protocol number, bits 11 to 19 its size, and the low 11
            // bits the message index: id 1064963 is protocol -8, index 3.
            var protocolId = ((msgId >> 11) & 511) * ((msgId >> 20) > 0 ? -1 : 1);
            var index = msgId & 2047;
            if (protocolId == -2)
            {
                c.Old = true;
                var name = oldIndexes.FirstOrDefault(p => p.Value == index).Key;
                return protocols.Values.SelectMany(f => f.MessageTypes).FirstOrDefault(d => d.Name == name);
            }

            return protocols.TryGetValue(protocolId, out var file) && index < file.MessageTypes.Count
                ? file.MessageTypes[index]
                : null;
        }

        private static int MsgId(Connection c, MessageDescriptor d)
        {
            var protocolId = c.Old ? -2 : protocols.First(p => p.Value == d.File).Key;
            var index = c.Old ? oldIndexes[d.Name] : d.Index;
            return ((protocolId < 0 ? 1 : 0) << 20) + (Math.Abs(protocolId) << 11) + index;
        }

        private static void Write(Connection c, Header header, byte[] body)
        {
            var h = header.ToByteArray();
            var frame = new byte[3 + h.Length + body.Length];
            frame[0] = (byte) h.Length;
            frame[1] = (byte) (body.Length >> 8);
            frame[2] = (byte) body.Length;
            h.CopyTo(frame, 3);
            body.CopyTo(frame, 3 + h.Length);
            try
            {
                c.Stream.Write(frame);
            }
            catch (Exception)
            {
                // the read loop notices the closed connection
            }
        }

        /// <summary>A reply keeps the request's Seq, service and sub id; with Seq 0 it is a push.</summary>
        private static void Reply(Connection c, Header request, IMessage message, ErrorCode errorCode = ErrorCode.Success)
        {
            Write(c, new Header
            {
                ErrorCode = errorCode,
                ServiceId = request.ServiceId,
                SubId = request.SubId,
                TargetType = request.TargetType,
                Seq = request.Seq,
                MsgId = MsgId(c, message.Descriptor)
            }, message.ToByteArray());
        }

        private static void Push(User u, IMessage message, ErrorCode errorCode = ErrorCode.Success)
        {
            Reply(u.Conn, new Header { ServiceId = u.ServiceId, SubId = u.SubId }, message, errorCode);
        }

        private static Payload Pack(Connection c, IMessage message)
        {
            return new Payload { MsgId = MsgId(c, message.Descriptor), Data = message.ToByteString() };
        }

        /// <summary>A console line: a push to every logged-in user, or to every connection.</summary>
        public string Command(string line)
        {
            var words = line.Trim().Split(' ', 2);
            var text = words.Length > 1 ? words[1] : "";
            if (!commands.Contains(words[0]))
            {
                return $"unknown command {words[0]}; commands: {string.Join(", ", commands)}";
            }

            if (words[0] == "movechannel" && !Channels.Contains(text))
            {
                return $"unknown channel {text}";
            }

            lock (this)
            {
                var targets = users.ToList();
                foreach (var u in targets)
                {
                    switch (words[0])
                    {
                        case "notice":
                            Push(u, new Notice { Message = text });
                            break;
                        case "kickout":
                            Push(u, new AdminKickoutNoti { Message = text });
                            break;
                        case "forcelogout":
                            Push(u, new ForceLogoutNoti());
                            Remove(u);
                            break;
                        case "forceleaveroom" when u.Room != null:
                            Push(u, new ForceLeaveRoomNoti { RoomId = u.Room.Id });
                            Leave(u);
                            break;
                        case "movechannel" when u.Room == null:
                            u.Channel = text;
                            Push(u, new MoveChannelNoti { ChannelId = text });
                            break;
                        case "clientstatecheck" when u.Conn.PausedUntil < DateTime.UtcNow:
                            Push(u, new ClientStateCheck());
                            break;
                        case "closesession":
                            // a connection-level notice naming the user's service and sub id
                            Reply(u.Conn, new Header(),
                                new ForceCloseSessionNoti { ServiceId = u.ServiceId, SubId = u.SubId },
                                ErrorCode.ForceCloseBaseUser);
                            Remove(u);
                            break;
                    }
                }

                if (words[0] == "closeconnection")
                {
                    foreach (var c in connections)
                    {
                        // the client closes the connection itself on this notice
                        Reply(c, new Header(), new ForceCloseConnectionNoti(), ErrorCode.ForceCloseBaseConnection);
                    }

                    return $"closeconnection: {connections.Count} connection(s)";
                }

                return $"{words[0]}: {targets.Count} user(s)";
            }
        }

        /// <summary>A throwaway CA, written to CaFile, and a localhost certificate signed by it.</summary>
        private static X509Certificate2 MakeCertificate()
        {
            var now = DateTimeOffset.UtcNow;
            using var caKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var caRequest = new CertificateRequest("CN=GameServer stand-in CA", caKey, HashAlgorithmName.SHA256);
            caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            caRequest.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign, true));
            using var ca = caRequest.CreateSelfSigned(now.AddDays(-1), now.AddDays(30));
            File.WriteAllText(CaFile, ca.ExportCertificatePem());

            var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("localhost");
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(
                new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            using var leaf = request.Create(ca, now.AddDays(-1), now.AddDays(30), RandomNumberGenerator.GetBytes(8));
            return leaf.CopyWithPrivateKey(key);
        }
    }
}
