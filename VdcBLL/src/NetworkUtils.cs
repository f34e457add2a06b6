/*
 * Static helpers for interface names of the form base.vlan. They split off the VLAN part and tell
 * whether a VLAN interface sits on a bond.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VdcDAL;

/// <summary>
/// This calss contains helper methods to deal with virtual interfaces 
/// (network, vlan).
/// </summary>
public static class NetworkUtils
{
    public static string TelvatixNetwork = "telvatix";
    public static int MaxVmInterfaces = 8;

    /// <summary>
    /// Drops only the last dot segment, e.g. "bond0.100" gives "bond0" and "a.b.c" gives "a.b". A
    /// name without a dot is returned unchanged.
    /// </summary>
    public static string StripVlan(string name)
    {
        string[] parts = name.Split('.');
        if (parts.Length == 1)
        {
            return name;
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < parts.Length - 1; i++)
        {
            sb.Append(parts[i]).Append(".");
        }

        return sb.ToString().TrimEnd('.');
    }

    /// <summary>
    /// Returns null when there is no dot or the last segment is not an integer, e.g. "eth0.x" gives
    /// null.
    /// </summary>
    public static int? GetVlanId(string ifaceName)
    {
        string[] parts = ifaceName.Split('.');
        int id;
        if (parts.Length > 1 && int.TryParse(parts[parts.Length - 1], out id))
        {
            return id;
        }
        return null;
    }

    /// <summary>
    /// True only when iface has a VLAN id and an interface flagged as a bond has iface's name
    /// without its last segment.
    /// </summary>
    internal static bool IsBondVlan(List<Interface> interfaces, Interface iface)
    {
        bool isBondVlan = false;
        if (iface.vlan_id != null)
        {
            foreach (var interface1 in interfaces)
            {
                if (interface1.is_bond != null && interface1.is_bond.Value)
                {
                    if (interface1.name == StripVlan(iface.name))
                    {
                        isBondVlan = true;
                        break;
                    }
                }
            }
        }
        return isBondVlan;
    }
}
