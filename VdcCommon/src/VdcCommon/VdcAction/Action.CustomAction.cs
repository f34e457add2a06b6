using System.Runtime.Serialization;
using VdcCommon;
namespace VdcCommon.VdcAction
{
	/// <summary>
	/// Serves as the base class of all action parameter classes relevant to custom action operations.
	/// </summary>
    [DataContract]
    public class CustomActionParamatersBase : VdcActionParametersBase
    {
        [DataMember]
        private readonly int _customActionId;

        public CustomActionParamatersBase(int customActionId)
        {
            _customActionId = customActionId;
        }

        public int CustomActionId
        {
            get { return _customActionId; }
        }
    }

    /// <summary>
    /// Serves as the parameters class of the CustomAction operations: Add/Update/Remove
    /// </summary>
    [DataContract]
    public class CustomActionOperationParameters : CustomActionParamatersBase
    {
        [DataMember]
        private readonly VdcDAL.custom_actions _customAction;

        /// <summary>
        /// The id comes from customActions.action_id, so a null argument throws before storing.
        /// </summary>
        public CustomActionOperationParameters(VdcDAL.custom_actions customActions)
            : base(customActions.action_id)
        {
            _customAction = customActions;
        }

        public VdcDAL.custom_actions CustomAction
        {
            get { return _customAction; }
        }
    }

    /// <summary>
    /// Serves as the parameters class for running a custom action
    /// </summary>
    [DataContract]
    public class RunCustomActionParameters : CustomActionParamatersBase
    {
        /// <summary>
        /// Elements are object typed; the serializer must know each runtime type or serialization
        /// fails.
        /// </summary>
        [DataMember]
        private readonly object[] _customActionParameters;
        
        public object[] CustomActionParameters
        {
            get { return _customActionParameters; }
        }
        
        /// <summary>
        /// The array is stored by reference, so later changes by the caller show through.
        /// </summary>
        public RunCustomActionParameters(int customActionId, object[] parameters)
            : base(customActionId)
        {
            _customActionParameters = parameters;
        }
    }
}
