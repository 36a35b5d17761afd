/*
 * Holds one employee row for the employee endpoints; the service fills it through the empty
 * constructor and the property setters.
 */
using System.Runtime.Serialization;

namespace WCFdeber
{
    /// <summary>
    /// One employee row. COD_EMP is never filled by the service's queries, so it always serializes
    /// as 0.
    /// </summary>
    public class Empleado
    {
        [DataMember]
        public int COD_EMP { get; set; }
        [DataMember]
        public string NOM_EMP { get; set; }
        [DataMember]
        public string APELL_EMP { get; set; }
        [DataMember]
        public string DIRECCION { get; set; }
        /// <summary>
        /// The service fills this by parsing the column's text under the current culture; the JSON
        /// serializer writes DateTime in its /Date(milliseconds)/ form.
        /// </summary>
        [DataMember]
        public System.DateTime FECH_NAC { get; set; }
        /// <summary>
        /// A float keeps about seven significant digits, so a salary of 1234567.89 read from the
        /// database is stored as 1234567.875.
        /// </summary>
        [DataMember]
        public float SALARIO { get; set; }
        [DataMember]
        public string TELEFONO { get; set; }

        public Empleado()
        {
        }

        public Empleado(int cOD_EMP, string nOM_EMP, string aPELL_EMP, string dIRECCION, System.DateTime fECH_NAC, float sALARIO, string tELEFONO)
        {
            COD_EMP = cOD_EMP;
            NOM_EMP = nOM_EMP;
            APELL_EMP = aPELL_EMP;
            DIRECCION = dIRECCION;
            FECH_NAC = fECH_NAC;
            SALARIO = sALARIO;
            TELEFONO = tELEFONO;
        }
    }
}
