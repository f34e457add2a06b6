/*
 * Builds the list of offered disk configurations from the DiskConfigurationList setting. The
 * setting holds entries separated by semicolons, each with four comma-separated fields: disk type,
 * volume type, volume format and a wipe-after-delete flag. An entry with another field count, or
 * one that fails to parse, is logged and skipped, so the result holds only entries that parsed
 * fully.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcDAL;

namespace VdcBLL
{
    internal class GetDiskConfigurationListQuery : QueriesCommandBase
    {
        internal GetDiskConfigurationListQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            List<DiskImageBase> diskConfigurationList = new List<DiskImageBase>();

            // get config values.
            string configurationValues = Config.GetValue<string>(ConfigValues.DiskConfigurationList);
            // An empty setting splits into one empty entry, which fails the four-field check and
            // is logged.
            string[] arrValues = configurationValues.Split(';');
            foreach (string configValue in arrValues)
            {
                string[] values = configValue.Split(',');
                // Field count is checked first so that indexing values[0] to values[3] cannot go
                // out of range.
                if (values.Length == 4)
                {
                    // Catching per entry lets one bad entry be skipped without losing the others.
                    try
                    {
                        // Each enum field is matched by member name ignoring case, and the flag
                        // must read true or false in any case for bool.Parse to accept it.
                        DiskImageBase diskConfiguration = new DiskImageBase
                        {
                            disk_type = (DiskType)Enum.Parse(typeof(DiskType), values[0], true),
                            volume_type = (VolumeType)Enum.Parse(typeof(VolumeType), values[1], true),
                            volume_format = (VolumeFormat)Enum.Parse(typeof(VolumeFormat), values[2], true),
                            wipe_after_delete=bool.Parse(values[3])
                        };
                        diskConfigurationList.Add(diskConfiguration);
                    }

                    catch (Exception exception)
                    {
                        QLogger.Instance.ErrorFormat("Could not parse disk configuration: {0} - ex: {1}", values, exception.Message);
                    }
                }
                else
                {
                    QLogger.Instance.ErrorFormat("Wrong configuration value format: {0} - skipping parsing.", values);
                }
            }

            QueryReturnValue.ReturnValue = diskConfigurationList;
        }
    }
}
