/*
 * Adds a new SAN storage domain backed by a volume group. ExecuteCommand assigns a new id and
 * saves the domain with an empty storage field. If no volume group id was given, it creates one
 * from the parameter LUN ids. It then creates the domain on the host and saves the group id,
 * statistics and LUNs. Validation only requires either LUN ids or an existing volume group id.
 */
using System.Collections.Generic;
using VdcDAL;
using System.Transactions;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcCommon.VdcAction;
using VdcUtils;

namespace VdcBLL
{
    internal class AddSANStorageDomainCommand : AddStorageDomainCommand
    {
        #region c'tors

        internal AddSANStorageDomainCommand(AddSANStorageDomainParameters parameters)
            : base(parameters)
        {
        }

        #endregion

        protected AddSANStorageDomainParameters AddSANStorageDomainParametersValue
        {
            get { return Parameters as AddSANStorageDomainParameters; }
        }

        protected override void ExecuteCommand()
        {

            InitializeStorageDomain();

            // we can't save the domain in DB before it is created in IRS, since the id is 
            // foreign key in multiple tables in DB
            string temp = StorageDomain.storage ?? string.Empty;
            StorageDomain.storage = string.Empty;
            AddStorageDomainInDb();
            StorageDomain.storage = temp;

            // A volume group is created only when no id came in; CreateVG needs StorageDomain.id,
            // which InitializeStorageDomain set above.
            if (string.IsNullOrEmpty(StorageDomain.storage))
            {
                StorageDomain.storage = CreateVG();
            }

            // If CreateVG returns no id or the host create fails, Succeeded stays false and the
            // row inserted above keeps its empty storage field.
            if (!string.IsNullOrEmpty(StorageDomain.storage) && AddStorageDomainInIrs())
            {
                // Writes the volume group id into the row that was inserted with an empty storage
                // field.
                DbFacade.Instance.UpdateStorageDomain(StorageDomain.StorageStaticData);
                UpdateStorageDomainDynamicFromIrs();
                ProceedVGLunsInDb();

                Succeeded = true;
            }

        }

        /// <summary>
        /// Asks the host for the volume group's info, keyed by StorageDomain.storage, and hands
        /// each returned LUN to ProceedLUNInDb.
        /// </summary>
        protected void ProceedVGLunsInDb()
        {
            VDSReturnValue retVal2 = Backend.Instance.ResourceManager.RunVdsCommand(
                                                VDSCommandType.GetVGInfo,
                                                new GetVGInfoVDSCommandParameters(Vds.vds_id, StorageDomain.storage));
            List<LUNs> lunsFromIrs = (List<LUNs>)retVal2.ReturnValue;

            foreach (LUNs lun in lunsFromIrs)
            {
                ProceedLUNInDb(lun);
            }
        }

        private string CreateVG()
        {
            VDSReturnValue retVal = Backend.Instance.ResourceManager.RunVdsCommand(
                                                VDSCommandType.CreateVG,
                                                new CreateVGVDSCommandParameters(Vds.vds_id, StorageDomain.id, AddSANStorageDomainParametersValue.LunIds));
            // The as-cast yields null when the host reply is not a string, and ExecuteCommand then
            // skips the host create.
            string vgId = retVal.ReturnValue as string;
            return vgId;
        }

        protected override bool CanAddDomain()
        {
            bool returnValue = true;
            // Fails only when there are no LUN ids and no volume group id; for example, empty
            // LunIds with storage set passes because the existing group is used.
            if (AddSANStorageDomainParametersValue.LunIds == null
                || AddSANStorageDomainParametersValue.LunIds.Count == 0)
            {
                if (string.IsNullOrEmpty(StorageDomain.storage))
                {
                    returnValue = false;
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ERROR_CANNOT_ADD_EMPTY_VOLUME_GROUP.ToString());
                }
            }

            return returnValue;
        }
    }
}
