using System;
using System.Collections.Generic;

namespace VdcBLL
{
    /// <summary>
    /// Records, for a command, which field holds the entity of a given parameter type
    /// (AddVdsCommand/UpdateVdsCommand: VdsStatic is kept in "mVds"). Written for the build: the two
    /// commands' static constructors build one and no file declared it.
    /// </summary>
    internal class CommandParametersInitializer
    {
        private readonly Dictionary<Type, string> _parameters = new Dictionary<Type, string>();

        public void AddParameter(Type type, string fieldName)
        {
            _parameters[type] = fieldName;
        }
    }
}
