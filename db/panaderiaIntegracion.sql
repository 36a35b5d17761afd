CREATE TABLE Empleado (
    COD_EMP int NOT NULL PRIMARY KEY,
    NOM_EMP varchar(50),
    APELL_EMP varchar(50),
    DIREC_EMP varchar(100),
    FECH_NAC date,
    SALARIO decimal(10,2),
    TEL_EMP varchar(20)
);

CREATE TABLE Producto (
    COD_PROD int NOT NULL PRIMARY KEY,
    NOM_PROD varchar(50),
    PRECIO decimal(10,2),
    STOCK int,
    CATEG_PROD int
);
