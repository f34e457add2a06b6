/*
 * Holds one time-zone key and value pair for the command line. The key serves as both Name and the
 * string form, and the private constructor starts both fields as empty strings.
 */
using System;
using System.Management.Automation;

namespace CalvaRix
{
    [Serializable]
    public class CLITimeZone : CLIObject
    {
        private string _key;
        private string _value;

        public override string ToString()
        {
            return Name;
        }

        private CLITimeZone()
        {
            _key = string.Empty;
            _value = string.Empty;
        }

        public CLITimeZone(string key, string value) : this()
        {
            _key = key;
            _value = value;
        }

        public string Name { get { return _key; } }

        public string Value { get { return _value; } }
    }
}
