/*
 * Starts the processes the tests talk to and loads the data they read, once per test class. The
 * constructor starts the SQL Server script, picks a port, starts the host on it, and only then
 * inserts rows, because each start waits for the process's first output line. Get queries the
 * host; Dispose ends both processes and removes the data folder.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;

namespace WCFdeber.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a fresh folder and the host on a free port, fills both
    /// catalogs through SqlClient with the rows that the tests read, and stops both at the end.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        /// <summary>
        /// Integracion receives employees and products; Sistema receives operators, customers,
        /// cities, branches, branch employees and sales.
        /// </summary>
        const string Integracion = "workstation id=inventory-db.example;packet size=4096;user id=YOUR_INVENTORY_DB_USER;pwd=YOUR_INVENTORY_DB_PASSWORD;data source=inventory-db.example;persist security info=False;initial catalog=panaderiaIntegracion";
        const string Sistema = "workstation id=sales-db.example;packet size=4096;user id=YOUR_SALES_DB_USER;pwd=YOUR_SALES_DB_PASSWORD;data source=sales-db.example;persist security info=False;initial catalog=panaderiaSistema";
        readonly string datos = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly HttpClient cliente = new HttpClient();
        readonly Process servidorSql;
        readonly Process host;
        readonly string direccion;

        public ServiceFixture()
        {
            string carpeta = AppDomain.CurrentDomain.BaseDirectory;
            // The script path goes four directories up from the test binaries into stubs, and both
            // arguments are quoted so spaces survive.
            servidorSql = Iniciar("python3", "\"" + Path.Combine(carpeta, "..", "..", "..", "..", "stubs", "sqlserver.py") + "\" \"" + datos + "\"");
            // Port 0 lets the system pick a free loopback port, and the listener is stopped right
            // after reading it so that the host can bind that port.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            direccion = "http://localhost:" + ((IPEndPoint)libre.LocalEndpoint).Port + "/WCFproductos.svc/";
            libre.Stop();
            // The host takes this address as its first argument and prints its line only after it
            // opens, so Iniciar returns once requests can be served.
            host = Iniciar("mono", "\"" + Path.Combine(carpeta, "WCFdeber.Host.exe") + "\" " + direccion);

            Llenar(Integracion, "insert into Empleado (COD_EMP, NOM_EMP, APELL_EMP, DIREC_EMP, FECH_NAC, SALARIO, TEL_EMP) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                new object[] { 4, "Luis", "Paz", "Av. Sol 1", "1990-05-17", "850.50", "0991" },
                new object[] { 7, "Ana", "Mora", "Calle 2", "1985-01-02", "900", "0992" },
                new object[] { 8, "Anabel", "Vega", "Calle 3", "1988-03-04", "700", "0993" });
            Llenar(Integracion, "insert into Producto (COD_PROD, NOM_PROD, PRECIO, STOCK, CATEG_PROD) values (@p0, @p1, @p2, @p3, @p4)",
                new object[] { 1, "Pan", "0.25", 120, 1 },
                new object[] { 2, "Torta", "12.50", 3, 2 });
            Llenar(Sistema, "insert into Operadora (COD_OPE, NOM_OPE) values (@p0, @p1)", new object[] { 1, "Claro" });
            Llenar(Sistema, "insert into Clientes (COD_CLIE, CEDULA, NOM_CLIE, APELL_CLIE, DIRECC_CLIE, TEL_CLIE, EMAIL, COD_OPE) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                new object[] { 1, "0102", "Juan", "Rios", "Av. Loja 5", "0994", "juan@correo.ec", 1 },
                new object[] { 2, "0103", "Rosa", "Leon", "Calle 9", "0995", "rosa@correo.ec", 9 });
            Llenar(Sistema, "insert into Ciudad (COD_CIUD, NOM_CIUD) values (@p0, @p1)", new object[] { 1, "Cuenca" });
            Llenar(Sistema, "insert into Sucursal (COD_SUC, NOM_SUC, COD_CIUD) values (@p0, @p1, @p2)", new object[] { 1, "Centro", 1 });
            Llenar(Sistema, "insert into Empleado (COD_EMP, COD_SUC) values (@p0, @p1)", new object[] { 1, 1 }, new object[] { 2, 1 });
            // Juan buys three times from employee 1 and twice from employee 2, Rosa once.
            Llenar(Sistema, "insert into Venta (COD_EMP, COD_CLI) values (@p0, @p1)",
                new object[] { 1, 1 }, new object[] { 1, 1 }, new object[] { 1, 1 },
                new object[] { 2, 1 }, new object[] { 2, 1 }, new object[] { 1, 2 });
        }

        public T Get<T>(string ruta)
        {
            // GetStreamAsync throws on a non-success status, and .Result rethrows that inside an
            // AggregateException, so a failing route fails the test instead of parsing an error
            // body.
            using (Stream respuesta = cliente.GetStreamAsync(direccion + ruta).Result)
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(respuesta);
            }
        }

        static Process Iniciar(string programa, string argumentos)
        {
            // Standard output is redirected so the first line can be awaited. ReadLine blocks
            // until that line arrives and returns null if the output closes first.
            Process proceso = Process.Start(new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardOutput = true });
            // Both print one line once they serve.
            if (proceso.StandardOutput.ReadLine() == null)
            {
                throw new InvalidOperationException(programa + " " + argumentos + " did not start");
            }
            return proceso;
        }

        static void Llenar(string cadena, string sql, params object[][] filas)
        {
            using (SqlConnection conexion = new SqlConnection(cadena))
            {
                conexion.Open();
                foreach (object[] fila in filas)
                {
                    SqlCommand comando = new SqlCommand(sql, conexion);
                    for (int i = 0; i < fila.Length; i++)
                    {
                        comando.Parameters.AddWithValue("@p" + i, fila[i]);
                    }
                    comando.ExecuteNonQuery();
                }
            }
        }

        public void Dispose()
        {
            host.Kill();
            servidorSql.Kill();
            // Runs last, after both processes have been told to stop.
            Directory.Delete(datos, true);
        }
    }
}
