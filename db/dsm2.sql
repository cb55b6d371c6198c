-- The DSM2 tables and columns that the project's queries read (001: CMC records and the health
-- check; 003: technician details and settings). Loaded by the SQL Server stand-in (stubs/SqlServer).
CREATE TABLE TECHNICIAN (
    TechnicianID INT PRIMARY KEY,
    TechnicianNumber NVARCHAR(50) NOT NULL,
    LastName NVARCHAR(100),
    FirstName NVARCHAR(100),
    ActiveDirectoryID NVARCHAR(100),
    IsDirectTechnician BIT NOT NULL DEFAULT 0,
    IsDisabled BIT NOT NULL DEFAULT 0,
    AlwaysAllowConnection BIT NOT NULL DEFAULT 0,
    DRMAvailable BIT NOT NULL DEFAULT 0,
    Exclude BIT NOT NULL DEFAULT 0,
    ChangeDate DATETIME NOT NULL,
    IsPending BIT NOT NULL DEFAULT 0,
    IsRejected BIT NOT NULL DEFAULT 0,
    IndirectEmail NVARCHAR(200),
    CreatorAdminID INT NOT NULL DEFAULT 0,
    DefaultServiceProviderID INT,
    SAPUserTypeID INT NOT NULL DEFAULT 0,
    SAPTechnicianIdentifier NVARCHAR(50),
    SignatureFile NVARCHAR(4000),
    VerifierId NVARCHAR(50),
    Plant NVARCHAR(50),
    Sloc NVARCHAR(50),
    ServiceOrganization NVARCHAR(50),
    AllowIBaseSearch BIT NOT NULL DEFAULT 0,
    AllowCreateBlanks BIT NOT NULL DEFAULT 0,
    AllowContractSync BIT NOT NULL DEFAULT 0
);

CREATE TABLE SERVICETOOL (
    ServiceToolID INT PRIMARY KEY,
    ServiceToolName NVARCHAR(50) NOT NULL
);

CREATE TABLE SETTINGS (
    SettingID INT PRIMARY KEY,
    ServiceToolID INT NOT NULL REFERENCES SERVICETOOL (ServiceToolID),
    UserName NVARCHAR(50) NOT NULL,
    IsServiceProvider BIT NOT NULL DEFAULT 0,
    ControlName NVARCHAR(100) NOT NULL,
    Value NVARCHAR(4000),
    [View] NVARCHAR(100) NOT NULL
);

CREATE TABLE ServiceProvider (
    ServiceProviderID INT PRIMARY KEY,
    ServiceProviderNumber NVARCHAR(20) NOT NULL
);

CREATE TABLE CalibrationAndMeasurementCapability (
    CmcId INT PRIMARY KEY,
    ServiceProviderId INT NOT NULL REFERENCES ServiceProvider (ServiceProviderID),
    TestLoadMoreThanValue DECIMAL(18, 6),
    UnitOfMeasureMoreThan NVARCHAR(10),
    TestLoadLessThanOrEqualValue DECIMAL(18, 6),
    UnitOfMeasureLessThanOrEqual NVARCHAR(10),
    Substitution BIT NOT NULL DEFAULT 0,
    StepValue DECIMAL(18, 6),
    StepUnitOfMeasure NVARCHAR(10),
    LinearInterceptValue DECIMAL(18, 6),
    LinearInterceptUnitOfMeasure NVARCHAR(10),
    LinearSlopeValue DECIMAL(18, 9),
    InterpolationValue1 DECIMAL(18, 6),
    InterpolationUnitOfMeasure1 NVARCHAR(10),
    InterpolationValue2 DECIMAL(18, 6),
    InterpolationUnitOfMeasure2 NVARCHAR(10),
    WeightSetType NVARCHAR(20),
    WeightSetClass NVARCHAR(20),
    Deleted BIT NOT NULL DEFAULT 0
);

CREATE TABLE Territory (
    TerritoryID INT PRIMARY KEY,
    ServiceProviderID INT NOT NULL REFERENCES ServiceProvider (ServiceProviderID)
);

CREATE TABLE Customer (
    CustomerID INT PRIMARY KEY,
    CustomerLocationNumber NVARCHAR(20) NOT NULL,
    GroupID INT
);

CREATE TABLE CustomerTerritory (
    CustomerID INT NOT NULL REFERENCES Customer (CustomerID),
    TerritoryID INT NOT NULL REFERENCES Territory (TerritoryID)
);

CREATE TABLE ServiceProviderBusinessGroup (
    ServiceProviderID INT NOT NULL REFERENCES ServiceProvider (ServiceProviderID),
    GroupID INT NOT NULL
);
