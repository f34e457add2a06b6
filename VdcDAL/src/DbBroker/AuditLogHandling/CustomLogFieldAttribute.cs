/*
 * Attribute that carries one field name string; a class can carry several of these, and subclasses
 * inherit them.
 */
using System;

namespace VdcDAL.DbBroker.AuditLogHandling
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class CustomLogFieldAttribute : Attribute
    {
        private string mFieldName;

        public CustomLogFieldAttribute(string fieldName)
        {
            mFieldName = fieldName;
        }

        public string FieldName
        {
            get { return mFieldName; }
        }
    }
}
