// Stand-in for Microsoft SQL Server, which cannot be had on these machines: a small TDS server
// that runs the T-SQL the product sends on a SQLite database. A new database file is given the
// iMIS tables of imis.sql. Usage: SqlServer [--port N] [--db FILE]; it prints "listening on
// 127.0.0.1:N" once it accepts connections. Any user name and password are let in.
using System.Net;
using System.Net.Sockets;
using SqlServerStandIn;

var port = 1433;
string db = null;
for (var i = 0; i < args.Length - 1; i++)
{
    if (args[i] == "--port") port = int.Parse(args[i + 1]);
    if (args[i] == "--db") db = args[i + 1];
}
db ??= Path.Combine(Path.GetTempPath(), $"sqlserver-standin-{Guid.NewGuid():N}.db");

var engine = new Engine(db);
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"listening on 127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}");
var spid = 50;
while (true)
{
    var client = listener.AcceptTcpClient();
    client.NoDelay = true;
    var session = new TdsSession(client, engine, Interlocked.Increment(ref spid));
    new Thread(session.Run) { IsBackground = true }.Start();
}
