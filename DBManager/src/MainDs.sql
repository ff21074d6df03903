-- Deployment script of the catalogue database: MainDs.CreateDB creates the empty database and runs
-- these batches (split on GO lines) in it. The tables carry the DataSet columns (the DataSet's expression
-- columns are left out); triggers write every change to ChangeLog, which MainDs reads incrementally
-- through dbo.GetChangeList and dbo.GetLastChange.

CREATE TABLE [dbo].[Folders] (
	[id] uniqueidentifier NOT NULL,
	[parent_id] uniqueidentifier NULL,
	[name] nvarchar(255) NULL,
	CONSTRAINT [PK_Folders] PRIMARY KEY ([id])
)
GO

CREATE TABLE [dbo].[Hosts] (
	[id] uniqueidentifier NOT NULL,
	[type] int NULL,
	[name] nvarchar(255) NULL,
	[ip] nvarchar(255) NULL,
	[parent_id] uniqueidentifier NULL,
	[description] nvarchar(max) NULL,
	[info] nvarchar(max) NULL,
	[protocol] int NULL,
	[reference] nvarchar(255) NULL,
	[api_version] int NULL,
	CONSTRAINT [PK_Hosts] PRIMARY KEY ([id])
)
GO

CREATE TABLE [dbo].[BJobs] (
	[id] uniqueidentifier NOT NULL,
	[type] int NULL,
	[name] nvarchar(255) NULL,
	[target_host_id] uniqueidentifier NULL,
	[target_dir] nvarchar(255) NULL,
	[target_file] nvarchar(255) NULL,
	[options] nvarchar(max) NULL,
	[schedule] nvarchar(max) NULL,
	[is_deleted] bit NULL,
	[latest_result] int NULL,
	[post_command_run_count] int NULL,
	[control] int NULL,
	[vss_options] nvarchar(max) NULL,
	[vcb_host_id] uniqueidentifier NULL,
	[target_type] int NULL,
	[description] nvarchar(max) NULL,
	CONSTRAINT [PK_BJobs] PRIMARY KEY ([id])
)
GO

CREATE TABLE [dbo].[Soap_creds] (
	[id] uniqueidentifier NOT NULL,
	[host_id] uniqueidentifier NULL,
	[password] nvarchar(max) NULL,
	[port] int NULL,
	[proxyip] nvarchar(255) NULL,
	[proxyport] int NULL,
	[user] nvarchar(255) NULL,
	[savepassword] bit NULL,
	[useproxy] bit NULL,
	[enabled] bit NULL,
	CONSTRAINT [PK_Soap_creds] PRIMARY KEY ([id])
)
GO

CREATE TABLE [dbo].[Ssh_creds] (
	[id] uniqueidentifier NOT NULL,
	[host_id] uniqueidentifier NULL,
	[user] nvarchar(255) NULL,
	[password] nvarchar(max) NULL,
	[rootpassword] nvarchar(max) NULL,
	[elevatetoroot] bit NULL,
	[savepassword] bit NULL,
	[port] int NULL,
	[startftport] int NULL,
	[endftport] int NULL,
	[timeout] int NULL,
	[buffersize] int NULL,
	[isftserver] bit NULL,
	[adjust_firewall] bit NULL,
	[auto_sudo] bit NULL,
	[enabled] bit NULL,
	CONSTRAINT [PK_Ssh_creds] PRIMARY KEY ([id])
)
GO

CREATE TABLE [dbo].[Folder_Host] (
	[id] uniqueidentifier NOT NULL,
	[folder_id] uniqueidentifier NULL,
	[host_id] uniqueidentifier NULL,
	CONSTRAINT [PK_Folder_Host] PRIMARY KEY ([id])
)
GO

CREATE TABLE [dbo].[BObjects] (
	[id] uniqueidentifier NOT NULL,
	[type] int NULL,
	[host_id] uniqueidentifier NULL,
	[object_name] nvarchar(255) NULL,
	[object_id] nvarchar(255) NULL,
	[viobject_type] nvarchar(255) NULL,
	[guest_os] nvarchar(255) NULL,
	[description] nvarchar(max) NULL,
	[info] nvarchar(max) NULL,
	CONSTRAINT [PK_BObjects] PRIMARY KEY ([id])
)
GO

CREATE TABLE [dbo].[ObjectsInJobs] (
	[id] uniqueidentifier NOT NULL,
	[job_id] uniqueidentifier NULL,
	[object_id] uniqueidentifier NULL,
	[folder_id] uniqueidentifier NULL,
	[location] nvarchar(255) NULL,
	[approx_size] bigint NULL,
	[vss_options] nvarchar(max) NULL,
	CONSTRAINT [PK_ObjectsInJobs] PRIMARY KEY ([id])
)
GO

