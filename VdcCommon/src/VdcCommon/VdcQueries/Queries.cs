/*
 * Defines the serializable parameter objects for tag lookup queries. Each one carries a single
 * key, set once in the constructor and exposed read-only: a tag name, a numeric tag id, or a user,
 * user group, VM or VDS id held as a string. Four name-keyed classes share
 * GetTagByTagNameParametersBase, which holds the name, and the rest derive directly from
 * VdcQueryParametersBase. Every class overrides GetReturnedDataTypeByVdcQueryType to return
 * UNDEFINED for any query type it is given.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetTagByTagNameParametersBase : VdcQueryParametersBase
    {
        /// <summary>
        /// Readonly yet marked DataMember, so the serializer carries the name even though no setter
        /// exists; only the constructor assigns it.
        /// </summary>
        [DataMember]
        private readonly string _tagName;

        public GetTagByTagNameParametersBase(string tagName)
        {
            _tagName = tagName;
        }

        public string TagName
        {
            get { return _tagName; }
        }

        /// <summary>
        /// Ignores queryType. The name-keyed subclasses below override this again with the same
        /// UNDEFINED result, so changing the base alone would not change what they report.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class GetTagByTagIdParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// The only integer key among these classes; every other key here is a string.
        /// </summary>
        [DataMember]
        private readonly int _tagId;

        public GetTagByTagIdParameters(int tagId)
        {
            _tagId = tagId;
        }

        public int TagId
        {
            get { return _tagId; }
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class GetTagByTagNameParameters : GetTagByTagNameParametersBase
    {
        /// <summary>
        /// Adds no state of its own: TagName and its serialization come entirely from the base
        /// class.
        /// </summary>
        public GetTagByTagNameParameters(string tagName)
            : base(tagName)
        {
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class GetTagsByUserGroupIdParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly string _groupId;

        /// <summary>
        /// The group id is stored exactly as given, with no parsing or null check, so an empty or
        /// null id is passed on unchanged.
        /// </summary>
        public GetTagsByUserGroupIdParameters(string groupId)
        {
            _groupId = groupId;
        }

        public string GroupId
        {
            get { return _groupId; }
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class GetTagsByUserIdParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly string _userId;

        /// <summary>
        /// Like the other id-keyed classes, the value is kept as a string and copied verbatim.
        /// </summary>
        public GetTagsByUserIdParameters(string userId)
        {
            _userId = userId;
        }

        public string UserId
        {
            get { return _userId; }
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class GetTagsByVmIdParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly string _vmId;

        public GetTagsByVmIdParameters(string vmId)
        {
            _vmId = vmId;
        }

        public string VmId
        {
            get { return _vmId; }
        }

        /// <summary>
        /// Returns UNDEFINED for any queryType, like every other parameter class in this file.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class GetTagsByVdsIdParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly string _vdsId;

        public GetTagsByVdsIdParameters(string vdsId)
        {
            _vdsId = vdsId;
        }
        
        public string VdsId
        {
            get { return _vdsId; }
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class GetTagUserMapByTagNameParameters : GetTagByTagNameParametersBase
    {
        /// <summary>
        /// Identical in content to GetTagByTagNameParameters; its distinct class type is the only
        /// thing that separates it from the other name-keyed parameter classes.
        /// </summary>
        public GetTagUserMapByTagNameParameters(string tagName)
            : base(tagName)
        {
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class GetTagUserGroupMapByTagNameParameters : GetTagByTagNameParametersBase
    {
        public GetTagUserGroupMapByTagNameParameters(string tagName)
            : base(tagName)
        {
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class GetTagVmMapByTagNameParameters : GetTagByTagNameParametersBase
    {
        public GetTagVmMapByTagNameParameters(string tagName)
            : base(tagName)
        {
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }

    [DataContract]
    public class GetTagVdsMapByTagNameParameters : GetTagByTagNameParametersBase
    {
        public GetTagVdsMapByTagNameParameters(string tagName)
            : base(tagName)
        {
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
