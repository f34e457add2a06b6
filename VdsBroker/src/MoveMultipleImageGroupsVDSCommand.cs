/*
 * Moves several image groups between two storage domains in one IRS call and returns creation info
 * for the single task that the call starts. BuildImageDict maps each image group id to its
 * wipe-after-delete flag. The map is sent together with the pool, source, destination and
 * container ids, and the returned UUID becomes an AsyncTaskCreationInfo of type
 * moveMultipleImages.
 */
using System;
using System.Text;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.AsyncTasks;
using VdcCommon.VDSCommands;
using CookComputing.XmlRpc;

namespace VdsBroker{
    class MoveMultipleImageGroupsVDSCommand : IrsCreateCommand
    {
        internal MoveMultipleImageGroupsVDSCommand(MoveMultipleImageGroupsVDSCommandParameters parameters)
                : base(parameters)
        {
        }

        private MoveMultipleImageGroupsVDSCommandParameters MoveParameters
        {
            get
            {
                return Parameters as MoveMultipleImageGroupsVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            XmlRpcStruct structValue = BuildImageDict();
             uuidReturn = IrsProxy.moveMultipleImages(MoveParameters.StoragePoolId.ToString(),
                                                     MoveParameters.StorageDomainId.ToString(),
                                                     MoveParameters.DstDomainId.ToString(),
                                                     structValue,
                                                    MoveParameters.ContainerId.ToString());

            ProceedProxyReturnValue();

            // new Guid throws if the returned mUuid is null or is not GUID text.
            Guid newGuid = new Guid(uuidReturn.mUuid);

            VDSReturnValue.CreationInfo = new AsyncTaskCreationInfo(newGuid, AsyncTaskType.moveMultipleImages, MoveParameters.StoragePoolId);
        }

        private string BuildImageDictString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (DiskImage image in MoveParameters.ImagesList)
            {
                sb.Append("'").Append(image.image_group_id.ToString()).Append("'").Append(": ").Append("'").Append(image.wipe_after_delete.ToString()).Append("'").Append(", ");
            }
           return sb.ToString().TrimEnd(' ', ',');
        }
        /// <summary>
        /// Builds the per-image map from ImagesList: each key is the image group GUID text, and
        /// each value is wipe_after_delete as text, for example "True" or "False".
        /// </summary>
        private XmlRpcStruct BuildImageDict()
        {
            XmlRpcStruct st = new XmlRpcStruct();
            foreach (DiskImage image in MoveParameters.ImagesList)
            {
                // image_group_id must hold a value, because Value on an empty nullable throws; two
                // images that share a group id make Add throw for the duplicate key.
                st.Add(image.image_group_id.Value.ToString(), image.wipe_after_delete.ToString());
            }

            return st;
        }
    }
}
