// Stand-in for a network receipt printer: not part of the product.
// Listens on 127.0.0.1:<port> (default 9100) and appends every byte it receives to a file
// (default ag-yazici.bin), as a raw-TCP (JetDirect) receipt printer would take them.
// Usage: dotnet run --project stubs/AgYazici -- [port] [file]
using System.Net;
using System.Net.Sockets;

var port = args.Length > 0 ? int.Parse(args[0]) : 9100;
var dosya = Path.GetFullPath(args.Length > 1 ? args[1] : "ag-yazici.bin");
var dinleyici = new TcpListener(IPAddress.Loopback, port);
dinleyici.Start();
Console.WriteLine($"AgYazici (stand-in) listening on 127.0.0.1:{port}, writing to {dosya}");
var kilit = new SemaphoreSlim(1, 1);

while (true)
{
    var istemci = await dinleyici.AcceptTcpClientAsync();
    _ = Task.Run(async () =>
    {
        using (istemci)
        {
            using var bellek = new MemoryStream();
            await istemci.GetStream().CopyToAsync(bellek);
            await kilit.WaitAsync();
            try
            {
                await using var cikti = new FileStream(dosya, FileMode.Append, FileAccess.Write);
                bellek.Position = 0;
                await bellek.CopyToAsync(cikti);
            }
            finally { kilit.Release(); }
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {bellek.Length} bytes from {istemci.Client.RemoteEndPoint}");
        }
    });
}
