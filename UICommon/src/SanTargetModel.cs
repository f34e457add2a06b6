/*
 * Holds one SAN target's address, port, name and connection state, raising a property-change
 * notification only when a value actually changes. LoginCommand does no login work itself; it
 * raises LoggedIn so that subscribers perform the login.
 */
using System;
using System.ComponentModel;

namespace UI.Common
{
    public class SanTargetModel : Model
    {

        private string address;
        private int port;
        private string name;
        private bool isConnected;

        public UICommand LoginCommand { get; set; }

        /// <summary>
        /// Starts with an empty handler so Login can raise the event without a null check, even
        /// when nobody has subscribed.
        /// </summary>
        public event EventHandler LoggedIn = (a, b) => { };

        public string Address
        {
            get { return address; }
            set
            {
                if (address != value)
                {
                    address = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Address"));
                }
            }
        }
        public int Port
        {
            get { return port; }
            set
            {
                if (port != value)
                {
                    port = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Port"));
                }
            }
        }
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Name"));
                }
            }
        }

        public bool IsConnected
        {
            get { return isConnected; }
            set
            {
                if (isConnected != value)
                {
                    isConnected = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsConnected"));
                }
            }
        }

        public SanTargetModel()
        {
            // Binds the command to Login, which only forwards to the LoggedIn event.
            LoginCommand = new UICommand(Login);
        }

        void Login()
        {
            LoggedIn(this, EventArgs.Empty);
        }
    }
}
