/*
 * Decides whether an action may run on a selection of entities by looking up, per entity type and
 * current status, a set of action types that the selection refuses. The static constructor builds
 * that table once, for four entity types: hosts (VDS), VMs, templates and storage domains.
 * CanExecute walks the given list and reads each matching entity's status through
 * GetStatusProperty. It returns false as soon as one entity's status set contains the action, and
 * true otherwise. The table is only read after the constructor finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcAction;
using VdcDAL;

namespace VdcCommon
{
    public static class VdcActionUtils
    {
        /// <summary>
        /// Outer key is the exact runtime entity type and inner key is the boxed status enum value.
        /// An action listed in a status's set is one that CanExecute refuses for an entity in that
        /// status. A type or status missing from the table refuses nothing.
        /// </summary>
        private static IDictionary<Type, IDictionary<Enum, HashSet<VdcActionType>>> _matrix;

        /// <summary>
        /// The runtime runs this once, before the first call to CanExecute. Dictionary.Add throws
        /// on a repeated key, so each status may appear only once per type, and a duplicate would
        /// fail type initialisation. Repeated actions inside one array are merged by HashSet.
        /// </summary>
        static VdcActionUtils()
        {
            _matrix = new Dictionary<Type, IDictionary<Enum, HashSet<VdcActionType>>>();

            // Host statuses. Each set lists the host actions refused while a host is in that
            // status.
            Dictionary<Enum, HashSet<VdcActionType>> vdsStatusLookup = new Dictionary<Enum, HashSet<VdcActionType>>();
            // For example, a host in Maintenance refuses MaintananceVds, ClearNonResponsiveVdsVms
            // and ApproveVds. CanExecute therefore returns false for MaintananceVds on it, while
            // ActivateVds passes.
            vdsStatusLookup.Add(VDSStatus.Maintenance, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.MaintananceVds,
                VdcActionType.ClearNonResponsiveVdsVms, 
                VdcActionType.ApproveVds,
            }));
            vdsStatusLookup.Add(VDSStatus.Up, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.ActivateVds,
                VdcActionType.RemoveVds, 
                VdcActionType.ClearNonResponsiveVdsVms, 
                VdcActionType.ApproveVds,
                VdcActionType.StartVds,
                VdcActionType.StopVds,
                VdcActionType.RestartVds
            }));
            vdsStatusLookup.Add(VDSStatus.Error, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RemoveVds,
                VdcActionType.ClearNonResponsiveVdsVms, 
                VdcActionType.ApproveVds
            }));
            vdsStatusLookup.Add(VDSStatus.Installing, new HashSet<VdcActionType>(new VdcActionType[] {
                VdcActionType.RemoveVds, 
                VdcActionType.ActivateVds, 
                VdcActionType.ClearNonResponsiveVdsVms,
                VdcActionType.ApproveVds,
                VdcActionType.MaintananceVds,
                VdcActionType.StartVds,
                VdcActionType.StopVds,
                VdcActionType.RestartVds
            }));
            vdsStatusLookup.Add(VDSStatus.NonResponsive, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RemoveVds,
                VdcActionType.ActivateVds,
                VdcActionType.ApproveVds
            }));
            vdsStatusLookup.Add(VDSStatus.PreparingForMaintenance, new HashSet<VdcActionType>(new VdcActionType[] {
                VdcActionType.RemoveVds,
                VdcActionType.MaintananceVds,
                VdcActionType.ClearNonResponsiveVdsVms,
                VdcActionType.ApproveVds,
            }));
            vdsStatusLookup.Add(VDSStatus.Reboot, new HashSet<VdcActionType>(new VdcActionType[] {
                VdcActionType.ActivateVds,
                VdcActionType.RemoveVds,
                VdcActionType.ClearNonResponsiveVdsVms,
                VdcActionType.ApproveVds,
                VdcActionType.MaintananceVds,
            }));
            vdsStatusLookup.Add(VDSStatus.Unassigned, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.ActivateVds,
                VdcActionType.RemoveVds,
                VdcActionType.MaintananceVds, 
                VdcActionType.ClearNonResponsiveVdsVms,
                VdcActionType.ApproveVds
            }));
            vdsStatusLookup.Add(VDSStatus.Initializing, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.ActivateVds,
                VdcActionType.RemoveVds,
                VdcActionType.ClearNonResponsiveVdsVms,
                VdcActionType.ApproveVds,
                VdcActionType.MaintananceVds,
            }));
            vdsStatusLookup.Add(VDSStatus.NonOperational, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RemoveVds,
                VdcActionType.ApproveVds
            }));
            // This set differs from the others above: it lists UpdateVds, RunCustomAction and
            // AttachVdsToTag, and it leaves out ApproveVds, so approval stays allowed for a host
            // in this status.
            vdsStatusLookup.Add(VDSStatus.PendingApproval, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.UpdateVds,
                VdcActionType.ActivateVds,
                VdcActionType.MaintananceVds,
                VdcActionType.RunCustomAction,
                VdcActionType.AttachVdsToTag,
                VdcActionType.ClearNonResponsiveVdsVms,
            }));
            vdsStatusLookup.Add(VDSStatus.InstallFailed, new HashSet<VdcActionType>(new VdcActionType[] {
                VdcActionType.MaintananceVds,
                VdcActionType.ApproveVds
            }));
            vdsStatusLookup.Add(VDSStatus.Problematic, new HashSet<VdcActionType>(new VdcActionType[] {
                VdcActionType.MaintananceVds,
                VdcActionType.RemoveVds,
                VdcActionType.ActivateVds,
                VdcActionType.ApproveVds
            }));
            // Down refuses only activation and approval, so actions such as RemoveVds pass for a
            // host in this status.
            vdsStatusLookup.Add(VDSStatus.Down, new HashSet<VdcActionType>(new VdcActionType[] {
                VdcActionType.ActivateVds,
                VdcActionType.ApproveVds,
            }));

            // The key is typeof(VdcDAL.VDS), and CanExecute compares it with exact type equality,
            // so subclasses of VDS find no entry.
            _matrix.Add(typeof(VdcDAL.VDS), vdsStatusLookup);

            // VM statuses. Unknown and Unassigned share the same eleven refused actions with
            // SavingState, RestoringState and ImageLocked.
            Dictionary<Enum, HashSet<VdcActionType>> vmStatusLookup = new Dictionary<Enum, HashSet<VdcActionType>>();
            vmStatusLookup.Add(VMStatus.WaitForLaunch, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));
            vmStatusLookup.Add(VMStatus.Up, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));
            vmStatusLookup.Add(VMStatus.PoweringDown, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.MigrateVm, 
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));
            vmStatusLookup.Add(VMStatus.PoweringUp, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));
            vmStatusLookup.Add(VMStatus.RebootInProgress, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));
            vmStatusLookup.Add(VMStatus.MigratingFrom, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.HibernateVm,
                VdcActionType.MigrateVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));
            vmStatusLookup.Add(VMStatus.PoweredDown, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));
            vmStatusLookup.Add(VMStatus.Suspended, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.HibernateVm,
                VdcActionType.AddVmTemplate,
                VdcActionType.RunVmOnce,
                VdcActionType.MigrateVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm,
                VdcActionType.RemoveVm
            }));
            vmStatusLookup.Add(VMStatus.Paused, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RemoveVm,
                VdcActionType.HibernateVm,
                VdcActionType.AddVmTemplate,
                VdcActionType.RunVmOnce,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));

            vmStatusLookup.Add(VMStatus.SavingState, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.StopVm,
                VdcActionType.ShutdownVm,
                VdcActionType.HibernateVm,
                VdcActionType.MigrateVm,
                VdcActionType.RemoveVm,
                VdcActionType.AddVmTemplate,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));
            vmStatusLookup.Add(VMStatus.RestoringState, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.StopVm,
                VdcActionType.ShutdownVm,
                VdcActionType.HibernateVm,
                VdcActionType.MigrateVm,
                VdcActionType.RemoveVm,
                VdcActionType.AddVmTemplate,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));
            // Down refuses only StopVm, ShutdownVm, HibernateVm and MigrateVm. So RunVm, RemoveVm,
            // ExportVm and similar actions pass for a VM in this status.
            vmStatusLookup.Add(VMStatus.Down, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.StopVm,
                VdcActionType.ShutdownVm,
                VdcActionType.HibernateVm,
                VdcActionType.MigrateVm
            }));
            vmStatusLookup.Add(VMStatus.ImageIllegal, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.StopVm,
                VdcActionType.ShutdownVm,
                VdcActionType.HibernateVm,
                VdcActionType.MigrateVm,
                VdcActionType.AddVmTemplate, 
                VdcActionType.ExportVm, 
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));
            vmStatusLookup.Add(VMStatus.ImageLocked, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.StopVm,
                VdcActionType.ShutdownVm,
                VdcActionType.HibernateVm,
                VdcActionType.MigrateVm,
                VdcActionType.RemoveVm,
                VdcActionType.AddVmTemplate,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));
            vmStatusLookup.Add(VMStatus.NotResponding, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.HibernateVm,
                VdcActionType.MigrateVm,
                VdcActionType.RemoveVm,
                VdcActionType.AddVmTemplate,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));
            vmStatusLookup.Add(VMStatus.Unassigned, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.StopVm,
                VdcActionType.ShutdownVm,
                VdcActionType.HibernateVm,
                VdcActionType.MigrateVm,
                VdcActionType.RemoveVm,
                VdcActionType.AddVmTemplate,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));
            vmStatusLookup.Add(VMStatus.Unknown, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.StopVm,
                VdcActionType.ShutdownVm,
                VdcActionType.HibernateVm,
                VdcActionType.MigrateVm,
                VdcActionType.RemoveVm,
                VdcActionType.AddVmTemplate,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm
            }));

            // VM statuses not added above, if the enum has any, refuse nothing.
            _matrix.Add(typeof(VdcDAL.VM), vmStatusLookup);

            // Template statuses. Only Locked and Illegal have entries, so a template in any other
            // status passes every action.
            Dictionary<Enum, HashSet<VdcActionType>> vmTemplateStatusLookup = new Dictionary<Enum, HashSet<VdcActionType>>();
            vmTemplateStatusLookup.Add(VmTemplateStatus.Locked, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.RemoveVmTemplate,
                VdcActionType.ExportVmTemplate,
                VdcActionType.MoveOrCopyTemplate,
                VdcActionType.ImportVmTemplate
            }));
            vmTemplateStatusLookup.Add(VmTemplateStatus.Illegal, new HashSet<VdcActionType>(new VdcActionType[] { 
                VdcActionType.ExportVmTemplate,
                VdcActionType.MoveOrCopyTemplate,
                VdcActionType.ImportVmTemplate
            }));

            // Keyed by the exact VmTemplate type, like the other entries.
            _matrix.Add(typeof(VdcDAL.VmTemplate), vmTemplateStatusLookup);

            // Storage domain statuses. A domain whose status is null is looked up as
            // Uninitialized, the default GetStatusProperty applies.
            Dictionary<Enum, HashSet<VdcActionType>> storageDomainStatusLookup = new Dictionary<Enum, HashSet<VdcActionType>>();
            storageDomainStatusLookup.Add(StorageDomainStatus.Active, new HashSet<VdcActionType>(new VdcActionType[] {
                VdcActionType.DetachStorageDomainFromPool,
                VdcActionType.ActivateStorageDomain                
            }));
            // InActive refuses only deactivation, so detaching and activating an inactive domain
            // pass.
            storageDomainStatusLookup.Add(StorageDomainStatus.InActive, new HashSet<VdcActionType>(new VdcActionType[] {
                VdcActionType.DeactivateStorageDomain                
            }));
            storageDomainStatusLookup.Add(StorageDomainStatus.Locked, new HashSet<VdcActionType>(new VdcActionType[] {
                VdcActionType.DetachStorageDomainFromPool,
                VdcActionType.DeactivateStorageDomain,
                VdcActionType.ActivateStorageDomain
            }));
            storageDomainStatusLookup.Add(StorageDomainStatus.Unattached, new HashSet<VdcActionType>(new VdcActionType[] {
                VdcActionType.DetachStorageDomainFromPool,
                VdcActionType.DeactivateStorageDomain,
                VdcActionType.ActivateStorageDomain
            }));
            storageDomainStatusLookup.Add(StorageDomainStatus.Uninitialized, new HashSet<VdcActionType>(new VdcActionType[] {
                VdcActionType.DetachStorageDomainFromPool,
                VdcActionType.DeactivateStorageDomain,
                VdcActionType.ActivateStorageDomain
            }));
            storageDomainStatusLookup.Add(StorageDomainStatus.Unknown, new HashSet<VdcActionType>(new VdcActionType[] {
                VdcActionType.DetachStorageDomainFromPool,
                VdcActionType.DeactivateStorageDomain
            }));

            // After this line the table holds exactly four entity types; any other type passed to
            // CanExecute returns true.
            _matrix.Add(typeof(VdcDAL.storage_domains), storageDomainStatusLookup);
        }

        /// <summary>
        /// Returns false when at least one element of entities has exactly the given type and a
        /// status whose set contains action; otherwise returns true. An empty list, an unknown type
        /// or a list with no element of that type all give true. A null list, or a null element
        /// reached while the type is in the table, throws NullReferenceException. Example: for VMs
        /// [Up, Down] and StopVm, Up's set lacks StopVm, Down's set has it, so the result is false.
        /// </summary>
        public static bool CanExecute(System.Collections.IList entities, Type type, VdcActionType action)
        {
            // An unknown type skips the loop entirely, so the list is not inspected at all and may
            // even hold nulls.
            if (_matrix.ContainsKey(type))
            {
                // The loop stops at the first refusing entity, so elements after it are never
                // read.
                foreach (object entity in entities)
                {
                    // Exact type equality, so subclasses and other types in a mixed list are
                    // skipped and never reach GetStatusProperty. This keeps its
                    // NotImplementedException path unreachable from here.
                    if (entity.GetType() == type)
                    {
                        // A status with no entry refuses nothing for this entity, and the loop
                        // moves on. The boxed enum keys compare by enum type and value, so the
                        // status returned here matches the key that was added.
                        if (_matrix[type].ContainsKey(GetStatusProperty(entity)))
                        {
                            // GetStatusProperty is called a second time here; it only reads the
                            // status property, so both calls give the same key.
                            if (_matrix[type][GetStatusProperty(entity)].Contains(action))
                            {
                                // One refusing entity is enough to refuse the whole selection.
                                return false;
                            }
                        }
                    }
                }
            }

            // Reached when no entity of the type has a refusing status, including when the list is
            // empty.
            return true;
        }

        /// <summary>
        /// Reads the status of one of the four table types and returns it boxed as Enum, so it can
        /// serve as a key in the inner dictionaries. It throws NotImplementedException for any
        /// other type name.
        /// </summary>
        private static Enum GetStatusProperty(object entity)
        {
            // The switch is on the short type name, without the namespace. The as casts rely on
            // the object really being the VdcDAL type; CanExecute guarantees this through its
            // exact type check before calling.
            switch (entity.GetType().Name)
            {
                case "VDS":
                    return (entity as VdcDAL.VDS).status;
                case "VM":
                    return (entity as VdcDAL.VM).status;
                case "VmTemplate":
                    return (entity as VdcDAL.VmTemplate).status;
                case "storage_domains":
                    // storage_domains.status is nullable. A null status becomes
                    // StorageDomainStatus.Uninitialized, so such a domain refuses detach,
                    // deactivate and activate, the three actions in that set.
                    return (entity as VdcDAL.storage_domains).status.HasValue ? (entity as VdcDAL.storage_domains).status.Value : StorageDomainStatus.Uninitialized;
                default:
                    break;
            }

            // Only a type name outside the four cases gets here, since every case returns.
            throw new NotImplementedException();
        }
    }
}
