// Stand-in for the game server, written for this project: answers each request from its in-memory state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Com.Privilix.Gameanvil.Protocol;
using Google.Protobuf;

namespace Stubs
{
    public partial class GameServer
    {
        /// <summary>
        /// Handle runs each parsed request under the lock the read loop holds and answers it from
        /// the users and rooms lists kept here, which live only in memory for the life of the
        /// process. A message of no known protocol is echoed back unchanged. Apart from pings,
        /// authentication, client-state pauses and channel queries, a request is dropped with a log
        /// line unless a user is logged in for that connection, service id and sub id. Enter, Leave
        /// and Remove keep User.Room and Room.Members in step, and a room is dropped once its last
        /// member leaves. Matching pairs the first two users or parties waiting for the same room
        /// type and group; otherwise a delayed task ends the wait, keyed by MatchTicket.
        /// </summary>
        private readonly Dictionary<string, string> passwords = new();
        private readonly List<User> users = new();
        private readonly List<Room> rooms = new();
        private readonly DateTime startTime = DateTime.UtcNow;
        private int lastUserId;
        private int lastRoomId;

        private class User
        {
            public Connection Conn;
            public string Account, UserType, Channel;
            public int ServiceId, SubId, UserId, SyncKey, MatchTicket;
            public Room Room;
            public (string Type, string Group)? Match, PartyMatch;
        }

        private class Room
        {
            public int Id, ServiceId, LastSyncKey;
            public string Name, Type, Group, Channel;
            public readonly List<User> Members = new();
            public readonly Dictionary<long, Sync> Syncs = new();
            public readonly Dictionary<string, MultiTypeValue> Properties = new();
        }

        private double Now => (DateTime.UtcNow - startTime).TotalMilliseconds;

