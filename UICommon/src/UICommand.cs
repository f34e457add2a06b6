/*
 * Implements ICommand for the UI models, wrapping one action. The action runs only while the
 * command is both available and allowed to execute. Making the command unavailable also disallows
 * it, and allowing it again clears the list of reasons it was prohibited. Before running the
 * action, the command records itself as the last executed command on the model that owns the
 * method.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.ComponentModel;

using VdcDAL;
using VdcCommon.VdcAction;
using System.Collections.ObjectModel;


namespace UI.Common
{
    public class UICommand : Model, ICommand
    {
        /// <summary>
        /// Making the command unavailable also disallows execution, so it can't stay executable
        /// while hidden.
        /// </summary>
        public bool IsAvailable { get { return isAvailable; } set { if (isAvailable != value) { isAvailable = value; OnPropertyChanged(new PropertyChangedEventArgs("IsAvailable")); if (!IsAvailable) IsExecutionAllowed = false; } } }
        /// <summary>
        /// Setting true is ignored while the command is unavailable; becoming allowed clears the
        /// prohibition reasons, so reasons added while disallowed last only until then.
        /// </summary>
        public bool IsExecutionAllowed { get { return isExecutionAllowed; } set { if (isExecutionAllowed != value) { if (!IsAvailable && value) return; isExecutionAllowed = value; OnPropertyChanged(new PropertyChangedEventArgs("IsExecutionAllowed")); if (IsExecutionAllowed) { ExecuteProhibitionReasons.Clear(); } } } }
        public IList<string> ExecuteProhibitionReasons { get; private set; }
        public bool IsDefault { get; set; }
        public bool IsCancel { get; set; }

        private bool isAvailable;
        private bool isExecutionAllowed;

        private readonly Action executeMethod = null;

        /// <summary>
        /// Order matters: the reasons list must exist before IsExecutionAllowed is set, since its
        /// setter clears it, and IsAvailable must become true first or setting IsExecutionAllowed
        /// to true would be ignored.
        /// </summary>
        public UICommand(Action executeMethod)
        {
            this.ExecuteProhibitionReasons = new ObservableCollection<string>();
            this.executeMethod = executeMethod;
            IsAvailable = true;
            IsExecutionAllowed = true;
        }

        #region ICommand Members

        /// <summary>
        /// Always true, so WPF never disables the bound control; the availability checks are done
        /// in Execute instead.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Starts with an empty handler and is never raised here.
        /// </summary>
        public event EventHandler CanExecuteChanged = (a, b) => { };

        #endregion

        #region ICommand Members

        public void Execute(object parameter)
        {
            if (IsAvailable && IsExecutionAllowed)
            {
                // The model whose method the command runs records it as its last executed command.
                var owner = executeMethod.Target as Model;
                if (owner != null)
                    owner.LastExecutedCommand = this;
                executeMethod();
            }
        }

        public void Execute()
        {
            Execute(null);
        }
        #endregion


    }

    /// <summary>
    /// A command that also carries a Name, used like any other UICommand.
    /// </summary>
    public class GuideAction : UICommand
    {
        public string Name { get; set; }

        public GuideAction(Action executeMethod)
            : base(executeMethod)
        {
        }
    }
}
