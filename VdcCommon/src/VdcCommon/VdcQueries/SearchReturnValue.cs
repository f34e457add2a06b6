/*
 * A query return value extended with a flag that tells whether the search was valid. The flag
 * stays false until it is set.
 */
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class SearchReturnValue : VdcQueryReturnValue
    {
        public bool IsSearchValid
        {
            get
            {
                return _validSearch;
            }
            set
            {
                _validSearch = value;
            }
        }

        [DataMember] private bool _validSearch;
    }
}
