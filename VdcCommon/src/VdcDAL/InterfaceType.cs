namespace VdcDAL
{
    /// <summary>
    /// Bits of a host network interface's type; IS_MANAGEMENT marks the interface the engine
    /// reaches the host through.
    /// </summary>
    [System.Flags]
    public enum InterfaceType
    {
        [System.Runtime.Serialization.EnumMember]
        IS_MANAGEMENT = 2
    }
}
