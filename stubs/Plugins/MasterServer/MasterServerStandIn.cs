// Stand-in for the game's master-data server: answers get_rootmaster.php and get_master.php?master=NAME
// with NAME.json from a folder, listening on loopback only. The game keeps its own URLs; WWW reaches this
// server through its proxy setting, so requests arrive with absolute URIs (plain paths work as well).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public class MasterServerStandIn
{
    readonly string folder;
    TcpListener listener;

    public MasterServerStandIn(string folder)
    {
        this.folder = folder;
    }

    // Listens on 127.0.0.1:port (0 picks a free port) and gives the port.
    public int Start(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        var l = listener;
        Task.Run(async () =>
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
                _ = Task.Run(() => Serve(client));
            }
        });
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public void Stop()
    {
        listener.Stop();
    }

    void Serve(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            string line = reader.ReadLine() ?? string.Empty;
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            string[] parts = line.Split(' ');
            var uri = new Uri(new Uri("http://127.0.0.1/"), parts.Length > 1 ? parts[1] : "/");
            string name = uri.AbsolutePath.EndsWith("/get_rootmaster.php") ? "RootMaster"
                : uri.AbsolutePath.EndsWith("/get_master.php") ? HttpUtility.ParseQueryString(uri.Query)["master"] : null;
            string file = name == null ? null : Path.Combine(folder, Path.GetFileName(name) + ".json");
            bool found = file != null && File.Exists(file);
            byte[] body = found ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("not found");
            string status = found ? "200 OK" : "404 Not Found";
            Console.WriteLine("master server: " + line + " -> " + status);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
                + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
