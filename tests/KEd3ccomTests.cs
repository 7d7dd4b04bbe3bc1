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
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own KEd3ccom, connection
    /// and login.
    /// </summary>
    readonly KEd3ccom server = new KEd3ccom();
    readonly ServerLog printed = new ServerLog();
    readonly TextWriter console = Console.Out;

    // Keeps what the stand-in prints, and drops the session's connection once right after the
    // server has received the call whose line starts with DropAfter.
    class ServerLog : StringWriter
    {
        /// <summary>
        /// Prefix of a printed call line; it is cleared on the first match, so only one call is
        /// dropped.
        /// </summary>
        public string DropAfter;
        public override void WriteLine(string value)
        {
            base.WriteLine(value);
            if (DropAfter != null && value.StartsWith(DropAfter))
            {
                DropAfter = null;
                OperationContext.Current.Channel.Abort();
            }
        }
    }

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
        // The new host has no session or login, so the next call works only if KEd3ccom reconnects
        // and logs in again.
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

    [Fact]
    public void RunsSql()
    {
        Login();
        object answer;
        string error;
        Assert.Equal(2, server.EjecutarSQL(new object[] { "select * from t where id = ?", 7 }, out answer, out error));
        Assert.Equal(new object[] { "select * from t where id = ?", 7 }, answer);
        Assert.Equal("EjecutarSQL: 2 items received", error);
    }

    [Fact]
    public void SendsMail()
    {
        Login();
        object answer;
        string error;
        Assert.Equal(3, server.EnviarCorreo(new object[] { "ana@example.com", "Subject", "Body" }, out answer, out error));
        Assert.Equal(new object[] { "ana@example.com", "Subject", "Body" }, answer);
        Assert.Equal("EnviarCorreo: 3 items received", error);
    }

    [Fact]
    public void SendsGenericRequests()
    {
        Login();
        object answer;
        Assert.Equal(2, server.Generic(new object[] { "request", 5 }, out answer));
        Assert.Equal(new object[] { "request", 5 }, answer);
        // DBNull.Value given in place of an array is expected to reach the server as the one-item
        // array {""}, so the echoed count is 1.
        Assert.Equal(1, server.Generic(DBNull.Value, out answer));
        Assert.Equal(new object[] { "" }, answer);
    }

    [Fact]
    public void FindsProgramPaths()
    {
        Login();
        object paths;
        server.BuscarPathProgramaArreglo(new object[] { "NOMINA", "CONTAB" }, "params", "A", "ana", out paths);
        Assert.Equal(new object[] { "NOMINA", "CONTAB", "params", "A", "ana" }, paths);
    }

    [Fact]
    public void RecordsExitsAssignsCompanyAndGeneratesRmt()
    {
        Login();
        server.ActualizarSalidas("NOMINA");
        server.AsignaEmpresa(new object[] { "EMP01", "ana" });
        Assert.Equal(3, server.GenerarRMT(new object[] { "EMP01", 2026, 12 }));
        Assert.Contains("ActualizarSalidas(\"NOMINA\")", printed.ToString());
        Assert.Contains("AsignaEmpresa([\"EMP01\", \"ana\"])", printed.ToString());
    }

    [Fact]
    public void ReadsProviderData()
    {
        Login();
        int records;
        object parameters = DBNull.Value;
        object owner = "owner";
        // A null command text and DBNull parameters are expected back as "" and {""}, while the
        // ref parameters are expected to come back as "".
        Assert.Equal(new object[] { "", new object[] { "" } },
            server.AS_GetRecords("dspEmpleados", -1, out records, 0, null, ref parameters, ref owner));
        Assert.Equal("", parameters);
        parameters = new object[] { "id", 7 };
        Assert.Equal(new object[] { "select * from t", new object[] { "id", 7 } },
            server.AS_GetRecords("dspEmpleados", -1, out records, 0, "select * from t", ref parameters, ref owner));
        Assert.Equal(2, records);

        Assert.Equal(new object[] { "dspCargos", "owner" }, server.AS_GetParams("dspCargos", ref owner));
        Assert.Equal(new object[] { "row", 1 }, server.AS_RowRequest("dspCargos", new object[] { "row", 1 }, 2, ref owner));
        Assert.Equal(new object[] { "data", 1 }, server.AS_DataRequest("dspCargos", new object[] { "data", 1 }));
        Assert.Equal(new object[] { "" }, server.AS_DataRequest("dspCargos", DBNull.Value));
        // Providers are listed in the order of first use, each once, although dspCargos was used
        // three times.
        Assert.Equal(new object[] { "dspEmpleados", "dspCargos" }, server.AS_GetProviderNames());
    }

    [Fact]
    public void WritesProviderData()
    {
        Login();
        int errors;
        object owner = null;
        Assert.Equal(DBNull.Value, server.AS_ApplyUpdates("dspEmpleados", new object[] { "delta", 1 }, 0, out errors, ref owner));
        Assert.Equal(0, errors);
        object parameters = new object[] { 7 };
        server.AS_Execute("dspEmpleados", "delete from t where id = ?", ref parameters, ref owner);
        Assert.Contains("AS_Execute(\"dspEmpleados\", \"delete from t where id = ?\", [7], null)", printed.ToString());
    }

    [Fact]
    public void ReconnectsAndLogsInAgainAfterADrop()
    {
        Login();
        printed.DropAfter = "EjecutarSQL";
        object answer;
        string error;
        Assert.Throws<COMException>(() => server.EjecutarSQL(new object[] { "insert 1" }, out answer, out error));
        // This second call succeeds only if KEd3ccom opened a new session and logged in again.
        Assert.Equal(1, server.EjecutarSQL(new object[] { "select 1" }, out answer, out error));
        Assert.Equal(new object[] { "select 1" }, answer);
        // The dropped insert was printed once, so the failed call was not sent again.
        Assert.Single(printed.ToString().Split('\n'), line => line.StartsWith("EjecutarSQL([\"insert 1\"])"));

        printed.DropAfter = "AS_ApplyUpdates";
        int errors;
        object owner = null;
        Assert.Throws<COMException>(() => server.AS_ApplyUpdates("dspEmpleados", "delta", 0, out errors, ref owner));
        // The dropped AS_ApplyUpdates likewise reached the server only once.
        Assert.Single(printed.ToString().Split('\n'), line => line.StartsWith("AS_ApplyUpdates"));

        DropConnection();
        int records;
        object parameters = "id";
        // After the host restart, a single string passed as ref parameters is expected to arrive
        // wrapped in a one-item array.
        Assert.Equal(new object[] { "", new object[] { "id" } },
            server.AS_GetRecords("dspEmpleados", -1, out records, 0, null, ref parameters, ref owner));
    }

    [Fact]
    public void TurnsServerFaultsIntoComExceptions()
    {
        object answer;
        COMException fault = Assert.Throws<COMException>(() => server.Generic(new object[] { "request" }, out answer));
        Assert.Equal("Generic: the session has not logged in", fault.Message);
    }

    [Fact]
    public void RejectsAPayloadThatIsNotAnArrayAndDoesNotReconnectOnExecute()
    {
        object user;
        string error;
        Assert.Throws<COMException>(() => server.ProgramLogin("ana", out user, out error));

        Login();
        DropConnection();
        object parameters = null;
        object owner = null;
        Assert.Throws<COMException>(() => server.AS_Execute("dspEmpleados", "delete from t", ref parameters, ref owner));
        // The only printed ProgramLogin comes from Login(). The string payload never reached the
        // server, and AS_Execute after the drop did not log in again.
        Assert.Single(printed.ToString().Split('\n'), line => line.StartsWith("ProgramLogin"));
    }

    [Fact]
    public void ClosesTheChannelOnDispose()
    {
        Login();
        server.Dispose();
        // After Dispose, calls fail instead of reconnecting.
        Assert.Throws<COMException>(() => server.BuscarFechaServidor());
    }
}
