using System;
using System.ComponentModel;

namespace UI.Common
{
    /// <summary>
    /// Message decorator.
    /// </summary>
    public class MessageDecorator : INotifyPropertyChanged, IModelDecorator
    {
        private Model decoratedModel;
        /// <summary>
        /// Gets or sets the decorated model.
        /// </summary>
        /// <value>The decorated model.</value>
        public Model DecoratedModel
        {
            get
            {
                return decoratedModel;
            }

            set
            {
                // Models are compared by reference, so reassigning the same model neither
                // re-registers nor notifies.
                if (decoratedModel != value)
                {
                    // The getter still returns the old model at this point, which is what lets the
                    // old registration be removed.
                    DecoratedModelChanging(value, DecoratedModel);
                    decoratedModel = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DecoratedModel"));
                }
            }
        }

        private bool hasMessage;
        /// <summary>
        /// Gets or sets a value indicating whether this instance has message.
        /// </summary>
        /// <value><c>true</c> if this instance has message; otherwise, <c>false</c>.</value>
        public bool HasMessage
        {
            get
            {
                return hasMessage;
            }

            set
            {
                if (hasMessage != value)
                {
                    hasMessage = value;
                    // HasMessageChanged fires before PropertyChanged, so event subscribers see the
                    // new value first.
                    HasMessageChanged(this, EventArgs.Empty);
                    OnPropertyChanged(new PropertyChangedEventArgs("HasMessage"));
                }
            }
        }

        private string message;
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message
        {
            get
            {
                return message;
            }

            set
            {
                if (message != value)
                {
                    message = value;
                    // MessageChanged and PropertyChanged fire before HasMessage is recomputed, so
                    // a listener that reads HasMessage inside those handlers sees its old value.
                    MessageChanged(this, EventArgs.Empty);
                    OnPropertyChanged(new PropertyChangedEventArgs("Message"));
                    // Every change to Message recomputes HasMessage. An empty or null message
                    // gives false, and any text gives true. A value set directly through
                    // SetHasMessage holds only until the next change to Message.
                    HasMessage = !string.IsNullOrEmpty(message);
                }
            }
        }

        /// <summary>
        /// Occurs when property gets changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (a, b) => { };

        /// <summary>
        /// Occurs when has message changed.
        /// </summary>
        public event EventHandler HasMessageChanged = (a, b) => { };

        /// <summary>
        /// Occurs when message changed.
        /// </summary>
        public event EventHandler MessageChanged = (a, b) => { };

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageDecorator" /> class.
        /// </summary>
        public MessageDecorator()
        {
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged(this, e);
        }

        void DecoratedModelChanging(Model newValue, Model oldValue)
        {
            if (oldValue != null)
            {
                // A decorator is registered under the fixed key "MessageDecorator", so each model
                // has at most one.
                oldValue.Decorators.Remove("MessageDecorator");
            }

            if (newValue != null)
            {
                // Dictionary.Add throws if the key is already present. Attaching a second
                // MessageDecorator to the same model therefore fails.
                newValue.Decorators.Add("MessageDecorator", this);
            }
        }

        static MessageDecorator GetInstance(Model model)
        {
            // The setter on DecoratedModel registers the new decorator in model.Decorators, and
            // that registration is what makes the lookup below succeed.
            if (!model.Decorators.ContainsKey("MessageDecorator"))
            {
                 MessageDecorator decorator = new MessageDecorator { DecoratedModel = model };
            }

            // The cast throws if some other object was stored under this key.
            return (MessageDecorator)model.Decorators["MessageDecorator"];
        }

        /// <summary>
        /// Sets a value indicating whether model has message.
        /// </summary>
        /// <param name="model">Decorated model.</param>
        /// <param name="value"><c>true</c> if model has message; otherwise, <c>false</c>.</param>
        public static void SetHasMessage(Model model, bool value)
        {
            // Every static accessor creates and attaches a decorator on first use, reads included.
            GetInstance(model).HasMessage = value;
        }

        /// <summary>
        /// Gets a value indicating whether model has message.
        /// </summary>
        /// <param name="model">Decorated model.</param>
        /// <returns><c>true</c> if model has message; otherwise, <c>false</c>.</returns>
        public static bool GetHasMessage(Model model)
        {
            return GetInstance(model).HasMessage;
        }

        /// <summary>
        /// Sets the message.
        /// </summary>
        /// <param name="model">Decorated model.</param>
        /// <param name="value">The message.</param>
        public static void SetMessage(Model model, string value)
        {
            GetInstance(model).Message = value;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <param name="model">Decorated model.</param>
        /// <returns>Message</returns>
        public static string GetMessage(Model model)
        {
            return GetInstance(model).Message;
        }
    }
}
