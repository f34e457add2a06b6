/*
 * Builds the database commands for VM template disk, image and snapshot lookups, each class
 * turning a lookup key into a command through the Enterprise Library Database object. Most classes
 * call a stored procedure with their keys added as Guid input parameters, two call one with no
 * parameters, and one runs raw SQL text instead. Each class also maps a stored-procedure parameter
 * name back to a business property name, which an error handler such as the VmStatic repository's
 * uses to label validation errors. Where a name is mapped it comes back unchanged; an unknown
 * name, and any name for classes without parameters, raises ArgumentException.
 */
using System;
using System.Globalization;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{

    /// <summary>
    /// Wraps raw SQL text instead of a stored procedure. The command is created without a
    /// connection and without the db argument, so the caller has to attach a connection.
    /// </summary>
    internal class DbCommandFromSqlSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<string> Members

        /// <summary>
        /// The string argument is the full query text, not a key value, so any filter values must
        /// already be written into it; db.GetSqlStringCommand marks the command as text rather than
        /// as a stored procedure call.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, string sqlQuery)
        {
            // The text is run exactly as given, with no parameters added.
            DbCommand command = db.GetSqlStringCommand(sqlQuery);
            return command;
        }

        #endregion

        /// <summary>
        /// No parameter names exist for raw SQL, so every lookup throws.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // The rejected name is passed as ArgumentException's paramName argument, so it ends up
            // in ParamName rather than in the message, which comes only from the resource string.
            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }

    /// <summary>
    /// The only two-key lookup in this file; it reads both Guids from a VmTemplateImageIdentity at
    /// the moment the command is built.
    /// </summary>
    internal class GetVmTemplateDiskByVmtGuidAndItGuidSelectionFactory : ISelectionFactory<VmTemplateImageIdentity>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, VmTemplateImageIdentity getVmTemplateDiskByVmtGuidAndItGuidIdentity)
        {
            // The procedure name is schema-qualified; a name that does not exist in the database
            // is not detected here but only when the command runs, as a SqlException.
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetVmTemplateDiskByVmtGuidAndItGuid");

            // Parameter names must match the stored procedure's names. The order they are added in
            // does not matter for named parameters.
            db.AddInParameter(selectCommand, "it_guid", DbType.Guid, getVmTemplateDiskByVmtGuidAndItGuidIdentity.It_guid);
            db.AddInParameter(selectCommand, "vmt_guid", DbType.Guid, getVmTemplateDiskByVmtGuidAndItGuidIdentity.Vmt_guid);
            return selectCommand;
        }

        /// <summary>
        /// The string switch compares ordinally and case-sensitively, so "it_guid" maps to itself
        /// while "IT_GUID" falls through to the throw. The names returned here must stay in step
        /// with the parameter names added above.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "it_guid":
                    return "it_guid";
                case "vmt_guid":
                    return "vmt_guid";
            }

            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

    }

    /// <summary>
    /// The name says ItGuid, but it calls the procedure that selects by image template guid. The
    /// mapper also accepts vmt_guid, even though that parameter is never sent.
    /// </summary>
    internal class GetVmTemplateDiskByItGuidSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Takes the key as a bare Guid rather than an identity object, so
        /// ConstructSelectCommand(db, someGuid) yields a command with exactly one it_guid
        /// parameter.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, Guid it_guid)
        {
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetVmTemplateDisksByImageTemplateGuid");

            db.AddInParameter(selectCommand, "it_guid", DbType.Guid, it_guid);

            return selectCommand;
        }

        /// <summary>
        /// Accepts both names although only it_guid is ever added; any other string, including a
        /// differently cased one, throws.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "it_guid":
                    return "it_guid";
                case "vmt_guid":
                    return "vmt_guid";
            }

            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }

    /// <summary>
    /// Bundles the two keys for a single lookup. Both are value-type Guids, so an unset key is
    /// Guid.Empty rather than null.
    /// </summary>
    internal class VmTemplateImageIdentity
    {
        private Guid it_guidField;

        private Guid vmt_guidField;

        /// <summary>
        /// Both arguments are Guids, so swapping them compiles without warning and queries with the
        /// keys reversed; it_guid comes first.
        /// </summary>
        public VmTemplateImageIdentity(Guid it_guid, Guid vmt_guid)
        {
            this.it_guidField = it_guid;
            this.vmt_guidField = vmt_guid;
        }

        /// <summary>
        /// The setters let the keys change after construction; the factory reads them only when
        /// ConstructSelectCommand runs, so whatever is set before that call is what gets sent.
        /// </summary>
        public Guid It_guid
        {
            get
            {
                return this.it_guidField;
            }
            set
            {
                this.it_guidField = value;
            }
        }

        public Guid Vmt_guid
        {
            get
            {
                return this.vmt_guidField;
            }
            set
            {
                this.vmt_guidField = value;
            }
        }
    }

    /// <summary>
    /// Single-key counterpart of the two-key factory above: it sends vmt_guid alone, and its mapper
    /// accepts only that name, unlike the it_guid factory's mapper, which accepts both.
    /// </summary>
    internal class GetVmTemplateDisksByVmtGuidSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, Guid vmt_guid)
        {
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetVmTemplateDisksByVmtGuid");

            db.AddInParameter(selectCommand, "vmt_guid", DbType.Guid, vmt_guid);

            return selectCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vmt_guid":
                    return "vmt_guid";
            }

            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

    }

    internal class GetAllVmTemplateDisksSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// The NullableIdentity argument is never read, so any instance, or null, yields the same
        /// parameterless command.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetAllVmTemplateDisks");

            return selectCommand;
        }

        /// <summary>
        /// The procedure takes no parameters, so every mapping request throws.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // No parameters to map
            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

    }

    /// <summary>
    /// Same shape as the factory above: the identity is ignored and the command carries no
    /// parameters, so the rows returned depend only on the procedure.
    /// </summary>
    internal class GetAllFromImagesSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetAllFromImages");

            return selectCommand;
        }

        /// <summary>
        /// Throws for every input because no parameter was added that a database error could name.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // No parameters to map
            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

    }

    /// <summary>
    /// Sends image_guid; the next factory sends a parameter of the same name to a different
    /// procedure.
    /// </summary>
    internal class GetImageByImageGuidSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, Guid image_guid)
        {
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetImageByImageGuid");

            db.AddInParameter(selectCommand, "image_guid", DbType.Guid, image_guid);

            return selectCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "image_guid":
                    return "image_guid";
            }

            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

    }

    /// <summary>
    /// Differs from GetImageByImageGuidSelectionFactory only in the procedure it names; the
    /// parameter name, type and mapping are the same, so renaming the parameter means changing both
    /// the AddInParameter call and the mapper case.
    /// </summary>
    internal class GetSnapshotByGuidSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, Guid image_guid)
        {
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetSnapshotByGuid");

            db.AddInParameter(selectCommand, "image_guid", DbType.Guid, image_guid);

            return selectCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "image_guid":
                    return "image_guid";
            }

            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

    }

    /// <summary>
    /// Keys the lookup by vm_guid; the mapper's single case must match the name added in
    /// ConstructSelectCommand, or a validation error on that parameter throws ArgumentException
    /// instead of being mapped.
    /// </summary>
    internal class GetImagesByVmGuidSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, Guid vm_guid)
        {
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetImagesByVmGuid");

            db.AddInParameter(selectCommand, "vm_guid", DbType.Guid, vm_guid);

            return selectCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vm_guid":
                    return "vm_guid";
            }

            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

    }

    /// <summary>
    /// The class name says Images, but it calls GetSnapshotByParentGuid with parent_guid.
    /// </summary>
    internal class GetImagesByParentGuidSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, Guid parent_guid)
        {
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetSnapshotByParentGuid");

            // The parameter is named parent_guid to match the procedure, not the class name, and
            // the mapper below uses the same name.
            db.AddInParameter(selectCommand, "parent_guid", DbType.Guid, parent_guid);

            return selectCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "parent_guid":
                    return "parent_guid";
            }

            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

    }

    /// <summary>
    /// Looks up by vm_snapshot_id; like the other single-key factories, its mapper returns the one
    /// name it sends unchanged and throws for all others.
    /// </summary>
    internal class GetSnapshotsByVmSnapshotIdSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, Guid vm_snapshot_id)
        {
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetSnapshotsByVmSnapshotId");

            db.AddInParameter(selectCommand, "vm_snapshot_id", DbType.Guid, vm_snapshot_id);

            return selectCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vm_snapshot_id":
                    return "vm_snapshot_id";
            }

            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

    }

    /// <summary>
    /// Same single-Guid pattern, keyed by image_group_id; the procedure name and parameter name are
    /// the only parts that differ from the factory above.
    /// </summary>
    internal class GetSnapshotsByImageGroupIdSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, Guid image_group_id)
        {
            DbCommand selectCommand = db.GetStoredProcCommand("dbo.GetSnapshotsByImageGroupId");

            db.AddInParameter(selectCommand, "image_group_id", DbType.Guid, image_group_id);

            return selectCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "image_group_id":
                    return "image_group_id";
            }

            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

    }
}
