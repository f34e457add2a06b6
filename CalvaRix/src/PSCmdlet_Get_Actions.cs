/*
 * Implements Get-Actions, which lists actions as CLIAction name and number pairs. For the System
 * object type it asks the backend for every action as a name-to-number dictionary. For any other
 * type it takes the action types listed as manageable for that type and converts each enum value
 * to its name.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;


namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Get, "Actions", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_Actions : PSMultiLevelAdmin
    {
        private VdcObjectType _objectType;
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Object Type")]
        public VdcObjectType ObjectType
        {
            get { return _objectType; }
            set { _objectType = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToGetActions";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    // ObjectType is optional; when it is not given, it keeps its default enum
                    // value.
                    if (_objectType == VdcObjectType.System)
                    {
                        VdcQueryReturnValue qRetInfo = Frontend.RunQuery(VdcQueryType.GetAllActions,
                            new MultilevelAdministrationsQueriesParameters());

                        if (qRetInfo != null && qRetInfo.ReturnValue != null)
                        {
                            Dictionary<string, int> actions = (Dictionary<string, int>)qRetInfo.ReturnValue;
                            WriteActionMap(actions);
                        }
                    }
                    else
                    {
                        // ManageableTypes is initialised on every record, before its actions are
                        // read.
                        ManageableTypes.Init();
                        IEnumerable<VdcActionType> actionType = ManageableTypes.GetManagebleTypeActions(_objectType); 

                        foreach (var item in actionType)
                        {
                            // The name and the number come from the same enum value: the item is
                            // converted to its int, and that int is mapped back to its
                            // VdcActionType name.
                            int value = (int)item;
                            string name = Enum.GetName(typeof(VdcActionType), value);
                            WriteObject(new CLIAction(name,value));
                        }

                    }
                    break;
                default:
                    ThrowErrorInvalidParameterSet();
                    return;
            }
        }
    }
}
