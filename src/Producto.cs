/*
 * Holds one product row for the productos endpoint; the service sets all five properties from the
 * Producto table, narrowing PRECIO to float and keeping STOCK as the column's text.
 */
using System.Runtime.Serialization;

namespace WCFdeber
{
    public class Producto
    {
        [DataMember]
        public int COD_PROD { get; set; }
        [DataMember]
        public string NOM_PROD { get; set; }
        [DataMember]
        public float PRECIO { get; set; }
        [DataMember]
        public string STOCK { get; set; }
        [DataMember]
        public int CATEG_PROD { get; set; }

        public Producto()
        {
        }

        public Producto(int cOD_PROD, string nOM_PROD, float pRECIO, string sTOCK, int cATEG_PROD)
        {
            COD_PROD = cOD_PROD;
            NOM_PROD = nOM_PROD;
            PRECIO = pRECIO;
            STOCK = sTOCK;
            CATEG_PROD = cATEG_PROD;
        }
    }
}
