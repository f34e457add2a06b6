/*
 * Constants for recognizing SQL Server errors: the user-raised error number and two byte error
 * kinds.
 */
namespace VdcDAL.SQLServer
{
    static class ErrorCodes
    {
        public const int SqlUserRaisedError = 50000;

        public const byte ValidationError = 1;
        public const byte ConcurrencyViolationError = 2;
    }
}
