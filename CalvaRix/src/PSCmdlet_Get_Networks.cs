/*
 * Lists networks as CLINetwork objects: either every network, or the networks of one data center
 * or one cluster, chosen by parameter set. The abstract base runs the GetAllNetworks query with an
 * empty data center id. It can write the one network that matches an id, or hand back the whole
 * list. The derived cmdlet's QProcessRecord copies the id out of an object parameter into the same
 * field that the id set binds, then runs its own data-center or cluster query. In those filtered
 * paths a failed query writes nothing and raises no error, while the unfiltered path asks the base
 * helpers to raise errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;

using VdcAction = VdcCommon.VdcAction;
using VdcQuery = VdcCommon.VdcQueries;

namespace CalvaRix
{
    public abstract class PSNetworkCmdlet : PSCmdlet
    {
        /// <summary>
        /// Matching uses Guid equality over the full list; if several networks share an id,
        /// FirstOrDefault writes only the first, and with ThrowErrorOnFailure false a missing
        /// network writes nothing.
        /// </summary>
        internal void WriteNetworkById(Guid id, bool ThrowErrorOnFailure)
        {
            // Searches the list from every data center, because Guid.Empty is passed as the
            // storage pool id.
            VdcDAL.network _matchingNetwork = GetAllNetworks(ThrowErrorOnFailure).FirstOrDefault(a => {return a.id == id;});

            if (_matchingNetwork != null)
            {
                WriteObject(new CLINetwork(_matchingNetwork));
            }
            else if (ThrowErrorOnFailure)
            {
                ThrowError(string.Format("Network with id {0} not found.", id),System.Management.Automation.ErrorCategory.ObjectNotFound);
            }
        }

        /// <summary>
        /// The query's ReturnValue is cast straight to List&lt;network&gt; and returned, so callers
        /// get the frontend's own list rather than a copy made here.
        /// </summary>
        internal List<VdcDAL.network> GetAllNetworks(bool ThrowErrorOnFailure)
        {
            VdcQuery.VdcQueryReturnValue QVRV = VdcFrontend.Frontend.RunQuery(
                    VdcQuery.VdcQueryType.GetAllNetworks,
                    new VdcQuery.GetAllNetworkQueryParamenters(Guid.Empty));

            // All three checks must pass (a result object, the success flag and a non-null value);
            // if any one fails, control goes to the error or null branch.
            if (QVRV != null && QVRV.Succeeded && QVRV.ReturnValue != null)
            {
                return (List<VdcDAL.network>)QVRV.ReturnValue;
            }
            else if (ThrowErrorOnFailure)
            {
                ThrowError("Cannot find any network.", System.Management.Automation.ErrorCategory.ObjectNotFound);
            }
            // Returns null on failure when ThrowErrorOnFailure is false, so callers must check for
            // null.
            return null;
        }
    }

    /// <summary>
    /// The default Details set lists every network; the four other sets select by data center or by
    /// cluster, each given either as an id or as an object.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, NounList.Networks, DefaultParameterSetName = ParameterSetList.Details)]
    public class PSCmdlet_Get_Networks : PSNetworkCmdlet
    {
        /// <summary>
        /// _dataCenterId and _clusterId are filled either by parameter binding or, for the object
        /// sets, by QProcessRecord before the query helpers read them.
        /// </summary>
        Guid _dataCenterId;
        CLIDataCenter _dataCenterObject;
        int _clusterId;
        CLICluster _clusterObject;

        [Parameter(Position = 0, ParameterSetName = ParameterSetList.DataCenterId, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Guid DataCenterId
        {
            get { return _dataCenterId; }
            set { _dataCenterId = value; }
        }

        [Parameter(Position = 0, ParameterSetName = ParameterSetList.DataCenterObject, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIDataCenter DataCenterObject
        {
            get { return _dataCenterObject; }
            set { _dataCenterObject = value; }
        }

        [Parameter(Position = 0, ParameterSetName = ParameterSetList.ClusterId, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public int ClusterId
        {
            get { return _clusterId; }
            set { _clusterId = value; }
        }

        [Parameter(Position = 0, ParameterSetName = ParameterSetList.ClusterObject, Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLICluster ClusterObject
        {
            get { return _clusterObject; }
            set { _clusterObject = value; }
        }

        protected override string getErrorType()
        {
            return "Unable To Get Networks";
        }

        /// <summary>
        /// Each object set copies the object's id into the field its id set binds, so both forms
        /// share one query helper.
        /// </summary>
        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case ParameterSetList.Details:
                    {
                        WriteAllNetworks(true);
                        break;
                    }
                case ParameterSetList.DataCenterId:
                    {
                        GetNetworksByDataCenter();
                        break;
                    }
                case ParameterSetList.DataCenterObject:
                    {
                        // new Guid throws when DataCenterId is not a valid Guid string, so no
                        // query runs for such input.
                        _dataCenterId = new Guid(DataCenterObject.DataCenterId);
                        GetNetworksByDataCenter();
                        break;
                    }
                case ParameterSetList.ClusterId:
                    {
                        GetNetworksByCluster();
                        break;
                    }
                case ParameterSetList.ClusterObject:
                    {
                        // ClusterID is used as it is, with no parsing, unlike the data center
                        // object case, which builds a Guid.
                        _clusterId = ClusterObject.ClusterID;
                        GetNetworksByCluster();
                        break;
                    }
                default:
                    {
                        ThrowErrorInvalidParameterSet();
                        break;
                    }
            }
        }
        
        /// <summary>
        /// Called with true from the Details set, so a failed query raises an error through
        /// GetAllNetworks instead of quietly producing no output.
        /// </summary>
        void WriteAllNetworks(bool ThrowErrorOnFailure)
        {
            List<VdcDAL.network> allNetworks = GetAllNetworks(ThrowErrorOnFailure);
            // A null list is replaced with an empty one, so a failed query writes nothing.
            if (allNetworks == null)
            {
                allNetworks = new List<VdcDAL.network>();
            }

            foreach (VdcDAL.network _network in allNetworks)
            {
                WriteObject(new CLINetwork(_network));
            }
        }

        /// <summary>
        /// Runs the same GetAllNetworks query as the base class but passes the real data center id
        /// in place of Guid.Empty.
        /// </summary>
        void GetNetworksByDataCenter()
        {
            VdcQuery.VdcQueryReturnValue QVRV = VdcFrontend.Frontend.RunQuery(
                VdcQuery.VdcQueryType.GetAllNetworks, 
                new VdcQuery.GetAllNetworkQueryParamenters(_dataCenterId));

            // A failed query writes no output and raises no error.
            if (QVRV.Succeeded)
            {
                List<VdcDAL.network> networks = null;
                // If ThrowErrorInvalidOperation returns rather than ending processing, networks is
                // still null and the loop below is skipped.
                try
                {
                    networks = (List<VdcDAL.network>)QVRV.ReturnValue;
                }
                catch (Exception e)
                {
                    // A ReturnValue of a different type is reported as an invalid operation rather
                    // than an unhandled cast exception.
                    ThrowErrorInvalidOperation(e.Message, null);
                }
                // A successful query with a null ReturnValue also writes nothing, since casting
                // null gives null.
                if (networks != null)
                {
                    foreach (VdcDAL.network network in networks)
                    {
                        WriteObject(new CLINetwork(network));
                    }
                }
            }
        }

        /// <summary>
        /// Keyed by the int cluster id through VdsGroupQueryParamenters; an empty list writes
        /// nothing, and a failed query is handled the same way as in the data center path.
        /// </summary>
        void GetNetworksByCluster()
        {
            VdcQuery.VdcQueryReturnValue QVRV = VdcFrontend.Frontend.RunQuery(
                VdcQuery.VdcQueryType.GetAllNetworksByClusterId,
                new VdcQuery.VdsGroupQueryParamenters(_clusterId));

            // Same handling as by data center, except that the query is keyed by cluster id.
            if (QVRV.Succeeded)
            {
                List<VdcDAL.network> networks = null;
                try
                {
                    networks = (List<VdcDAL.network>)QVRV.ReturnValue;
                }
                catch (Exception e)
                {
                    ThrowErrorInvalidOperation(e.Message, null);
                }
                if (networks != null)
                {
                    foreach (VdcDAL.network network in networks)
                    {
                        WriteObject(new CLINetwork(network));
                    }
                }
            }
        }
    }
}
