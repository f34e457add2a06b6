using System;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

namespace Brironor.WebControls
{
    /// <summary>
    /// Represents the Event Args for the Console Disconnect event (used for summary purposes)
    /// </summary>
    public sealed class ConsoleDisconnectEventArgs : EventArgs
    {
        /// <summary>
        /// The values are read-only and fixed when the object is constructed.
        /// </summary>
        private readonly Int32 resultCode;
        private readonly String protocolID;
        private readonly String hostName;

        #region Properties
        public Int32 ResultCode
        {
            get { return this.resultCode; }
        }

        public String ProtocolID
        {
            get { return this.protocolID; }
        }

        public String HostName
        {
            get { return this.hostName; }
        }
        #endregion

        #region Methods
        public ConsoleDisconnectEventArgs(Int32 resultCode, String protocolID, String hostName)
        {
            this.resultCode = resultCode;
            this.protocolID = protocolID;
            this.hostName = hostName;
        }
        #endregion
    }

    /// <summary>
    /// Represents the event args for the Console Connection event
    /// </summary>
    [Serializable]
    public sealed class ConsoleConnectEventArgs : EventArgs
    {
        #region Properties
        /// <summary>
        /// Indicates whether or not the user has approved an existing user being logged in or not
        /// </summary>
        public Boolean UserApprovedAnotherUserLoggedIn
        {
            // Both approvals default to false, so a connect attempt counts as unapproved unless a
            // flag is set explicitly.
            get;
            set;
        }
        /// <summary>
        /// Indicates whether or not the user has approved a non optimal display
        /// </summary>
        public Boolean UserApprovedDisplayNotOptimal
        {
            get;
            set;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates a new instance of ConsoleConnectEventArgs
        /// </summary>
        public ConsoleConnectEventArgs()
        {
            this.UserApprovedAnotherUserLoggedIn = false;
            this.UserApprovedDisplayNotOptimal = false;
        }
        /// <summary>
        /// Creates a new instance of ConsoleConnectEventArgs
        /// </summary>
        public ConsoleConnectEventArgs(Boolean userApprovedAnotherUserLoggedIn, Boolean userApprovedDisplayNotOptimal)
        {
            this.UserApprovedAnotherUserLoggedIn = userApprovedAnotherUserLoggedIn;
            this.UserApprovedDisplayNotOptimal = userApprovedDisplayNotOptimal;
        }
        #endregion
    }

    /// <summary>
    /// Event arguments for our custom ConsoleOptionsOpenerEventArgs event
    /// </summary>
    public sealed class OptionsOpenerEventArgs : EventArgs
    {
        /// <summary>
        /// The selected protocol is fixed at construction and may be null.
        /// </summary>
        private readonly String _selectedProtocol;


        #region Public properties

        public String SelectedProtocol
        {
            get
            {
                return _selectedProtocol;
            }
        }

        #endregion

        public OptionsOpenerEventArgs(String selectedProtocol)
        {
            _selectedProtocol = selectedProtocol;
        }
    }
}
