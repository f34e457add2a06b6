/*
 * Queries import candidates and returns them either as a dictionary of info objects keyed by
 * string or as a list of display names. The info query runs the GetImportCandidates VDS command
 * with the path, source and type from its parameters. The all-sources query runs the
 * GetImportCandidatesInfo query once per candidate source and groups the results by source. The
 * name query uses GetImportCandidatesInfo for export domains and calls the VDS command directly
 * for other sources. Each query stores its result in QueryReturnValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;

namespace VdcBLL
{
    abstract class GetImportCandidatesBase : QueriesCommandBase
    {
        internal GetImportCandidatesBase(GetImportCandidatesQueryParameters parameters)
            : base(parameters)
        {
        }

        protected GetImportCandidatesQueryParameters ImportParameters
        {
            // The as cast yields null instead of throwing when Parameters is of another type.
            get { return Parameters as GetImportCandidatesQueryParameters; }
        }
    }

    class GetImportCandidatesInfoQuery : GetImportCandidatesBase
    {
        internal GetImportCandidatesInfoQuery(GetImportCandidatesQueryParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            Dictionary<string, ImportCandidateInfoBase> res = (Dictionary<string, ImportCandidateInfoBase>)
                Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetImportCandidates, new GetImportCandidatesVDSCommandParameters(Guid.Empty, ImportParameters.Path, ImportParameters.CandidateSource, ImportParameters.CandidateType)).ReturnValue;
            QueryReturnValue.ReturnValue = res;
        }
    }

    class GetAllImportCandidatesInfoQuery : QueriesCommandBase
    {
        internal GetAllImportCandidatesInfoQuery(GetAllImportCandidatesQueryParameters baseParams)
            : base(baseParams)
        {
        }

        protected GetAllImportCandidatesQueryParameters ImportParams
        {
            get { return Parameters as GetAllImportCandidatesQueryParameters; }
        }

        protected override void ExecuteQueryCommand()
        {
            Dictionary<ImportCandidateSourceEnum, Dictionary<string, ImportCandidateInfoBase>> allResults = new Dictionary<ImportCandidateSourceEnum, Dictionary<string, ImportCandidateInfoBase>>();
            // Enum.GetValues yields every declared source, so a source added to the enum is
            // queried here with no further change, one request per source.
            foreach (ImportCandidateSourceEnum source in Enum.GetValues(typeof(ImportCandidateSourceEnum)))
            {
                // VM candidates are not looked up on the export domain, so for VM requests the
                // result has no ExportDomain key.
                if (ImportParams.CandidateType == ImportCandidateTypeEnum.VM && source == ImportCandidateSourceEnum.ExportDomain)
                {
                    continue;
                }
                Dictionary<string, ImportCandidateInfoBase> res = (Dictionary<string, ImportCandidateInfoBase>)
                Backend.Instance.RunQuery(VdcQueryType.GetImportCandidatesInfo, new GetImportCandidatesQueryParameters(ImportParams.Path, source, ImportParams.CandidateType)).ReturnValue;
                // A source whose query returned null gets no key, so an empty dictionary means
                // that no source returned data.
                if (res != null)
                {
                    allResults.Add(source, res);
                }
            }
            QueryReturnValue.ReturnValue = allResults;
        }
    }

    class GetImportCandidatesQuery : GetImportCandidatesBase
    {
        internal GetImportCandidatesQuery(GetImportCandidatesQueryParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            // Names for export domains come from the info dictionary's values, while every other
            // source gets a List<string> straight from the VDS command.
            if (ImportParameters.CandidateSource == ImportCandidateSourceEnum.ExportDomain)
            {
                Dictionary<string, ImportCandidateInfoBase> dict = (Dictionary<string, ImportCandidateInfoBase>)
                    Backend.Instance.RunQuery(VdcQueryType.GetImportCandidatesInfo, new GetImportCandidatesQueryParameters(ImportParameters.Path, ImportParameters.CandidateSource, ImportParameters.CandidateType)).ReturnValue;

                // this may indicate unsupported pool id error
                if (dict == null)
                {
                    QueryReturnValue.ReturnValue = null;
                    return;
                }

                // Only each value's CandidateDisplayName is kept, in dictionary enumeration order,
                // and the keys are dropped; an empty dictionary gives an empty list, not null.
                QueryReturnValue.ReturnValue = new List<string>(dict.Values.Select(a => a.CandidateDisplayName));
            }
            else
            {
                List<string> res = (List<string>)
                    Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetImportCandidates, new GetImportCandidatesVDSCommandParameters(Guid.Empty, ImportParameters.Path, ImportParameters.CandidateSource, ImportParameters.CandidateType)).ReturnValue;
                QueryReturnValue.ReturnValue = res;
            }
        }
    }
}
