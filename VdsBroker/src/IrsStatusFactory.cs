using VdcDAL;
using System;
using CookComputing.XmlRpc;
using VdcUtils;

namespace VdsBroker
{
    class IrsStatusFactory
    {
        /// <summary>
        /// 2^30, so byte counts become whole GiB, truncated.
        /// </summary>
        const long BYTES_TO_GB = 1073741824;

        /// <summary>
        /// A generic decimal value assigner with error handling. If value exists in the
        /// dictionary, it tries to cast it as a decimal and returns it, otherwise returns
        /// null. This function is for putting the code example bellow in a function.
        /// 
        /// if (stats.ContainsKey("name"))
        ///    status.Value = decimal.Parse((string)stats["name"])
        ///    
        /// </summary>
        /// <param name="input">dictionary from irs</param>
        /// <param name="name">value name in input</param>
        /// <returns></returns>
        private static decimal? AssignDecimalValue(XmlRpcStruct input, string name)
        {
            if (input.ContainsKey(name))
            {
                // Values that are not strings become null, and TryParse then fails, so the result
                // is null.
                string v = input[name] as string;
                decimal value;
                bool success = decimal.TryParse(v, out value);

                if (success)
                    return value;
            }
            return null;
        }
        /// <summary>
        /// A generic int value assigner with error handling. If value exists in the
        /// dictionary, it tries to cast it as an int and returns it, otherwise returns
        /// null. This function is for putting the code example bellow in a function.
        /// 
        /// if (stats.ContainsKey("name"))
        ///    status.Value = int.Parse((string)stats["name"])
        ///    
        /// </summary>
        /// <param name="input">dictionary from irs</param>
        /// <param name="name">value name in input</param>
        /// <returns></returns>
        private static int? AssignIntValue(XmlRpcStruct input, string name)
        {
            if (input.ContainsKey(name))
            {
                // Cuts off any fractional part before parsing, so "42.7" gives 42. Unparsable
                // values are logged and give null.
                string v = input[name] as string;
                //this is a workaround to BZ#605041
                if (!string.IsNullOrEmpty(v))
                {
                    v = v.Split('.')[0];
                }
                int value;
                bool success = int.TryParse(v, out value);
                if (success)
                    return value;
                else
                    QLogger.Instance.ErrorFormat("Failed to parse {0} value {1} to integer", name, v);

            }
            return null;
        }

        /// <summary>
        /// A generic long value assigner with error handling. If value exists in the
        /// dictionary, it tries to cast it as a long and returns it, otherwise returns
        /// null. This function is for putting the code example bellow in a function.
        /// 
        /// if (stats.ContainsKey("name"))
        ///    status.Value = long.Parse((string)stats["name"])
        ///    
        /// </summary>
        /// <param name="input">dictionary from irs</param>
        /// <param name="name">value name in input</param>
        /// <returns></returns>
        private static long? AssignLongValue(XmlRpcStruct input, string name)
        {
            if (input.ContainsKey(name))
            {
                string v = input[name] as string;
                long value;
                bool success = long.TryParse(v, out value);
                if (success)
                    return value;
                else
                    QLogger.Instance.ErrorFormat("Failed to parse {0} value {1} to long", name, v);
            }
            return null;
        }

        /// <summary>
        /// A generic string value assigner with error handling. If value exists in the
        /// dictionary, it tries to cast it as a string and returns it, otherwise returns
        /// null. This function is for putting the code example bellow in a function.
        /// 
        /// if (stats.ContainsKey("name"))
        ///    status.Value = (string)stats["name"]
        ///    
        /// </summary>
        /// <param name="input">dictionary from irs</param>
        /// <param name="name">value name in input</param>
        /// <returns></returns>
        private static string AssignStringValue(XmlRpcStruct input, string name)
        {
            if (input.ContainsKey(name))
                return input[name] as string;
            return null;
        }

        public static IrsStatus createIrsStatus(XmlRpcStruct stats)
        {
            IrsStatus status = new IrsStatus();
            status.HasCluster = Config.GetValue<bool>(ConfigValues.HasCluster);
            
            // A missing or unparsable value leaves the disk field unset.
            if(stats.Contains("disktotal"))
            {
                long? diskTotal = AssignLongValue(stats, "disktotal");
                if (diskTotal.HasValue)
                    status.DiskTotal = (int) (diskTotal.Value / BYTES_TO_GB);
            }
            if(stats.Contains("diskfree"))
            {
                long? diskFree = AssignLongValue(stats, "diskfree");
                if (diskFree.HasValue)
                    status.DiskFree = (int) (diskFree.Value / BYTES_TO_GB);
            }

            if (stats.Contains("irs"))
            {
                XmlRpcStruct inRva = (XmlRpcStruct)stats["irs"];
                foreach (string key in inRva.Keys)
                {
                    if (key == "cluster")
                    {
                        // ClusterStatus is set only for "Operational". Any other text leaves the
                        // default from IrsStatus.
                        if ("Operational" == inRva[key].ToString())
                            status.ClusterStatus = IrsCluStstus.Active;
                    }
                    else
                    {
                        // Enum.Parse is case-sensitive and throws on an unknown node status. A
                        // repeated key would also throw in Add.
                        IrsNodeStatus nodeStatus = (IrsNodeStatus)Enum.Parse(typeof(IrsNodeStatus), inRva[key].ToString());
                        status.ClusterNodes.Add(key, nodeStatus);
                    }
                }
            }

            if (stats.Contains("cpuSys"))
                status.cpuSys = AssignDecimalValue(stats, "cpuSys");

            if (stats.Contains("cpuUser"))
                status.cpuUser = AssignDecimalValue(stats, "cpuUser");

            if (stats.Contains("memUsed"))
                status.memUsed = AssignIntValue(stats, "memUsed");

            if (stats.Contains("diskUtil"))
                status.diskUtil = AssignIntValue(stats, "diskUtil");

            if (stats.Contains("readRate"))
                status.readRate = AssignIntValue(stats, "readRate");

            if (stats.Contains("writeRate"))
                status.writeRate = AssignIntValue(stats, "writeRate");

            return status;
        }
    }
}