        private void Handle(Connection c, Header h, byte[] body)
        {
            var descriptor = Describe(c, h.MsgId);
            if (descriptor == null && c.Old)
            {
                Log($"message {h.MsgId} of the older connector not handled");
                return;
            }

            if (descriptor == null)
            {
                // an app message: echoed under the same header, so a request gets it as its reply
                Write(c, h, body);
                return;
            }

            var message = descriptor.Parser.ParseFrom(body);
            var u = users.FirstOrDefault(x => x.Conn == c && x.ServiceId == h.ServiceId && x.SubId == h.SubId);
            if (u == null && message is not (Ping or AuthenticationReq or LoginReq or PauseClientStateCheck
                    or ResumeClientStateCheck or GetChannelListReq or GetChannelInfoReq or GetAllChannelInfoReq
                    or GetChannelCountInfoReq or GetAllChannelCountInfoReq))
            {
                Log($"{descriptor.Name} from no logged-in user (service {h.ServiceId}, sub {h.SubId})");
                return;
            }

            var room = u?.Room;
            ErrorCode e;
            switch (message)
            {
                case Ping:
                    Reply(c, h, new Pong());
                    break;
                case ClientStateOK:
                    Log($"ClientStateOK from user {u.UserId}");
                    break;
                case PauseClientStateCheck r:
                    c.PausedUntil = DateTime.UtcNow.AddSeconds(r.PauseTime);
                    break;
                case ResumeClientStateCheck:
                    c.PausedUntil = DateTime.MinValue;
                    break;
                case AuthenticationReq r:
                    Authenticate(c, h, r);
                    break;
                case GetChannelListReq r:
                    e = ServiceIds.ContainsValue(r.ServiceId) ? 0 : ErrorCode.ChannelListFailNoChannelList;
                    Reply(c, h, e == 0 ? new GetChannelListRes { ChannelList = { Channels } } : new GetChannelListRes(), e);
                    break;
                case GetChannelInfoReq r:
                    e = !ServiceIds.ContainsValue(r.ServiceId) ? ErrorCode.ChannelInfoFailInvalidServiceId
                        : !Channels.Contains(r.ChannelId) ? ErrorCode.ChannelInfoFailChannelNotFound : 0;
                    Reply(c, h, e == 0 ? new GetChannelInfoRes { ChannelInfo = Info(c, r.ServiceId, r.ChannelId) }
                        : new GetChannelInfoRes(), e);
                    break;
                case GetAllChannelInfoReq r:
                    var allInfo = new GetAllChannelInfoRes();
                    e = ServiceIds.ContainsValue(r.ServiceId) ? 0 : ErrorCode.AllChannelInfoFailInvalidServiceId;
                    foreach (var channel in e == 0 ? Channels : new List<string>())
                    {
                        allInfo.ChannelInfo[channel] = Info(c, r.ServiceId, channel);
                    }

                    Reply(c, h, allInfo, e);
                    break;
                case GetChannelCountInfoReq r:
                    e = !ServiceIds.ContainsValue(r.ServiceId) ? ErrorCode.ChannelCountInfoFailInvalidServiceId
                        : !Channels.Contains(r.ChannelId) ? ErrorCode.ChannelCountInfoFailChannelNotFound : 0;
                    Reply(c, h, e == 0 ? new GetChannelCountInfoRes { ChannelCountInfo = Count(r.ServiceId, r.ChannelId) }
                        : new GetChannelCountInfoRes(), e);
                    break;
                case GetAllChannelCountInfoReq r:
                    var allCount = new GetAllChannelCountInfoRes();
                    e = ServiceIds.ContainsValue(r.ServiceId) ? 0 : ErrorCode.AllChannelCountInfoFailInvalidServiceId;
                    foreach (var channel in e == 0 ? Channels : new List<string>())
                    {
                        allCount.ChannelCountInfo[channel] = Count(r.ServiceId, channel);
                    }

                    Reply(c, h, allCount, e);
                    break;
                case LoginReq r:
                    Login(c, h, r, u);
                    break;
                case LogoutReq r:
                    Remove(u);
                    Reply(c, h, new LogoutRes { Payload = { r.Payload } });
                    break;
                case SnapshotReq r:
                    Reply(c, h, new SnapshotRes { Payload = { r.Payload } });
                    break;
                case CreateRoomReq r:
                    e = room != null ? ErrorCode.CreateRoomFailAlreadyJoinedRoom
                        : r.RoomName != "" && rooms.Any(x => x.Name == r.RoomName) ? ErrorCode.CreateRoomFailCreateRoom : 0;
                    if (e != 0)
                    {
                        Reply(c, h, new CreateRoomRes(), e);
                        break;
                    }

                    room = NewRoom(u, r.RoomType, r.RoomName, r.MatchingGroup);
                    Reply(c, h, new CreateRoomRes { RoomId = room.Id, RoomName = room.Name, Payload = { r.Payload } });
                    Enter(u, room);
                    break;
                case JoinRoomReq r:
                    var joined = rooms.FirstOrDefault(x => x.Id == r.RoomId && x.Type == r.RoomType);
                    e = room != null ? ErrorCode.JoinRoomFailAlreadyJoinedRoom
                        : joined == null ? ErrorCode.JoinRoomFailRoomDoesNotExist : 0;
                    Reply(c, h, e == 0
                        ? new JoinRoomRes { RoomId = joined.Id, RoomName = joined.Name, Payload = { r.Payload } }
                        : new JoinRoomRes(), e);
                    if (e == 0)
                    {
                        Enter(u, joined);
                    }

                    break;
                case LeaveRoomReq r:
                    Reply(c, h, room != null ? new LeaveRoomRes { RoomId = room.Id, Payload = { r.Payload } }
                        : new LeaveRoomRes(), room != null ? 0 : ErrorCode.LeaveRoomFailContent);
                    if (room != null)
                    {
                        Leave(u);
                    }

                    break;
                case NamedRoomReq r:
                    e = room != null ? ErrorCode.NamedRoomFailAlreadyJoinedRoom
                        : r.RoomName == "" ? ErrorCode.NamedRoomFailInvalidRoomName : 0;
                    if (e != 0)
                    {
                        Reply(c, h, new NamedRoomRes(), e);
                        break;
                    }

                    room = rooms.FirstOrDefault(x => x.Name == r.RoomName && x.Type == r.RoomType);
                    var named = room == null;
                    room ??= NewRoom(u, r.RoomType, r.RoomName, "");
                    Reply(c, h, new NamedRoomRes
                    {
                        Created = named, RoomId = room.Id, RoomName = room.Name, Payload = { r.Payload }
                    });
                    Enter(u, room);
                    break;
                case MatchRoomReq r:
                    MatchRoom(c, h, r, u);
                    break;
                case MatchUserStartReq r:
                    MatchUserStart(c, h, r, u);
                    break;
                case MatchUserCancelReq r:
                    e = room != null ? ErrorCode.MatchUserCancelFailAlreadyJoinedRoom
                        : u.Match?.Type != r.RoomType ? ErrorCode.MatchUserCancelFailNotInProgress : 0;
                    if (e == 0)
                    {
                        u.Match = null;
                    }

                    Reply(c, h, new MatchUserCancelRes(), e);
                    break;
                case MatchPartyStartReq r:
                    var party = room?.Members.ToList() ?? new List<User> { u };
                    e = party.Any(x => x.PartyMatch != null) ? ErrorCode.MatchPartyStartFailPartyMatchWeird : 0;
                    Reply(c, h, e == 0 ? new MatchPartyStartResOrNoti { Payload = { r.Payload } }
                        : new MatchPartyStartResOrNoti(), e);
                    foreach (var member in e == 0 ? party : new List<User>())
                    {
                        member.PartyMatch = (r.RoomType, r.MatchingGroup);
                        if (member != u)
                        {
                            Push(member, new MatchPartyStartResOrNoti { Payload = { r.Payload } });
                        }
                    }

                    if (e == 0)
                    {
                        MatchParty(u, party);
                    }

                    break;
                case MatchPartyCancelReq r:
                    party = room?.Members ?? new List<User> { u };
                    e = u.PartyMatch?.Type != r.RoomType ? ErrorCode.MatchPartyCancelFailPartyMatchWeird : 0;
                    Reply(c, h, new MatchPartyCancelResOrNoti(), e);
                    foreach (var member in e == 0 ? party : new List<User>())
                    {
                        member.PartyMatch = null;
                        if (member != u)
                        {
                            Push(member, new MatchPartyCancelResOrNoti());
                        }
                    }

                    break;
                case MoveChannelReq r:
                    e = !Channels.Contains(r.ChannelId) ? ErrorCode.MoveChannelFailNodeNotFound
                        : r.ChannelId == u.Channel ? ErrorCode.MoveChannelFailAlreadyJoinedChannel
                        : room != null ? ErrorCode.MoveChannelFailAlreadyJoinedRoom : 0;
                    if (e == 0)
                    {
                        u.Channel = r.ChannelId;
                    }

                    Reply(c, h, e == 0 ? new MoveChannelRes { ChannelId = r.ChannelId, Payload = { r.Payload } }
                        : new MoveChannelRes(), e);
                    break;
                case SyncTimeReq:
                    Reply(c, h, new SyncTimeRes { ServerSyncTime = Now });
                    break;
                case CreateSync r when room != null:
                    room.Syncs[r.SyncId] = new Sync
                    {
                        PrefabName = r.PrefabName, TransformSync = new TransformSync { Transform = r.Transform }
                    };
                    Relay(u, message, false);
                    break;
                case DestroySync r when room != null:
                    room.Syncs.Remove(r.SyncId);
                    Relay(u, message, false);
                    break;
                case SyncMap r when room != null:
                    // only the sender's objects: a sync id's upper 32 bits are its owner's sync key
                    foreach (var key in r.Syncs.Keys.Where(k => (int) (k >> 32) != u.SyncKey).ToList())
                    {
                        r.Syncs.Remove(key);
                    }

                    foreach (var sync in r.Syncs)
                    {
                        if (room.Syncs.TryGetValue(sync.Key, out var known))
                        {
                            known.MergeFrom(sync.Value);
                        }
                        else
                        {
                            room.Syncs[sync.Key] = sync.Value.Clone();
                        }
                    }

                    Relay(u, message, false);
                    break;
                case SetCustomProperty r when room != null:
                    room.Properties[r.Key] = r.CustomValue;
                    Relay(u, message, true);
                    break;
                case SetCustomPropertyCas r when room != null:
                    room.Properties.TryGetValue(r.Key, out var current);
                    if (Equals(current, r.CustomValueExpected))
                    {
                        room.Properties[r.Key] = r.CustomValue;
                        Relay(u, new SetCustomProperty { Key = r.Key, CustomValue = r.CustomValue }, true);
                    }

                    break;
                case RemoveCustomProperty r when room != null:
                    room.Properties.Remove(r.Key);
                    Relay(u, message, true);
                    break;
                default:
                    Log($"{descriptor.Name} not handled");
                    break;
            }
        }

