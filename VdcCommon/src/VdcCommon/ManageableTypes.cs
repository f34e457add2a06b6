/*
 * Keeps a static registry of which action types are manageable, grouped by the object type they
 * act on. Init fills two shared static collections through AddManagebleType: a dictionary from
 * object type to its set of actions, and one flat set of every registered action. IsTypeManageble
 * reads the flat set and GetManagebleTypeActions reads the dictionary, so both answer false or
 * empty until Init has run. Repeated Init calls add nothing new, since every registration lands in
 * a set.
 */
using System.Collections.Generic;
using VdcCommon.VdcAction;

namespace VdcCommon
{
    public static class ManageableTypes
    {
        /// <summary>
        /// Per-object registry in which each key maps to the set of action types registered under
        /// it. An object type gets a key only once AddManagebleType is called for it, so object
        /// types never named in Init have no entry.
        /// </summary>
        private static readonly Dictionary<VdcObjectType, HashSet<VdcActionType>> _typesPerObject =
            new Dictionary<VdcObjectType, HashSet<VdcActionType>>();
        /// <summary>
        /// Union of the actions across every object type, kept beside the dictionary so a
        /// membership check needs one hash lookup instead of a walk over every per-object set. An
        /// action registered under two object types appears once here but in both per-object sets.
        /// </summary>
        private static readonly HashSet<VdcActionType> _allManagebleTypes = new HashSet<VdcActionType>();

        /// <summary>
        /// Hands out the same dictionary instance that Init fills, not a copy. A caller that adds
        /// or removes entries through it changes what GetManagebleTypeActions returns, but those
        /// changes do not reach the flat set used by IsTypeManageble.
        /// </summary>
        public static Dictionary<VdcObjectType, HashSet<VdcActionType>> ManagebleTypesPerObject
        {
            get { return _typesPerObject; }
        }

        /// <summary>
        /// True only for actions added by AddManagebleType, so before Init runs every action gives
        /// false.
        /// </summary>
        public static bool IsTypeManageble(VdcActionType type)
        {
            return _allManagebleTypes.Contains(type);
        }

        /// <summary>
        /// Registers one action under one object type, creating that type's set on first use and
        /// also adding the action to the flat set, so the two collections stay in step. For
        /// example, the first VM call in Init creates the VM set as {AddVm} and the flat set
        /// becomes {AddVm}; later VM calls reuse that set.
        /// </summary>
        private static void AddManagebleType(VdcObjectType objectType, VdcActionType actionType)
        {
            HashSet<VdcActionType> objectTypes = null;
            // Looks up through the public property, which is the same dictionary as
            // _typesPerObject. The chained assignment stores the new set and keeps a reference to
            // it in one step.
            if (!ManagebleTypesPerObject.ContainsKey(objectType))
            {
                objectTypes = ManagebleTypesPerObject[objectType] = new HashSet<VdcActionType>();
            }
            else
            {
                objectTypes = ManagebleTypesPerObject[objectType];
            }

            // HashSet.Add already ignores a value that is present, so these Contains checks only
            // skip a no-op; a duplicate registration leaves both sets unchanged.
            if (!objectTypes.Contains(actionType))
            {
                objectTypes.Add(actionType);
            }
            if (!_allManagebleTypes.Contains(actionType))
            {
                _allManagebleTypes.Add(actionType);
            }
        }

        /// <summary>
        /// Returns the stored set itself for a registered object type, so a caller holding the
        /// result sees later registrations. For any other object type it returns a fresh empty
        /// list. The result is never null, so callers can enumerate it without a check.
        /// </summary>
        public static IEnumerable<VdcActionType> GetManagebleTypeActions(VdcObjectType objectType)
        {
            // Default for object types with no key, which includes every object type before Init
            // runs.
            IEnumerable<VdcActionType> returnValue = new List<VdcActionType>();
            if (_typesPerObject.ContainsKey(objectType))
            {
                returnValue = _typesPerObject[objectType];
            }
            return returnValue;
        }

