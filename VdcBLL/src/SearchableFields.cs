/*
 * Declares ten internal static string-to-int dictionaries that the whole assembly shares; being
 * static, each holds one copy per application domain rather than one per instance.
 */
using System.Collections.Generic;

internal class SearchableFields
{
    /// <summary>
    /// None of these is initialized here, so each field reads null until some code assigns it.
    /// </summary>
    internal static Dictionary<string, int> auditSearchableFields;
    internal static Dictionary<string, int> vmSearchableFields;
    internal static Dictionary<string, int> vdcPoolSearchableFields;
    internal static Dictionary<string, int> adGroupSearchableFields;
    internal static Dictionary<string, int> vdcStorageDomainSearchableFields;
    internal static Dictionary<string, int> vdsSearchableFields;
    internal static Dictionary<string, int> adUserSearchableFields;
    internal static Dictionary<string, int> vdcUserSearchableFields;
    internal static Dictionary<string, int> templateSearchableFields;
    internal static Dictionary<string, int> clusterSearchableFields;
}
