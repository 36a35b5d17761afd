/*
 * Holds one row of the purchase-count report that the service returns as JSON. cantidadCompra is
 * the number of sales rows counted for one group, and the other properties identify the client and
 * the NOM_SUC and NOM_CIUD values of that group. The service uses the empty constructor and sets
 * every property from the data reader. Of the two full constructors, the six-argument one leaves
 * cedula_cliente null.
 */
using System.Runtime.Serialization;

namespace WCFdeber
{
    public class CantidadCSucursal
    {
        public CantidadCSucursal(int cantidadCompra, int cOD_CLI, string nOM_CLIE, string aPELL_CLIE, string nOM_SUC, string nOM_CIUD)
        {
            this.cantidadCompra = cantidadCompra;
            COD_CLI = cOD_CLI;
            NOM_CLIE = nOM_CLIE;
            APELL_CLIE = aPELL_CLIE;
            NOM_SUC = nOM_SUC;
            NOM_CIUD = nOM_CIUD;
        }

        public CantidadCSucursal()
        {
        }
        public CantidadCSucursal(int cantidadCompra, int cOD_CLI, string cedula_cliente, string nOM_CLIE, string aPELL_CLIE, string nOM_SUC, string nOM_CIUD)
        {
            this.cantidadCompra = cantidadCompra;
            COD_CLI = cOD_CLI;
            this.cedula_cliente = cedula_cliente;
            NOM_CLIE = nOM_CLIE;
            APELL_CLIE = aPELL_CLIE;
            NOM_SUC = nOM_SUC;
            NOM_CIUD = nOM_CIUD;
        }

        [DataMember]
        public int cantidadCompra { get; set; }
        [DataMember]
        public int COD_CLI { get; set; }
        [DataMember]
        public string cedula_cliente { get; set; }
        [DataMember]
        public string NOM_CLIE { get; set; }
        [DataMember]
        public string APELL_CLIE { get; set; }
        [DataMember]
        public string NOM_SUC { get; set; }
        [DataMember]
        public string NOM_CIUD { get; set; }
    }
}
