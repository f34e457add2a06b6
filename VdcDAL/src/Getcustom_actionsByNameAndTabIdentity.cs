/*
 * Carries the two lookup values for a custom-actions query: an action name string and an int tab.
 * The constructor sets both, and the properties read or replace them without validation, so a null
 * name is stored as is.
 */
namespace VdcDAL
{
    internal class Getcustom_actionsByNameAndTabIdentity
    {
        private string action_nameField;
        public string Action_name
        {
            get
            {
                return this.action_nameField;
            }
            set
            {
                this.action_nameField = value;
            }
        }

        private int tabField;
        public int Tab
        {
            get
            {
                return this.tabField;
            }
            set
            {
                this.tabField = value;
            }
        }
        public Getcustom_actionsByNameAndTabIdentity(string action_name, int tab)
        {
            this.action_nameField = action_name;
            this.tabField = tab;
        }
    }
    }