        private void Authenticate(Connection c, Header h, AuthenticationReq r)
        {
            var res = new AuthenticationRes { Payload = { r.Payload } };
            var e = r.AccountId == "" ? ErrorCode.AuthFailInvalidAccountId
                : passwords.TryGetValue(r.AccountId, out var password) && password != r.Password
                    ? ErrorCode.AuthFailContent : 0;
            res.Message = e == 0 ? $"account {r.AccountId} authenticated" : e.ToString();
            c.Account = e == 0 ? r.AccountId : null;
            if (e == 0)
            {
                // the first authentication of an account sets its password
                passwords[r.AccountId] = r.Password;
                res.ServiceIds.Add(ServiceIds);
                res.ProtobufNumbers.Add(ProtobufNumbers);
                res.UserList.Add(users.Where(u => u.Account == r.AccountId).Select(u => new LoginedUserInfo
                {
                    ServiceId = u.ServiceId, SubId = u.SubId, UserId = u.UserId, UserType = u.UserType, ChannelId = u.Channel
                }));
            }

            Reply(c, h, res, e);
        }

        /// <summary>A login of an account's service and sub id that is still logged in is a relogin.</summary>
        private void Login(Connection c, Header h, LoginReq r, User u)
        {
            u ??= users.FirstOrDefault(x => x.Account == c.Account && x.ServiceId == h.ServiceId && x.SubId == h.SubId);
            var e = !ServiceIds.ContainsValue(h.ServiceId) ? ErrorCode.LoginFailInvalidServiceid
                : r.ChannelId != "" && !Channels.Contains(r.ChannelId) ? (ErrorCode) 314 // LOGIN_FAIL_INVALID_CHANNELID
                : u != null && u.UserType != r.UserType ? ErrorCode.LoginFailLoginedOtherUserType
                : u != null && u.Channel != r.ChannelId ? ErrorCode.LoginFailLoginedOtherChannel : 0;
            if (e != 0)
            {
                Reply(c, h, new LoginRes(), e);
                return;
            }

            var res = new LoginRes { IsRelogined = u != null, Payload = { r.Payload } };
            if (u == null)
            {
                users.Add(u = new User
                {
                    Account = c.Account, ServiceId = h.ServiceId, SubId = h.SubId, UserId = ++lastUserId,
                    UserType = r.UserType, Channel = r.ChannelId
                });
            }

            u.Conn = c;
            res.UserId = u.UserId;
            res.UserType = u.UserType;
            res.ChannelId = u.Channel;
            res.ServiceId = u.ServiceId;
            res.IsUserMatching = u.Match != null || u.PartyMatch != null;
            if (u.Room != null)
            {
                res.RejoinedRoomId = u.Room.Id;
                res.RejoinedRoomName = u.Room.Name;
                res.InternalPayload = Pack(c, Init(u));
            }

            Reply(c, h, res);
        }

