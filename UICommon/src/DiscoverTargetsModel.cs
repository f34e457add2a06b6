/*
 * Drives an iSCSI target discovery dialog. Discover validates the address, port and optional
 * credential fields, then runs a DiscoverSendTargets query for Host on a background task. Back on
 * the UI thread, it fills Items with SanTargetModel rows that are not already in ConnectedTargets.
 * ItemsChanging hooks each listed row's LoggedIn event, so a login, done singly or through
 * LoginAllCommand, runs ConnectStorageToVds with the same credentials and moves the row into
 * ConnectedTargets. UseUserAuth decides which credential fields are editable, validated and sent,
 * and UpdateActionAvailability enables LoginAll only while some listed row is still unconnected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;
using Unity;

namespace UI.Common
{
    public class DiscoverTargetsModel : ListModel
    {

        /// <summary>
        /// Shown both when the query fails and when it succeeds but every discovered target is
        /// already in ConnectedTargets.
        /// </summary>
        private const string errorMessage = "No new devices were found. This may be due to either: incorrect multipath configuration on the Host or wrong address of the iscsi target or a failure to authenticate on the target device. Please consult your storage Administrator.";
        /// <summary>
        /// Starts false, so the constructor's UpdateUserAuthFields leaves all four credential
        /// fields read-only.
        /// </summary>
        private bool useUserAuth = false;
        private string message;
        private bool isDiscovering;

        public UICommand LoginAllCommand { get; private set; }
        public UICommand DiscoverCommand { get; private set; }

        public VDS Host { get; set; }
        public IList<SanTargetModel> ConnectedTargets { get; set; }

        public FieldModel Address { get; private set; }
        public FieldModel Port { get; private set; }
        public FieldModel UserName { get; private set; }
        public FieldModel Password { get; private set; }
        public FieldModel ReverseUserName { get; private set; }
        public FieldModel ReversePassword { get; private set; }

        public bool UseUserAuth
        {
            get { return useUserAuth; }
            set
            {
                // Only a real change updates field editability and raises the notification, so
                // assigning the same value again does nothing.
                if (useUserAuth != value)
                {
                    useUserAuth = value;
                    UseUserAuthChanged();
                    OnPropertyChanged(new PropertyChangedEventArgs("UseUserAuth"));
                }
            }
        }

        public string Message
        {
            get { return message; }
            set
            {
                if (message != value)
                {
                    message = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Message"));
                }
            }
        }

        public bool IsDiscovering
        {
            get { return isDiscovering; }
            set
            {
                if (isDiscovering != value)
                {
                    isDiscovering = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsDiscovering"));
                }
            }
        }

        public DiscoverTargetsModel(IUnityContainer container) : base(container)
        {
            LoginAllCommand = new UICommand(LoginAll);
            DiscoverCommand = new UICommand(Discover);

            Address = new FieldModel();
            // Port starts prefilled with 3260; Validate later requires it to parse as an integer
            // between 0 and 65535.
            Port = new FieldModel() { Value = "3260" };
            UserName = new FieldModel();
            Password = new FieldModel();
            ReversePassword = new FieldModel();
            ReverseUserName = new FieldModel();
            ConnectedTargets = new List<SanTargetModel>();

            // Puts the credential fields and LoginAll in their starting state; with no Items yet,
            // LoginAll starts disabled.
            UpdateUserAuthFields();
            UpdateActionAvailability();
        }

        private void LoginAll()
        {
            // Only rows whose IsConnected is false are logged in, so rows already connected are
            // skipped.
            Items.Cast<SanTargetModel>().Where(a => !a.IsConnected).Each(a => a.LoginCommand.Execute());
        }

        private void Discover()
        {
            if (!Validate())
                return;

            // Clears any earlier message so a previous failure text does not stay visible over a
            // new attempt.
            Message = null;

            if (Host != null)
            {
                // Clearing Items unhooks LoggedIn from the previous rows through ItemsChanging and
                // empties the list while the query runs; disabling Discover stops a second query
                // from starting until this one reports back.
                Items = null;
                IsDiscovering = true;
                DiscoverCommand.IsExecutionAllowed = false;

                Task.Create(() =>
                {
                    // Runs off the UI thread; Address and Port are trimmed, and the username and
                    // password are sent only when UseUserAuth is set, otherwise as empty strings.
                    VdcQueryReturnValue vdcQueryReturnValue = Frontend.RunQuery(VdcQueryType.DiscoverSendTargets,
                        new DiscoverSendTargetsQueryParameters(Host.vds_id, new storage_server_connections()
                        {
                            connection = Address.ValueAs<string>().Trim(),
                            port = Port.ValueAs<string>().Trim(),
                            portal = "0",
                            storage_type = StorageType.ISCSI,
                            user_name = UseUserAuth ? (string)UserName.Value : string.Empty,
                            password = UseUserAuth ? (string)Password.Value : string.Empty
                        }
                    ));

                    TaskContext.InvokeUIThread(() =>
                    {
                        if (vdcQueryReturnValue != null && vdcQueryReturnValue.Succeeded)
                        {
                            // Maps each returned connection to a row; Convert.ToInt32 parses the
                            // port text, so "3260" becomes 3260.
                            IEnumerable<SanTargetModel> items = ((List<storage_server_connections>)vdcQueryReturnValue.ReturnValue)
                                .Select(a => new SanTargetModel()
                                {
                                    Address = a.connection,
                                    Port = Convert.ToInt32(a.port),
                                    Name = a.iqn
                                });

                            // Drops targets already in ConnectedTargets, matched on name, address
                            // and port together. ToList fixes the result so the count check and
                            // Items see the same list. Example: if two targets come back and one
                            // was logged in earlier, only one row is shown.
                            items = items.Where(a => !ConnectedTargets.Any(b => b.Name == a.Name && b.Address == a.Address && b.Port == a.Port)).ToList();
                            Items = items;

                            if (items.Count() == 0)
                            {
                                Message = errorMessage;
                            }
                        }
                        else
                        {
                            Message = errorMessage;
                        }

                        // Runs on success and failure alike, re-enabling Discover and recomputing
                        // LoginAll for the new rows.
                        IsDiscovering = false;
                        DiscoverCommand.IsExecutionAllowed = true;
                        UpdateActionAvailability();
                    });
                }).Run();
            }
            else
            {
                Message = "Cannot discover new targets. No running Host could be found for the operation. Please make sure there is at least one running Host.";
            }
        }

        /// <summary>
        /// Moves the LoggedIn subscription from the old rows to the new ones, so replaced results
        /// stop triggering storage connections and every shown row is handled; both sets are cast
        /// to SanTargetModel, so Items must hold only that type.
        /// </summary>
        protected override void ItemsChanging(System.Collections.IEnumerable newValue, System.Collections.IEnumerable oldValue)
        {
            base.ItemsChanging(newValue, oldValue);

            if (oldValue != null)
            {
                foreach (SanTargetModel item in oldValue)
                {
                    item.LoggedIn -= SanTargetModel_LoggedIn;
                }
            }

            if (newValue != null)
            {
                foreach (SanTargetModel item in newValue)
                {
                    item.LoggedIn += SanTargetModel_LoggedIn;
                }
            }

        }

        /// <summary>
        /// Connects the logged-in target to Host with ConnectStorageToVds on the calling thread,
        /// reusing the current credential fields. Only on success is the row marked connected, its
        /// login disabled and the row added to ConnectedTargets, so a later Discover hides it.
        /// </summary>
        private void SanTargetModel_LoggedIn(object sender, EventArgs e)
        {
            var target = (SanTargetModel)sender;

            storage_server_connections connection = new storage_server_connections()
            {
                portal = "0",
                storage_type = StorageType.ISCSI,
                user_name = UseUserAuth ? (string)UserName.Value : string.Empty,
                password = UseUserAuth ? (string)Password.Value : string.Empty,
                iqn = target.Name,
                connection = target.Address,
                port = target.Port.ToString()
            };

            VdcReturnValueBase vdcReturnValue = Frontend.RunAction(VdcActionType.ConnectStorageToVds, new StorageServerConnectionParametersBase(connection, Host.vds_id));

            if (vdcReturnValue != null && vdcReturnValue.Succeeded)
            {
                target.IsConnected = true;
                target.LoginCommand.IsExecutionAllowed = false;
                ConnectedTargets.Add(target);
                UpdateActionAvailability();
            }
        }

        private void UseUserAuthChanged()
        {
            UpdateUserAuthFields();
        }

        /// <summary>
        /// Resetting IsValueValid clears leftover validation errors on the username and password
        /// when auth is toggled; the reverse fields only change editability here and are not
        /// validated or sent by this model.
        /// </summary>
        private void UpdateUserAuthFields()
        {
            UserName.IsValueValid = true;
            UserName.IsChangeAllowed = UseUserAuth;
            Password.IsValueValid = true;
            Password.IsChangeAllowed = UseUserAuth;
            ReverseUserName.IsChangeAllowed = UseUserAuth;
            ReversePassword.IsChangeAllowed = UseUserAuth;
        }

        /// <summary>
        /// Each field is reset to valid before its validators run, so errors from an earlier
        /// attempt are cleared; credentials are checked only when UseUserAuth is set. Example: Port
        /// "70000" fails the integer range and Discover returns without querying.
        /// </summary>
        private bool Validate()
        {
            Address.IsValueValid = true;
            Address.Accept(new NotEmptyValidator());

            Port.IsValueValid = true;
            Port.Accept(new NotEmptyValidator());
            Port.Accept(new IntegerValidator() { Minimum = 0, Maximum = 65535 });

            UserName.IsValueValid = true;
            Password.IsValueValid = true;
            if (UseUserAuth)
            {
                UserName.Accept(new NotEmptyValidator());
                Password.Accept(new NotEmptyValidator());
            }

            return Address.IsValueValid && Port.IsValueValid && UserName.IsValueValid && Password.IsValueValid;
        }

        /// <summary>
        /// A null Items counts as empty; LoginAll is enabled only when there are rows and at least
        /// one has IsConnected false.
        /// </summary>
        private void UpdateActionAvailability()
        {
            var items = Items != null ? Items.Cast<SanTargetModel>().ToList() : new List<SanTargetModel>();
            LoginAllCommand.IsExecutionAllowed = items.Count > 0 && items.Any(a => !a.IsConnected);
        }

    }

}
