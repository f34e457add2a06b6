/*
 * Maps import candidate source and type enums to the lowercase strings sent to the IRS proxy. For
 * example, VMWARE maps to "vmware" and TEMPLATE maps to "templates".
 */
using System.Collections.Generic;
using VdcCommon.VdcQueries;

namespace VdsBroker
{
    internal static class ImportEnumsManager
    {
        private static readonly Dictionary<ImportCandidateSourceEnum, string> CandidateSourceEnumStrings;
        private static readonly Dictionary<ImportCandidateTypeEnum, string> CandidateTypeEnumStrings;

        /// <summary>
        /// Fills both tables once, before first use. Each enum value listed here maps to exactly
        /// one string.
        /// </summary>
        static ImportEnumsManager()
        {
            CandidateSourceEnumStrings = new Dictionary<ImportCandidateSourceEnum, string>();
            CandidateSourceEnumStrings.Add(ImportCandidateSourceEnum.Brironor, "brironor");
            CandidateSourceEnumStrings.Add(ImportCandidateSourceEnum.VMWARE, "vmware");

            CandidateTypeEnumStrings = new Dictionary<ImportCandidateTypeEnum, string>();
            CandidateTypeEnumStrings.Add(ImportCandidateTypeEnum.VM, "vms");
            CandidateTypeEnumStrings.Add(ImportCandidateTypeEnum.TEMPLATE, "templates");
        }

        public static string CandidateSourceString(ImportCandidateSourceEnum source)
        {
            // A value not added in the static constructor throws KeyNotFoundException rather than
            // returning null.
            return CandidateSourceEnumStrings[source];
        }

        public static string CandidateTypeString(ImportCandidateTypeEnum type)
        {
            return CandidateTypeEnumStrings[type];
        }
    }
}
