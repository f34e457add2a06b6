#region using (tidy/sort using automatically by CodeRush)

using System.Runtime.Serialization;

#endregion

namespace VdcCommon
{
    /// <summary>
    /// The numbers are explicit because they are part of the serialized contract, so keep existing
    /// values stable when adding kinds.
    /// </summary>
    [DataContract]
    public enum VdcObjectType
    {
        Unknown = 0,
        VM = 1,
        VDS = 2,
        VmTemplate = 3,
        VmPool = 4,
        AdElements = 5,
        Tags = 6,
        Bookmarks = 7,
        VdsGroups = 8,
        MultiLevelAdministration = 9,
        Storage = 10,
        EventNotification = 11,
        ImportExport = 12,
        System,
    }

    /// <summary>
    ///   EventNotificationEnties - per entity, what should be notofied
    /// </summary>
    public enum EventNotificationEntity
    {
        /// <summary>
        /// UNKNOWN is the first member, so an unset value equals zero and reads as UNKNOWN.
        /// </summary>
        UNKNOWN,
        Host,
        Vm,
        Storage,
        Telvatix
    }

    /// <summary>
    ///   EventNotificationMethods - which process should handle the notification
    /// </summary>
    public enum EventNotificationMethods
    {
        /// <summary>
        /// EMAIL is the only handling method, so every notification maps to it.
        /// </summary>
        EMAIL
    }
}
