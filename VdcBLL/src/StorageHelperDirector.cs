/*
 * Builds one storage helper per storage type when the singleton is first created and hands it out
 * by type. The helper class is found by name through reflection, so a type whose class is missing
 * simply has no entry.
 */
using System;
using System.Collections.Generic;
using VdcDAL;
using System.Reflection;

namespace VdcBLL
{
    /// <summary>
    /// A factory for IStorageHelper instance. receives the storage type and return appropriate instance.
    /// </summary>
    internal class StorageHelperDirector
    {
        private static StorageHelperDirector _instance = new StorageHelperDirector();
        internal static StorageHelperDirector Instance { get { return _instance; } }

        private Dictionary<StorageType, IStorageHelper> _helpers = new Dictionary<StorageType, IStorageHelper>();

        private StorageHelperDirector()
        {
            InitializeHelpers();
        }

        /// <summary>
        /// Populates _helpers. 
        /// </summary>
        private void InitializeHelpers()
        {
            foreach (string name in Enum.GetNames(typeof(StorageType)))
            {
                // For example, the enum name NFS resolves to VdcBLL.NFSStorageHelper; names with
                // no matching class are skipped.
                string typeName = string.Format("{0}.{1}{2}", "VdcBLL", name, "StorageHelper");
                Type type = Type.GetType(typeName);
                if (type != null)
                {
                    // Uses the first public constructor and invokes it with no arguments, so a
                    // helper class needs a public parameterless constructor.
                    ConstructorInfo ctor = type.GetConstructors()[0];
                    IStorageHelper ret = ctor.Invoke(null) as IStorageHelper;
                    if (ret != null)
                        _helpers[(StorageType)Enum.Parse(typeof(StorageType), name)] = ret;
                }
            }
        }

        internal IStorageHelper this[StorageType index]
        {
            // This is a plain dictionary lookup, so asking for a storage type without a helper
            // throws KeyNotFoundException.
            get { return _helpers[index]; }
        }
    }
}
