// Plays the desktop application's part, which creates KEd3ccomBD.KEd3ccom through COM:
// Example.exe host port user password statement
using System;
using KEd3ccomBD;

static class Example
{
    static void Main(string[] args)
    {
        // Host and port stay strings, as given on the command line, and are set before the first
        // call.
        KEd3ccom server = new KEd3ccom();
        server.Set_Appserver(args[0], args[1]);
        object login;
        string error;
        // User and password go packed in one object array; a result of 1 means the login was
        // refused, and error then holds the reason.
        int result = server.ProgramLogin(new object[] { args[2], args[3] }, out login, out error);
        Console.WriteLine("ProgramLogin: " + result + " " + error);
        if (result == 1)
            return;
        Console.WriteLine("BuscarFechaServidor: " + server.BuscarFechaServidor());
        object answer;
        Console.WriteLine("EjecutarSQL: " + server.EjecutarSQL(new object[] { args[4] }, out answer, out error));
        // The answer arrives as an object array, so it is printed item by item.
        foreach (object item in (object[])answer)
            Console.WriteLine("  " + item);
        Console.WriteLine("EjecutarSQL error text: " + error);
        server.Dispose();
    }
}
