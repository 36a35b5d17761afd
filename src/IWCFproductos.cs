/*
 * Declares the REST contract of the service as seven GET routes, each answering with a JSON body
 * that is the returned list, or an empty array when no rows match. Four routes take no input. The
 * three with a path variable ({nombre} or {cedula}) pass that segment as a string to the method
 * parameter of the same name. WCFproductos implements every operation.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace WCFdeber
{
    [ServiceContract]
    public interface IWCFproductos
    {
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "productos",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        List<Producto> DevolverListaProductos();
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "empleados",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        List<Empleado> DevolverEmpleado();
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "listaclientes",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        List<Cliente> DevolverListaClientes();
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "empleado/{nombre}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        List<Empleado> DevolverEmpleadoporNombre(string nombre);
        /// <summary>
        /// Returns Cliente rows whose CEDULA equals the path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "cliente/{cedula}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        List<Cliente> DevolverEmpleadoporCedula(string cedula);
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "cantidadcompra",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        List<CantidadCSucursal> DevolverListaCantidadCompra();
        /// <summary>
        /// Returns the same report as cantidadcompra, limited to the client whose CEDULA equals the
        /// path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "cantidadcomprasucursal/{cedula}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        List<CantidadCSucursal> DevolverListaCantidadCompraPorCedula(string cedula);
    }

}
