/*
 * Lists the ISO images in the configured oVirt ISO repository directory. The query returns the
 * bare file names, without the directory part, of the *.iso files directly in that directory. If
 * the directory does not exist, it logs an error and returns an empty list rather than failing.
 */
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using System.IO;
using VdcUtils;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    class GetoVirtISOsQuery : QueriesCommandBase
    {
        internal GetoVirtISOsQuery(VdcQueryParametersBase parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            List<string> isoNames = new List<string>();

            string isoPath = Config.GetValue<string>(ConfigValues.oVirtISOsRepositoryPath);

            if (Directory.Exists(isoPath))
            {
                foreach (string isoFile in Directory.GetFiles(isoPath, "*.iso"))
                {
                    isoNames.Add(Path.GetFileName(isoFile));
                }
            }
            else
            {
                QLogger.Instance.ErrorFormat("ovirt ISOs directory not found. Search in: {0}", isoPath);
            }
            QueryReturnValue.ReturnValue = isoNames;
        }
    }
}