CREATE TABLE [dbo].[Backups] (
	[id] uniqueidentifier NOT NULL,
	[linked_rollback] uniqueidentifier NULL,
	[creation_time] datetime NULL,
	[is_rollback] bit NULL,
	[job_id] uniqueidentifier NULL,
	[job_name] nvarchar(255) NULL,
	[job_type] int NULL,
	[host_id] uniqueidentifier NULL,
	[file_name] nvarchar(255) NULL,
	[version] int NULL,
	[is_retry] bit NULL,
	[stats] nvarchar(max) NULL,
	CONSTRAINT [PK_Backups] PRIMARY KEY ([id])
)
GO

CREATE TABLE [dbo].[ObjectsInBackups] (
	[id] uniqueidentifier NOT NULL,
	[object_id] uniqueidentifier NULL,
	[backup_id] uniqueidentifier NULL,
	[filename] nvarchar(255) NULL,
	[is_corrupted] bit NULL,
	[next_id] uniqueidentifier NULL,
	[inside_dir] nvarchar(255) NULL,
	[state] int NULL,
	[is_full] bit NULL,
	[creation_time] datetime NULL,
	CONSTRAINT [PK_ObjectsInBackups] PRIMARY KEY ([id])
)
GO

CREATE TABLE [dbo].[BSessions] (
	[id] uniqueidentifier NOT NULL,
	[creation_time] datetime NULL,
	[job_id] uniqueidentifier NULL,
	[job_name] nvarchar(255) NULL,
	[overall_status] int NULL,
	[progress] int NULL,
	[job_type] int NULL,
	[description] nvarchar(max) NULL,
	[end_time] datetime NULL,
	[operation] nvarchar(255) NULL,
	[total_objects] int NULL,
	[processed_objects] int NULL,
	[total_size] bigint NULL,
	[processed_size] bigint NULL,
	[is_retry] bit NULL,
	CONSTRAINT [PK_BSessions] PRIMARY KEY ([id])
)
GO

CREATE TABLE [dbo].[BSessionInfo] (
	[id] uniqueidentifier NOT NULL,
	[session_id] uniqueidentifier NULL,
	[creation_time] datetime NULL,
	[object_name] nvarchar(255) NULL,
	[status] int NULL,
	[reason] nvarchar(max) NULL,
	[backup_id] uniqueidentifier NULL,
	[object_id] uniqueidentifier NULL,
	[end_time] datetime NULL,
	[operation] nvarchar(255) NULL,
	[total_objects] int NULL,
	[processed_objects] int NULL,
	[total_size] bigint NULL,
	[processed_size] bigint NULL,
	[mode] int NULL,
	CONSTRAINT [PK_BSessionInfo] PRIMARY KEY ([id])
)
GO

CREATE TABLE [dbo].[LicensedHosts] (
	[id] uniqueidentifier NOT NULL,
	[uuid] nvarchar(255) NULL,
	[name] nvarchar(255) NULL,
	[cpu] int NULL,
	[type] int NULL,
	CONSTRAINT [PK_LicensedHosts] PRIMARY KEY ([id])
)
GO

CREATE TABLE [dbo].[Options] (
	[id] uniqueidentifier NOT NULL,
	[name] nvarchar(255) NULL,
	[value] nvarchar(max) NULL,
	CONSTRAINT [PK_Options] PRIMARY KEY ([id])
)
GO

ALTER TABLE [dbo].[Folder_Host] ADD CONSTRAINT [FK_Folder_Host_Folders] FOREIGN KEY ([folder_id]) REFERENCES [dbo].[Folders] ([id])
GO

ALTER TABLE [dbo].[Folder_Host] ADD CONSTRAINT [FK_Folder_Host_Hosts] FOREIGN KEY ([host_id]) REFERENCES [dbo].[Hosts] ([id])
GO

ALTER TABLE [dbo].[ObjectsInJobs] ADD CONSTRAINT [FK_ObjectsInJobs_BJobs] FOREIGN KEY ([job_id]) REFERENCES [dbo].[BJobs] ([id])
GO

ALTER TABLE [dbo].[ObjectsInJobs] ADD CONSTRAINT [FK_ObjectsInJobs_BObjects] FOREIGN KEY ([object_id]) REFERENCES [dbo].[BObjects] ([id])
GO

ALTER TABLE [dbo].[ObjectsInBackups] ADD CONSTRAINT [FK_ObjectsInBackups_Backups] FOREIGN KEY ([backup_id]) REFERENCES [dbo].[Backups] ([id])
GO

CREATE TABLE [dbo].[ChangeLog] (
	[id] int IDENTITY(1,1) NOT NULL,
	[table_name] nvarchar(128) NOT NULL,
	[row_id] uniqueidentifier NOT NULL,
	[change_type] int NOT NULL,
	CONSTRAINT [PK_ChangeLog] PRIMARY KEY ([id])
)
GO

-- change_type: 0 inserted, 1 updated, 2 deleted
CREATE FUNCTION [dbo].[GetChangeList] (@last_seen_index int)
RETURNS TABLE
AS
RETURN (SELECT [id], [table_name], [row_id], [change_type] FROM [dbo].[ChangeLog] WHERE [id] > @last_seen_index)
GO

