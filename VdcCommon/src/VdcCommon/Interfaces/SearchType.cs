/*
 * Entity kinds a search targets. Only EnumMember-marked members serialize, by name, so renaming
 * one changes the wire contract; explicit values 0 to 10 fix in-process numbers.
 */
using System.Runtime.Serialization;

namespace VdcCommon.Interfaces
{
    [DataContract]
     public enum SearchType
     {
         [EnumMember]
         VM = 0,
         [EnumMember]
         VDS = 1,
         [EnumMember]
         VmTemplate = 2,
         [EnumMember]
         AuditLog = 3,
         [EnumMember]
         AdUser = 4,
         [EnumMember]
         AdGroup = 5,
         [EnumMember]
         DBUser = 6,
         [EnumMember]
         VmPools = 7,
         [EnumMember]
         Cluster = 8,
         [EnumMember]
         StoragePool = 9,
         [EnumMember]
         StorageDomain = 10,
     }
}
