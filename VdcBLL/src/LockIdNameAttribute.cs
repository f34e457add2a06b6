/*
 * Attribute, applied at most once per class and not inherited, that carries one field name string
 * set at construction and read through FieldName.
 */
using System;

namespace VdcBLL
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class LockIdNameAttribute : Attribute
    {
        private string mFieldName;

        public LockIdNameAttribute(string fieldName)
        {
            mFieldName = fieldName;
        }

        public string FieldName
        {
            get
            {
                return mFieldName;
            }
        }
    }
}
