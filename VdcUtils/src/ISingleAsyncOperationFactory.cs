/*
 * Declares a factory that takes an untyped ArrayList of parameters through Initialize and creates
 * ISingleAsyncOperation instances.
 */
using System.Collections;

namespace VdcUtils
{
    public interface ISingleAsyncOperationFactory
    {
        void Initialize(ArrayList parameters);

        ISingleAsyncOperation CreateSingleAsyncOperation();
    }
}