        /// <summary>
        /// Must run before the lookups are used, and nothing in this class calls it. It registers
        /// actions under ten object types: VM, VDS, VmTemplate, VmPool, AdElements,
        /// MultiLevelAdministration, VdsGroups, Storage, EventNotification and ImportExport.
        /// </summary>
        public static void Init()
        {
            AddManagebleType(VdcObjectType.VM, VdcActionType.AddVm);
            AddManagebleType(VdcObjectType.VM, VdcActionType.AddVmFromScratch);
            AddManagebleType(VdcObjectType.VM, VdcActionType.RemoveVm);
            AddManagebleType(VdcObjectType.VM, VdcActionType.UpdateVm);
            AddManagebleType(VdcObjectType.VM, VdcActionType.StopVm);
            AddManagebleType(VdcObjectType.VM, VdcActionType.ShutdownVm);
            AddManagebleType(VdcObjectType.VM, VdcActionType.ChangeDisk);
            AddManagebleType(VdcObjectType.VM, VdcActionType.HibernateVm);
            AddManagebleType(VdcObjectType.VM, VdcActionType.RunVm);
            AddManagebleType(VdcObjectType.VM, VdcActionType.RunVmOnce);
            AddManagebleType(VdcObjectType.VM, VdcActionType.MigrateVm);
            AddManagebleType(VdcObjectType.VM, VdcActionType.TryBackToAllSnapshotsOfVm);
            AddManagebleType(VdcObjectType.VM, VdcActionType.RestoreAllSnapshots);
            AddManagebleType(VdcObjectType.VM, VdcActionType.CreateAllSnapshotsFromVm);
            AddManagebleType(VdcObjectType.VM, VdcActionType.MergeSnapshot);
            AddManagebleType(VdcObjectType.VM, VdcActionType.AddVmInterface);
            AddManagebleType(VdcObjectType.VM, VdcActionType.RemoveVmInterface);
            AddManagebleType(VdcObjectType.VM, VdcActionType.UpdateVmInterface);
            AddManagebleType(VdcObjectType.VM, VdcActionType.DetachVmFromAdGroup);
            AddManagebleType(VdcObjectType.VM, VdcActionType.DetachVmFromUser);
            AddManagebleType(VdcObjectType.VM, VdcActionType.AttachVmToAdGroup);
            AddManagebleType(VdcObjectType.VM, VdcActionType.AttachVmToUser);
            AddManagebleType(VdcObjectType.VM, VdcActionType.AttachVmsToTag);
            AddManagebleType(VdcObjectType.VM, VdcActionType.DetachVmFromTag);
            AddManagebleType(VdcObjectType.VM, VdcActionType.AddDiskToVm);
            AddManagebleType(VdcObjectType.VM, VdcActionType.RemoveDisksFromVm);
            AddManagebleType(VdcObjectType.VM, VdcActionType.UpdateVmDisk);
            AddManagebleType(VdcObjectType.VM, VdcActionType.MigrateVmToServer);
            AddManagebleType(VdcObjectType.VM, VdcActionType.MoveVm);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.AddVds);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.UpdateVds);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.RemoveVds);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.RestartVds);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.StartVds);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.StopVds);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.MaintananceNumberOfVdss);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.ActivateVds);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.ApproveVds);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.AttachNetworkToVdsInterface);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.DetachNetworkFromVdsInterface);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.AddBond);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.RemoveBond);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.CommitNetworkChanges);
            AddManagebleType(VdcObjectType.VDS, VdcActionType.FenceVdsManualy);
            AddManagebleType(VdcObjectType.VmTemplate, VdcActionType.AddVmTemplate);
            AddManagebleType(VdcObjectType.VmTemplate, VdcActionType.UpdateVmTemplate);
            AddManagebleType(VdcObjectType.VmTemplate, VdcActionType.RemoveVmTemplate);
            AddManagebleType(VdcObjectType.VmTemplate, VdcActionType.AddVmTemplateInterface);
            AddManagebleType(VdcObjectType.VmTemplate, VdcActionType.RemoveVmTemplateInterface);
            AddManagebleType(VdcObjectType.VmTemplate, VdcActionType.UpdateVmTemplateInterface);
            AddManagebleType(VdcObjectType.VmTemplate, VdcActionType.MoveOrCopyTemplate);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.RemoveVmPool);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.AddVmPoolWithVms);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.UpdateVmPoolWithVms);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.AttachVmPoolToUser);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.AttachVmPoolToAdGroup);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.AttachUserToTimeLeasedPool);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.DetachVmPoolFromUser);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.DetachUserFromVmFromPool);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.RemoveVmFromPool);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.DetachUserFromTimeLeasedPool);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.AttachAdGroupTimeLeasedPool);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.DetachAdGroupFromTimeLeasedPool);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.DetachVmPoolFromAdGroup);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.AttachUserToVmFromPool);
            AddManagebleType(VdcObjectType.VmPool, VdcActionType.AttachUserToVmFromPoolAndRun);
            // AdElements is registered here and again further down. The later call reuses this
            // set, so AdElements ends with LoginAdminUser, RemoveAdGroup and RemoveUser.
            AddManagebleType(VdcObjectType.AdElements, VdcActionType.LoginAdminUser);
            AddManagebleType(VdcObjectType.AdElements, VdcActionType.RemoveAdGroup);
            AddManagebleType(VdcObjectType.MultiLevelAdministration, VdcActionType.AddPermission);
            AddManagebleType(VdcObjectType.MultiLevelAdministration, VdcActionType.RemovePermission);
            AddManagebleType(VdcObjectType.MultiLevelAdministration, VdcActionType.RemoveRole);
            AddManagebleType(VdcObjectType.MultiLevelAdministration, VdcActionType.UpdateRole);
            AddManagebleType(VdcObjectType.MultiLevelAdministration, VdcActionType.AttachActionToRole);
            AddManagebleType(VdcObjectType.MultiLevelAdministration, VdcActionType.DetachActionFromRole);
            AddManagebleType(VdcObjectType.MultiLevelAdministration, VdcActionType.AddRoleWithActions);

            // Adds to the AdElements set created above rather than a new one, because
            // AddManagebleType finds the existing key.
            AddManagebleType(VdcObjectType.AdElements, VdcActionType.RemoveUser);

            AddManagebleType(VdcObjectType.VdsGroups, VdcActionType.AddVdsGroup);
            AddManagebleType(VdcObjectType.VdsGroups, VdcActionType.UpdateVdsGroup);
            AddManagebleType(VdcObjectType.VdsGroups, VdcActionType.RemoveVdsGroup);
            AddManagebleType(VdcObjectType.VdsGroups, VdcActionType.AddNetwork);
            AddManagebleType(VdcObjectType.VdsGroups, VdcActionType.RemoveNetwork);
            AddManagebleType(VdcObjectType.VdsGroups, VdcActionType.UpdateNetwork);
            AddManagebleType(VdcObjectType.VdsGroups, VdcActionType.AttachNetworkToVdsGroup);
            AddManagebleType(VdcObjectType.VdsGroups, VdcActionType.DetachNetworkToVdsGroup);
            AddManagebleType(VdcObjectType.VdsGroups, VdcActionType.UpdateDisplayToVdsGroup);

            // Storage groups both storage-domain and storage-pool actions under one object type,
            // so GetManagebleTypeActions(VdcObjectType.Storage) returns both kinds.
            AddManagebleType(VdcObjectType.Storage, VdcActionType.AddNFSStorageDomain);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.UpdateStorageDomain);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.RemoveStorageDomain);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.AttachStorageDomainToPool);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.DetachStorageDomainFromPool);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.ActivateStorageDomain);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.DeactivateStorageDomain);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.AddSANStorageDomain);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.ExtendSANStorageDomain);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.RemoveVg);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.AddEmptyStoragePool);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.AddStoragePoolWithStorages);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.RemoveStoragePool);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.UpdateStoragePool);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.ForceRemoveStorageDomain);
            AddManagebleType(VdcObjectType.Storage, VdcActionType.RecoveryStoragePool);

            AddManagebleType(VdcObjectType.EventNotification, VdcActionType.AddEventSubscription);
            AddManagebleType(VdcObjectType.EventNotification, VdcActionType.RemoveEventSubscription);

            // ImportExport covers import, export and removal for both VMs and VM templates. These
            // actions are not registered under VM or VmTemplate, so they are absent from those
            // object types' sets.
            AddManagebleType(VdcObjectType.ImportExport, VdcActionType.ImportVm);
            AddManagebleType(VdcObjectType.ImportExport, VdcActionType.ExportVm);
            AddManagebleType(VdcObjectType.ImportExport, VdcActionType.RemoveVmFromImportExport);
            AddManagebleType(VdcObjectType.ImportExport, VdcActionType.ImportVmTemplate);
            AddManagebleType(VdcObjectType.ImportExport, VdcActionType.ExportVmTemplate);
            AddManagebleType(VdcObjectType.ImportExport, VdcActionType.RemoveVmTemplateFromImportExport);
        }
    }
}
