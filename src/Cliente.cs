/*
 * Holds one client row for the client endpoints, filled by the service through the empty
 * constructor and the property setters. OPERADORA holds the NOM_OPE text from the joined Operadora
 * table, not the client's COD_OPE. Every text property is set from the column's ToString, so
 * database NULLs arrive as empty strings rather than null.
 */
using System.Runtime.Serialization;

namespace WCFdeber
{
    public class Cliente
    {
        [DataMember]
        public int COD_CLIE { get; set; }
        [DataMember]
        public string NOM_CLIE { get; set; }
        [DataMember]
        public string APELL_CLIE { get; set; }
        [DataMember]
        public string DIR_CLIE { get; set; }
        [DataMember]
        public string TEL_CLIE { get; set; }
        [DataMember]
        public string EMAIL { get; set; }
        [DataMember]
        public string CEDULA { get; set; }
        [DataMember]
        public string OPERADORA { get; set; }

        public Cliente()
        {
        }

        public Cliente(int cOD_CLIE, string nOM_CLIE, string aPELL_CLIE, string dIR_CLIE, string tEL_CLIE, string eMAIL, string cEDULA, string oPERADORA)
        {
            COD_CLIE = cOD_CLIE;
            NOM_CLIE = nOM_CLIE;
            APELL_CLIE = aPELL_CLIE;
            DIR_CLIE = dIR_CLIE;
            TEL_CLIE = tEL_CLIE;
            EMAIL = eMAIL;
            CEDULA = cEDULA;
            OPERADORA = oPERADORA;
        }
    }
}
