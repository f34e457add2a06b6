/*
 * Converts between disk-template rows and DiskImageTemplate objects for the generic repository.
 * Construct reads one reader row into a new entity. ConstructChangeCommand fills the parameter
 * list that both the insert and the update procedure receive, and ConstructDeleteCommand keys a
 * delete by two GUIDs. MapDbParameterToBusinessEntityProperty turns a parameter named in a
 * database validation error into a property name. The six classes declared after the base add no
 * members, so each behaves exactly like it.
 */
namespace VdcDAL
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    using VdcDAL.DbBroker.Generic;

    internal class VmTemplateDiskBaseFactory : IDomainObjectFactory<DiskImageTemplate>, IInsertFactory<DiskImageTemplate>, IUpdateFactory<DiskImageTemplate>, IDeleteFactory<VmTemplateImageIdentity>, IDbToBusinessEntityNameMapper
    {
#region Factory implementation        
        /// <summary>
        /// Every column is looked up by name, so column order in the result set does not matter,
        /// but a missing column makes GetOrdinal throw. A DBNull value leaves that property at its
        /// default instead of failing the row.
        /// </summary>
        public DiskImageTemplate Construct(System.Data.IDataReader reader)
        {
            DiskImageTemplate diskImageTemplate = new DiskImageTemplate();
            
            int fieldIndex = reader.GetOrdinal("creation_date");
            if (!reader.IsDBNull(fieldIndex))
                diskImageTemplate.creation_date = reader.GetDateTime(fieldIndex);
            
            fieldIndex = reader.GetOrdinal("description");
            if (!reader.IsDBNull(fieldIndex))
                diskImageTemplate.description = reader.GetString(fieldIndex);
            
            fieldIndex = reader.GetOrdinal("internal_drive_mapping");
            if (!reader.IsDBNull(fieldIndex))
                diskImageTemplate.internal_drive_mapping = reader.GetString(fieldIndex);
            
            fieldIndex = reader.GetOrdinal("it_guid");
            if (!reader.IsDBNull(fieldIndex))
                diskImageTemplate.it_guid = reader.GetGuid(fieldIndex);
            
            // size is read as a 64-bit integer, and ConstructChangeCommand sends it back as
            // DbType.Int64, so reads and writes agree on the type.
            fieldIndex = reader.GetOrdinal("size");
            if (!reader.IsDBNull(fieldIndex))
                diskImageTemplate.size = reader.GetInt64(fieldIndex);

            fieldIndex = reader.GetOrdinal("os");
            if (!reader.IsDBNull(fieldIndex))
                diskImageTemplate.os = reader.GetString(fieldIndex);

            fieldIndex = reader.GetOrdinal("os_version");
            if (!reader.IsDBNull(fieldIndex))
                diskImageTemplate.os_version = reader.GetString(fieldIndex);

            fieldIndex = reader.GetOrdinal("bootable");
            if (!reader.IsDBNull(fieldIndex))
                diskImageTemplate.bootable = reader.GetBoolean(fieldIndex); 
          
            fieldIndex = reader.GetOrdinal("vmt_guid");
            if (!reader.IsDBNull(fieldIndex))
                diskImageTemplate.vmt_guid = reader.GetGuid(fieldIndex);

            fieldIndex = reader.GetOrdinal("vtim_it_guid");
            if (!reader.IsDBNull(fieldIndex))
                diskImageTemplate.vtim_it_guid = reader.GetGuid(fieldIndex);
            
            return diskImageTemplate;
        }

        /// <summary>
        /// Insert and update both use this method, and they differ only in the procedure name.
        /// creation_date, it_guid, size, vmt_guid and vtim_it_guid are always added as they are.
        /// description, internal_drive_mapping, os, os_version and bootable are left off the
        /// command entirely when null rather than sent as a null value. The command therefore
        /// carries only the optional values that are set.
        /// </summary>
        public DbCommand ConstructChangeCommand(Database db, DbCommand command, DiskImageTemplate diskImageTemplate)
        {
            db.AddInParameter(command, "creation_date", DbType.DateTime, diskImageTemplate.creation_date); 
            if (diskImageTemplate.description != null)
                db.AddInParameter(command, "description", DbType.String, diskImageTemplate.description); 
            if (diskImageTemplate.internal_drive_mapping != null)
                db.AddInParameter(command, "internal_drive_mapping", DbType.String, diskImageTemplate.internal_drive_mapping); 
            db.AddInParameter(command, "it_guid", DbType.Guid, diskImageTemplate.it_guid); 
            db.AddInParameter(command, "size", DbType.Int64, diskImageTemplate.size); 
            if (diskImageTemplate.os != null)
                db.AddInParameter(command, "os", DbType.String, diskImageTemplate.os); 
            if (diskImageTemplate.os_version != null)
                db.AddInParameter(command, "os_version", DbType.String, diskImageTemplate.os_version);                 
            // bootable is a nullable value, so HasValue decides whether it is added. The nullable
            // itself is passed, and it holds a value at this point.
            if (diskImageTemplate.bootable.HasValue)
                db.AddInParameter(command, "bootable", DbType.Boolean, diskImageTemplate.bootable); 
            db.AddInParameter(command, "vmt_guid", DbType.Guid, diskImageTemplate.vmt_guid);
            db.AddInParameter(command, "vtim_it_guid", DbType.Guid, diskImageTemplate.vtim_it_guid);
            return command;
        }
        public DbCommand ConstructUpdateCommand(Database db, DiskImageTemplate diskImageTemplate)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.UpdateVmTemplateDisk");
            return ConstructChangeCommand(db, command, diskImageTemplate);
        }

        public DbCommand ConstructInsertCommand(Database db, DiskImageTemplate diskImageTemplate)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.InsertVmTemplateDisk");
            return ConstructChangeCommand(db, command, diskImageTemplate);
        }
        /// <summary>
        /// Left empty: nothing is read back from the command after an insert, so the entity's GUIDs
        /// stay as the caller set them.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, DiskImageTemplate diskImageTemplate)
        {
        }

        /// <summary>
        /// Each accepted name maps to itself. Any other name, bootable included, raises
        /// ArgumentException carrying that name.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "creation_date": return "creation_date";
                case "description": return "description";
                case "internal_drive_mapping": return "internal_drive_mapping";
                case "it_guid": return "it_guid";
                case "size": return "size";
                case "os": return "os";
                case "os_version": return "os_version";
                case "vendor": return "vendor";
                case "vendor_version": return "vendor_version";                
                case "vmt_guid": return "vmt_guid";
                case "vtim_it_guid": return "vtim_it_guid";
                default: throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);;
            }
        }

        /// <summary>
        /// The identity supplies both keys, It_guid and Vmt_guid; no entity field is read for a
        /// delete.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, VmTemplateImageIdentity deleteVmTemplateImageMapIdentity)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.DeleteVmTemplateImageMap");
            db.AddInParameter(command, "it_guid", DbType.Guid, deleteVmTemplateImageMapIdentity.It_guid);
            db.AddInParameter(command, "vmt_guid", DbType.Guid, deleteVmTemplateImageMapIdentity.Vmt_guid);
            return command;
        }
#endregion
    }
    
    internal class GetVmTemplateDiskByVmtGuidAndItGuidFactory : VmTemplateDiskBaseFactory
    {

    }
    
    internal class GetVmTemplateDisksByVmtGuidFactory : VmTemplateDiskBaseFactory
    {

    }
    
    internal class GetAllVmTemplateDisksFactory : VmTemplateDiskBaseFactory
    {

    }
    
    internal class DiskImageTemplateInsertFactory : VmTemplateDiskBaseFactory
    {

    }
    
    internal class DiskImageTemplateUpdateFactory : VmTemplateDiskBaseFactory
    {
        
    }

    internal class DiskImageTemplateDeleteFactory : VmTemplateDiskBaseFactory
    {

    }    
}
