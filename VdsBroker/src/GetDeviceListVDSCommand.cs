/*
 * Fetches the host's device list for one storage type and turns each returned XML-RPC struct into
 * a LUNs object. ExecuteVdsBrokerCommand stores the broker reply in _result, whose status the
 * ReturnStatus override exposes to ProceedProxyReturnValue, and then parses lunList. The static
 * parsers are internal so other commands can reuse them. ParseLUNList calls ParseLunFromXmlRpc for
 * each entry, which in turn calls ParseConnection for each path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CookComputing.XmlRpc;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;
using StorageType = VdcDAL.StorageType;

namespace VdsBroker
{
    class GetDeviceListVDSCommand : VdsBrokerCommand
    {
        private LUNListReturnForXmlRpc _result;
        internal GetDeviceListVDSCommand(GetDeviceListVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVdsBrokerCommand()
        {
                // The storage type enum is sent as its integer value.
                _result = Broker.getDeviceList((int)(((GetDeviceListVDSCommandParameters)Parameters).StorageType));
                ProceedProxyReturnValue();
                ReturnValue = ParseLUNList(_result.lunList);
        }

        internal static List<LUNs> ParseLUNList(Object[] lunList)
        {
            // Every element must be an XmlRpcStruct, or the foreach cast throws
            // InvalidCastException; an empty array gives an empty list.
            List<LUNs> luns = new List<LUNs>(lunList.Length);
            foreach (XmlRpcStruct xlun in lunList)
            {
                luns.Add(ParseLunFromXmlRpc(xlun));
            }

            return luns;
        }

        /// <summary>
        /// Each key is optional. A missing GUID, pvUUID, capacity or vendorID leaves that property
        /// at its default, while a missing vgUUID sets volume_group_id to an empty string.
        /// </summary>
        internal static LUNs ParseLunFromXmlRpc(XmlRpcStruct xlun)
        {
            LUNs lun = new LUNs();
            if (((Hashtable)xlun).Contains("GUID"))
            {
                lun.LUN_id = xlun["GUID"].ToString();
            }

            if (((Hashtable)xlun).Contains("pvUUID"))
            {
                lun.phisical_volume_id = xlun["pvUUID"].ToString();
            }

            if (((Hashtable)xlun).Contains("vgUUID"))
            {
                lun.volume_group_id = xlun["vgUUID"].ToString();
            }
            else
            {
                lun.volume_group_id = string.Empty;
            }

            // LunConnections is always a new list, left empty when pathlist is absent.
            lun.LunConnections = new List<storage_server_connections>();
            if (((Hashtable)xlun).Contains("pathlist"))
            {
                foreach (XmlRpcStruct xcon in (Array)(xlun)["pathlist"])
                {
                    lun.LunConnections.Add(ParseConnection(xcon));
                }
            }


            long? diskTotal = IrsBrokerCommand.AssignLongValue(xlun, "capacity");
            if (diskTotal.HasValue)
            {
                // Capacity is divided by GB with long integer division, so partial gigabytes are
                // dropped before the cast to int; a capacity equal to 2.5 GB gives DeviceSize 2.
                lun.DeviceSize = (int)(diskTotal.Value / GB);
            }

            if (((Hashtable)xlun).Contains("vendorID"))
            {
                lun.VendorName = xlun["vendorID"].ToString();
            }

            if (((Hashtable)xlun).Contains("pathstatus"))
            {
                // PathsDictionary is created only when pathstatus is present. A path maps to true
                // only when its state is exactly the lowercase string active.
                lun.PathsDictionary = new Dictionary<string, bool>();
                foreach (XmlRpcStruct xpath in (Array)(xlun)["pathstatus"])
                {
                    if (((Hashtable)xpath).Contains("physdev") && ((Hashtable)xpath).Contains("state"))
                    {
                        // Path entries lacking physdev or state are skipped. A repeated physdev
                        // makes Dictionary.Add throw ArgumentException, which is not caught here.
                        lun.PathsDictionary.Add(xpath["physdev"].ToString(),xpath["state"].ToString() == "active" );
                    }
                }
            }

            if (((Hashtable)xlun).Contains("devtype"))
            {
                // devtype is compared in lowercase. fcp leaves LunType unchanged, while iscsi,
                // mixed or any other value sets ISCSI. Without a devtype key, LunType is not
                // touched.
                switch (xlun["devtype"].ToString().ToLower())
                {
                    case "fcp":
                        break;
                    case "iscsi":
                    case "mixed":
                    default:
                        lun.LunType = StorageType.ISCSI;
                        break;

                }
            }

            return lun;
        }

        /// <summary>
        /// Copies up to six optional keys into a storage_server_connections, mapping user to
        /// user_name; absent keys leave their fields unset.
        /// </summary>
        internal static storage_server_connections ParseConnection(XmlRpcStruct xcon)
        {
            storage_server_connections scon = new storage_server_connections();
            if(((Hashtable)xcon).Contains("connection"))
            {
                scon.connection = xcon["connection"].ToString();
            }
            if(((Hashtable)xcon).Contains("portal"))
            {
                scon.portal = xcon["portal"].ToString();
            }
            if(((Hashtable)xcon).Contains("port"))
            {
                scon.port = xcon["port"].ToString();
            }
            if(((Hashtable)xcon).Contains("iqn"))
            {
                scon.iqn = xcon["iqn"].ToString();
            }
            if(((Hashtable)xcon).Contains("user"))
            {
                scon.user_name = xcon["user"].ToString();
            }
            if(((Hashtable)xcon).Contains("password"))
            {
                scon.password = xcon["password"].ToString();
            }
            return scon;
            
        }
        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        protected override Object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }
}
