/*
 * Describes one server CPU model by name, a level, a set of flag strings and a verb data string,
 * for data contract and binary serialization; all four properties are settable.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VdcDAL
{
    [Serializable]
    [DataContract]
    public class ServerCpu
    {
        /// <summary>
        /// The flags set is stored as given, so the caller's set and Flags are the same object.
        /// </summary>
        public ServerCpu(string name, int level, HashSet<string> flags, string verbData)
        {
            this.CpuName = name;
            this.Level = level;
            this.Flags = flags;
            this.VdsVerbData = verbData;
        }

        [DataMember]
        public string CpuName
        {
            get;
            set;
        }

        [DataMember]
        public int Level
        {
            get;
            set;
        }

        [DataMember]
        public HashSet<string> Flags
        {
            get;
            set;
        }    

        [DataMember]
        public string VdsVerbData
        {
            get;
            set;
        }         
    }
}
