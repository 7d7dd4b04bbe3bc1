/*
 * Exposes a COM class that forwards each call from a COM client to a WCF session channel held in
 * com, casting variant arguments to object[] and turning WCF exceptions into COMException.
 * Set_Appserver must run first to build the channel, and ProgramLogin stores its input so that
 * InicializaServer can rebuild the channel and log in again with the same data. After a
 * CommunicationException or TimeoutException, some methods reconnect and repeat the call once,
 * some reconnect and still throw so the request is not sent twice, and the rest only throw.
 * Dispose closes the channel, or aborts it when it is faulted.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using KactusDiscovery;
using KEd3ccomBD.ServiceReference;


namespace KEd3ccomBD
{
    [ComVisible(true)]
    [Guid("89C6434E-A441-4D01-AB41-8AABC31D7418")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KEd3ccomBD.KEd3ccom")]
    public class KEd3ccom : IKEd3ccom, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// WCF proxy used for every remote call. It is null until Set_Appserver runs, so a call
        /// made before that fails with a NullReferenceException, which the general catch wraps into
        /// a COMException.
        /// </summary>
        IKEd3ccomWCF com;
        /// <summary>
        /// Last login input, kept so that InicializaServer can log in again on a new channel; it
        /// stays null if ProgramLogin has never run.
        /// </summary>
        object g_data_in;
        /// <summary>
        /// Receive the out values of the re-login in InicializaServer; g_Txterror becomes the text
        /// of the COMException thrown when that login returns 1.
        /// </summary>
        object g_data_out;
        string g_Txterror;
        /// <summary>
        /// Host and port from the last Set_Appserver call, reused by InicializaServer to rebuild
        /// the channel.
        /// </summary>
        string g_host;
        string g_port;


        

        /// <summary>
        /// Fixed user-facing text appended to the exception type name when a call fails with a
        /// communication error or a timeout; some methods join the two directly, others put two
        /// spaces between them.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Public parameterless constructor for COM activation; no channel exists until
        /// Set_Appserver is called.
        /// </summary>
        public KEd3ccom()
        {

        }
        /// <summary>
        /// Rebuilds the channel from the stored host and port and repeats the login with the stored
        /// input. It throws only when ProgramLogin returns 1; because ProgramLogin returns 0 on its
        /// own communication or timeout failures, a reconnect that cannot reach the server does not
        /// throw here.
        /// </summary>
        void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }
        /// <summary>
        /// Stores host and port before building the channel, so that a later reconnect reuses them.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;
            // Aborts the old channel before replacing it. Every later call, and every
            // reconnect, goes through this field.
            if (com != null)
                ((IClientChannel)com).Abort();
            com = new ServiceWrapper<IKEd3ccomWCF>(host, port).Channel;
        }

        #region IAppServer Members

        /// <summary>
        /// Sends a batch of changes; ErrorCount and OwnerData come back from the server through out
        /// and ref.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object Result;
            try
            {
                Result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                // A null result is returned as DBNull.Value, which COM interop marshals as a null
                // variant rather than an empty one.
                if (Result == null)
                {
                    return DBNull.Value;
                }
                else
                    return Result;
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so this catch has to stay
                // before that one; only the server's fault message is passed on.
                throw new COMException(ex.Message);
            }//fin Exception

            catch (CommunicationException ex)
            {
                // A dropped connection gets one reconnect but no retry, because the server may
                // already have applied the batch. An exception from InicializaServer is not
                // caught here and reaches the caller as is.
                InicializaServer();
                throw new COMException(ex.GetType().FullName + Message);
            }//fin CommunicationException
            catch (TimeoutException ex)
            {
                // A timeout also reconnects without sending the batch again.
                InicializaServer();
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception e)
            {

                // Any other exception, including one from a null channel, becomes a COMException
                // whose text is the type name joined directly to the message.
                throw new COMException(e.GetType().FullName + e.Message);

            }//fin de Exception
        }
        //fin de AS_ApplyUpdates

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null command text is sent as an empty string.
            if (CommandText == null)
                CommandText = "";
            // DBNull parameters become an empty string, which the next step wraps, so the server
            // receives { "" }.
            if (Params is DBNull)
            {
                Params = "";
            }

            object[] Parameters;

            // An array is passed as it is; any single value is wrapped, so Params = 5 is sent as {
            // 5 }.
            if (Params is object[])
            {
                Parameters = (object[])Params;
            }
            else
            {
                Parameters = new object[] { Params };
            }

            object ArrayFinal;
            try
            {
                // Parameters goes to the server by ref, but the caller's Params is then set to an
                // empty string, so values the server writes back into it do not reach the caller.
                ArrayFinal = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Parameters, ref OwnerData);
                Params = "";
                return ArrayFinal;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Reconnects and repeats the read once. The repeat is outside any try, so a second
                // failure reaches the caller as the raw WCF exception rather than a COMException.
                InicializaServer();
                ArrayFinal = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Parameters, ref OwnerData);
                Params = "";
                return ArrayFinal;

            }
            catch (TimeoutException ex)
            {
                // A timeout is handled the same way: a reconnect, then one repeated read.
                InicializaServer();
                ArrayFinal = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Parameters, ref OwnerData);
                Params = "";
                return ArrayFinal;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        //fin de AS_GetRecords

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] Parameters;

            // Data is cast outside the try, so a value that is neither DBNull nor object[] throws
            // InvalidCastException straight to the caller.
            if (!(Data is DBNull))
            {
                Parameters = (object[])Data;
            }
            else
            {
                // DBNull is sent as a one-element array holding an empty string.
                Parameters = new Object[] { "" };
            }

            try
            {
                return com.AS_DataRequest(ProviderName, Parameters);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Reconnects and repeats the request once; no catch covers the repeat.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, Parameters);
            }
            catch (TimeoutException ex)
            {
                // Unlike AS_GetRecords, a timeout here neither reconnects nor repeats the request.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        //fin de AS_DataRequest

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // After a dropped connection the provider names are fetched again on the new
                // channel; a timeout only throws.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {

                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        //fin de AS_GetProviderNames

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Repeats the call with the same OwnerData after reconnecting; a second failure is
                // not caught.
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);

            }
            catch (TimeoutException ex)
            {

                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception e)
            {

                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        //fin de AS_GetParams

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Reconnects and repeats the row request once; a timeout is not repeated.
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }

        }//fin de AS_RowRequest

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {

            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // A communication failure neither reconnects nor repeats the command, and only the
                // exception's message is reported, without the type name or the inactivity text.
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }

        }
        //fin de AS_Execute 

        #endregion

        #region IKEd3ccom Members


        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the call, so InicializaServer can replay this login after a
                // reconnect even when this attempt fails.
                g_data_in = p_data_in;
                object[] dataOut;
                // The input must be an object[]; anything else throws InvalidCastException, which
                // the last catch turns into a COMException.
                int result = com.ProgramLogin((object[])p_data_in, out dataOut, out p_txtError);
                p_data_out = dataOut;


                return result;

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Communication failures and timeouts do not throw: the result is 0, p_data_out
                // holds the boxed integer 0 and p_txtError holds the exception message.
                p_data_out = 0;
                p_txtError = ex.Message;

                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;

                return 0;
            }
            catch (Exception e)
            {
                // Unlike most methods here, the message carries no type name.
                throw new COMException(e.Message);
            }
        }//fin ProgramLogin

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] dataIn;

            // DBNull is sent as { "" }; any other value is cast outside the try, so a non-array
            // input throws InvalidCastException straight to the caller.
            if (pDataIN is DBNull)
            {
                dataIn = new Object[] { "" };
            }
            else
            {
                dataIn = (object[])pDataIN;
            }
            try
            {
                object[] dataOut;
                int result = com.Generic(dataIn, out dataOut);
                pDataOUT = dataOut;
                return result;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Neither failure kind reconnects here, so the channel stays as it is until
                // Set_Appserver or a reconnecting method replaces it.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }//fin de Generic

        /// <summary>
        /// Returns the server's date and time; failures are reported with the type name and the
        /// text separated by two spaces, and no reconnect is made.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        }//fin de BuscarFechaServidor

        /// <summary>
        /// Sends a code to the server and waits for it to finish; nothing is returned and failures
        /// do not reconnect.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        }//fin de ActualizarSalidas

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] dataOut;
                // The cast is inside the try, so a non-array input comes back as a COMException
                // whose text starts with System.InvalidCastException.
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out dataOut);
                pDataOUT = dataOut;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        }//fin de BuscarPathProgramaArreglo

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // Returns the server's integer result unchanged; a non-array input is reported as
                // a COMException in the same way as in BuscarPathProgramaArreglo.
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        }//fin de GenerarRMT

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // Passes the array to the server and returns nothing; failures do not reconnect.
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        }//fin de AsignaEmpresa


        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] dataOut;
                // The server fills pStError, and its result and output array are passed back
                // unchanged.
                int result = com.EjecutarSQL((object[])pDataIN, out dataOut, out pStError);

                pDataOUT = dataOut;

                return result;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Opens a new session but does not run the statement again, because it may
                // already have run on the server.
                InicializaServer();
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                // A timeout also opens a new session without sending the statement again.
                InicializaServer();
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        }//fin de EjecutarSQL


        public int EnviarCorreo(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] dataOut;
                int result = com.EnviarCorreo((object[])pDataIn, out dataOut, out pStError);

                pDataOut = dataOut;

                return result;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Failures do not reconnect, and the mail request is not sent again.
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        }//fin de EnviarCorreo


        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the channel if one was built; com keeps its reference afterwards.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                    // A faulted WCF channel cannot be closed gracefully, because Close would
                    // throw, so it is aborted instead.
                    if (((IClientChannel)com).State == CommunicationState.Faulted)
                    {
                        ((IClientChannel)com).Abort();
                    }
                    else
                    {
                        ((IClientChannel)com).Close();
                    }//fin if
            }//fin if
        }//fin de Dispose


        /// <summary>
        /// Has an event-handler signature and an empty body, so invoking it has no effect.
        /// </summary>
        void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        #endregion
    }//fin de KEd3ccom clase
}
