/*
 * Attaches validation state, an `IsValid` flag plus a list of reasons, to a `Model`. It does this
 * by registering itself in the model's `Decorators` under the key "ValidationDecorator". The
 * static accessors create and attach a decorator on first use, so callers can read or set any
 * model's validity without making one themselves. Setting `IsValid` to true clears the reasons.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace UI.Common
{
    public class ValidationDecorator : INotifyPropertyChanged, IModelDecorator
    {

        /// <summary>
        /// The empty default handler lets `OnPropertyChanged` raise the event without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        private Model decoratedModel;

        public Model DecoratedModel
        {
            get { return decoratedModel; }
            set
            {
                if (decoratedModel != value)
                {
                    // Runs before the field changes: the old model's registration is removed and
                    // the new model's is added.
                    DecoratedModelChanging(value, DecoratedModel);

                    decoratedModel = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DecoratedModel"));
                }
            }
        }

        private bool isValid;

        public bool IsValid
        {
            get { return isValid; }
            set
            {
                if (isValid != value)
                {
                    isValid = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsValid"));

                    // Reasons are cleared only when the decorator becomes valid; when it becomes
                    // invalid the list is kept so that reasons can be added.
                    if (isValid)
                    {
                        InvalidityReasons.Clear();
                    }
                }
            }
        }

        public IList<string> InvalidityReasons { get; private set; }


        public ValidationDecorator()
        {
            InvalidityReasons = new ObservableCollection<string>();
            // The field starts false, so this setter call goes through and starts the decorator
            // valid with an empty list.
            IsValid = true;
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged(this, e);
        }

        private void DecoratedModelChanging(Model newValue, Model oldValue)
        {
            if (oldValue != null)
            {
                oldValue.Decorators.Remove("ValidationDecorator");
            }
            if (newValue != null)
            {
                newValue.Decorators.Add("ValidationDecorator", this);
            }
        }

        private static ValidationDecorator GetInstance(Model model)
        {

            // Assigning `DecoratedModel` registers the new decorator through
            // `DecoratedModelChanging`, so the lookup below finds it.
            if (!model.Decorators.ContainsKey("ValidationDecorator"))
            {
                var decorator = new ValidationDecorator();
                decorator.DecoratedModel = model;
            }
            return (ValidationDecorator)model.Decorators["ValidationDecorator"];

        }
        public static void SetIsValid(Model model, bool value)
        {
            GetInstance(model).IsValid = value;
        }
        public static bool GetIsValid(Model model)
        {
            return GetInstance(model).IsValid;
        }

        /// <summary>
        /// Returns the live collection, so reasons added by callers are seen by any bindings.
        /// </summary>
        public static IList<string> GetInvalidityReasons(Model model)
        {
            return GetInstance(model).InvalidityReasons;
        }

    }

}
