// Stand-in for a network label printer, which this machine lacks: listens on 127.0.0.1, on the port given as
// the argument (9100 by default), and writes each job that it receives to its output.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

var port = args.Length > 0 ? int.Parse(args[0]) : 9100;
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"Printer stand-in listening on 127.0.0.1:{port}");
while (true)
{
    using (var client = listener.AcceptTcpClient())
    using (var reader = new StreamReader(client.GetStream(), Encoding.UTF8))
    {
        Console.WriteLine($"--- job from {client.Client.RemoteEndPoint} ---");
        Console.WriteLine(reader.ReadToEnd());
    }
}
