CREATE TABLE Nastavenia (
  Kluc TEXT PRIMARY KEY,
  Hodnota TEXT
);

CREATE TABLE Data (
  DataID INTEGER PRIMARY KEY,
  DataType INTEGER,
  Nazov TEXT,
  Data TEXT
);

CREATE TABLE Ucet (
  UcetID INTEGER PRIMARY KEY,
  Nazov TEXT,
  BankaID INTEGER,
  CisloUctu TEXT
);

CREATE TABLE Obrat (
  ObratID INTEGER PRIMARY KEY,
  Identifikator TEXT,
  Datum DATETIME,
  Poznamka TEXT,
  DruhID INTEGER,
  Ciastka REAL,
  UcetID INTEGER,
  Ignorovat INTEGER
);

-- JeVydaj: Výber (1), Platba (2), TPaInkaso (3), Poplatok (4) a Daň (7) sú výdavky.
CREATE VIEW Obraty AS
SELECT
  Obrat.*,
  CAST(strftime('%Y', Datum) AS INTEGER) AS Rok,
  CAST(strftime('%m', Datum) AS INTEGER) AS Mesiac,
  CASE WHEN DruhID IN (1, 2, 3, 4, 7) THEN 1 ELSE 0 END AS JeVydaj
FROM Obrat;

CREATE TABLE SkupinaFiltrov (
  SkupinaFiltrovID INTEGER PRIMARY KEY,
  Popis TEXT
);

CREATE TABLE Filter (
  FilterID INTEGER PRIMARY KEY,
  Popis TEXT,
  Ignorovat INTEGER,
  SkupinaFiltrovID INTEGER
);

CREATE TABLE FilterPodmienka (
  FilterPodmienkaID INTEGER PRIMARY KEY,
  Format TEXT,
  FilterID INTEGER,
  DruhObratuID INTEGER
);
