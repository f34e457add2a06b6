/*
 * Fetches every volume group the host reports and converts each into a storage_domains object with
 * its id or name, VG uuid, sizes in whole GB and storage type. The reply is kept in the protected
 * _result so that the ReturnStatus override and subclasses can reach it. ParseVGList handles the
 * entries in order and stops at the first one that fails, so a single bad entry discards the whole
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CookComputing.XmlRpc;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;
namespace VdsBroker
{
    class GetVGListVDSCommand : VdsBrokerCommand
    {
        protected VGListReturnForXmlRpc _result;
        internal GetVGListVDSCommand(VdsIdVDSCommandParametersBase parameters)
            : base(parameters)
        {
        }


        protected override void ExecuteVdsBrokerCommand()
        {
                _result = Broker.getVGList();
                ProceedProxyReturnValue();
                ReturnValue = ParseVGList(_result.vgList);
            
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        protected List<storage_domains> ParseVGList(XmlRpcStruct[] vgList)
        {

            List<storage_domains> storage_list = new List<storage_domains>(vgList.Length);
            foreach (XmlRpcStruct xStorage in vgList)
            {
                try
                {
                    storage_domains storage_domain = new storage_domains();
                    // A name that parses as a Guid becomes the id; any other name is stored as
                    // storage_name instead, leaving the id unset.
                    if (((Hashtable)xStorage).Contains("name"))
                    {
                        try
                        {
                            storage_domain.id = new Guid(xStorage["name"].ToString());
                        }
                        catch
                        {
                            storage_domain.storage_name = xStorage["name"].ToString();
                        }
                    }


                    // vgUUID is required: without it, ToString is called on null and the entry
                    // fails through the catch below.
                    storage_domain.storage = xStorage["vgUUID"].ToString();

                    long? diskFree =IrsBrokerCommand.AssignLongValue(xStorage, "vgfree");
                    if (diskFree.HasValue)
                    {
                        storage_domain.available_disk_size = (int)(diskFree.Value / GB); ;
                    }

                    long? diskTotal = IrsBrokerCommand.AssignLongValue(xStorage, "vgsize");
                    if (diskTotal.HasValue)
                    {
                        if (storage_domain.available_disk_size.HasValue)
                        {
                            // Used size is whole GB total minus whole GB free, and is set only
                            // when both are present; a vgsize of 50 GB with a vgfree of 20 GB
                            // gives 30.
                            storage_domain.used_disk_size = (int)(diskTotal.Value / GB) - storage_domain.available_disk_size;
                        }
                    }

                    if (((Hashtable)xStorage).ContainsKey("vgtype"))

                    {
                        // vgtype is matched to a StorageType name ignoring case; an unmatched name
                        // throws and fails the entry.
                        storage_domain.storage_type = (StorageType)Enum.Parse(typeof(StorageType), xStorage["vgtype"].ToString(), true);
                    }
                    else
                    {
                        // An entry without vgtype is taken as UNKNOWN.
                        storage_domain.storage_type = StorageType.UNKNOWN;
                    }

                    storage_list.Add(storage_domain);
                }
                catch(Exception ex)
                {
                    // The failing struct is logged and the error is rethrown as IRSErrorException,
                    // which ends the loop and the whole parse.
                    QLogger.Instance.ErrorFormat("irsBroker::ParseVGList::Failed building Storage domain, xmlRpcStruct = {0}", xStorage.ToString());
                    IRSErrorException irsEx = new IRSErrorException(ex);
                    QLogger.Instance.Error(irsEx);
                    throw (irsEx); 
                }
            }

            return storage_list;
        }
        protected override Object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }
}
