/*
 * Declares the COM-visible contract, with a fixed GUID, that KEd3ccom implements; data arguments
 * are typed object so COM clients can pass variants, which the implementation casts to object[]
 * before calling the WCF service.
 */
using System;
using System.Runtime.InteropServices;

namespace KEd3ccomBD
{
    [Guid("903D39D6-1BC0-459D-9722-2DF04710BFB2")]
    [ComVisible(true)]
    public interface IKEd3ccom 
    {
        void Set_Appserver(string host, string port);
        /// <summary>
        /// Returns the server's login status unchanged; the reconnect logic treats 1 as a failed
        /// login.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int EnviarCorreo(object pDataIn, out object pDataOut, out string pStError);
    }//fin de interfaz
}
