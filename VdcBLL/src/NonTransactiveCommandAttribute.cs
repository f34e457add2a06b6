using System;

namespace VdcBLL
{
    /// <summary>
    /// marking Command classes as non-transactive (i.e. executed outside of transaction);
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal class NonTransactiveCommandAttribute : Attribute
    {
        public NonTransactiveCommandAttribute()
        {
        }
    }
}
