/*
 * Tests each HTTP route of the running service by fetching its JSON and comparing it with the rows
 * that ServiceFixture inserted. Every test in the class shares one fixture instance, and none of
 * them writes, so the expected counts stay fixed in any test order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace WCFdeber.Tests
{
    /// <summary>
    /// One test per route, through the host and the stand-in, on the rows of ServiceFixture.
    /// </summary>
    public class RoutesTests : IClassFixture<ServiceFixture>
    {
        readonly ServiceFixture servicio;

        public RoutesTests(ServiceFixture servicio)
        {
            this.servicio = servicio;
        }

        [Fact]
        public void ProductosListsEveryProduct()
        {
            List<Producto> productos = servicio.Get<List<Producto>>("productos");
            Assert.Equal(2, productos.Count);
            Producto pan = productos.Single(p => p.COD_PROD == 1);
            Assert.Equal("Pan", pan.NOM_PROD);
            // Product 1 was inserted with its price as the text 0.25 and its stock as the number
            // 120, yet the contract hands them back as a float and as the string "120".
            Assert.Equal(0.25f, pan.PRECIO);
            Assert.Equal("120", pan.STOCK);
            Assert.Equal(1, pan.CATEG_PROD);
        }

        [Fact]
        public void EmpleadosGivesTheEmployeeWithCode4()
        {
            // Three employees were inserted into the Integracion catalog, and only the one with
            // code 4 is expected here. Its birth date, inserted as text, comes back as a DateTime.
            Empleado luis = Assert.Single(servicio.Get<List<Empleado>>("empleados"));
            Assert.Equal("Luis", luis.NOM_EMP);
            Assert.Equal("Paz", luis.APELL_EMP);
            Assert.Equal("Av. Sol 1", luis.DIRECCION);
            Assert.Equal(new DateTime(1990, 5, 17), luis.FECH_NAC);
            Assert.Equal(850.5f, luis.SALARIO);
            Assert.Equal("0991", luis.TELEFONO);
        }

        [Fact]
        public void ListaclientesLeavesOutCustomersWithoutOperator()
        {
            // The second customer has operator code 9, which has no Operadora row, so only cedula
            // 0102 remains.
            Cliente juan = Assert.Single(servicio.Get<List<Cliente>>("listaclientes"));
            Assert.Equal(1, juan.COD_CLIE);
            Assert.Equal("0102", juan.CEDULA);
            Assert.Equal("Juan", juan.NOM_CLIE);
            Assert.Equal("Rios", juan.APELL_CLIE);
            Assert.Equal("Av. Loja 5", juan.DIR_CLIE);
            Assert.Equal("0994", juan.TEL_CLIE);
            Assert.Equal("juan@correo.ec", juan.EMAIL);
            Assert.Equal("Claro", juan.OPERADORA);
        }

        [Fact]
        public void EmpleadoMatchesTheWholeFirstName()
        {
            // Another employee's first name also starts with these letters, so a single match
            // shows the name is compared whole, not as a prefix.
            Empleado ana = Assert.Single(servicio.Get<List<Empleado>>("empleado/Ana"));
            Assert.Equal("Mora", ana.APELL_EMP);
            Assert.Empty(servicio.Get<List<Empleado>>("empleado/Nadie"));
        }

        [Fact]
        public void ClienteFindsTheCustomerByCedula()
        {
            Cliente juan = Assert.Single(servicio.Get<List<Cliente>>("cliente/0102"));
            Assert.Equal("Juan", juan.NOM_CLIE);
            Assert.Equal("Claro", juan.OPERADORA);
            Assert.Empty(servicio.Get<List<Cliente>>("cliente/9999"));
        }

        [Fact]
        public void CantidadcompraCountsPerSellingEmployeeLargestFirst()
        {
            // Sales are grouped per customer and employee: cedula 0102 has 3 with employee 1 and 2
            // with employee 2, and cedula 0103 has 1. Both employees work at branch 1, in city 1.
            List<CantidadCSucursal> filas = servicio.Get<List<CantidadCSucursal>>("cantidadcompra");
            Assert.Equal(new[] { 3, 2, 1 }, filas.Select(f => f.cantidadCompra));
            Assert.Equal(new[] { "0102", "0102", "0103" }, filas.Select(f => f.cedula_cliente));
            CantidadCSucursal primera = filas[0];
            Assert.Equal(1, primera.COD_CLI);
            Assert.Equal("Juan", primera.NOM_CLIE);
            Assert.Equal("Rios", primera.APELL_CLIE);
            Assert.Equal("Centro", primera.NOM_SUC);
            Assert.Equal("Cuenca", primera.NOM_CIUD);
        }

        [Fact]
        public void CantidadcomprasucursalKeepsOneCustomersRows()
        {
            // An unknown cedula yields an empty list, not an error.
            List<CantidadCSucursal> filas = servicio.Get<List<CantidadCSucursal>>("cantidadcomprasucursal/0102");
            Assert.Equal(new[] { 3, 2 }, filas.Select(f => f.cantidadCompra));
            Assert.All(filas, f => Assert.Equal("Juan", f.NOM_CLIE));
            Assert.Empty(servicio.Get<List<CantidadCSucursal>>("cantidadcomprasucursal/9999"));
        }
    }
}
