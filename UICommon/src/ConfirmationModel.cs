/*
 * Holds a confirmation dialog's message and an approval checkbox (Latch). The checkbox is
 * unavailable by default. Validate fails only when the checkbox is made available and left
 * unchecked, and it then adds a reason text to it.
 */
using System.ComponentModel;
using Unity;

namespace UI.Common
{
    /// <summary>
    /// Model that responsible to provide data needed for ConfirmationView
    /// </summary>
    public class ConfirmationModel : ListModel
    {
        public FieldModel Latch { get; private set; }

        string message;
        public string Message
        {
            get { return message; }
            set { if (message != value) { message = value; OnPropertyChanged(new PropertyChangedEventArgs("Message")); } }
        }

        public ConfirmationModel(IUnityContainer container)
            : base(container)
        {
            // Latch starts unchecked and unavailable, so Validate passes unless a caller makes it
            // available.
            Latch = new FieldModel() { Value = false, IsAvailable = false };
        }

        public bool Validate()
        {
            // The flag is reset first so a previous failure does not stick. ValueInvalidityReasons
            // is only added to here, so reasons from earlier failed calls remain.
            Latch.IsValueValid = true;

            // Make sure flag is checked
            if (Latch.IsAvailable && !Latch.ValueAsBoolean())
            {
                Latch.IsValueValid = false;
                Latch.ValueInvalidityReasons.Add("You must approve the action by clicking on this checkbox.");
            }

            return Latch.IsValueValid;
        }
    }
}
