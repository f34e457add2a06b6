using System;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using System.Reflection;

namespace VdcBLL
{
    /// <summary>
    /// VdsSelectionType - provides a list of VDS selection algorithms.
    /// (V)irtual (D)esktop (S)erver
    /// </summary>
    internal abstract class VdsComparer
    {
        #region Abstract methods

        /// <summary>
        /// The method performs the 'operation' part of getting name of the best VDS
        /// </summary>
        /// <param name="x">VDS that was best and it will be selected</param>
        internal abstract void BestVdsProcedure(VDS x);

        /// <summary>
        /// Compares 2 VDS in the runnability of the VM
        /// </summary>
        /// <param name="x">VDS that was best</param>
        /// <param name="y">a current VDS in the cycle</param>
        /// <returns>if the second is better than the first</returns>
        internal abstract bool IsBetter(VDS x, VDS y, VM vm);

        #endregion

        #region Creators

        /// <summary>
        /// The comparer is found by name, so any new algorithm needs a matching class in VdcBLL
        /// with a constructor that takes no arguments.
        /// </summary>
        internal static VdsComparer CreateComparer(VdsSelectionAlgorithm selectionAlgorithm)
        {
            // An unknown type name makes the type null, and that leads to a NullReferenceException
            // on the next line.
            Type type = Type.GetType(GetComparerTypeName(selectionAlgorithm));
            ConstructorInfo constructor = type.GetConstructors()[0];
            return constructor.Invoke(null) as VdsComparer;
        }

        /// <summary>
        /// Returns a full name of a VDS selection algorithm type
        /// </summary>
        /// <param name="selectionAlgorithm">Selection VDS algorithm</param>
        /// <returns>a full type name</returns>
        private static string GetComparerTypeName(VdsSelectionAlgorithm selectionAlgorithm)
        {
            // For example, the Memory algorithm resolves to "VdcBLL.MemoryComparer".
            return string.Format("{0}.{1}{2}", "VdcBLL", selectionAlgorithm.ToString(), "Comparer");
        }

        #endregion
    }
}
