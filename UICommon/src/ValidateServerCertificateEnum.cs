/*
 * Three-way choice for server certificate validation: true, false or auto.
 */
namespace UI.Common
{
    public enum ValidateServerCertificateEnum
    {
        TRUE = 0,
        FALSE = 1,
        AUTO = 2
    }
}