CREATE PROCEDURE [dbo].[GetLastChange]
AS
BEGIN
	SET NOCOUNT ON;
	DECLARE @last int;
	SELECT @last = ISNULL(MAX([id]), 0) FROM [dbo].[ChangeLog];
	RETURN @last;
END
GO

CREATE TRIGGER [dbo].[Folders_Changes] ON [dbo].[Folders] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Folders', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Folders', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

CREATE TRIGGER [dbo].[Hosts_Changes] ON [dbo].[Hosts] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Hosts', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Hosts', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

CREATE TRIGGER [dbo].[BJobs_Changes] ON [dbo].[BJobs] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'BJobs', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'BJobs', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

CREATE TRIGGER [dbo].[Soap_creds_Changes] ON [dbo].[Soap_creds] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Soap_creds', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Soap_creds', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

CREATE TRIGGER [dbo].[Ssh_creds_Changes] ON [dbo].[Ssh_creds] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Ssh_creds', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Ssh_creds', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

CREATE TRIGGER [dbo].[Folder_Host_Changes] ON [dbo].[Folder_Host] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Folder_Host', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Folder_Host', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

CREATE TRIGGER [dbo].[BObjects_Changes] ON [dbo].[BObjects] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'BObjects', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'BObjects', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

CREATE TRIGGER [dbo].[ObjectsInJobs_Changes] ON [dbo].[ObjectsInJobs] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'ObjectsInJobs', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'ObjectsInJobs', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

CREATE TRIGGER [dbo].[Backups_Changes] ON [dbo].[Backups] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Backups', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Backups', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

CREATE TRIGGER [dbo].[ObjectsInBackups_Changes] ON [dbo].[ObjectsInBackups] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'ObjectsInBackups', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'ObjectsInBackups', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

CREATE TRIGGER [dbo].[BSessions_Changes] ON [dbo].[BSessions] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'BSessions', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'BSessions', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

CREATE TRIGGER [dbo].[BSessionInfo_Changes] ON [dbo].[BSessionInfo] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'BSessionInfo', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'BSessionInfo', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

CREATE TRIGGER [dbo].[LicensedHosts_Changes] ON [dbo].[LicensedHosts] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'LicensedHosts', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'LicensedHosts', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

CREATE TRIGGER [dbo].[Options_Changes] ON [dbo].[Options] AFTER INSERT, UPDATE, DELETE
AS
BEGIN
	SET NOCOUNT ON;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Options', i.[id], CASE WHEN EXISTS (SELECT * FROM deleted) THEN 1 ELSE 0 END FROM inserted i;
	INSERT INTO [dbo].[ChangeLog] ([table_name], [row_id], [change_type])
		SELECT 'Options', d.[id], 2 FROM deleted d WHERE NOT EXISTS (SELECT * FROM inserted);
END
GO

-- The rows a new catalogue starts with (as MainDs.InitNewDataset for the XML storage)
INSERT INTO [dbo].[Folders] ([id], [parent_id], [name]) VALUES ('4cebeb16-a4bb-4b9b-8cbb-67bbb8c59f0e', '4cebeb16-a4bb-4b9b-8cbb-67bbb8c59f0e', N'Servers')
INSERT INTO [dbo].[Folders] ([id], [parent_id], [name]) VALUES ('6938fc8c-7450-4c9e-8760-baf3b8dbb0cc', '6938fc8c-7450-4c9e-8760-baf3b8dbb0cc', N'Backup')
INSERT INTO [dbo].[Folders] ([id], [parent_id], [name]) VALUES ('aacdcffb-a706-4327-8884-8506e46275fc', '6938fc8c-7450-4c9e-8760-baf3b8dbb0cc', N'Sessions')
INSERT INTO [dbo].[Folders] ([id], [parent_id], [name]) VALUES ('f52dcf05-839e-4f37-a269-9180e96d9b04', '6938fc8c-7450-4c9e-8760-baf3b8dbb0cc', N'Replicas')
INSERT INTO [dbo].[Folders] ([id], [parent_id], [name]) VALUES ('e5487d36-e764-48e6-9fab-b9ba692d924f', '6938fc8c-7450-4c9e-8760-baf3b8dbb0cc', N'Backups')
INSERT INTO [dbo].[Folders] ([id], [parent_id], [name]) VALUES ('ed083ca0-a8f5-49d1-bcf3-ca5d4abc1951', '6938fc8c-7450-4c9e-8760-baf3b8dbb0cc', N'Jobs')
INSERT INTO [dbo].[Hosts] ([id], [type], [name], [description], [info], [protocol], [reference], [api_version]) VALUES ('6745a759-2205-4cd2-b172-8ec8f7e60ef8', 3, N'My Computer', N'', N'', 0, N'', 0)
INSERT INTO [dbo].[Options] ([id], [name], [value]) VALUES ('db573e9e-7f4a-497c-937d-f2d6fc11fdec', N'update_version30', N'Complete')
GO
