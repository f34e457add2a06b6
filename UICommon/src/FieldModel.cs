/*
 * Holds the state of one form field: its value, whether it is shown, whether it may be edited and
 * whether it is valid, and each change raises PropertyChanged. The flags are linked: hiding a
 * field forbids editing, allowing editing clears the prohibition reasons, becoming valid clears
 * the invalidity reasons, and a new value resets validity to true. Validation runs as visitors
 * passed to Accept, and the result is read from the invalidity reasons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace UI.Common
{
    public class FieldModel : Model
    {
        private bool isChangeAllowed;
        private bool isValueValid;
        private object value;
        private bool isAvailable;
        /// <summary>
        /// The handler starts out empty, so OnValueChanged can raise it without a null check.
        /// </summary>
        public event EventHandler ValueChanged = delegate { };

        public bool IsChangeAllowed
        {
            get { return isChangeAllowed; }
            set
            {
                if (isChangeAllowed != value)
                {
                    isChangeAllowed = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsChangeAllowed"));

                    if (IsChangeAllowed)
                        ChangeProhibitionReasons.Clear();
                }
            }
        }

        /// <summary>
        /// Reasons for why changing the value of this field is not allowed.
        /// </summary>
        public IList<string> ChangeProhibitionReasons { get; private set; }

        public bool IsValueValid
        {
            get { return isValueValid; }
            set
            {
                if (isValueValid != value)
                {
                    isValueValid = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsValueValid"));

                    if (IsValueValid)
                        ValueInvalidityReasons.Clear();
                }
            }
        }

        /// <summary>
        /// Reasons for why this value is invalid.
        /// </summary>
        public IList<string> ValueInvalidityReasons { get; private set; }

        public object Value
        {
            get { return value; }
            set
            {
                // Both sides are object, so this compares references. An equal string or boxed
                // number held in a different instance still counts as a change and raises both
                // events.
                if (this.value != value)
                {
                    this.value = value;
                    OnValueChanged();
                    OnPropertyChanged(new PropertyChangedEventArgs("Value"));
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

                    if (!IsAvailable)
                        IsChangeAllowed = false;
                }
            }
        }

        public FieldModel()
        {
            // Each collection is created before its flag is set, because setting the flag from
            // false to true clears that collection.
            ChangeProhibitionReasons = new ObservableCollection<string>();
            IsChangeAllowed = true;

            ValueInvalidityReasons = new ObservableCollection<string>();
            IsValueValid = true;

            IsAvailable = true;
        }

        protected virtual void OnValueChanged()
        {
            IsValueValid = true;
            ValueChanged(this, EventArgs.Empty);
        }

        public void Accept(IFieldVisitor rule)
        {
            if (IsAvailable)
            {
                rule.Visit(this);
                // The field is valid exactly when ValueInvalidityReasons is empty after the rule
                // runs. An unavailable field skips the rule and keeps its current validity.
                IsValueValid = ValueInvalidityReasons.Count == 0;
            }
        }
    }
}