        private void MatchRoom(Connection c, Header h, MatchRoomReq r, User u)
        {
            var room = rooms.FirstOrDefault(x => x != u.Room && x.ServiceId == u.ServiceId && x.Type == r.RoomType
                && x.Group == r.MatchingGroup && (r.RoomId == 0 || x.Id == r.RoomId));
            var e = u.Room != null && !r.MoveRoom ? ErrorCode.MatchRoomFailAlreadyJoinedRoom
                : room == null && !r.Create ? ErrorCode.MatchRoomFailMatchedRoomDoesNotExist : 0;
            if (e != 0)
            {
                Reply(c, h, new MatchRoomRes(), e);
                return;
            }

            if (u.Room != null)
            {
                Leave(u);
            }

            var created = room == null;
            room ??= NewRoom(u, r.RoomType, "", r.MatchingGroup);
            Reply(c, h, new MatchRoomRes
            {
                Created = created, RoomId = room.Id, RoomName = room.Name, Payload = { r.Payload }
            });
            Enter(u, room);
        }

        /// <summary>
        /// Two users waiting for the same room type and group are put in a new room; one left
        /// waiting gets MatchUserTimeout after MatchTimeoutMillis.
        /// </summary>
        private void MatchUserStart(Connection c, Header h, MatchUserStartReq r, User u)
        {
            if (u.Room != null)
            {
                Reply(c, h, new MatchUserStartRes(), ErrorCode.MatchUserStartFailAlreadyJoinedRoom);
                return;
            }

            Reply(c, h, new MatchUserStartRes { Payload = { r.Payload } });
            u.Match = (r.RoomType, r.MatchingGroup);
            var other = users.FirstOrDefault(x => x != u && x.ServiceId == u.ServiceId && x.Match == u.Match);
            if (other != null)
            {
                var room = NewRoom(u, r.RoomType, "", r.MatchingGroup);
                foreach (var member in new[] { other, u })
                {
                    member.Match = null;
                    Push(member, new MatchUserDone { Created = true, RoomId = room.Id });
                    Enter(member, room);
                }

                return;
            }

            // Each start bumps the ticket, so a timer left over from an earlier start finds a
            // different ticket and does nothing: after starts that give tickets 1 and 2, only the
            // second timer can send MatchUserTimeout.
            var ticket = ++u.MatchTicket;
            Task.Delay(MatchTimeoutMillis).ContinueWith(_ =>
            {
                lock (this)
                {
                    if (u.Match != null && u.MatchTicket == ticket && users.Contains(u))
                    {
                        u.Match = null;
                        Push(u, new MatchUserTimeout());
                    }
                }
            });
        }

