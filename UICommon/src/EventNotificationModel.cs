/*
 * Edits an event notification subscription: an Email field plus a tree of event groups. The expand
 * and collapse commands set IsExpanded on each top-level group node. Validate checks the email.
 */
using System.Collections.Generic;
using UI.Common.Models.Common;
using System.ComponentModel;

namespace UI.Common
{
    public class EventNotificationModel : Model
    {
        public UICommand ExpandAllCommand { get; private set; }
        public UICommand CollapseAllCommand { get; private set; }
        public bool IsNew { get; set; }
        public FieldModel Email { get; private set; }
        IEnumerable<SelectionTreeNodeModel> eventGroupModels;
        public IEnumerable<SelectionTreeNodeModel> EventGroupModels
        {
            get { return eventGroupModels; }
            set
            {
                if (eventGroupModels != value)
                {
                    eventGroupModels = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("EventGroupModels"));
                }
            }
        }

        public EventNotificationModel()
        {
            Email = new FieldModel();

            ExpandAllCommand = new UICommand(ExpandAll);
            CollapseAllCommand = new UICommand(CollapseAll);
        }

        void ExpandAll()
        {
            // EventGroupModels must be assigned before either command runs; only the top-level
            // nodes are changed, not their children.
            EventGroupModels.Each(a => { a.IsExpanded = true; });
        }

        void CollapseAll()
        {
            EventGroupModels.Each(a => { a.IsExpanded = false; });
        }


        internal bool Validate()
        {
            // Both validators are applied, and the result is read from IsValueValid after both.
            // The pattern requires word characters or hyphens in dot-separated parts, an @, one or
            // more dot-terminated domain labels, and a final suffix of 2 to 7 letters.
            Email.Accept(new NotEmptyValidator());
            Email.Accept(new RegexValidator { Expression = "^[\\w-]+(?:\\.[\\w-]+)*@(?:[\\w-]+\\.)+[a-zA-Z]{2,7}$", Message = "Invalid E-Mail address" });

            return Email.IsValueValid;
        }
    }
}
