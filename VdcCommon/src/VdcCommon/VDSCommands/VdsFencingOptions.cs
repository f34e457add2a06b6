/*
 * Turns a fencing agent name and a comma-separated option string into a dictionary of options.
 * Each shown option name is translated into the agent's own option name, and the dictionary can be
 * written back out as strings. Each instance loads two tables from Config: per agent, a map from
 * shown names to real names, and a map from option names to value types. Construction, and every
 * set of Agent or FencingOptions, runs the same path: the dictionaries are cleared, the tables are
 * reloaded and the option string is parsed again through Add. Get, the support checks and the
 * three string builders only read this state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using VdcUtils;

namespace VdcCommon.VDSCommands
{
    [DataContract]
    public class VdsFencingOptions
    {
        #region Format Constants
        private const char COMMA = ',';
        private const char EQUAL = '=';
        private const char NEWLINE = '\n';
        private const char SEMICOLON = ';';
        private const char COLON = ':';
        /// <summary>
        /// Words that ToInternalString writes in place of true and false values.
        /// </summary>
        private const string YES = "yes";
        private const string NO = "no";
        private const string TRUE = "true";
        private const string FALSE = "false";
        #endregion

        #region Error Constants
        private const string AGENT_ERROR = "Cannot find fencing agent named {0} in fencing option mapping";
        private const string FORMAT_ERROR = "Illegal fencing options string: {0}";
        private const string MAPPING_FORMAT_ERROR = "Illegal fencing mapping format {0}";
        #endregion
        /// <summary>
        /// Empty until an agent is given; with no agent the option string is never parsed.
        /// </summary>
        [DataMember]
        private string _agent = string.Empty;
        [DataMember]
        private string _fencingOptions;
        /// <summary>
        /// Parsed options of this instance, keyed by the agent's own option name (the real key),
        /// holding the values as given.
        /// </summary>
        [DataMember]
        private Dictionary<string, string> _fencingAgentInstanceOptions;
        /// <summary>
        /// Per agent name, a map from shown option name to real option name, filled from the
        /// VdsFenceOptionMapping config value.
        /// </summary>
        [DataMember]
        private Dictionary<string, Dictionary<string, string>> _fencingOptionMapping;
        /// <summary>
        /// Value type name per shown option name, filled from the VdsFenceOptionTypes config value
        /// and read by Get.
        /// </summary>
        [DataMember]
        private Dictionary<string, string> _fencingOptionTypes;

        #region Constructors
        /// <summary>
        /// Creates the three dictionaries, then loads the config tables; with no agent nothing is
        /// parsed, so the instance starts with no options.
        /// </summary>
        public VdsFencingOptions()
        {
            InitCache();
            Init();
        }

        /// <summary>
        /// The option string is kept only when an agent is given. With a null or empty agent, both
        /// stay at their defaults and no options are parsed.
        /// </summary>
        public VdsFencingOptions(string agent, string fencingOptions)
        {
            if (!string.IsNullOrEmpty(agent))
            {
                _agent = agent;
                _fencingOptions = fencingOptions;
            }

            InitCache();
            Init();
        }
        #endregion

        #region Caching
        /// <summary>
        /// Loads the config tables only when the mapping is empty, so it runs once after creation
        /// and once after each CleanUp. If the dictionaries don't exist yet, it only creates them
        /// and returns, leaving the tables unloaded until the next call.
        /// </summary>
        private void CacheFencingAgentsOptions()
        {
            // if _fencingOptionMapping is null, it means this is the first instance of this class.
            if (_fencingOptionMapping == null)
            {
                InitCache();
                return;
            }

            // So the hash won't be duplicated if we retreive instances from cache
            if (_fencingOptionMapping.Count == 0)
            {
                // Both tables are loaded together because CleanUp clears both; loading types into
                // a filled dictionary would throw on the first repeated key.
                CacheFencingAgentsOptionMapping();
                CacheFencingAgentsOptionTypes();
            }
        }

        /// <summary>
        /// Parses the config value as agent entries split by ';', each written as
        /// agent:shown=real,shown=real. For example 'apc:port=ipport,slot=slot' adds agent apc with
        /// port mapped to ipport and slot mapped to itself.
        /// </summary>
        private void CacheFencingAgentsOptionMapping()
        {
            string value = Config.GetValue<string>(ConfigValues.VdsFenceOptionMapping);
            string[] agents = value.Split(SEMICOLON);
            foreach (string agent in agents)
            {
                string[] optionMapping = agent.Split(COLON);
                // An entry without exactly one ':' is logged and ends parsing: later agents aren't
                // loaded, and earlier ones stay.
                if (optionMapping.Length == 2)
                {
                    string agentName = optionMapping[0];
                    string[] mappings = optionMapping[1].Split(COMMA);
                    Dictionary<string, string> mappingHash = new Dictionary<string, string>();
                    // An agent with nothing after the colon gets an empty map, so it is known but
                    // supports no options.
                    if (!string.IsNullOrEmpty(optionMapping[1]))
                    {
                        foreach (string mapping in mappings)
                        {
                            string[] map = mapping.Split(EQUAL);
                            // An entry without '=' throws IndexOutOfRangeException, and a repeated
                            // shown name within one agent throws ArgumentException; with 'a=b=c'
                            // only 'a' mapped to 'b' is kept.
                            mappingHash.Add(map[0], map[1]);
                        }
                    }
                    // A repeated agent name throws ArgumentException from Add.
                    _fencingOptionMapping.Add(agentName, mappingHash);
                }
                else 
                { 
                    QLogger.Instance.ErrorFormat(MAPPING_FORMAT_ERROR, agent); 
                    break; 
                }
            }
        }

        /// <summary>
        /// Parses option=type pairs split by ','; an entry without '=' or a repeated option name
        /// throws, as in the mapping parser.
        /// </summary>
        private void CacheFencingAgentsOptionTypes()
        {

            string value = Config.GetValue<string>(ConfigValues.VdsFenceOptionTypes);
            string[] types = value.Split(COMMA);
            foreach (string type in types)
            {
                string[] typeMap = type.Split(EQUAL);
                _fencingOptionTypes.Add(typeMap[0], typeMap[1]);
            }
        }
        #endregion

        #region Fencing Option Translation
        /// <summary>
        /// Maps a shown option name to the agent's own name, and a name not in the map passes
        /// through unchanged. An empty agent or key gives an empty string, and so does an agent not
        /// in the mapping, which is also logged.
        /// </summary>
        private string GetRealKey(string agent, string displayedKey)
        {
            string realKey = string.Empty;
            if (!string.IsNullOrEmpty(agent) && !string.IsNullOrEmpty(displayedKey))
            {
                if (_fencingOptionMapping.ContainsKey(agent))
                {
                    Dictionary<string, string> mapping = _fencingOptionMapping[agent];
                    // if not mapped, use displayed key as real key
                    realKey = (mapping.ContainsKey(displayedKey)) ? mapping[displayedKey] : displayedKey;
                }
                else 
                { 
                    QLogger.Instance.ErrorFormat(AGENT_ERROR, agent); 
                }
            }
            return realKey;
        }

        /// <summary>
        /// Reverse of GetRealKey: it scans the agent's map for the first shown name whose value
        /// equals realKey, so when two shown names map to one real name, the first one enumerated
        /// wins. Unmapped names pass through; empty input or an unknown agent gives an empty
        /// string.
        /// </summary>
        private string GetDisplayedKey(string agent, string realKey)
        {
            string displayed = string.Empty;
            if (!string.IsNullOrEmpty(agent) && !string.IsNullOrEmpty(realKey))
            {
                if (_fencingOptionMapping.ContainsKey(agent))
                {
                    Dictionary<string, string> mapping = _fencingOptionMapping[agent];
                    if (mapping.ContainsValue(realKey))
                    {
                        foreach (var pair in mapping)
                        {
                            if (pair.Value == realKey)
                            {
                                displayed = pair.Key;
                                break;
                            }
                        }
                    }
                    else
                    {
                        displayed = realKey;
                    }
                }
                else 
                { 
                    QLogger.Instance.ErrorFormat(AGENT_ERROR, agent); 
                }
            }
            return displayed;
        }

        /// <summary>
        /// Looks up the value type by shown name; an empty or unknown key gives an empty string,
        /// which Get treats as untyped.
        /// </summary>
        private string GetOptionType(string key)
        {
            string type = string.Empty;
            if (!string.IsNullOrEmpty(key) && _fencingOptionTypes.ContainsKey(key))
            {
                type = _fencingOptionTypes[key];
            }
            return type;
        }

        /// <summary>
        /// Matches the trimmed, lower-cased value, so ' True ' becomes 'yes'; any other value is
        /// returned exactly as passed in, untrimmed.
        /// </summary>
        private static string TranslateBoolValue(string value)
        {
            switch (value.Trim().ToLower())
            {
                case TRUE:
                    return YES;

                case FALSE:
                    return NO;

                default:
                    return value;
            }
        }
        #endregion

        #region Clean Up
        /// <summary>
        /// Order matters: the config tables must be loaded before parsing, since Add translates
        /// keys through the mapping.
        /// </summary>
        private void Init()
        {
            CacheFencingAgentsOptions();
            CacheFencingAgentInstanceOptions();
        }

        /// <summary>
        /// Clears the dictionaries only when all three exist, then rebuilds. The empty mapping
        /// makes Init reload both config tables, and the options are parsed again from the current
        /// Agent and FencingOptions.
        /// </summary>
        private void CleanUp()
        {
            if (_fencingAgentInstanceOptions != null &&
                _fencingOptionMapping != null &&
                _fencingOptionTypes != null)
            {
                _fencingAgentInstanceOptions.Clear();
                _fencingOptionMapping.Clear();
                _fencingOptionTypes.Clear();
            }
            Init();
        }
        #endregion

        /// <summary>
        /// Init Cache if it's empty
        /// </summary>
        private void InitCache()
        {
            // Creates all three dictionaries together, keyed on the mapping alone being null;
            // existing dictionaries are left as they are.
            if (_fencingOptionMapping == null)
            {
                _fencingAgentInstanceOptions = new Dictionary<string, string>();
                _fencingOptionMapping = new Dictionary<string, Dictionary<string, string>>();
                _fencingOptionTypes = new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Cache fencing options from string "k1=v1,k2=v2,...,kn=vn" to map:
        /// ["k1": "v1", "k2": "v2", ..., "kn": "vn"]
        /// </summary>
        private void CacheFencingAgentInstanceOptions()
        {
            // Cache fencing options
            if (!string.IsNullOrEmpty(Agent) && !string.IsNullOrEmpty(FencingOptions))
            {
                // For example 'port=23,secure=true' for agent apc, with port mapped to ipport,
                // stores ipport=23 and secure=true, since secure is unmapped.
                string[] optionPairs = FencingOptions.Split(COMMA);
                // Cleared here as well as in CleanUp, so a fresh parse never keeps options from an
                // earlier string.
                _fencingAgentInstanceOptions.Clear();
                foreach (string pair in optionPairs)
                {
                    string[] option = pair.Split(EQUAL);
                    // A pair with no '=' or more than one is logged together with the whole string
                    // and stops parsing. Pairs before it stay stored, so 'secure=on,port' keeps
                    // only secure.
                    if (option.Length != 2) 
                    { 
                        QLogger.Instance.ErrorFormat(FORMAT_ERROR, FencingOptions); 
                        break; 
                    }
                    // Goes through Add so the shown name is stored under the agent's real name.
                    Add(Agent, option[0], option[1]);
                }
            }
        }

        #region Properties
        /// <summary>
        /// Current fencing agent type
        /// </summary>
        [DataMember]
        public string Agent
        {
            get
            {
                return _agent;
            }

            set
            {
                // Every set, even to the same value, reloads the config tables and re-parses
                // FencingOptions against the new agent.
                _agent = value; 
                CleanUp(); 
                return;
            }
        }

        /// <summary>
        /// String format fencing options
        /// e.g., fencing options for Apc PDU is "secure=on|off,port=port,slot=slot"
        /// </summary>
        [DataMember]
        public string FencingOptions
        {
            get
            {
                return _fencingOptions;
            }

            set 
            {
                // Every set re-parses the new string. When it is null or empty the parse step is
                // skipped, but CleanUp has already emptied the options, so none remain.
                _fencingOptions = value; 
                CleanUp(); 
                return;
            }
        }
        #endregion

        #region Methods
        #region Add Method

        /// <summary>
        /// Add one fencing agent option
        /// </summary>
        /// <param name="key">option name</param>
        /// <param name="value">option value</param>
        public void Add(string key, string value)
        {
            Add(Agent, key, value);
        }

        /// <summary>
        /// Add one fencing agent option 
        /// </summary>
        /// <param name="agent">fencing agent type</param>
        /// <param name="key">option name</param>
        /// <param name="value">option value</param>
        public void Add(string agent, string key, string value)
        {
            // If the agent is empty or not in the mapping, GetRealKey returns an empty string and
            // the value is stored under that empty key.
            key = GetRealKey(agent, key);
            // The indexer overwrites, so a repeated key keeps the last value: 'port=1,port=2'
            // stores 2.
            _fencingAgentInstanceOptions[key] = value;
        }
        #endregion

        #region Options Utilties
        /// <summary>
        /// Check if current agent supports option <paramref name="key"/>
        /// </summary>
        /// <param name="key">option name</param>
        public bool IsSupported(string key)
        {
            return IsSupported(Agent, key);
        }

        /// <summary>
        /// Check if agent <paramref name="agent"/> supports option <paramref name="key"/>
        /// </summary>
        /// <param name="agent">fencing agent type</param>
        /// <param name="key">option name</param>
        public bool IsSupported(string agent, string key)
        {
            // Compares against shown names, the keys of the agent's map, so a real name that
            // differs from its shown name is not reported as supported.
            bool isSupported = false;
            if (!string.IsNullOrEmpty(agent) && !string.IsNullOrEmpty(key) && _fencingOptionMapping.ContainsKey(agent))
                {
                    Dictionary<string, string> mapping = _fencingOptionMapping[agent];
                    isSupported = (mapping != null && mapping.ContainsKey(key));
                }
                else 
                { 
                    // This branch also runs for an empty agent or key, so those cases log the
                    // unknown-agent message too.
                    QLogger.Instance.ErrorFormat(AGENT_ERROR, agent); 
                }
            return isSupported;
        }

        /// <summary>
        /// Get options supported by current agent
        /// </summary>
        public List<string> GetSupportedOptions()
        {
            return GetSupportedOptions(Agent);
        }

        /// <summary>
        /// Get options supported by agent <paramref name="agent"/>
        /// </summary>
        /// <param name="agent">fencing agent type</param>
        public List<string> GetSupportedOptions(string agent)
        {
            List<string> supportedOptions = new List<string>();
            // A null agent makes ContainsKey throw ArgumentNullException; an unknown agent is
            // logged and gives an empty list. The list holds shown names.
            if (_fencingOptionMapping.ContainsKey(agent))
            {
                Dictionary<string, string> mapping = _fencingOptionMapping[agent];
                foreach (var pair in mapping)
                {
                    supportedOptions.Add(pair.Key);
                }
            }
            else 
            { 
                QLogger.Instance.ErrorFormat(AGENT_ERROR, agent); 
            }

            return supportedOptions;
        }

        /// <summary>
        /// Get value for option <paramref name="key"/>
        /// </summary>
        /// <param name="key">option name</param>
        public object Get(string key)
        {
            object value = null;
            if (!string.IsNullOrEmpty(key))
            {
                // The type is looked up by the shown name before the key is translated, so the
                // types table is keyed by shown names.
                string type = GetOptionType(key);
                // An unknown agent turns the key into an empty string, so only a value stored
                // under the empty key could be found.
                key = GetRealKey(Agent, key);
                if (_fencingAgentInstanceOptions != null && _fencingAgentInstanceOptions.ContainsKey(key))
                {
                    if (!string.IsNullOrEmpty(type))
                    {
                        int intValue;
                        long longValue;
                        double doubleValue;
                        switch (type.Trim().ToLower())
                        {
                            case "bool":
                                // Only the text 'true', in any case, gives true; 'yes', 'on' or
                                // '1' give false.
                                value = (_fencingAgentInstanceOptions[key].ToLower() == TRUE) ? true : false;
                                break;
                            case "int":
                                // A value that fails to parse leaves the result null, the same as
                                // a missing option.
                                if (int.TryParse(_fencingAgentInstanceOptions[key], out intValue))
                                {
                                    value = intValue;
                                }
                                break;
                            case "long":
                                if (long.TryParse(_fencingAgentInstanceOptions[key], out longValue))
                                {
                                    value = longValue;
                                }
                                break;
                            case "double":
                                if (Double.TryParse(_fencingAgentInstanceOptions[key], out doubleValue))
                                {
                                    value = doubleValue;
                                }
                                break;
                            case "string":
                            // 'string' and any unknown type name return the stored text unchanged.
                            default:
                                value = _fencingAgentInstanceOptions[key];
                                break;
                        }
                    }
                    else
                    {
                        value = _fencingAgentInstanceOptions[key];
                    }
                }
            }
            // Null when the key is empty or the option isn't stored.
            return value;
        }
        #endregion

        #region ToString Format
        /// <summary>
        /// Translates fencing options hash to string "k1=v1,k2=v2,...,kn=vn"
        /// </summary>
        public override string ToString()
        {
            string stringFormat = string.Empty;
            string separator = string.Empty;
            foreach (KeyValuePair<string, string> pair in _fencingAgentInstanceOptions)
            {
                // Writes shown names and lower-cases both names and values. The reverse lookup
                // uses the lower-cased real key, so a mapping value with capitals is not matched
                // and the real key is written instead. With port mapped to ipport, stored
                // ipport=23 and secure=True give 'port=23,secure=true'.
                stringFormat += separator + GetDisplayedKey(Agent, pair.Key.ToLower()) + EQUAL + pair.Value.ToLower();
                separator = ((char)COMMA).ToString();
            }
            return stringFormat;
        }

        /// <summary>
        /// Translates unsupported fencing options hash to string "k1=v1,k2=v2,...,kn=vn"
        /// This is useful for instruct user how to configure fencing agent correctly
        /// </summary>
        public string ToUnsupportedOptionsString()
        {
            string stringFormat = string.Empty;
            string separator = string.Empty;
            foreach (KeyValuePair<string, string> pair in _fencingAgentInstanceOptions)
            {
                // Each stored real key is turned back into its shown name, which IsSupported then
                // checks against the current agent's map. For an agent not in the mapping, every
                // pair is listed and the checks log the unknown-agent message.
                string key = GetDisplayedKey(Agent, pair.Key.ToLower());
                if (!IsSupported(key))
                {
                    stringFormat += separator + key.ToLower() + EQUAL + pair.Value.ToLower();
                    separator = ((char)COMMA).ToString();
                }
            }
            return stringFormat;
        }

        /// <summary>
        /// Translates fencing options hash to string "k1=v1\nk2=v2\n...\nkn=vn"
        /// </summary>
        public string ToInternalString()
        {
            string stringFormat = string.Empty;
            string separator = string.Empty;
            foreach (KeyValuePair<string, string> pair in _fencingAgentInstanceOptions)
            {
                // Unlike ToString, writes the real keys with a newline between pairs, and rewrites
                // true and false as yes and no: stored ipport=23 and secure=True give ipport=23
                // and secure=yes on two lines.
                stringFormat += separator + pair.Key.ToLower() + EQUAL + TranslateBoolValue(pair.Value.ToLower());
                separator = ((char)NEWLINE).ToString();
            }
            return stringFormat;
        }
        #endregion
        #endregion
    }
}
