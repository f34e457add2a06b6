using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The change of a list query between two refreshes: entities added and updated, keyed by
    /// QueryableId, and the ids of the entities removed.
    /// </summary>
    [DataContract]
    public class ListIVdcQueryableUpdatedData : IRegisterQueryUpdatedData
    {
        [DataMember]
        private Dictionary<object, IVdcQueryable> _added;
        [DataMember]
        private List<object> _removed;
        [DataMember]
        private Dictionary<object, IVdcQueryable> _updated;

        public ListIVdcQueryableUpdatedData(Dictionary<object, IVdcQueryable> added, List<object> removed, Dictionary<object, IVdcQueryable> updated)
        {
            _added = added;
            _removed = removed;
            _updated = updated;
        }

        public Dictionary<object, IVdcQueryable> Added
        {
            get { return _added ?? new Dictionary<object, IVdcQueryable>(); }
        }

        public List<object> Removed
        {
            get { return _removed ?? new List<object>(); }
        }

        public Dictionary<object, IVdcQueryable> Updated
        {
            get { return _updated ?? new Dictionary<object, IVdcQueryable>(); }
        }
    }
}
