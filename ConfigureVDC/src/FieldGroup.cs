/*
 * Groups configuration fields read from an XML element, keyed by each field's Key. The constructor
 * takes the ID and name attributes, then AddGroupFields turns each direct Field child into a typed
 * field through FieldHandler.GetField.
 */
using System.Collections.Generic;
using System.Xml;

namespace ConfigureVDC
{
    class FieldGroup
    {
        private string id;
        private string displayName;
        private Dictionary<string, BaseField> fields;
        public FieldGroup(string id_, string displayName_)
        {
            id = id_;
            displayName = displayName_;
            fields = new Dictionary<string, BaseField>();
        }

        public FieldGroup(XmlNode xnFieldGroup)
        {
            XmlAttribute idAttr = xnFieldGroup.Attributes.GetNamedItem("ID") as XmlAttribute;
            if (idAttr != null)
            {
                id = idAttr.Value;
            }
            XmlAttribute displayNameAttr = xnFieldGroup.Attributes.GetNamedItem("name") as XmlAttribute;
            if (displayNameAttr != null)
            {
                displayName = displayNameAttr.Value;
            }
            else
            {
                // A missing name attribute falls back to the ID, which is itself null when the ID
                // attribute is absent.
                displayName = id;
            }

            fields = new Dictionary<string, BaseField>();
            AddGroupFields(xnFieldGroup);
        }

        public void AddGroupFields(XmlNode xnFieldGroup)
        {
            // SelectNodes("Field") matches only direct children named Field, not deeper
            // descendants.
            XmlNodeList nodes = xnFieldGroup.SelectNodes("Field");
            if (nodes != null && nodes.Count > 0)
            {
                foreach (XmlNode xnField in nodes)
                {
                    // Elements without a type attribute come back null and are skipped; a later
                    // field with the same key replaces the earlier one, since the indexer
                    // overwrites instead of throwing.
                    BaseField bf = FieldHandler.GetField(xnField);
                    if (bf != null)
                    {
                        fields[bf.Key] = bf;
                    }
                }
            }
        }

        public string ID { get { return id; } }
        public string DisplayName { get { return displayName; } }
        public bool Hidden { get; set; }
        public Dictionary<string, BaseField> Fields
        {
            get
            {
                return fields;
            }
            set
            {
                fields = value;
            }
        }
        
    }
}
