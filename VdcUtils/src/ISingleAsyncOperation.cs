/*
 * Declares a unit of work whose Execute call receives an integer iteration id.
 */
namespace VdcUtils
{
    public interface ISingleAsyncOperation
    {
        void Execute(int iterationId);
    }
}
