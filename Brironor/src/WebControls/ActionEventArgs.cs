/*
 * Holds the data passed to Action.Do handlers: the action that fired and the data keys of the
 * items it applies to. Both values are stored exactly as given, with no null checks and no copy of
 * the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Brironor.WebControls
{
    [Serializable]
    public class ActionEventArgs : EventArgs
    {
        #region Members
        private readonly Action action;
        private readonly IList dataKeys;
        #endregion

        #region Public Properties
        public Action Action
        {
            get
            {
                return action;
            }
        }
        public IList DataKeys
        {
            get
            {
                return dataKeys;
            }
        }
        #endregion
        #region Constructor
        public ActionEventArgs(Action action, IList dataKeys)
        {
            this.action = action;
            this.dataKeys = dataKeys;
        } 
        #endregion

    }
}
