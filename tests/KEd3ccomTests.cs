using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using AppServer;
using KEd3ccomBD;
using Xunit;

// Each test drives KEd3ccom as the desktop application does, against the stand-in application
// server opened on a free loopback port.
public class KEd3ccomTests : IDisposable
{
    readonly int port;
    ServiceHost host;
    readonly KEd3ccom server = new KEd3ccom();
    readonly StringWriter printed = new StringWriter();
    readonly TextWriter console = Console.Out;

    public KEd3ccomTests()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        host = StandInServer.Open(port);
        Console.SetOut(printed);
        server.Set_Appserver("localhost", port.ToString());
    }

    public void Dispose()
    {
        Console.SetOut(console);
        host.Abort();
    }

    void Login()
    {
        object user;
        string error;
        Assert.Equal(0, server.ProgramLogin(new object[] { "ana", "secret" }, out user, out error));
    }

    void DropConnection()
    {
        host.Close();
        host = StandInServer.Open(port);
    }

    [Fact]
    public void LogsInAndReadsTheServerDate()
    {
        object user;
        string error;
        Assert.Equal(0, server.ProgramLogin(new object[] { "ana", "secret" }, out user, out error));
        Assert.Equal(new object[] { "ana" }, user);
        Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));

        Assert.Equal(1, server.ProgramLogin(new object[] { "", "secret" }, out user, out error));
        Assert.Equal("Login refused: no user given", error);
    }
}
