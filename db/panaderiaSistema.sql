CREATE TABLE Operadora (
    COD_OPE int NOT NULL PRIMARY KEY,
    NOM_OPE varchar(50)
);

CREATE TABLE Clientes (
    COD_CLIE int NOT NULL PRIMARY KEY,
    CEDULA varchar(10),
    NOM_CLIE varchar(50),
    APELL_CLIE varchar(50),
    DIRECC_CLIE varchar(100),
    TEL_CLIE varchar(20),
    EMAIL varchar(100),
    COD_OPE int
);

CREATE TABLE Ciudad (
    COD_CIUD int NOT NULL PRIMARY KEY,
    NOM_CIUD varchar(50)
);

CREATE TABLE Sucursal (
    COD_SUC int NOT NULL PRIMARY KEY,
    NOM_SUC varchar(50),
    COD_CIUD int
);

CREATE TABLE Empleado (
    COD_EMP int NOT NULL PRIMARY KEY,
    COD_SUC int
);

CREATE TABLE Venta (
    COD_EMP int,
    COD_CLI int
);
