// Stand-in for the application server that KEd3ccom talks to over WCF, which can't be had here.
// It serves the IKEd3ccomWCF contract on loopback, prints each call it receives, keeps a login
// per session, and answers from each call's own input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KactusDiscovery;
using KEd3ccomBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class StandInServer : IKEd3ccomWCF
    {
        string user;
        readonly List<object> providers = new List<object>();

        static void Main(string[] args)
        {
            using (ServiceHost host = Open(int.Parse(args[0])))
            {
                Console.WriteLine("Stand-in application server on port " + args[0] + "; press Enter to stop.");
                Console.ReadLine();
            }
        }

        /// <summary>Opens the stand-in on net.tcp://localhost:{port}/IKEd3ccomWCF.</summary>
        public static ServiceHost Open(int port)
        {
            ServiceHost host = new ServiceHost(typeof(StandInServer));
            KnownArraysBehavior.Apply(host.AddServiceEndpoint(typeof(IKEd3ccomWCF), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + port + "/IKEd3ccomWCF"));
            host.Open();
            return host;
        }

        static string Show(object value)
        {
            if (value is object[] items)
                return "[" + string.Join(", ", items.Select(Show)) + "]";
            return value is string ? "\"" + value + "\"" : value == null ? "null" : value.ToString();
        }

        /// <summary>Prints the call and faults it when the session has not logged in.</summary>
        void Receive(string operation, params object[] args)
        {
            Console.WriteLine(operation + "(" + string.Join(", ", args.Select(Show)) + ")");
            if (user == null && operation != "ProgramLogin")
                throw new FaultException(operation + ": the session has not logged in");
        }

        void Use(string providerName)
        {
            if (!providers.Contains(providerName))
                providers.Add(providerName);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Receive("ProgramLogin", new object[] { pDataIN });
            pDataOUT = null;
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "Login refused: no user given";
                return 1;
            }
            user = (string)pDataIN[0];
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Receive("Generic", new object[] { pDataIN });
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Receive("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Receive("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Receive("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Concat(new object[] { pStParams, pStTipUsua, pStCodUsua }).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Receive("GenerarRMT", new object[] { pDataIN });
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Receive("AsignaEmpresa", new object[] { pDataIN });
        }

        /// <summary>Hands the payload back with its count and a text that names the operation.</summary>
        int Answer(string operation, object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Receive(operation, new object[] { pDataIN });
            pDataOUT = pDataIN;
            pStError = operation + ": " + pDataIN.Length + " items received";
            return pDataIN.Length;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            return Answer("EjecutarSQL", pDataIN, out pDataOUT, out pStError);
        }

        public int EnviarCorreo(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            return Answer("EnviarCorreo", pDataIn, out pDataOut, out pStError);
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Receive("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            Use(ProviderName);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Receive("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            Use(ProviderName);
            RecsOut = Params.Length;
            return new object[] { CommandText, Params };
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Receive("AS_DataRequest", ProviderName, Data);
            Use(ProviderName);
            return Data;
        }

        public object AS_GetProviderNames()
        {
            Receive("AS_GetProviderNames");
            return providers.ToArray();
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Receive("AS_GetParams", ProviderName, OwnerData);
            Use(ProviderName);
            return new object[] { ProviderName, OwnerData };
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Receive("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            Use(ProviderName);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Receive("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            Use(ProviderName);
        }
    }
}
