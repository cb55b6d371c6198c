-- DSM2 rows for the README's Db and Mixed examples: technician T1001, its ACC settings, and the
-- CMC records of customer location CL-100 (SP-100 through a territory, SP-200 through the
-- customer's business group).
INSERT INTO TECHNICIAN (TechnicianID, TechnicianNumber, LastName, FirstName, ChangeDate, IndirectEmail, DefaultServiceProviderID, Plant)
VALUES (1001, 'T1001', 'Brandt', 'Bruno', '2026-11-02 08:30:00', 'bruno.brandt@example.com', 1, 'P100');

INSERT INTO SERVICETOOL (ServiceToolID, ServiceToolName) VALUES (4, 'MiraCal Plus');

INSERT INTO SETTINGS (SettingID, ServiceToolID, UserName, ControlName, Value, [View]) VALUES
    (1, 4, 'T1001', 'ReportTitle', 'Calibration certificate (DSM2)', 'ACC Settings'),
    (2, 4, 'T1001', 'CoverageFactor', '3', 'ACC Settings');

INSERT INTO ServiceProvider (ServiceProviderID, ServiceProviderNumber) VALUES (1, 'SP-100'), (2, 'SP-200');

INSERT INTO CalibrationAndMeasurementCapability (CmcId, ServiceProviderId, TestLoadMoreThanValue, UnitOfMeasureMoreThan,
    TestLoadLessThanOrEqualValue, UnitOfMeasureLessThanOrEqual, Substitution, StepValue, StepUnitOfMeasure,
    LinearInterceptValue, LinearInterceptUnitOfMeasure, LinearSlopeValue, WeightSetType, WeightSetClass) VALUES
    (21, 1, 0, 'g', 220, 'g', 0, 0.1, 'mg', 0.05, 'mg', 0.000002, 'E2', 'OIML'),
    (22, 2, 220, 'g', 6200, 'g', 1, 10, 'mg', 0.8, 'mg', 0.000004, 'F1', 'OIML');

INSERT INTO Territory (TerritoryID, ServiceProviderID) VALUES (10, 1);
INSERT INTO Customer (CustomerID, CustomerLocationNumber, GroupID) VALUES (100, 'CL-100', 7);
INSERT INTO CustomerTerritory (CustomerID, TerritoryID) VALUES (100, 10);
INSERT INTO ServiceProviderBusinessGroup (ServiceProviderID, GroupID) VALUES (2, 7);
