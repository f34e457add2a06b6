/*
 * Names the phases of a command action: execute, then successful or failed end.
 */
namespace VdcBLL
{
    internal enum CommandActionState
    {
        EXECUTE,
        END_SUCCESS,
        END_FAILURE
    }
}
