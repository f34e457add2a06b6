/*
 * Lists tags, either those linked to one VM, host, user or group, or all general tags, and writes
 * each one as a CLITag. Each entity parameter has its own mandatory parameter set, so one id is
 * bound per call and the switch on ParameterSetName picks the query. The default "details" set
 * takes no id and lists every general tag. Every branch starts with an empty list and keeps it
 * when the query result or its return value is null, so a query that fails or returns nothing
 * writes no output.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using VdcCommon;
using VdcDAL;
using VdcFrontend;
using VdcCommon.VdcQueries;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Get, "Tags", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_Tags : PSTagCmdlet
    {
        private Guid _vmId = Guid.Empty;
        [Parameter(Position = 0, ParameterSetName = "vm", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            set { _vmId = value; }
            get { return _vmId; }
        }

        private Int32 _hostId = -1;
        [Parameter(Position = 0, ParameterSetName = "host", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Int32 HostId
        {
            set { _hostId = value; }
            get { return _hostId; }
        }

        private Guid _userId = Guid.Empty;
        [Parameter(Position = 0, ParameterSetName = "user", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid UserId
        {
            set { _userId = value; }
            get { return _userId; }
        }

        private Guid _clusterId = Guid.Empty;
        [Parameter(Position = 0, ParameterSetName = "group", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid ClusterId
        {
            set { _clusterId = value; }
            get { return _clusterId; }
        }
     
        protected override string getErrorType()
        {
            return "UnableToGetTags";
        }

        protected override void QProcessRecord()
        {
            List<tags> tags;
            VdcQueryReturnValue result;

            switch (ParameterSetName)
            {
                case "vm":
                    tags = new List<tags>();
                    // The query takes the id as a string, hence ToString on the Guid.
                    result = VdcFrontend.Frontend.RunQuery(VdcQueryType.GetTagsByVmId, new GetTagsByVmIdParameters(_vmId.ToString()));
                    if (result != null && result.ReturnValue != null)
                    {
                        // The cast assumes that the query returns a List<tags>; a value of any
                        // other type would throw InvalidCastException here.
                        tags = (List<tags>)result.ReturnValue;
                    }

                    foreach (tags tag in tags)
                    {
                        WriteObject(new CLITag(tag));
                    }
                    break;
                
                case "host":
                    tags = new List<tags>();
                    // The host's int id is also sent as a string, so host 7 becomes "7".
                    result = VdcFrontend.Frontend.RunQuery(VdcQueryType.GetTagsByVdsId, new GetTagsByVdsIdParameters(_hostId.ToString()));
                    if (result != null && result.ReturnValue != null)
                    {
                        tags = (List<tags>)result.ReturnValue;
                    }

                    foreach (tags tag in tags)
                    {
                        WriteObject(new CLITag(tag));
                    }
                    break;

                case "user":
                    tags = new List<tags>();
                    result = VdcFrontend.Frontend.RunQuery(VdcQueryType.GetTagsByUserId, new GetTagsByUserIdParameters(_userId.ToString()));
                    if (result != null && result.ReturnValue != null)
                    {
                        tags = (List<tags>)result.ReturnValue;
                    }

                    foreach (tags tag in tags)
                    {
                        WriteObject(new CLITag(tag));
                    }
                    break;

                case "group":
                    tags = new List<tags>();
                    // The group id goes to the same by-user-id query that the "user" set uses, so
                    // both sets share one backend lookup.
                    result = VdcFrontend.Frontend.RunQuery(VdcQueryType.GetTagsByUserId, new GetTagsByUserIdParameters(_clusterId.ToString()));
                    if (result != null && result.ReturnValue != null)
                    {
                        tags = (List<tags>)result.ReturnValue;
                    }

                    foreach (tags tag in tags)
                    {
                        WriteObject(new CLITag(tag));
                    }
                    break;

                // No entity id was given, so every general tag is listed.
                case "details":
                    GetAllTags();
                
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    break;
            }
        }


        /// <summary>
        /// Runs GetAllTags with default query parameters and writes only tags whose type is
        /// GeneralTag; tags of any other type are skipped.
        /// </summary>
        private void GetAllTags()
        {
            // Declared as IEnumerable so that the empty default and the list cast from the result
            // can share one variable.
            IEnumerable<tags> tagslist = new List<tags>();
            VdcQueryReturnValue result = Frontend.RunQuery(VdcQueryType.GetAllTags, new VdcQueryParametersBase());
            if (result != null && result.ReturnValue != null)
            {
                tagslist = (List<tags>)result.ReturnValue;
            }

            foreach (tags tag in tagslist)
            {
                if (tag.type == TagsType.GeneralTag)
                {
                    WriteObject(new CLITag(tag));
                }
            }
        }


    }
}
