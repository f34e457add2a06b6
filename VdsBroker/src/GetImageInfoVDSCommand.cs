/*
 * Reads the metadata of one volume through IrsProxy.getVolumeInfo and turns the returned XML-RPC
 * struct into a DiskImage. Its ExecuteIrsBrokerCommand checks the status first, using a
 * ProceedProxyReturnValue override that logs and throws IRSErrorException unless the status is
 * Done. It then calls buildImageEntity, which returns null when any field fails to parse. Success
 * and the return value both come from whether a DiskImage was produced, so a failed status and a
 * malformed struct both end with Succeeded false and a null result. DoesImageExistVDSCommand
 * inherits the field and the status check.
 */
using System;
using System.Linq;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcDAL;
using CookComputing.XmlRpc;
using VdcUtils;

namespace VdsBroker
{
    internal class GetImageInfoVDSCommand : IrsBrokerCommand
    {
        /// <summary>
        /// This field is shared with subclasses; ReturnStatus and ReturnValueFromBroker both read
        /// it.
        /// </summary>
        protected OneImageInfoReturnForXmlRpc imageInfoReturn;

        protected override object ReturnValueFromBroker
        {
            get { return imageInfoReturn; }
        }

        internal GetImageInfoVDSCommand(GetImageInfoVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        GetImageInfoVDSCommandParameters InfoParameters
        {
            get { return Parameters as GetImageInfoVDSCommandParameters; }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            imageInfoReturn = IrsProxy.getVolumeInfo(InfoParameters.StorageDomainId.ToString(), InfoParameters.StoragePoolId.ToString(), InfoParameters.ImageGroupId.ToString(), InfoParameters.ImageId.ToString());

            DiskImage tempImg = null;
            // Any exception from the status check or the parsing is caught and only the raw reply
            // is printed, so no exception leaves this method.
            try
            {
                ProceedProxyReturnValue();
                tempImg = buildImageEntity(imageInfoReturn.mInfo);
            }
            catch
            {
                PrintReturnValue();
            }
            finally
            {
                // This runs in every case: a null tempImg, whether from a thrown status or from
                // buildImageEntity returning null, sets Succeeded to false and ReturnValue to
                // null.
                VDSReturnValue.Succeeded = (tempImg != null);
                ReturnValue = tempImg;
            }

        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return imageInfoReturn.mStatus; }
        }

        /// <summary>
        /// Any status other than Done is logged together with the volume id and the server message,
        /// and then thrown as IRSErrorException named after the status.
        /// </summary>
        protected override void ProceedProxyReturnValue()
        {
            VdcBllErrors status = GetReturnValueFromStatus(ReturnStatus);
            if (status != VdcBllErrors.Done)
            {
                QLogger.Instance.ErrorFormat("IrsBroker::getImageInfo::Failed getting image info imageId = {0}, error code: {1}, message: {2}", InfoParameters.ImageId.ToString(), status.ToString(), imageInfoReturn.mStatus.mMessage);
                throw new IRSErrorException(status.ToString());
            }
        }

        /// <summary>
        /// The uuid, parent, description and status entries are read without a Contains check. If
        /// one is missing or malformed, the throw lands in the catch below and the method returns
        /// null instead of a partly filled DiskImage.
        /// </summary>
        internal DiskImage buildImageEntity(CookComputing.XmlRpc.XmlRpcStruct xmlRpcStruct)
        {
            DiskImage img = new VdcDAL.DiskImage();

            try
            {
                img.image_guid = new Guid((string)xmlRpcStruct[IrsProperties.uuid]);
                
                // childrenId is filled only when the entry is a string array; any other type
                // leaves it unset.
                if (xmlRpcStruct[IrsProperties.children].GetType().Name.Equals("String[]"))
                {
                    string[] strg = (string[])xmlRpcStruct[IrsProperties.children];
                    img.childrenId = convertStringGuidArray(strg);
                }
                 
                 img.ParentId = new Guid((string)xmlRpcStruct[IrsProperties.parent]);
                 img.description = (string)xmlRpcStruct[IrsProperties.description];
                // The status text is matched against ImageStatus names with case ignored.
                img.imageStatus = (ImageStatus)Enum.Parse(typeof(ImageStatus), (string)xmlRpcStruct[IrsProperties.ImageStatus], true);
                
                // "size" and "actualsize" are block counts, which are multiplied by 512; for
                // example, "2048" becomes 1048576 bytes.
                if (xmlRpcStruct.Contains(IrsProperties.size))
                {
                    img.size = (long.Parse(xmlRpcStruct[IrsProperties.size].ToString()) * 512);
                }
                 if (xmlRpcStruct.Contains("actualsize"))
                 {
                     img.actual_size = (long.Parse(xmlRpcStruct["actualsize"].ToString()) * 512);
                 }
                 // "capacity" and "truesize" are already in bytes and are applied after the
                 // block-based values, so they overwrite size and actual_size when both kinds are
                 // present.
                 if (xmlRpcStruct.Contains("capacity"))
                 {
                     img.size = (long.Parse(xmlRpcStruct["capacity"].ToString()));
                 }
                 if (xmlRpcStruct.Contains("truesize"))
                 {
                     img.actual_size = long.Parse(xmlRpcStruct["truesize"].ToString());
                 }
                 if (xmlRpcStruct.Contains("ctime"))
                {
                    int ctime = int.Parse(xmlRpcStruct["ctime"].ToString());
                    img.creation_date = MakeDTFromCTime(ctime);
                }
                 if (xmlRpcStruct.Contains("mtime"))
                 {
                     int mtime = int.Parse(xmlRpcStruct["mtime"].ToString());
                     img.last_modified_date = MakeDTFromCTime(mtime);
                 }
                 if (xmlRpcStruct.Contains("domain"))
                 {
                     img.storage_id = new Guid(xmlRpcStruct["domain"].ToString());
                 }
                 if (xmlRpcStruct.Contains("image"))
                 {
                     img.image_group_id = new Guid(xmlRpcStruct["image"].ToString());
                 }
            }
            catch (Exception exc)
            {
                QLogger.Instance.ErrorFormat("irsBroker::buildImageEntity::Failed building DIskImage");
                PrintReturnValue();
                QLogger.Instance.Error(exc);
                img = null;
            }
            return img;

        }

        /// <summary>
        /// Converts seconds since the Unix epoch to a local DateTime. Multiplying by 10000000 gives
        /// 100-nanosecond file-time ticks, and the added constant is the file-time value of the
        /// Unix epoch. FromFileTime then applies the local time zone, so a ctime of 0 gives the
        /// Unix epoch in local time.
        /// </summary>
        static DateTime MakeDTFromCTime(int ctime)
        {

            long fileTime = 10000000L * ctime + 116444736000000000L;
            DateTime dt = DateTime.FromFileTime(fileTime);
            return dt;

        }
    }
}
