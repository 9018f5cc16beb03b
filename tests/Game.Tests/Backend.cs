using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServer;

/// <summary>The backend stand-in for one test: in this process on a free port, with every host of
/// stubs/hosts.txt pointed at it through a temp hosts file (env UNITY_HOSTS).</summary>
public sealed class Backend : IDisposable
{
    public readonly BackendServer Server = new BackendServer();
    readonly string hosts = Path.GetTempFileName();

    public Backend()
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Server.Start(port);
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "stubs", "hosts.txt"))) dir = Path.GetDirectoryName(dir);
        File.WriteAllLines(hosts, File.ReadAllLines(Path.Combine(dir, "stubs", "hosts.txt"))
            .Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l.Split(' ')[0] + " 127.0.0.1:" + port));
        Environment.SetEnvironmentVariable("UNITY_HOSTS", hosts);
    }

    public Store State { get { return Server.State; } }

    public void Dispose()
    {
        Server.Stop();
        Environment.SetEnvironmentVariable("UNITY_HOSTS", null);
        File.Delete(hosts);
    }
}
