using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// The base class for attaching and deticing a permission to/from a tag
    /// </summary>
    internal abstract class AttachDetachTagToEntityCommandBase : TagsCommandBase
    {
        internal AttachDetachTagToEntityCommandBase(AttachEntityToTagParameters parameters)
            : base(parameters) 
        { 
        }

        /// <summary>
        /// Permission ids are Guids carried in the shared AttachEntityToTagParameters.EntitiesId.
        /// </summary>
        protected List<Guid> EntitiesList { get { return TagToEntityParameters.EntitiesId; } }
        
        private AttachEntityToTagParameters TagToEntityParameters
        {
            get { return Parameters as AttachEntityToTagParameters; }
        }
    }
}
