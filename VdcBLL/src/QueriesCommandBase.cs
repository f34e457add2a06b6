using System;
using System.Linq;
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// This abstract class represents a query intended to bring
    /// data from the DAL layer and return the information
    /// to the caller (portal).
    /// </summary>
    internal abstract class QueriesCommandBase : VdcCommandBase
    {
        /// <summary>
        /// This member represents the return value of the query.
        /// </summary>
        private readonly VdcQueryReturnValue _returnValue;

        /// <summary>
        /// This member represents the parameters of the query.
        /// </summary>
        private readonly VdcQueryParametersBase _parameters;

        /// <summary>
        /// This abstract method should be implemented by the derived
        /// class, and is responsible to the execution process of the query.
        /// </summary>
        protected abstract void ExecuteQueryCommand();

        /// <summary>
        /// Creates the return value for the query according to the correct type.
        /// </summary>
        /// <returns>The 'empty' return value for the executed query.</returns>
        protected VdcQueryReturnValue CreateReturnValue()
        {
            // The return value type is chosen by the runtime class name, so renaming one of these
            // query classes gives it the plain return value.
            switch (GetType().Name)
            {
                case "GetAllVmSnapshotsByDriveQuery":
                    return new GetAllVmSnapshotsByDriveQueryReturnValue();
                case "SearchQuery":
                    return new SearchReturnValue();
                case "IsLicenseValidQuery":
                    return new LicenseReturnValue();
                default:
					return new VdcQueryReturnValue();
            }
        }

        internal QueriesCommandBase(VdcQueryParametersBase parameters)
        {
            // Runs in the base constructor, where GetType() already gives the derived class.
            _returnValue = CreateReturnValue();

            _parameters = parameters;
        }

        /// <summary>
        /// This method wraps the call to the derived class implementation.
        /// It is responsible to encapsule the return value of the query
        /// and verify the execution succeeded
        /// </summary>
        protected override void ExecuteCommand()
        {
            try
            {
                // Succeeded is set only when no exception is thrown; on failure the message goes
                // to ExceptionString and the query does not throw.
                ExecuteQueryCommand();
                _returnValue.Succeeded = true;
            }
            catch (Exception e)
            {
                _returnValue.ExceptionString = e.Message;
                QLogger.Instance.ErrorFormat("Query {0} execution failed. Exception: {1}", GetType().Name, e);
            }
        }

        /// <summary>
        /// A virtual function called when a query command did not succeess
        /// in the pre-procceding phase.
        /// </summary>
        protected virtual void ProceedOnFail()
        {
        }

        #region properties

        internal VdcQueryReturnValue QueryReturnValue
        {
            get
            {
                return _returnValue;
            }
        }

        public VdcQueryParametersBase Parameters
        {
            get { return _parameters; }
        }
        #endregion
    }

    internal class GetVdsInterfacesByVdsIdQuery : QueriesCommandBase
    {
        internal GetVdsInterfacesByVdsIdQuery(GetVdsByVdsIdParameters parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            var interfaces = DbFacade.Instance.getInterfacesByVdsId(((GetVdsByVdsIdParameters)Parameters).VdsId);
            // Keeps bonds that have at least one slave (an interface whose bond_name is the bond)
            // and every interface that is not a bond (is_bond null or false).
            interfaces = interfaces.
                Where(i => (i.is_bond.HasValue && i.is_bond.Value && interfaces.Where(bond => bond.bond_name == i.name).ToArray().Length > 0)
                           || !(i.is_bond ?? false)).ToList();                          

            QueryReturnValue.ReturnValue = interfaces;
        }
    }

    internal class GetVdsFreeBondsByVdsIdQuery : QueriesCommandBase
    {
        internal GetVdsFreeBondsByVdsIdQuery(GetVdsByVdsIdParameters parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            var interfaces = DbFacade.Instance.getInterfacesByVdsId(((GetVdsByVdsIdParameters)Parameters).VdsId);
            // A free bond is a bond that no interface names as its bond_name; is_bond null counts
            // as not a bond.
            QueryReturnValue.ReturnValue = interfaces.Where(bond => (bond.is_bond ?? false) && interfaces.Where(iface => iface.bond_name == bond.name).ToList().Count == 0).ToList();
        }
    }

    internal class GetVmInterfacesByVmIdQuery : QueriesCommandBase
    {
        internal GetVmInterfacesByVmIdQuery(GetVmByVmIdParameters parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.getIterfacesByVmId(((GetVmByVmIdParameters)Parameters).Id);
        }
    }

	internal class GetTemplateInterfacesByTemplateIdQuery : QueriesCommandBase
	{
		internal GetTemplateInterfacesByTemplateIdQuery(GetVmTemplateParameters parameters) : base(parameters) { }

		protected override void ExecuteQueryCommand()
		{
			QueryReturnValue.ReturnValue = DbFacade.Instance.getIterfacesByTemplateId(((GetVmTemplateParameters)Parameters).Id);
		}
	}
	
	internal class GetAllNetworksQuery : QueriesCommandBase
    {
        internal GetAllNetworksQuery(GetAllNetworkQueryParamenters parameters) : base(parameters) { }

        private GetAllNetworkQueryParamenters GetAllNetworkQueryParamenters
        {
            get
            {
                return Parameters as GetAllNetworkQueryParamenters;
            }
        }

        protected override void ExecuteQueryCommand()
        {
            // An empty pool id returns the networks of every data center.
            if (GetAllNetworkQueryParamenters.StoragePoolId == Guid.Empty)
            {
                QueryReturnValue.ReturnValue = DbFacade.Instance.getAllNetworks();
            }
            else
            {
                QueryReturnValue.ReturnValue = DbFacade.Instance.GetNetworksByStoragePoolId(GetAllNetworkQueryParamenters.StoragePoolId);
            }
        }
    }
	internal class GetAllNetworksByClusterIdQuery : QueriesCommandBase
	{
		internal GetAllNetworksByClusterIdQuery(VdsGroupQueryParamenters parameters) : base(parameters) { }

		protected override void ExecuteQueryCommand()
		{
            int vdsGroupId = (Parameters as VdsGroupQueryParamenters).VdsGroupId;
			QueryReturnValue.ReturnValue = DbFacade.Instance.getNetworksByClusterId(vdsGroupId);
		}
	}

    internal class GetNetworkDisplayByClusterIdQuery : QueriesCommandBase
    {
        internal GetNetworkDisplayByClusterIdQuery(VdsGroupQueryParamenters parameters) : base(parameters) { }

        protected override void ExecuteQueryCommand()
        {
            int vdsGroupId = (Parameters as VdsGroupQueryParamenters).VdsGroupId;
            var networkClusters = DbFacade.Instance.GetAllNetworkToClusterByClusterId(vdsGroupId);
            network_cluster nc = networkClusters.FirstOrDefault(n => n.is_display);
            // With no display network the return value stays unset.
            if (nc != null)
                QueryReturnValue.ReturnValue = DbFacade.Instance.getNetworksByClusterId(vdsGroupId).FirstOrDefault(n => n.id == nc.network_id);
        }
    }
}
