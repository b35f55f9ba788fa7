// Stand-in for the game server, written for this project: console host; each input line is a push command.
using System;
using System.Threading;
using Stubs;

var port = args.Length > 0 ? int.Parse(args[0]) : 18200;
var server = new GameServer();
// the app protocol of examples/ConnectorExample
server.ProtobufNumbers["wrappers.proto"] = 1;
server.Start(port, args.Length > 1 ? int.Parse(args[1]) : port + 1);
Console.WriteLine($"GameServer stand-in on 127.0.0.1:{server.Port}, TLS 1.2 on 127.0.0.1:{server.SecurePort}");
Console.WriteLine($"CA certificate: {GameServer.CaFile} (clients trust it with SSL_CERT_FILE={GameServer.CaFile})");
Console.WriteLine("commands: notice TEXT, kickout TEXT, forcelogout, forceleaveroom, movechannel CHANNEL, "
    + "clientstatecheck, closesession, closeconnection, quit");
string line;
while ((line = Console.ReadLine()) != "quit")
{
    if (line == null)
    {
        // no console: serve until killed
        Thread.Sleep(Timeout.Infinite);
    }

    if (line.Trim() != "")
    {
        Console.WriteLine(server.Command(line));
    }
}

server.Stop();
