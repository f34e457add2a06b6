/*
 * Lists the steps of installing a host, from connecting and running a script through certificate
 * signing and upload, plus Error.
 */
namespace VdcBLL
{
    public enum VdsInstallStages
    {
        None,
        Start,
        ConnectToServer,
        CheckUniqueVds,
        UploadScript,
        RunScript,
        DownloadCertificateRequest,
        SignCertificateRequest,
        UploadSignedCertificate,
        UploadCA,
        FinishCommand,
        End,
        Error
    }
}
