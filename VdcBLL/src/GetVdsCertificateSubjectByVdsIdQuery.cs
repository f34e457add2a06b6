/*
 * Builds an "O=<CertificateOU>,CN=<host name>" subject string for the host with the given id. If
 * no host has that id, the query fails and returns nothing.
 */
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Query for getting vds certificate subject by VdsId
    /// </summary>
    internal class GetVdsCertificateSubjectByVdsIdQuery : QueriesCommandBase
    {
        internal GetVdsCertificateSubjectByVdsIdQuery(GetVdsByVdsIdParameters parameters)
            : base(parameters)
        {
        }

        #region AbstractQueriesCommand Members

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.Succeeded = false;

            VdcDAL.VDS vds = DbFacade.Instance.GetVdsByVdsId(((GetVdsByVdsIdParameters)Parameters).VdsId);
            if (vds != null)
            {
                QueryReturnValue.Succeeded = true;
                // Backslashes are doubled before commas are escaped, so the backslashes added for
                // commas are not doubled again. For example, host name a,b becomes a\,b, while a\b
                // becomes a\\b.
                QueryReturnValue.ReturnValue = string.Format("O={0},CN={1}",
                                                             Config.GetValue<string>(ConfigValues.CertificateOU).Replace("\\", "\\\\").Replace(",", "\\,"),
                                                             vds.host_name.Replace("\\", "\\\\").Replace(",", "\\,"));
            }
        }

        #endregion
    }
}
