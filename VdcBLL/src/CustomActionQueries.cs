/*
 * Query commands that each put custom-action data into QueryReturnValue.ReturnValue. Four of them
 * read the database through DbFacade.Instance, and one lists script file names from a directory
 * set in config. Each constructor only hands its parameters to the base class. Where a query needs
 * fields, ExecuteQueryCommand casts Parameters back to its own parameter type.
 */
using System.IO;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    class GetCustomActionQuery : QueriesCommandBase
    {
        internal GetCustomActionQuery(GetCustomActionParameters parameters)
         : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            // The cast requires that the constructor received GetCustomActionParameters; any other
            // type makes this line throw an InvalidCastException.
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetCustomActionById(((GetCustomActionParameters)Parameters).Id);
        }
    }

    class GetAllCustomActionsQuery : QueriesCommandBase
    {
        internal GetAllCustomActionsQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            // No fields are read from Parameters, so this query works with the plain base
            // parameter type.
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetAllCustomActions();
        }
    }

    class GetCustomActionsByTabQuery : QueriesCommandBase
    {
        internal GetCustomActionsByTabQuery(GetCustomActionsByTabParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetCustomActionsByTab(((GetCustomActionsByTabParameters)Parameters).TabType);
        }
    }

    class GetAllCustomActionFileNamesQuery : QueriesCommandBase
    {
        internal GetAllCustomActionFileNamesQuery(VdcQueryParametersBase parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Lists only the file names, without paths, of *.ps1 scripts in the configured directory.
        /// Subdirectories are not searched.
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // Starting with an empty list means a missing directory or a directory with no scripts
            // both return an empty list, never null.
            List<string> result = new List<string>();
            string caDir = Config.GetValue<string>(ConfigValues.CustomActionsDirectoryPath);
            if (Directory.Exists(caDir))
            {
                foreach (string file in Directory.GetFiles(caDir, "*.ps1"))
                {
                    FileInfo fInfo = new FileInfo(file);
                    result.Add(fInfo.Name);
                }
            }
            else
            {
                // A missing directory is logged, and the query still returns an empty list rather
                // than failing.
                QLogger.Instance.ErrorFormat("Custom Actions directory not found. Search in: {0}", caDir);
            }

            QueryReturnValue.ReturnValue = result;
        }
    }

    class GetCustomActionsByNameAndTabQuery : QueriesCommandBase
    {
        internal GetCustomActionsByNameAndTabQuery(GetCustomActionsByNameAndTabParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            // The action name and the tab type are both read from the same parameters object and
            // passed in that order.
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetcustomActionsByNameAndTab(((GetCustomActionsByNameAndTabParameters)Parameters).ActionName, ((GetCustomActionsByNameAndTabParameters)Parameters).TabType);
        }
    }
}
