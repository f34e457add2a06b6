/*
 * Carries a list of task Guids for a query, which is serialized through a readonly field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public class GetTasksStatusesByTasksIDsParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly List<Guid> _tasksIDs;

        public GetTasksStatusesByTasksIDsParameters(List<Guid> tasksIDs)
        {
            // The list is stored by reference, so null or later caller edits pass through.
            _tasksIDs = tasksIDs;
        }

        public List<Guid> TasksIDs { get { return _tasksIDs; } }    
    }
}
