/*
 * Reads the certificate file named by the ENGINECertificatePath setting and returns its whole text
 * as the query result. If that file does not exist, the query reports failure.
 */
using System.IO;
using VdcCommon.VdcQueries;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// Reads CA certificate from hard drive.
    /// </summary>
    internal class GetCACertificateQuery : QueriesCommandBase
    {
        internal GetCACertificateQuery(VdcQueryParametersBase parameters) : base(parameters) { }

        #region AbstractQueriesCommand Members

        protected override void ExecuteQueryCommand()
        {
            // The query starts as failed, so a missing file leaves Succeeded false and ReturnValue
            // unset.
            QueryReturnValue.Succeeded = false;

            if (File.Exists(Config.GetValue<string>(ConfigValues.ENGINECertificatePath)))
            {
                using (StreamReader sr = new StreamReader(Config.GetValue<string>(ConfigValues.ENGINECertificatePath)))
                {
                    QueryReturnValue.ReturnValue = sr.ReadToEnd();
                    QueryReturnValue.Succeeded = true;
                }
            }

        }

        #endregion
    }
}
