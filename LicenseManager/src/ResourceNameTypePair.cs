/*
 * Identifies a license resource by name and type, with value equality so it can serve as a lookup
 * key. Two pairs are equal only when both strings match. The hash is 3 times the name hash plus 7
 * times the type hash.
 */
using System;
namespace LicenseManager
{
    public class ResourceNameTypePair
    {
        private string _name;
        private string _type;

        public override bool Equals(object obj)
        {
            var d = (ResourceNameTypePair)obj;
            return Name == d._name && Type == d.Type;
        }

        public override int GetHashCode()
        {
            return 3 * _name.GetHashCode() + 7 * _type.GetHashCode();
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public ResourceNameTypePair(string name, string type)
        {
            _name = name;
            _type = type;
        }
    }
}
