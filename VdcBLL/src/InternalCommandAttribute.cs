using System;

namespace VdcBLL
{
    /// <summary>
    /// marking Command classes as 'internal'
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal class InternalCommandAttribute : Attribute
    {

        public InternalCommandAttribute()
        {
        }
    }
}
