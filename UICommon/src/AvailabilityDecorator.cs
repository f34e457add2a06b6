/*
 * Attaches an availability and changeability state to a Model by storing a decorator in the
 * model's Decorators collection under the key "AvailabilityDecorator", and raises PropertyChanged
 * on each state change. The static Get and Set methods reach that entry through GetInstance, which
 * creates and registers a decorator on first use, so callers do not build one themselves. Turning
 * IsAvailable off also turns IsChangable off. Turning IsChangable on clears
 * ChangeProhibitionReasons, so the reasons list only holds entries while changes are prohibited.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace UI.Common
{
    public class AvailabilityDecorator : INotifyPropertyChanged, IModelDecorator
    {
        #region public stuff

        /// <summary>
        /// Starting with an empty delegate gives PropertyChanged at least one handler, so
        /// OnPropertyChanged can invoke it without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public Model DecoratedModel
        {
            get { return decoratedModel; }
            set
            {
                if (decoratedModel != value)
                {
                    // Runs before the field is assigned, so the old model loses its entry and the
                    // new model gets this instance registered. Assigning null only unregisters
                    // from the old model.
                    DecoratedModelChanging(value, DecoratedModel);
                    decoratedModel = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DecoratedModel"));
                }
            }
        }

        public bool IsAvailable
        {
            get { return isAvailable; }
            set
            {
                if (isAvailable != value)
                {
                    isAvailable = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsAvailable"));
                    // Runs after the IsAvailable notification, so listeners see IsAvailable go
                    // false first and IsChangable follow it.
                    if (!IsAvailable)
                        IsChangable = false;
                }
            }
        }

        public bool IsChangable
        {
            get { return isChangable; }
            set
            {
                if (isChangable != value)
                {
                    isChangable = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsChangable"));
                    if (isChangable)
                        ChangeProhibitionReasons.Clear();
                }
            }
        }

        public IList<string> ChangeProhibitionReasons { get; private set; }

        #endregion

        #region constructors

        public AvailabilityDecorator()
            : base()
        {
            ChangeProhibitionReasons = new ObservableCollection<string>();
            // Both fields start false, so these assignments raise PropertyChanged, and the
            // IsChangable one also clears the new reasons list.
            IsChangable = true;
            IsAvailable = true;
        }

        #endregion

        #region event methods

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged(this, e);
        }

        #endregion

        #region methods

        private void DecoratedModelChanging(Model newValue, Model oldValue)
        {
            if (oldValue != null)
                oldValue.Decorators.Remove("AvailabilityDecorator");

            if (newValue != null)
                newValue.Decorators.Add("AvailabilityDecorator", this);
        }

        private static AvailabilityDecorator GetInstance(Model model)
        {
            // Setting DecoratedModel on a new instance adds it to model.Decorators through
            // DecoratedModelChanging. The lookup below then finds the decorator whether it already
            // existed or was just created.
            if (!model.Decorators.ContainsKey("AvailabilityDecorator"))
            {
                var decorator = new AvailabilityDecorator();
                decorator.DecoratedModel = model;
            }

            return (AvailabilityDecorator)model.Decorators["AvailabilityDecorator"];
        }

        #endregion

        #region static methods

        public static void SetIsAvailable(Model model, bool value)
        {
            GetInstance(model).IsAvailable = value;
        }

        public static bool GetIsAvailable(Model model)
        {
            return GetInstance(model).IsAvailable;
        }

        public static void SetIsChangable(Model model, bool value)
        {
            GetInstance(model).IsChangable = value;
        }

        public static bool GetIsChangable(Model model)
        {
            return GetInstance(model).IsChangable;
        }


        public static IList<string> GetChangeProhibitionReasons(Model model)
        {
            return GetInstance(model).ChangeProhibitionReasons;
        }

        #endregion

        #region private members

        private Model decoratedModel;
        private bool isAvailable;
        private bool isChangable;

        #endregion
    }
}
