-- Schema of the inventory module's database (MariaDB / MySQL)
CREATE TABLE IF NOT EXISTS FormatParam (
    LangID INT PRIMARY KEY,
    CultureString VARCHAR(20) NOT NULL,
    FullDateFormat VARCHAR(50) NOT NULL,
    MaterialQtyFormat VARCHAR(50) NOT NULL
);
INSERT IGNORE INTO FormatParam VALUES (1, 'en-US', 'dd MMMM yyyy', '#,##0.00'), (2, 'th-TH', 'dd/MM/yyyy', '#,##0.00');

CREATE TABLE IF NOT EXISTS ProductLevel (
    ProductLevelID INT PRIMARY KEY,
    ProductLevelName VARCHAR(100) NOT NULL
);
INSERT IGNORE INTO ProductLevel VALUES (1, 'Main inventory');

CREATE TABLE IF NOT EXISTS StaffRoleInventory (
    StaffRoleID INT NOT NULL,
    ProductLevelID INT NOT NULL,
    PRIMARY KEY (StaffRoleID, ProductLevelID)
);

CREATE TABLE IF NOT EXISTS DocumentType (
    DocumentTypeID INT PRIMARY KEY,
    DocumentTypeName VARCHAR(50) NOT NULL,
    MovementInStock INT NOT NULL
);
INSERT IGNORE INTO DocumentType VALUES (1, 'Receive', 1), (2, 'Transfer in', 1), (3, 'Sale', -1), (4, 'Transfer out', -1), (5, 'Stock count', 0);

CREATE TABLE IF NOT EXISTS Document (
    DocumentID INT NOT NULL,
    ShopID INT NOT NULL,
    DocumentTypeID INT NOT NULL,
    DocumentDate DATE NOT NULL,
    DocumentStatus INT NOT NULL DEFAULT 0,
    PRIMARY KEY (DocumentID, ShopID)
);

CREATE TABLE IF NOT EXISTS DocDetail (
    DocumentID INT NOT NULL,
    ShopID INT NOT NULL,
    ProductID INT NOT NULL,
    ProductAmount DECIMAL(18,4) NOT NULL,
    ProductDiscount DECIMAL(18,4) NOT NULL DEFAULT 0,
    UnitName VARCHAR(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS DocDetailTemp LIKE DocDetail;

CREATE TABLE IF NOT EXISTS Materials (
    MaterialID INT PRIMARY KEY,
    MaterialCode VARCHAR(50) NOT NULL,
    MaterialName VARCHAR(200) NOT NULL,
    StockCountUnitName VARCHAR(50) NOT NULL,
    StockCountUnitRatio DECIMAL(18,4) NOT NULL DEFAULT 1
);
