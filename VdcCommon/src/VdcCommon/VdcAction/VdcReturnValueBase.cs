using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcCommon.Errors;
using VdcDAL;

namespace VdcCommon.VdcAction
{
	/// <summary>
	/// LoginResult and VMStatus are listed because they can travel through object-typed members
	/// such as ActionReturnValue.
	/// </summary>
	[DataContract]
	[KnownType(typeof(LoginResult))]
	[KnownType(typeof(VdcLoginReturnValueBase))]
    [KnownType(typeof(VMStatus))]
    public class VdcReturnValueBase
	{
		[DataMember]
		private VdcFault _fault;
        public VdcFault Fault
        {
			// Fault is never null to callers. The first read with nothing set creates a generic
			// fault with code 5001, and that fault is then serialized too.
			get
			{
				if (_fault == null)
                {
					_fault = new VdcFault();
					_fault.ErrorCode = 5001;
					_fault.Message = VdcBllErrors.VDC.ToString();
				}
				return _fault;
			}
			set
			{
				_fault = value;
			}
		}
	    private bool _canDoAction;
        /// <summary>
        /// This is serialized through the field. The list starts empty, but the setter allows null.
        /// </summary>
        [DataMember]
        private List<string> _canDoActionMessages = new List<string>();
        private bool _succeeded;
        private bool _isSyncronious;

        private string _description = String.Empty;
        private  List<Guid> _taskIdList = new List<Guid>();
        /// <summary>
        /// This is readonly and not serialized, so internal task ids stay in the process that
        /// created them.
        /// </summary>
        private readonly List<Guid> _internalIdList = new List<Guid>();
        private object _returnValue;
        /// <summary>
        /// This defaults to true and is not serialized.
        /// </summary>
        private bool _endActionTryAgain=true;
        [DataMember]
        private readonly List<string> _executeFailedMessages = new List<string>();

		/// <summary>
		/// <see cref="CanDoAction"/>
		/// </summary>
		[DataMember]
		public bool CanDoAction
		{
			get { return _canDoAction; }
			set { _canDoAction = value; }
		}

		/// <summary>
		/// If the validation of the action fails this messages will hold all reason why
		/// this action will not be executed.
		/// <see cref="VdcReturnValueBase"/>
		/// </summary>
        public List<string> CanDoActionMessages
        {
            get { return _canDoActionMessages; }
			set { _canDoActionMessages= value; }
		}

		/// <summary>
		/// Indicates whether the execution of the action succeeded. 
		/// </summary>
        [DataMember]
        public bool Succeeded
        {
            get { return _succeeded; }
            set { _succeeded = value; }
        }

		/// <summary>
		/// If execution failed this property will hold all reasons
		/// that led that failure.
		/// <see cref="VdcReturnValueBase"/>
		/// </summary>
        public List<string> ExecuteFailedMessages
        {
            get { return _executeFailedMessages; }
        }

		/// <summary>
		/// This property holds the return value of an executed action.
		/// </summary>
		[DataMember]
		public object ActionReturnValue
        {
			get { return _returnValue; }
			set { _returnValue = value; }
		}

		/// <summary>
		/// Indicates the type of validation failure and/or execution failure,
		/// <see cref="VdcReturnValueBase"/>
		/// </summary>
		[DataMember]
		public string Description
        {
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// This flag dictates whether the client of the command will waits to get the entities result
		/// of a command or not.
		/// Its default value is false.
		/// </summary>
		/// <returns></returns>
		[DataMember]
		public bool IsSyncronious
		{
			get { return _isSyncronious; }
			set { _isSyncronious = value; }
		}

		/// <summary>
		/// Thesee will hold all the tasks ID of asynchronous threads that are created by a specific action.
		/// Each time the action will create an asyn thread task this task ID will be added here.
		/// </summary>
        [DataMember]
        public List<Guid> TaskIdList
        {
            get { return _taskIdList; }
            set { _taskIdList = value; }
        }
        /// <summary>
        /// This is not a DataMember, unlike TaskIdList.
        /// </summary>
        public List<Guid> InternalTaskIdList
        {
            get { return _internalIdList; }
        }
		/// <summary>
		/// Indicates whether this action that was executed has some async tasks.
		/// </summary>
		/// <returns></returns>
		public bool HasAsyncTasks
        {
            get
            {
				// This checks for null because the TaskIdList setter accepts null.
				return TaskIdList!=null && TaskIdList.Count>0;
            }
        }


        /// <summary>
        /// If an action call its EndAction method the value of this property 
        /// and the end action for the specific action does that then 
        /// the execution engine will not call the EndAction
        /// </summary>
        public bool EndActionTryAgain
        {
            get { return _endActionTryAgain; }
            set { _endActionTryAgain = value; }
        }	    
    }
}
