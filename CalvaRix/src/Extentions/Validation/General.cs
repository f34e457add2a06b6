/*
 * Validates cmdlet arguments: names, descriptions, OS types, monitor counts, and the existence of
 * templates, data centers and storage domains. Each class derives from ValidatiorBase and pairs a
 * private static method named "Validate" plus its class name with a public Validate that packs the
 * arguments into an object array for ValidateBase. ValidateBase finds that method by reflection,
 * signs the user in first unless its Method attribute sets ValidateIfUserLoggedIn to false, and
 * invokes it. When a check fails, the validator calls the cmdlet broker's ThrowError with an error
 * category and otherwise returns false.
 */
using System;

using VdcUtils;
using VdcDAL;
using VdcFrontend;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using UI.Common;
using CalvaRix.Extentions.Validation.General;

using E = CalvaRix;
using I = CalvaRix.Infrastructure;

namespace CalvaRix.Extentions.Validation
{
    class Name : ValidatiorBase
    {
        /// <summary>
        /// Runs without a signed-in user. The caller supplies the pattern in macth, and it is
        /// passed on unchanged along with the length limit and parameter name.
        /// </summary>
        [Method(ValidateIfUserLoggedIn = false)]
        static bool ValidateName(string name, int maxLength, string parameterName, string macth)
        {
            return Expression.Validate(name, maxLength, parameterName, macth, true);
        }

        public static bool Validate(string name, int maxLength, string parameterName, string macth)
        {
            // The array order must match ValidateName's parameters, because reflection invokes the
            // method with them by position; a mismatch in count or type makes Invoke throw, and
            // ValidateBase rethrows that exception as it is.
            return ValidateBase<Name>(new object[] { name, maxLength, parameterName, macth });
        }
    }

    class Description : ValidatiorBase
    {
        /// <summary>
        /// Runs without a signed-in user. Non-empty text may hold only letters, digits, spaces and
        /// the characters . / + ( ) &amp; - _, and the * quantifier lets the pattern itself also
        /// match an empty string.
        /// </summary>
        [Method(ValidateIfUserLoggedIn = false)]
        static bool ValidateDescription(string name, int maxLength, string parameterName)
        {
            // An empty or null description is accepted without any pattern check.
            var res = string.IsNullOrEmpty(name) ? true :
                        Expression.Validate(name, maxLength, parameterName,
                @"^[a-zA-Z\d. /+()&\-_]*$", true);

            return res;
        }

        public static bool Validate(string name, int maxLength, string parameterName)
        {
            return ValidateBase<Description>(new object[] { name, maxLength, parameterName });
        }
    }

    class OS : ValidatiorBase
    {
        /// <summary>
        /// Runs without a signed-in user; Translate and IgnoreCase are forwarded unchanged to the
        /// enum check.
        /// </summary>
        [Method(ValidateIfUserLoggedIn = false)] 
        static bool ValidateOS(string name, bool Translate, bool IgnoreCase)
        {
            // "Unassigned" is excluded from the accepted OS values.
            return EnumMemeber.Validate<VmOsType>(name, "OperatingSystem", "Unassigned", Translate, IgnoreCase);
        }

        public static bool Validate(string name, bool Translate, bool IgnoreCase)
        {
            return ValidateBase<OS>(new object[] { name, Translate, IgnoreCase });
        }
    }

    class NumberOfMonitors : ValidatiorBase
    {
        [Method(ValidateIfUserLoggedIn = false)]
        static bool ValidateNumberOfMonitors(int num)
        {
            bool valid = false;
            // Only 1, 2 or 4 monitors are accepted. Any other count, including 3 and 0, is
            // rejected.
            var validValues = new int[] { 1, 2, 4 } ;

            // The loop stops at the first match. For example, 3 matches none of the values, so
            // valid stays false and the error below is raised.
            foreach (var v in validValues)
                if (num == v)
                {
                    valid = true;
                    break;
                }

            // The allowed values in the message are literal text, so changing validValues needs
            // this message changed as well.
            if (!valid)
                I.Factory.BasePSCmdletBroker.GetInstance().ThrowError(
                    string.Format(
                        "Illegal parameter value {0} for number of monitors, value should be on of the following: {1}",
                        num, "{ 1,2,4 }"),
                    System.Management.Automation.ErrorCategory.InvalidData
                    );

            return valid;
        }

        public static bool Validate(int num)
        {
            return ValidateBase<NumberOfMonitors>(new object[] { num });
        }
    }

    class TemplateId : ValidatiorBase
    {
        /// <summary>
        /// template is a ref parameter only inside this method. The public Validate passes it
        /// through an object array, so the caller's variable never receives the loaded template.
        /// </summary>
        static bool ValidateTemplateId(Guid templateId, ref VmTemplate template)
        {
            bool res = false;

            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVmTemplate,
                new GetVmTemplateParameters(templateId));

            // A null query result and a null ReturnValue are both treated as a missing template.
            if (retVal != null && retVal.ReturnValue != null)
            {
                // The cast assumes the query returns a VmTemplate; any other type throws
                // InvalidCastException, which ValidateBase unwraps and rethrows.
                template = (VmTemplate)retVal.ReturnValue;
                res = true;
            }
            else
                I.Factory.BasePSCmdletBroker.GetInstance().ThrowError(
                   string.Format("Failed to find Template with Template Id {0}", templateId),
                   System.Management.Automation.ErrorCategory.ObjectNotFound
                    );

            return res;
        }

        public static bool Validate(Guid templateId, VmTemplate template)
        {
            return ValidateBase<TemplateId>(new object[] { templateId, template });
        }
    }

    class StorageDomainInDataCenter : ValidatiorBase
    {
        /// <summary>
        /// Has no Method attribute, so ValidateBase signs the user in before this method runs.
        /// </summary>
        static bool ValidateStorageDomainInDataCenter(Guid StorageDomainId, Guid DataCenterId)
        {
            // Membership is checked through the storage lookup by data center, and a null result
            // is treated as not found.
            if (E.PSStorage.GetStorageDomainByDataCenter(StorageDomainId, DataCenterId) != null)
                return true;
            // Reached only when the lookup returned null.
            I.Factory.BasePSCmdletBroker.GetInstance().ThrowError(
                string.Format("Failed to find StorageDomain with id {0} in Data Center with Id {1}.",
                StorageDomainId, DataCenterId),
                System.Management.Automation.ErrorCategory.ObjectNotFound
                );
            
            return false;
        }

        public static bool Validate(Guid StorageDomainId, Guid DataCenterId)
        {
            return ValidateBase<StorageDomainInDataCenter>(new object[] { StorageDomainId, DataCenterId });
        }
    }

    class DataCenterId : ValidatiorBase
    {
        /// <summary>
        /// Has no Method attribute, so a signed-in user is required.
        /// </summary>
        static bool ValidateDataCenterId(Guid dataCenterId)
        {
            bool res = false;

            // Existence is tested by loading the storage pool with this id; the loaded object
            // itself is not kept.
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetStoragePoolById,
                new StoragePoolQueryParametersBase(dataCenterId));

            if (retVal != null && retVal.ReturnValue != null)
            {
                res = true;
            }
            else
                I.Factory.BasePSCmdletBroker.GetInstance().ThrowError(
                    string.Format("Failed to find Data Center with Id {0}.", dataCenterId),
                    System.Management.Automation.ErrorCategory.ObjectNotFound
                    );
            
            return res;
        }

        public static bool Validate(Guid dataCenterId)
        {
            return ValidateBase<DataCenterId>(new object[] { dataCenterId });
        }
    }
}