        /// <summary>
        /// As MatchUserStart, for parties (a room's members, or a user outside a room): two parties
        /// waiting for the same room type and group are put in a new room, and every member gets
        /// MatchUserDone; a party left waiting gets MatchUserTimeout after MatchTimeoutMillis.
        /// </summary>
        private void MatchParty(User u, List<User> party)
        {
            var other = users.FirstOrDefault(x => !party.Contains(x) && x.ServiceId == u.ServiceId
                && x.PartyMatch == u.PartyMatch);
            if (other != null)
            {
                var room = NewRoom(u, u.PartyMatch.Value.Type, "", u.PartyMatch.Value.Group);
                foreach (var member in (other.Room?.Members ?? new List<User> { other }).Concat(party).ToList())
                {
                    member.PartyMatch = null;
                    if (member.Room != null)
                    {
                        Leave(member);
                    }

                    Push(member, new MatchUserDone { Created = true, RoomId = room.Id });
                    Enter(member, room);
                }

                return;
            }

            var ticket = party.Max(x => x.MatchTicket) + 1;
            party.ForEach(x => x.MatchTicket = ticket);
            Task.Delay(MatchTimeoutMillis).ContinueWith(_ =>
            {
                lock (this)
                {
                    foreach (var member in party.Where(x =>
                                 x.PartyMatch != null && x.MatchTicket == ticket && users.Contains(x)))
                    {
                        member.PartyMatch = null;
                        Push(member, new MatchUserTimeout());
                    }
                }
            });
        }

        private Room NewRoom(User u, string type, string name, string group)
        {
            var room = new Room
            {
                Id = ++lastRoomId, ServiceId = u.ServiceId, Channel = u.Channel, Type = type, Name = name, Group = group
            };
            rooms.Add(room);
            return room;
        }

        private void Enter(User u, Room room)
        {
            room.Members.Add(u);
            u.Room = room;
            u.SyncKey = ++room.LastSyncKey;
            Push(u, Init(u));
        }

        private void Leave(User u)
        {
            u.Room.Members.Remove(u);
            if (u.Room.Members.Count == 0)
            {
                rooms.Remove(u.Room);
            }

            u.Room = null;
        }

        private void Remove(User u)
        {
            if (u.Room != null)
            {
                Leave(u);
            }

            u.Match = null;
            users.Remove(u);
        }

        private InitSync Init(User u)
        {
            var init = new InitSync { SyncKey = u.SyncKey, SyncMap = new SyncMap(), ServerSyncTime = Now };
            init.SyncMap.Syncs.Add(u.Room.Syncs);
            init.CustomProperty.Add(u.Room.Properties);
            return init;
        }

        /// <summary>Custom properties go to every member, the sender too, as clients keep only what they receive.</summary>
        private static void Relay(User u, IMessage message, bool toSender)
        {
            foreach (var member in u.Room.Members.Where(m => toSender || m != u))
            {
                Push(member, message);
            }
        }

        private ChannelCountInfo Count(int serviceId, string channel)
        {
            return new ChannelCountInfo
            {
                ChannelId = channel,
                UserCount = users.Count(u => u.ServiceId == serviceId && u.Channel == channel),
                RoomCount = rooms.Count(r => r.ServiceId == serviceId && r.Channel == channel)
            };
        }

        /// <summary>A channel's info is its count info, packed as a payload.</summary>
        private ChannelInfo Info(Connection c, int serviceId, string channel)
        {
            return new ChannelInfo { Payload = { Pack(c, Count(serviceId, channel)) } };
        }
    }
}
