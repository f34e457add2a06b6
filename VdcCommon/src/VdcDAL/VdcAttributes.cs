using System;
namespace VdcDAL
{
    /// <summary>
    /// This Attribute is to set the default interval value
    /// for duplicate audit log event detection process.
    /// If any audit log event specified as DuplicateEventsIntervalAttribute value 
    /// is recorded / saved to database, before this time stamp, subsequent requests 
    /// to insert same events (event_text) are discarded.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DuplicateEventsIntervalAttribute : Attribute, IAttribute<int>
    {

        private readonly int value;

        /// <summary>
        /// Default interval value to detect duplicate audit log events.
        /// </summary>
        /// <param name="value">Time interval in seconds</param>
        public DuplicateEventsIntervalAttribute(int value)
        {
            // Stored as given in seconds, for example AuditLogTimeInterval.HOUR gives 3600; zero
            // or negative values are not rejected.
            this.value = value;
        }

        public int Value
        {
            get { return value; }
        }

    }

    /// <summary>
    /// Attribute Helper class
    /// </summary>
    public class AuditLogTypeAttrHelper
    {

        /// <summary>
        /// Reads the custom attributes defined in AuditLogType
        /// and based on the attribute type, reads the value of the attribute
        /// If the attribute is not found, the return value is default R
        /// </summary>
        /// <typeparam name="T">Attribute Type</typeparam>
        /// <typeparam name="R">Attribute Value Type</typeparam>
        /// <param name="en">Instance of the enum</param>
        /// <returns>Value assigned for attribute T for Enum en</returns>
        public static R GetAttributeValue<T, R>(Enum en)
        {
            // Returned unchanged when the enum is null, the field is missing, the attribute is
            // absent or it does not implement IAttribute<R>; for an int interval that is 0,
            // matching AuditLogTimeInterval.NONE.
            R value = default(R);
            if (en != null)
            {
                // Looks up the named enum field; a value with no matching member (such as a
                // combined flags value) gives null here.
                System.Reflection.FieldInfo field = en.GetType().GetField(en.ToString());
                if (field != null)
                {
                    // Inherited attributes are skipped; if several were applied, only the first
                    // returned is used.
                    T[] attribute = field.GetCustomAttributes(typeof(T), false) as T[];
                    if (attribute != null && attribute.Length > 0)
                    {
                        IAttribute<R> attr = attribute[0] as IAttribute<R>;
                        if (attr != null) value = attr.Value;
                    }
                }
            }
            return value;
        }
    }
}
