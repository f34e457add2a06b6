/*
 * Attaches dialog state to a Model: an open flag with Opened and Closed events, a list of
 * UICommands, and DefaultCommand and CancelCommand. These two run the first listed command flagged
 * IsDefault or IsCancel. The static Get and Set helpers look the decorator up in the model's
 * Decorators under the key "WindowDecorator", creating and registering one on first use, so
 * callers never build it themselves. Assigning DecoratedModel moves that registration from the old
 * model to the new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace UI.Common
{
    public class WindowDecorator : INotifyPropertyChanged, IModelDecorator
    {
        private Model decoratedModel;
        public Model DecoratedModel
        {
            get { return decoratedModel; }
            set
            {
                // Setting the same model again does nothing, so DecoratedModelChanging never tries
                // to add the key a second time.
                if (decoratedModel != value)
                {
                    // Runs before the field changes, so DecoratedModel still returns the old model
                    // to pass as oldValue.
                    DecoratedModelChanging(value, DecoratedModel);
                    decoratedModel = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DecoratedModel"));
                }
            }
        }

        public UICommand DefaultCommand { get; private set; }
        public UICommand CancelCommand { get; private set; }
        public IEnumerable<UICommand> Commands { get; set; }

        private bool isOpen;
        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                if (isOpen != value)
                {
                    isOpen = value;
                    // Opened or Closed fires before PropertyChanged for IsOpen. Setting the
                    // current value raises neither.
                    IsOpenChanged();
                    OnPropertyChanged(new PropertyChangedEventArgs("IsOpen"));
                }
            }
        }

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event EventHandler Opened = (a, b) => { };
        public event EventHandler Closed = (a, b) => { };
        public event PropertyChangedEventHandler PropertyChanged = (a, b) => { };

        public WindowDecorator()
        {
            DefaultCommand = new UICommand(Default);
            CancelCommand = new UICommand(Cancel);
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged(this, e);
        }

        private void Cancel()
        {
            FindAndExecuteCommand(a => a.IsCancel);
        }

        private void Default()
        {
            FindAndExecuteCommand(a => a.IsDefault);
        }

        private void FindAndExecuteCommand(Func<UICommand, bool> predicate)
        {
            if (Commands == null)
            {
                return;
            }

            // Only the first match runs. For example, with OK (IsDefault) and Cancel (IsCancel) in
            // Commands, Default runs OK's action. A null Commands or no match does nothing.
            UICommand command = Commands.FirstOrDefault(predicate);
            if (command != null)
            {
                command.Execute(null);
            }
        }

        private void IsOpenChanged()
        {
            if (IsOpen)
            {
                Opened(this, EventArgs.Empty);
            }
            else
            {
                Closed(this, EventArgs.Empty);
            }
        }

        private void DecoratedModelChanging(Model newValue, Model oldValue)
        {
            if (oldValue != null)
            {
                // The key is removed from the old model, so a later GetInstance on that model
                // creates a fresh decorator.
                oldValue.Decorators.Remove("WindowDecorator");
            }
            if (newValue != null)
            {
                newValue.Decorators.Add("WindowDecorator", this);
            }
        }

        private static WindowDecorator GetInstance(Model model)
        {
            // Setting DecoratedModel calls DecoratedModelChanging, which adds the new decorator
            // under the key, so the lookup below then succeeds.
            if (!model.Decorators.ContainsKey("WindowDecorator"))
            {
                WindowDecorator wd = new WindowDecorator();
                wd.DecoratedModel = model;
            }
            return (WindowDecorator)model.Decorators["WindowDecorator"];
        }

        public static void SetIsOpen(Model model, bool value)
        {
            GetInstance(model).IsOpen = value;
        }

        public static bool GetIsOpen(Model model)
        {
            return GetInstance(model).IsOpen;
        }

        public static void SetCommands(Model model, IEnumerable<UICommand> value)
        {
            GetInstance(model).Commands = value;
        }

        public static void SetCommands(Model model, params UICommand[] value)
        {
            SetCommands(model, (IEnumerable<UICommand>)value);
        }

        public static IEnumerable<UICommand> GetCommands(Model model)
        {
            return GetInstance(model).Commands;
        }

        public static UICommand GetDefaultCommand(Model model)
        {
            return GetInstance(model).DefaultCommand;
        }

        public static UICommand GetCancelCommand(Model model)
        {
            return GetInstance(model).CancelCommand;
        }
    }
}
