/*
 * Builds the stored-procedure commands that select vm_templates rows, with one selection factory
 * per query: all templates, by template guid, by storage domain, by vds group and by image. Each
 * keyed factory binds its key as the single input parameter of a dbo stored procedure. Each
 * factory also maps database parameter names back to entity property names so a repository can
 * attach a database validation error to the right property. The mapping is one-to-one for the
 * single parameter a command binds, any other name raises ArgumentException, and the factories
 * only construct commands without running them.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    /// <summary>
    /// This class provieds Input / Output support for 'vm_templates' class
    /// </summary>
     internal class GetAllFromVmTemplatesSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper 
     {
         #region ISelectionFactory<NullableIdentity> Members

         /// <summary>
         /// The NullableIdentity argument is ignored, since the procedure is given no parameters.
         /// </summary>
         public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
         {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetAllFromVmTemplates"               
            );
            return cmd;

            }
   
         public string MapDbParameterToBusinessEntityProperty(string dbParameter)
         {
            // No parameters are bound, so there is no name to map and every call throws; the
            // rejected name is passed as the exception's parameter name.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
                  GenericResources.InvalidParameterName), dbParameter);
         }

         #endregion
     }
    
    /// <summary>
    /// This class provieds Input / Output support for 'vm_templates' class
    /// </summary>
     internal class GetVmTemplateByVmtGuidSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper 
     {
         #region ISelectionFactory<Guid> Members

         public DbCommand ConstructSelectCommand(Database db, Guid vmt_guid)
         {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetVmTemplateByVmtGuid");
            // This parameter name has to match the stored procedure's parameter, and it is the
            // same name the mapper below recognises.
            db.AddInParameter(cmd, "vmt_guid", DbType.Guid, vmt_guid);

            return cmd;

            }
   
         public string MapDbParameterToBusinessEntityProperty(string dbParameter)
         {
             switch (dbParameter)
             {
                 // Database and entity names are identical here, so the mapping returns its input
                 // unchanged.
                 case "vmt_guid":
                     return "vmt_guid";
                 default:
                  // The resource message is formatted under the current culture, and the rejected
                  // name goes into ArgumentException.ParamName.
                  throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
                  GenericResources.InvalidParameterName), dbParameter);
             }
         }

         #endregion
     }
    
    /// <summary>
    /// This class provieds Input / Output support for 'vm_templates' class
    /// </summary>
     internal class GetVmTemplateByStorageDomainIdSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper 
     {
         #region ISelectionFactory<Guid> Members

         public DbCommand ConstructSelectCommand(Database db, Guid storage_domain_id)
         {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetVmTemplatesByStorageDomainId");
            db.AddInParameter(cmd, "storage_domain_id", DbType.Guid, storage_domain_id);

            return cmd;

            }
   
         public string MapDbParameterToBusinessEntityProperty(string dbParameter)
         {
             switch (dbParameter)
             {
                 case "storage_domain_id":
                     return "storage_domain_id";
                 default:
                  throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
                  GenericResources.InvalidParameterName), dbParameter);
             }
         }

         #endregion
     }
    
    /// <summary>
    /// This class provieds Input / Output support for 'vm_templates' class
    /// </summary>
     internal class GetVmTemplateByVdsGroupIdSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper 
     {
         #region ISelectionFactory<int> Members

         public DbCommand ConstructSelectCommand(Database db, int vds_group_id)
         {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetVmTemplateByVdsGroupId");
            // Unlike the other keyed factories, this key is an int and is bound as DbType.Int32.
            db.AddInParameter(cmd, "vds_group_id", DbType.Int32, vds_group_id);

            return cmd;

            }
   
         public string MapDbParameterToBusinessEntityProperty(string dbParameter)
         {
             switch (dbParameter)
             {
                 // Returns the name unchanged, so an error reported against vds_group_id names the
                 // same property.
                 case "vds_group_id":
                     return "vds_group_id";
                 default:
                  throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
                  GenericResources.InvalidParameterName), dbParameter);
             }
         }

         #endregion
     }
    
    /// <summary>
    /// This class provieds Input / Output support for 'vm_templates' class
    /// </summary>
     internal class GetVmTemplateByImageIdSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper 
     {
         #region ISelectionFactory<Guid> Members

         public DbCommand ConstructSelectCommand(Database db, Guid image_guid)
         {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetVmTemplateByImageId");
            // Bound as DbType.Guid like the other guid keys; no check is made here, so Guid.Empty
            // is sent as given.
            db.AddInParameter(cmd, "image_guid", DbType.Guid, image_guid);

            return cmd;

            }
   
         public string MapDbParameterToBusinessEntityProperty(string dbParameter)
         {
             switch (dbParameter)
             {
                 // Identity mapping as in the other factories; any other name throws.
                 case "image_guid":
                     return "image_guid";
                 default:
                  throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
                  GenericResources.InvalidParameterName), dbParameter);
             }
         }

         #endregion
     }
}
