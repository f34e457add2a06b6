using System;
using System.Collections.Generic;
using System.Reflection;

namespace VdcUtils
{
    /// <summary>
    /// Tells which fields (public properties) of an entity an update may change: those permitted in
    /// any status, and those allowed only in given statuses. A checker made for entity type names
    /// answers CanUpdateField for objects of those types.
    /// </summary>
    public class ObjectIdentityChecker
    {
        /// <summary>
        /// Keyed by the simple type name, so two entity types with the same name in different
        /// namespaces share one entry, and a later checker registered for a name replaces the
        /// earlier one.
        /// </summary>
        static readonly Dictionary<string, ObjectIdentityChecker> sCheckersByTypeName = new Dictionary<string, ObjectIdentityChecker>();

        readonly Type mHandler;
        readonly List<string> mPermittedFields = new List<string>();
        readonly Dictionary<string, List<Enum>> mStatusFields = new Dictionary<string, List<Enum>>();

        public ObjectIdentityChecker(Type handler)
        {
            mHandler = handler;
        }

        public ObjectIdentityChecker(Type handler, IEnumerable<string> entityTypeNames, Type statusEnumType)
            : this(handler)
        {
            // The registry is static and read from any thread by CanUpdateField, so every access
            // holds this lock.
            lock (sCheckersByTypeName)
            {
                foreach (string typeName in entityTypeNames)
                {
                    sCheckersByTypeName[typeName] = this;
                }
            }
        }

        public IObjectDescriptorContainer Container { get; set; }

        public void AddPermittedField(string fieldName)
        {
            mPermittedFields.Add(fieldName);
        }

        public void AddPermittedFields(string[] fieldNames)
        {
            mPermittedFields.AddRange(fieldNames);
        }

        public void AddFields(Enum[] statuses, string[] fieldNames)
        {
            foreach (string fieldName in fieldNames)
            {
                List<Enum> fieldStatuses;
                if (!mStatusFields.TryGetValue(fieldName, out fieldStatuses))
                {
                    fieldStatuses = new List<Enum>();
                    mStatusFields.Add(fieldName, fieldStatuses);
                }
                // Statuses accumulate across calls for the same field; a repeated status only adds
                // a duplicate entry.
                fieldStatuses.AddRange(statuses);
            }
        }

        bool IsFieldUpdatable(string fieldName, Enum status)
        {
            List<Enum> fieldStatuses;
            // A permitted field is updatable in every status. Status-limited fields count only
            // when a status is given; with a null status they are always rejected.
            return mPermittedFields.Contains(fieldName) ||
                   (status != null && mStatusFields.TryGetValue(fieldName, out fieldStatuses) && fieldStatuses.Contains(status));
        }

        public bool IsUpdateValid(object source, object destination)
        {
            return IsUpdateValid(source, destination, null);
        }

        /// <summary>
        /// Stops at the first changed field that may not change and logs only that one. Differently
        /// typed or null objects show no changes and so always pass.
        /// </summary>
        public bool IsUpdateValid(object source, object destination, Enum status)
        {
            foreach (string fieldName in GetChangedFields(source, destination))
            {
                if (!IsFieldUpdatable(fieldName, status))
                {
                    QLogger.Instance.WarnFormat("{0}: field {1} can not be updated", mHandler.Name, fieldName);
                    return false;
                }
            }
            return true;
        }

        public bool IsFieldsUpdated(object source, object destination, IEnumerable<string> fieldNames)
        {
            List<string> changedFields = GetChangedFields(source, destination);
            foreach (string fieldName in fieldNames)
            {
                if (changedFields.Contains(fieldName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The names of the public readable instance properties whose values differ; objects of
        /// different types have none in common.
        /// </summary>
        public static List<string> GetChangedFields(object source, object destination)
        {
            List<string> changedFields = new List<string>();
            if (source == null || destination == null || source.GetType() != destination.GetType())
            {
                return changedFields;
            }
            foreach (PropertyInfo property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers are skipped because they need arguments. object.Equals compares
                // reference-type values without an Equals override by identity, so such a property
                // reads as changed unless both sides hold the same instance. A throwing getter
                // propagates its exception.
                if (property.CanRead && property.GetIndexParameters().Length == 0 &&
                    !object.Equals(property.GetValue(source, null), property.GetValue(destination, null)))
                {
                    changedFields.Add(property.Name);
                }
            }
            return changedFields;
        }

        public static bool CanUpdateField(object fieldContainer, string fieldName, Enum status)
        {
            ObjectIdentityChecker checker;
            lock (sCheckersByTypeName)
            {
                // An object of an unregistered type, or a null object, is not restricted at all.
                if (fieldContainer == null || !sCheckersByTypeName.TryGetValue(fieldContainer.GetType().Name, out checker))
                {
                    return true;
                }
            }
            // The container can only veto; when it allows, the checker's own field rules must
            // still allow.
            if (checker.Container != null && !checker.Container.CanUpdateField(fieldContainer, fieldName, status))
            {
                return false;
            }
            return checker.IsFieldUpdatable(fieldName, status);
        }
    }
}
