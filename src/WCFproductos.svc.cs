/*
 * Implements the REST operations by running one SQL query per call and mapping each result row
 * onto a new DTO that is appended to the returned list. Every method opens its own connection, so
 * calls share no state and need no particular order. The employee and product methods read the
 * panaderiaIntegracion catalog, and the client and purchase-count methods read panaderiaSistema.
 * Values are read by column alias and converted mostly through their string form. Any failure in
 * opening, querying or converting is rethrown unchanged to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace WCFdeber
{
    public class WCFproductos : IWCFproductos
    {
        /// <summary>
        /// Returns the Empleado rows whose COD_EMP equals the literal in the query; the route takes
        /// no input, so changing which employee is returned means editing the SQL. If no row has
        /// that code, the list comes back empty.
        /// </summary>
        public List<Empleado> DevolverEmpleado()
        {
            try
            {
                List<Empleado> listaempleado = new List<Empleado>();
                using SqlConnection conexion = new SqlConnection("workstation id=inventory-db.example;packet size=4096;user id=YOUR_INVENTORY_DB_USER;pwd=YOUR_INVENTORY_DB_PASSWORD;data source=inventory-db.example;persist security info=False;initial catalog=panaderiaIntegracion");
                SqlCommand comando = new SqlCommand();
                comando.Connection = conexion;
                conexion.Open();
                // The aliases are the keys the reader loop looks up; renaming one without changing
                // the matching dr[...] lookup makes the indexer throw IndexOutOfRangeException.
                comando.CommandText = @"select e.NOM_EMP as nombre,
                                            e.APELL_EMP as apellido,
                                            e.DIREC_EMP as direccion,
                                            e.FECH_NAC as fechaNacimiento,
                                            e.SALARIO as Salario,
                                            e.TEL_EMP as telefono
                                            from Empleado e
                                            where e.COD_EMP=4";
              
                comando.CommandType = System.Data.CommandType.Text;

                // Rows are read one at a time while Read returns true, and the reader's using
                // block closes it before the connection is closed.
                using (SqlDataReader dr = comando.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        Empleado empleado = new Empleado();
                        // ToString turns a NULL column (DBNull) into an empty string, so a missing
                        // text value reaches the client as "" rather than null.
                        empleado.NOM_EMP = dr["nombre"].ToString();
                        empleado.APELL_EMP = dr["apellido"].ToString();
                        empleado.DIRECCION = dr["direccion"].ToString();
                      
                        // The value is turned into text and parsed back under the current culture;
                        // a NULL date becomes "", and Convert.ToDateTime then throws
                        // FormatException, which ends the whole call, not just this row.
                        empleado.FECH_NAC = Convert.ToDateTime(dr["fechaNacimiento"].ToString());
                        // The salary makes the same text round trip, so a NULL gives float.Parse
                        // an empty string and a FormatException.
                        empleado.SALARIO = float.Parse(dr["Salario"].ToString());
                        empleado.TELEFONO = dr["telefono"].ToString();
                       
                        listaempleado.Add(empleado);
                    }
                }
                // The using declaration closes the connection also when a step above throws.
                conexion.Close();
                return listaempleado;
            }
            catch (Exception)
            {

                // A bare throw keeps the original stack trace, so the caller sees the SqlException
                // or FormatException itself.
                throw;
            }
        }
        /// <summary>
        /// Looks up clients by exact CEDULA match, joining Operadora to report NOM_OPE instead of
        /// the client's COD_OPE. Because the join is inner, a client whose COD_OPE has no Operadora
        /// row is left out. Several rows come back if several clients share the CEDULA.
        /// </summary>
        public List<Cliente> DevolverEmpleadoporCedula(string cedula)
        {
            try
            {
                List<Cliente> listaCliente = new List<Cliente>();
                using SqlConnection conexion = new SqlConnection("workstation id=sales-db.example;packet size=4096;user id=YOUR_SALES_DB_USER;pwd=YOUR_SALES_DB_PASSWORD;data source=sales-db.example;persist security info=False;initial catalog=panaderiaSistema");
                SqlCommand comando = new SqlCommand();
                comando.Connection = conexion;
                conexion.Open();
                comando.CommandText = @"select c.COD_CLIE as id,
                                            c.CEDULA as cedula,
                                            c.NOM_CLIE as nombre,
                                            c.APELL_CLIE as apellido,
                                            c.DIRECC_CLIE as direccion,
                                            c.TEL_CLIE as telefono,
                                            c.EMAIL as email,
                                            o.NOM_OPE as operadora
                                            from Clientes c
                                            inner join Operadora o on o.COD_OPE=c.COD_OPE
                                            where c.CEDULA=@cedula";
                // The cedula reaches the server as a parameter value, not as part of the SQL text;
                // AddWithValue types it from the .NET string as nvarchar.
                comando.Parameters.AddWithValue("@cedula", cedula);
                comando.CommandType = System.Data.CommandType.Text;

                using (SqlDataReader dr = comando.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        Cliente cliente = new Cliente();
                        // COD_CLIE goes through its string form into Convert.ToInt32, so a NULL id
                        // yields "" and a FormatException.
                        cliente.COD_CLIE = Convert.ToInt32(dr["id"].ToString());
                        cliente.CEDULA = dr["cedula"].ToString();
                        cliente.NOM_CLIE = dr["nombre"].ToString();
                        cliente.APELL_CLIE = dr["apellido"].ToString();
                        cliente.DIR_CLIE = dr["direccion"].ToString();
                        cliente.TEL_CLIE = dr["telefono"].ToString();
                        cliente.EMAIL = dr["email"].ToString();
                        cliente.OPERADORA = dr["operadora"].ToString();
                        listaCliente.Add(cliente);
                    }
                }
                conexion.Close();
                return listaCliente;
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// Same query shape and row mapping as DevolverEmpleado, but filtered on NOM_EMP equal to
        /// the path segment, so it can return several employees with that NOM_EMP, or none.
        /// </summary>
        public List<Empleado> DevolverEmpleadoporNombre(string nombre)
        {
            try
            {
                List<Empleado> listaempleado = new List<Empleado>();
                using SqlConnection conexion = new SqlConnection("workstation id=inventory-db.example;packet size=4096;user id=YOUR_INVENTORY_DB_USER;pwd=YOUR_INVENTORY_DB_PASSWORD;data source=inventory-db.example;persist security info=False;initial catalog=panaderiaIntegracion");
                SqlCommand comando = new SqlCommand();
                comando.Connection = conexion;
                conexion.Open();
                comando.CommandText = @"select e.NOM_EMP as nombre,
                                            e.APELL_EMP as apellido,
                                            e.DIREC_EMP as direccion,
                                            e.FECH_NAC as fechaNacimiento,
                                            e.SALARIO as Salario,
                                            e.TEL_EMP as telefono
                                            from Empleado e
                                           where e.NOM_EMP=@nombre";
                // The match is equality, not a prefix or substring search, so a stored value with
                // an extra word does not match a shorter segment; whether case matters depends on
                // the column's collation.
                comando.Parameters.AddWithValue("@nombre", nombre);
                comando.CommandType = System.Data.CommandType.Text;

                using (SqlDataReader dr = comando.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        Empleado empleado = new Empleado();
                        empleado.NOM_EMP = dr["nombre"].ToString();
                        empleado.APELL_EMP = dr["apellido"].ToString();
                        empleado.DIRECCION = dr["direccion"].ToString();

                        // A NULL or unparsable FECH_NAC aborts the whole list, not just this row.
                        empleado.FECH_NAC = Convert.ToDateTime(dr["fechaNacimiento"].ToString());
                        empleado.SALARIO = float.Parse(dr["Salario"].ToString());
                        empleado.TELEFONO = dr["telefono"].ToString();

                        listaempleado.Add(empleado);
                    }
                }
                conexion.Close();
                return listaempleado;
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// Returns every row of Producto, unfiltered, in whatever order the server yields, since
        /// the query has no ORDER BY.
        /// </summary>
        public List<Producto> DevolverListaProductos()
        {
            try
            {
                List<Producto> lispro = new List<Producto>();

                using SqlConnection conexion = new SqlConnection("workstation id=inventory-db.example;packet size=4096;user id=YOUR_INVENTORY_DB_USER;pwd=YOUR_INVENTORY_DB_PASSWORD;data source=inventory-db.example;persist security info=False;initial catalog=panaderiaIntegracion");
                SqlCommand comando = new SqlCommand();
                comando.Connection = conexion;
                conexion.Open();
                comando.CommandText = @"SELECT COD_PROD,
                                                  NOM_PROD,
                                                  PRECIO,
                                                  STOCK,
                                                  CATEG_PROD
                                                  FROM Producto";
                comando.CommandType = System.Data.CommandType.Text;

                using (SqlDataReader dr = comando.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        Producto producto = new Producto();
                        // Integer columns are read through ToString and Convert.ToInt32, so a NULL
                        // COD_PROD or CATEG_PROD fails with FormatException rather than becoming
                        // 0.
                        producto.COD_PROD = Convert.ToInt32(dr["COD_PROD"].ToString());
                        producto.NOM_PROD = dr["NOM_PROD"].ToString();
                        // PRECIO is parsed under the current culture, the same culture that
                        // produced the text, so the decimal separators match.
                        producto.PRECIO = float.Parse(dr["PRECIO"].ToString());
                        // STOCK is kept as text whatever its column type, and NULL becomes "".
                        producto.STOCK = dr["STOCK"].ToString();
                        producto.CATEG_PROD = Convert.ToInt32(dr["CATEG_PROD"].ToString());
                        lispro.Add(producto);
                    }
                }
                conexion.Close();
                return lispro;
            }
            catch (Exception)
            {

                throw;
            }

        }

        /// <summary>
        /// Counts sales per client and branch grouping across Venta, Empleado, Clientes, Sucursal
        /// and Ciudad. The branch comes from the selling employee (e.COD_SUC), not from the sale.
        /// Inner joins drop sales whose employee, client, branch or city has no match.
        /// </summary>
        public List<CantidadCSucursal> DevolverListaCantidadCompra()
        {
            try
            {
                List<CantidadCSucursal> listacsuc = new List<CantidadCSucursal>();
                using SqlConnection conexion = new SqlConnection("workstation id=sales-db.example;packet size=4096;user id=YOUR_SALES_DB_USER;pwd=YOUR_SALES_DB_PASSWORD;data source=sales-db.example;persist security info=False;initial catalog=panaderiaSistema");
                SqlCommand comando = new SqlCommand();
                comando.Connection = conexion;
                conexion.Open();
               // v.COD_EMP is part of the GROUP BY, so a group is a client plus an employee plus a
               // branch and city. Example: a client with 3 sales by one employee and 2 by another
               // at the same branch gets two rows, with counts 3 and 2, in that order because of
               // ORDER BY DESC. count(c.COD_CLIE) counts joined sale rows, which are never NULL
               // after the inner join.
               comando.CommandText = @"SELECT 
count(c.COD_CLIE) as cantidad_CompraEnSucursal,
c.COD_CLIE as codigo_Cliente,
c.CEDULA as cedula_Cliente,
c.NOM_CLIE as nombre_Cliente,
c.APELL_CLIE as apellido_Cliente,
s.NOM_SUC as nombre_Sucursal, 
ciu.NOM_CIUD as ciudad
  FROM [panaderiaSistema].[dbo].[Venta] v
   inner join [panaderiaSistema].[dbo].[Empleado] e on e.COD_EMP= v.COD_EMP
   inner join [panaderiaSistema].[dbo].[Clientes] c on c.COD_Clie= v.COD_CLI
   inner join [panaderiaSistema].[dbo].[Sucursal] s on s.COD_SUC= e.COD_SUC
   inner join [panaderiaSistema].[dbo].[Ciudad] ciu on ciu.COD_CIUD=s.COD_CIUD
GROUP BY c.COD_CLIE,c.CEDULA,c.NOM_CLIE,c.APELL_CLIE, v.COD_EMP,s.NOM_SUC,ciu.NOM_CIUD
ORDER BY cantidad_CompraEnSucursal DESC";
                comando.CommandType = System.Data.CommandType.Text;

                using (SqlDataReader dr = comando.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        CantidadCSucursal cs = new CantidadCSucursal();
                        // These are unboxing casts, not conversions: COUNT returns a SQL int,
                        // which unboxes to int, and codigo_Cliente must also come back as int,
                        // because any other column type throws InvalidCastException.
                        cs.cantidadCompra = (int)dr["cantidad_CompraEnSucursal"];
                        cs.COD_CLI = (int)dr["codigo_Cliente"];
                        cs.cedula_cliente = dr["cedula_Cliente"].ToString();
                        cs.NOM_CLIE = dr["nombre_Cliente"].ToString();
                        cs.APELL_CLIE = dr["apellido_Cliente"].ToString();
                        cs.NOM_SUC = dr["nombre_Sucursal"].ToString();
                        cs.NOM_CIUD = dr["ciudad"].ToString();
                        
                        listacsuc.Add(cs);
                    }
                }
                conexion.Close();
                return listacsuc;
            }
            catch (Exception)
            {

                throw;
            }

        }
        /// <summary>
        /// Same report as DevolverListaCantidadCompra, with a WHERE on CEDULA. It returns one row
        /// per employee and branch grouping for that client, or an empty list for an unknown
        /// cedula.
        /// </summary>
        public List<CantidadCSucursal> DevolverListaCantidadCompraPorCedula(string cedula)
        {
            try
            {
                List<CantidadCSucursal> listacsuc = new List<CantidadCSucursal>();
                using SqlConnection conexion = new SqlConnection("workstation id=sales-db.example;packet size=4096;user id=YOUR_SALES_DB_USER;pwd=YOUR_SALES_DB_PASSWORD;data source=sales-db.example;persist security info=False;initial catalog=panaderiaSistema");
                SqlCommand comando = new SqlCommand();
                comando.Connection = conexion;
                conexion.Open();
                comando.CommandText = @"SELECT 
count(c.COD_CLIE) as cantidad_CompraEnSucursal,
c.COD_CLIE as codigo_Cliente,
c.CEDULA as cedula_Cliente,
c.NOM_CLIE as nombre_Cliente,
c.APELL_CLIE as apellido_Cliente,
s.NOM_SUC as nombre_Sucursal, 
ciu.NOM_CIUD as ciudad
  FROM [panaderiaSistema].[dbo].[Venta] v
   inner join [panaderiaSistema].[dbo].[Empleado] e on e.COD_EMP= v.COD_EMP
   inner join [panaderiaSistema].[dbo].[Clientes] c on c.COD_Clie= v.COD_CLI
   inner join [panaderiaSistema].[dbo].[Sucursal] s on s.COD_SUC= e.COD_SUC
   inner join [panaderiaSistema].[dbo].[Ciudad] ciu on ciu.COD_CIUD=s.COD_CIUD
where c.CEDULA=@cedula
GROUP BY c.COD_CLIE,c.CEDULA,c.NOM_CLIE,c.APELL_CLIE, v.COD_EMP,s.NOM_SUC,ciu.NOM_CIUD
ORDER BY cantidad_CompraEnSucursal DESC
                                            ";
                // Bound as a parameter value; the WHERE runs before GROUP BY, so only that
                // client's sales are counted.
                comando.Parameters.AddWithValue("@cedula", cedula);
                comando.CommandType = System.Data.CommandType.Text;

                using (SqlDataReader dr = comando.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        CantidadCSucursal cs = new CantidadCSucursal();
                        cs.cantidadCompra = (int)dr["cantidad_CompraEnSucursal"];
                        cs.COD_CLI = (int)dr["codigo_Cliente"];
                        cs.cedula_cliente = dr["cedula_Cliente"].ToString();
                        cs.NOM_CLIE = dr["nombre_Cliente"].ToString();
                        cs.APELL_CLIE = dr["apellido_Cliente"].ToString();
                        cs.NOM_SUC = dr["nombre_Sucursal"].ToString();
                        cs.NOM_CIUD = dr["ciudad"].ToString();

                        listacsuc.Add(cs);
                    }
                }
                conexion.Close();
                return listacsuc;
            }
            catch (Exception)
            {

                throw;
            }

        }
        /// <summary>
        /// Returns every client joined with its Operadora name, using the same query as
        /// DevolverEmpleadoporCedula without the WHERE, so clients whose COD_OPE has no Operadora
        /// row are missing here as well.
        /// </summary>
        public List<Cliente> DevolverListaClientes()
        {
            try
            {
                List<Cliente> listaCliente = new List<Cliente>();
                using SqlConnection conexion = new SqlConnection("workstation id=sales-db.example;packet size=4096;user id=YOUR_SALES_DB_USER;pwd=YOUR_SALES_DB_PASSWORD;data source=sales-db.example;persist security info=False;initial catalog=panaderiaSistema");
                SqlCommand comando = new SqlCommand();
                comando.Connection = conexion;
                conexion.Open();
                // With no ORDER BY, clients arrive in whatever order the server returns them.
                comando.CommandText = @"select c.COD_CLIE as id,
                                            c.CEDULA as cedula,
                                            c.NOM_CLIE as nombre,
                                            c.APELL_CLIE as apellido,
                                            c.DIRECC_CLIE as direccion,
                                            c.TEL_CLIE as telefono,
                                            c.EMAIL as email,
                                            o.NOM_OPE as operadora
                                            from Clientes c
                                            inner join Operadora o on o.COD_OPE=c.COD_OPE";
                comando.CommandType = System.Data.CommandType.Text;

                using (SqlDataReader dr = comando.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        Cliente cliente = new Cliente();
                        cliente.COD_CLIE = Convert.ToInt32(dr["id"].ToString());
                        cliente.CEDULA = dr["cedula"].ToString();
                        cliente.NOM_CLIE = dr["nombre"].ToString();
                        cliente.APELL_CLIE = dr["apellido"].ToString();
                        cliente.DIR_CLIE = dr["direccion"].ToString();
                        cliente.TEL_CLIE = dr["telefono"].ToString();
                        cliente.EMAIL = dr["email"].ToString();
                        cliente.OPERADORA = dr["operadora"].ToString();
                        listaCliente.Add(cliente);
                    }
                }
                conexion.Close();
                return listaCliente;
            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
