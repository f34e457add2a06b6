/*
 * Answers whether an action may run on a selection of entities, using a fixed table of which
 * actions are blocked in which status. The static constructor fills _matrix once, keyed first by
 * entity type (VDS, VM, VmTemplate, storage_domains) and then by a status enum value, each mapping
 * to the set of actions that status forbids. CanExecute walks the given list, reads each matching
 * entity's status through GetStatusProperty, and refuses the action as soon as one entity's status
 * lists it. Anything the table does not mention is allowed, so the sets act as deny-lists rather
 * than permission lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.BusinessEntities;

namespace VdcCommon
{
    /// <summary>
    /// Stateless apart from _matrix, so callers need no setup: the static constructor has always
    /// finished before CanExecute first runs.
    /// </summary>
    public static class VdcActionUtils
    {
        /// <summary>
        /// Type → (status → actions refused in that status). The inner keys are boxed enum values,
        /// and Enum equality compares both enum type and value, so a VDSStatus key only matches a
        /// boxed VDSStatus taken from an entity, never a VMStatus with the same number. It is
        /// filled here and only read afterwards.
        /// </summary>
        static IDictionary<Type, IDictionary<Enum, HashSet<VdcActionType>>> _matrix;

        /// <summary>
        /// Builds the whole table in one pass. Dictionary.Add throws on a repeated key, so listing
        /// the same status twice for one type, or adding a type twice to _matrix, makes the type
        /// initializer fail and every later use of this class throw. A repeated action inside one
        /// HashSet initializer is harmless, because HashSet.Add just returns false.
        /// </summary>
        static VdcActionUtils()
        {
            _matrix = new Dictionary<Type, IDictionary<Enum, HashSet<VdcActionType>>>();

            #region VDS

            // Each VDSStatus entry below lists the host actions that are refused while a host in
            // that status is part of the selection; statuses with no entry refuse nothing.
            Dictionary<Enum, HashSet<VdcActionType>> vdsActionsMatrix = new Dictionary<Enum, HashSet<VdcActionType>>();

            // A host in Maintenance refuses MaintananceVds again, ClearNonResponsiveVdsVms and
            // ApproveVds, but any other action, such as ActivateVds or RemoveVds, passes this
            // check.
            vdsActionsMatrix.Add(VDSStatus.Maintenance, new HashSet<VdcActionType>() {
                VdcActionType.MaintananceVds,
                VdcActionType.ClearNonResponsiveVdsVms,
                VdcActionType.ApproveVds
            });

            vdsActionsMatrix.Add(VDSStatus.Up, new HashSet<VdcActionType> {
                VdcActionType.ActivateVds,
                VdcActionType.RemoveVds,
                VdcActionType.ClearNonResponsiveVdsVms,                
                VdcActionType.ApproveVds,
                VdcActionType.StartVds,
                VdcActionType.StopVds
            });

            vdsActionsMatrix.Add(VDSStatus.Error, new HashSet<VdcActionType> {
                VdcActionType.RemoveVds,
                VdcActionType.ClearNonResponsiveVdsVms,
                VdcActionType.ApproveVds,
            });

            vdsActionsMatrix.Add(VDSStatus.Installing, new HashSet<VdcActionType> {
                VdcActionType.RemoveVds,
                VdcActionType.ActivateVds,
                VdcActionType.ClearNonResponsiveVdsVms,
                VdcActionType.ApproveVds,
                VdcActionType.MaintananceVds,
                VdcActionType.StartVds,
                VdcActionType.StopVds
            });

            // NonResponsive blocks activation, removal and approval while still allowing
            // ClearNonResponsiveVdsVms and MaintananceVds, since neither is in this set.
            vdsActionsMatrix.Add(VDSStatus.NonResponsive, new HashSet<VdcActionType> {
                VdcActionType.RemoveVds,
                VdcActionType.ActivateVds,                
                VdcActionType.ApproveVds
            });

            vdsActionsMatrix.Add(VDSStatus.PreparingForMaintenance, new HashSet<VdcActionType> {
                VdcActionType.RemoveVds,
                VdcActionType.MaintananceVds,
                VdcActionType.ClearNonResponsiveVdsVms,
                VdcActionType.ApproveVds,
            });

            vdsActionsMatrix.Add(VDSStatus.Reboot, new HashSet<VdcActionType> {
                VdcActionType.ActivateVds,
                VdcActionType.RemoveVds,
                VdcActionType.ClearNonResponsiveVdsVms,
                VdcActionType.ApproveVds,
                VdcActionType.MaintananceVds
            });

            vdsActionsMatrix.Add(VDSStatus.Unassigned, new HashSet<VdcActionType> {
                VdcActionType.ActivateVds,                
                VdcActionType.RemoveVds,
                VdcActionType.MaintananceVds,
                VdcActionType.ClearNonResponsiveVdsVms,
                VdcActionType.ApproveVds,
            });

            vdsActionsMatrix.Add(VDSStatus.Initializing, new HashSet<VdcActionType> {                
                VdcActionType.ActivateVds,
                VdcActionType.RemoveVds,
                VdcActionType.ClearNonResponsiveVdsVms,
                VdcActionType.ApproveVds,
                VdcActionType.MaintananceVds
            });

            // NonOperational blocks only removal and approval, so actions such as ActivateVds or
            // MaintananceVds stay available for such a host.
            vdsActionsMatrix.Add(VDSStatus.NonOperational, new HashSet<VdcActionType> {
                VdcActionType.RemoveVds,
                VdcActionType.ApproveVds,
            });

            // PendingApproval leaves ApproveVds and RemoveVds out of its set, so both pass for
            // such a host, while update, activation, maintenance, tagging and clearing are
            // refused.
            vdsActionsMatrix.Add(VDSStatus.PendingApproval, new HashSet<VdcActionType> {
                VdcActionType.UpdateVds,
                VdcActionType.ActivateVds,
                VdcActionType.MaintananceVds,
                VdcActionType.AttachVdsToTag,
                VdcActionType.ClearNonResponsiveVdsVms
            });

            // InstallFailed refuses only ApproveVds; every other host action passes for a host in
            // this status.
            vdsActionsMatrix.Add(VDSStatus.InstallFailed, new HashSet<VdcActionType> {
                VdcActionType.ApproveVds,
            });

            vdsActionsMatrix.Add(VDSStatus.Problematic, new HashSet<VdcActionType> {
                VdcActionType.MaintananceVds,
                VdcActionType.RemoveVds,
                VdcActionType.ActivateVds,
                VdcActionType.ApproveVds,
            });

            // Worked example: CanExecute([host with status Down], typeof(VDS), ActivateVds) finds
            // ActivateVds in this set and returns false, while the same call with RemoveVds
            // returns true because RemoveVds is absent here.
            vdsActionsMatrix.Add(VDSStatus.Down, new HashSet<VdcActionType> {
                VdcActionType.ActivateVds,
                VdcActionType.ApproveVds,
            });

            // Registers the host table under the exact runtime type VDS; CanExecute compares types
            // with ==, so a subclass of VDS would not be looked up under this key.
            _matrix.Add(typeof(VDS), vdsActionsMatrix);

            #endregion

            #region VM

            // Per-VMStatus sets of refused VM actions, same meaning as for hosts: a VM in the
            // status blocks every action listed for it.
            Dictionary<Enum, HashSet<VdcActionType>> vmActionsMatrix = new Dictionary<Enum, HashSet<VdcActionType>>();

            vmActionsMatrix.Add(VMStatus.WaitForLaunch, new HashSet<VdcActionType> {
                VdcActionType.HibernateVm,
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk,
            });

            // An Up VM refuses RunVm and RunVmOnce but not StopVm, ShutdownVm, HibernateVm,
            // MigrateVm or ChangeDisk, as none of those are listed here.
            vmActionsMatrix.Add(VMStatus.Up, new HashSet<VdcActionType> {
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface
            });

            vmActionsMatrix.Add(VMStatus.PoweringDown, new HashSet<VdcActionType> {
                VdcActionType.HibernateVm,
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.MigrateVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk,
            });

            vmActionsMatrix.Add(VMStatus.PoweringUp, new HashSet<VdcActionType> {
                VdcActionType.HibernateVm,
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk,
            });

            vmActionsMatrix.Add(VMStatus.RebootInProgress, new HashSet<VdcActionType> {
                VdcActionType.HibernateVm,
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk,
            });

            vmActionsMatrix.Add(VMStatus.MigratingFrom, new HashSet<VdcActionType> {
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.HibernateVm,
                VdcActionType.MigrateVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk,
            });

            vmActionsMatrix.Add(VMStatus.PoweredDown, new HashSet<VdcActionType> {
                VdcActionType.HibernateVm,
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.AddVmTemplate,
                VdcActionType.RemoveVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk,
            });

            // Suspended leaves RunVm out of its set, so RunVm passes for a suspended VM while
            // RunVmOnce is refused.
            vmActionsMatrix.Add(VMStatus.Suspended, new HashSet<VdcActionType> {
                VdcActionType.HibernateVm,
                VdcActionType.AddVmTemplate,
                VdcActionType.RunVmOnce,
                VdcActionType.MigrateVm,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm,
                VdcActionType.RemoveVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk,
            });

            // Paused omits MigrateVm, RunVm, StopVm, ShutdownVm and ChangeDisk, so all of them
            // pass for a paused VM.
            vmActionsMatrix.Add(VMStatus.Paused, new HashSet<VdcActionType> {
                VdcActionType.RemoveVm,
                VdcActionType.HibernateVm,
                VdcActionType.AddVmTemplate,
                VdcActionType.RunVmOnce,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
            });

            vmActionsMatrix.Add(VMStatus.SavingState, new HashSet<VdcActionType> {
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
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk, 
            });

            vmActionsMatrix.Add(VMStatus.RestoringState, new HashSet<VdcActionType> {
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
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk,
            });

            // Down is the narrowest VM set: it blocks stopping, shutting down, hibernating,
            // migrating and ChangeDisk, so RunVm, RemoveVm, export and interface edits all pass.
            // Example: CanExecute([vm Down], typeof(VM), RunVm) returns true; with a second VM
            // that is Up in the list it returns false.
            vmActionsMatrix.Add(VMStatus.Down, new HashSet<VdcActionType> {
                VdcActionType.StopVm,
                VdcActionType.ShutdownVm,
                VdcActionType.HibernateVm,
                VdcActionType.MigrateVm,
                VdcActionType.ChangeDisk,
            });

            // ImageIllegal, unlike ImageLocked below, does not list RemoveVm, so removal passes
            // for a VM whose image is in this status.
            vmActionsMatrix.Add(VMStatus.ImageIllegal, new HashSet<VdcActionType> {
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.StopVm,
                VdcActionType.ShutdownVm,
                VdcActionType.HibernateVm,
                VdcActionType.MigrateVm,
                VdcActionType.AddVmTemplate,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk,
            });

            vmActionsMatrix.Add(VMStatus.ImageLocked, new HashSet<VdcActionType> {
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
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk,
            });

            vmActionsMatrix.Add(VMStatus.NotResponding, new HashSet<VdcActionType> {
                VdcActionType.RunVm,
                VdcActionType.RunVmOnce,
                VdcActionType.HibernateVm,
                VdcActionType.MigrateVm,
                VdcActionType.RemoveVm,
                VdcActionType.AddVmTemplate,
                VdcActionType.ExportVm,
                VdcActionType.MoveVm,
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk,
            });

            vmActionsMatrix.Add(VMStatus.Unassigned, new HashSet<VdcActionType> {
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
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk,
            });

            vmActionsMatrix.Add(VMStatus.Unknown, new HashSet<VdcActionType> {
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
                VdcActionType.ImportVm,
                VdcActionType.AddVmInterface,
                VdcActionType.UpdateVmInterface,
                VdcActionType.RemoveVmInterface,
                VdcActionType.ChangeDisk,
            });

            // Like the host table, this key matches only objects whose runtime type is exactly VM.
            _matrix.Add(typeof(VM), vmActionsMatrix);

            #endregion

            #region VmTemplate

            // Only Locked and Illegal templates have entries; a template in any other status
            // refuses none of these actions.
            Dictionary<Enum, HashSet<VdcActionType>> templateActionsMatrix = new Dictionary<Enum, HashSet<VdcActionType>>();
            templateActionsMatrix.Add(VmTemplateStatus.Locked, new HashSet<VdcActionType>() {
                VdcActionType.RemoveVmTemplate,
                VdcActionType.ExportVmTemplate,
                VdcActionType.MoveOrCopyTemplate,
                VdcActionType.ImportVmTemplate
            });

            // An Illegal template omits RemoveVmTemplate, so removal passes while export,
            // move/copy and import are refused.
            templateActionsMatrix.Add(VmTemplateStatus.Illegal, new HashSet<VdcActionType>() {
                VdcActionType.ExportVmTemplate,
                VdcActionType.MoveOrCopyTemplate,
                VdcActionType.ImportVmTemplate
            });

            _matrix.Add(typeof(VmTemplate), templateActionsMatrix);

            #endregion

            #region storage_domains

            // Storage-domain sets work the same way, keyed by StorageDomainStatus.
            Dictionary<Enum, HashSet<VdcActionType>> storageDomainActionsMatrix = new Dictionary<Enum, HashSet<VdcActionType>>();
            storageDomainActionsMatrix.Add(StorageDomainStatus.Active, new HashSet<VdcActionType>() {
                VdcActionType.DetachStorageDomainFromPool,
                VdcActionType.ActivateStorageDomain
            });

            // An InActive domain refuses only DeactivateStorageDomain, so activation and detaching
            // pass.
            storageDomainActionsMatrix.Add(StorageDomainStatus.InActive, new HashSet<VdcActionType>() 
            {
                VdcActionType.DeactivateStorageDomain
            });

            storageDomainActionsMatrix.Add(StorageDomainStatus.Locked, new HashSet<VdcActionType>() {
                VdcActionType.DetachStorageDomainFromPool,
                VdcActionType.DeactivateStorageDomain,
                VdcActionType.ActivateStorageDomain
            });

            storageDomainActionsMatrix.Add(StorageDomainStatus.Unattached, new HashSet<VdcActionType>() {
                VdcActionType.DetachStorageDomainFromPool,
                VdcActionType.DeactivateStorageDomain,
                VdcActionType.ActivateStorageDomain                
            });

            storageDomainActionsMatrix.Add(StorageDomainStatus.Uninitialized, new HashSet<VdcActionType>() {
                VdcActionType.DetachStorageDomainFromPool,
                VdcActionType.DeactivateStorageDomain,
                VdcActionType.ActivateStorageDomain
            });

            // Besides domains reporting Unknown, this entry also applies to domains whose status
            // is null, because GetStatusProperty maps a missing status to Unknown.
            storageDomainActionsMatrix.Add(StorageDomainStatus.Unknown, new HashSet<VdcActionType>() {
                VdcActionType.DetachStorageDomainFromPool,
                VdcActionType.DeactivateStorageDomain
            });

            // The key is the storage_domains type itself, matching the type name that
            // GetStatusProperty switches on.
            _matrix.Add(typeof(storage_domains), storageDomainActionsMatrix);

            #endregion
        }

        /// <summary>
        /// Returns false when at least one entity in the list, whose runtime type equals type, has
        /// a status whose set contains action; otherwise true. An empty list, a type absent from
        /// _matrix, or a list holding only other types all give true.
        /// </summary>
        public static bool CanExecute(IList entities, Type type, VdcActionType action)
        {
            // Starts from "allowed"; only a matching entity can turn this off.
            bool result = true;

            // For a type that has no table, the check is skipped entirely and every action is
            // allowed, without inspecting the entities.
            if (_matrix.ContainsKey(type))
            {
                // The non-generic IList may mix entity types; a null element would make
                // entity.GetType() throw a NullReferenceException.
                foreach (object entity in entities)
                {
                    // Exact type comparison: derived types and unrelated objects in the list are
                    // silently skipped rather than checked.
                    if (entity.GetType() == type)
                    {
                        // Only entities whose type is a _matrix key reach this call, so
                        // GetStatusProperty always hits one of its four cases here.
                        Enum status = GetStatusProperty(entity);

                        // A status with no inner entry blocks nothing; checking ContainsKey first
                        // avoids the KeyNotFoundException the indexer would throw.
                        if (_matrix[type].ContainsKey(status) && _matrix[type][status].Contains(action))
                        {
                            // One blocking entity is enough to refuse the action for the whole
                            // selection, so later entities need not be read.
                            result = false;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the status of a VDS, VM, VmTemplate or storage_domains object and returns it boxed
        /// as Enum, so the result can be used as a key into the inner dictionaries of _matrix.
        /// </summary>
        private static Enum GetStatusProperty(object entity)
        {
            // Switches on the simple type name without namespace; the casts below then assume the
            // object really is the type of that name.
            switch (entity.GetType().Name)
            {
                case "VDS": return (entity as VDS).status;
                case "VM": return (entity as VM).status;
                case "VmTemplate": return (entity as VmTemplate).status;
                case "storage_domains":
                    // A storage domain with no status value is treated as Unknown, so it refuses
                    // DetachStorageDomainFromPool and DeactivateStorageDomain rather than passing
                    // unchecked.
                    return (entity as storage_domains).status.HasValue ? (entity as storage_domains).status.Value : StorageDomainStatus.Unknown;
                // Any other type name throws; CanExecute never reaches this, since each of the
                // four _matrix types has a case above.
                default: throw new NotImplementedException();           
            }
        }
    }
}
