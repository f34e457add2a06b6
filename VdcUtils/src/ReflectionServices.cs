using System;
using System.Reflection;

namespace VdcUtils
{
    /// <summary>
    /// Finds the program's own assemblies by simple name, as the frontend and the backend load their
    /// in-process parts (VdcBLL, VdsBroker).
    /// </summary>
    public static class ReflectionServices
    {
        /// <summary>
        /// The assembly of this simple name already loaded in the current AppDomain, or null when none is.
        /// </summary>
        public static Assembly GetAssembly(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.GetName().Name == name)
                {
                    return assembly;
                }
            }
            return null;
        }
    }
}
