-- Table of the licence records that BaseEntities.AppInfo reads (License/LicenseValidator.cs)
CREATE TABLE [dbo].[AppInfo] (
    [Name]               NVARCHAR (128)   NOT NULL PRIMARY KEY,
    [Customer]           NVARCHAR (MAX)   NULL,
    [CustomerIdentifier] NVARCHAR (MAX)   NULL,
    [Updated]            DATETIME         NOT NULL,
    [ValidFrom]          DATETIME         NOT NULL,
    [ValidTo]            DATETIME         NOT NULL,
    [Identifier]         UNIQUEIDENTIFIER NOT NULL
);
