/*
 * Exposes one command whose only effect is raising Executed with empty arguments, leaving the
 * actual work to the handlers subscribed to it.
 */
using System;

namespace UI.Common
{
    public class ChangeCDModel : Model
    {
        public UICommand ExecuteCommand { get; private set; }

        /// <summary>
        /// Starts with an empty handler, so raising it is never a null call, even with no
        /// subscribers.
        /// </summary>
        public event EventHandler Executed = (a, b) => { };

        public ChangeCDModel()
        {
            ExecuteCommand = new UICommand(Execute);
        }

        private void Execute()
        {
            Executed(this, EventArgs.Empty);
        }

    }
}
