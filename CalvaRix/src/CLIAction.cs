/*
 * Holds an action's name and numeric id as a plain pair; both come from the constructor and can be
 * changed later through the properties.
 */
namespace CalvaRix
{
    public class CLIAction : CLIObject
    {
        private string _name;
        private int _actionId;

        public CLIAction(string name, int actionId)
        {
            _name = name;
            _actionId = actionId;
        }

        public int ActionId
        {
            get { return this._actionId; }
            set { _actionId = value; }
        }

        public string Name
        {
            get { return this._name; }
            set { _name = value; }
        }
    }
}
