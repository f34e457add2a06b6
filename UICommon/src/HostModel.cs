/*
 * Holds the editable fields of a host dialog, including its power management settings, and
 * validates them. Choosing a cluster loads the power management agent types for that cluster's
 * compatibility version, and choosing an agent rebuilds the fencing options and shows only the
 * secure, port and slot fields it supports. The PM switch enables or disables all PM fields and
 * the test command. Test validates the PM fields, copies their values into private fields on the
 * UI thread, runs the fence status query on a thread-pool thread, and posts the result back to
 * TestProgress through the captured dispatcher. Validate is the entry point used before saving and
 * returns whether every field passed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using VdcDAL;
using VdcCommon.VDSCommands;
using VdcCommon.VdcQueries;
using System.Windows.Threading;
using System.Threading;

namespace UI.Common
{
    public class HostModel : Model
    {
        /// <summary>
        /// Upper bound for the host name length; it is built into both the name pattern and its
        /// error message.
        /// </summary>
        public const int HOST_NAME_MAX_LIMIT = 255;

        /// <summary>
        /// Option keys that get dedicated fields; all other options go into the free-text PmOptions
        /// field.
        /// </summary>
        public const string PM_SECURE = "secure";
        public const string PM_PORT = "port";
        public const string PM_SLOT = "slot";

        /// <summary>
        /// The current fencing options: replaced when the agent type changes, by SetFencingOptions
        /// and by GetFencingOptions, and read when an agent change carries the previous options
        /// over.
        /// </summary>
        VdsFencingOptions _fencingOptions = null;

        public UICommand TestCommand { get; private set; }

        public bool IsNew { get; set; }
        public string OriginalName { get; set; }
        public Guid StoragePoolId { get; set; }

        private int? _vdsID = null;
        public int? VdsID
        {
            get { return _vdsID; }
            set { _vdsID = value; }
        }

        public FieldModel Name { get; private set; }
        public FieldModel Host { get; private set; }
        public FieldModel ManagementIp { get; private set; }
        public ChooseFieldModel Cluster { get; private set; }
        public FieldModel SubnetMask { get; private set; }
        public FieldModel Port { get; private set; }
        public FieldModel RootPassword { get; private set; }
        public FieldModel IsPm { get; private set; }
        public FieldModel PmUserName { get; private set; }
        public FieldModel PmPassword { get; private set; }
        public ChooseFieldModel PmType { get; private set; }
        public FieldModel PmSecure { get; private set; }
        public FieldModel PmPort { get; private set; }
        public FieldModel PmSlot { get; private set; }
        public FieldModel PmOptions { get; private set; }

        private string testProgress;
        public string TestProgress
        {
            get { return testProgress; }
            set
            {
                if (testProgress != value)
                {
                    testProgress = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("TestProgress"));
                }
            }
        }

        /// <summary>
        /// The IsPm handler is attached before IsPm is set to false, so if that assignment raises
        /// ValueChanged, the PM fields and the test command start in their disabled state.
        /// </summary>
        public HostModel()
        {
            TestCommand = new UICommand(Test);

            Name = new FieldModel();
            Host = new FieldModel();
            ManagementIp = new FieldModel();
            Cluster = new ChooseFieldModel();
            Cluster.ValueChanged += new EventHandler(Cluster_ValueChanged);
            SubnetMask = new FieldModel();
            Port = new FieldModel();
            RootPassword = new FieldModel();

            PmUserName = new FieldModel();
            PmPassword = new FieldModel();
            PmType = new ChooseFieldModel();
            PmType.ValueChanged += new EventHandler(PmType_ValueChanged);

            PmSecure = new FieldModel();
            // Defaults to false so the later boolean reads of this field have a value before any
            // agent is chosen.
            PmSecure.Value = false;
            PmPort = new FieldModel();
            PmSlot = new FieldModel();
            PmOptions = new FieldModel();

            IsPm = new FieldModel();
            IsPm.ValueChanged += new EventHandler(IsPm_ValueChanged);
            IsPm.Value = false;
        }

        void IsPm_ValueChanged(object sender, EventArgs e)
        {
            // A direct cast, so IsPm must always hold a bool; a null value would throw here.
            bool v = (bool)IsPm.Value;
            this.TestCommand.IsExecutionAllowed = v;
            UpdatePmFields();
        }

        void Cluster_ValueChanged(object sender, EventArgs e)
        {
            // Expects Cluster to hold a VDSGroup; the agent list depends on that cluster's
            // compatibility version.
            List<string> pmTypeList = DataProvider.GetPmTypeList(((VDSGroup)Cluster.Value).compatibility_version);
            this.PmType.Options = pmTypeList;
        }

        /// <summary>
        /// Changing the agent rebuilds the options object from the new agent name and the previous
        /// options string, copies it back into the fields, then shows only the secure, port and
        /// slot fields the agent supports, editable only while PM is on.
        /// </summary>
        void PmType_ValueChanged(object sender, EventArgs e)
        {
            if (this.PmType.Value != null)
            {
                SetFencingOptions(FencingOptionsWrapper.GetFencingOptionsObject(PmType.Value.ToString(), (_fencingOptions == null) ? String.Empty : _fencingOptions.ToString()));
                List<string> options = _fencingOptions.GetSupportedOptions(this.PmType.Value.ToString());
                PmSecure.IsAvailable = options.Contains(PM_SECURE);
                PmSecure.IsChangeAllowed = IsPm.ValueAsBoolean();
                PmPort.IsAvailable = PmPort.IsChangeAllowed = options.Contains(PM_PORT);
                PmPort.IsChangeAllowed = IsPm.ValueAsBoolean();
                // Validity is reset so errors from the previous agent's values don't carry over.
                PmPort.IsValueValid = true;
                PmSlot.IsAvailable = PmSlot.IsChangeAllowed = options.Contains(PM_SLOT);
                PmSlot.IsChangeAllowed = IsPm.ValueAsBoolean();
                PmSlot.IsValueValid = true;
            }
        }

        private void SetOptionsFromFencingOptionsToFields()
        {
            // Secure falls back to false when the options have no entry for it; port and slot may
            // stay null.
            PmSecure.Value = (_fencingOptions.Get(PM_SECURE) != null) ? (object)_fencingOptions.Get(PM_SECURE) : false;
            PmPort.Value = _fencingOptions.Get(PM_PORT);
            PmSlot.Value = _fencingOptions.Get(PM_SLOT);
            PmOptions.Value = _fencingOptions.ToUnsupportedOptionsString();
        }

        /// <summary>
        /// A null argument is replaced with a default options object, so the field copy below
        /// always has something to read.
        /// </summary>
        public void SetFencingOptions(VdsFencingOptions fencingOptions)
        {
            _fencingOptions = fencingOptions;
            if (_fencingOptions == null)
            {
                _fencingOptions = FencingOptionsWrapper.GetFencingOptionsObject();
            }

            SetOptionsFromFencingOptionsToFields();
        }

        /// <summary>
        /// Builds the options from the agent name and the free-text options, then adds secure, port
        /// and slot only when their fields are shown and filled in; the result also becomes the
        /// stored options.
        /// </summary>
        public VdsFencingOptions GetFencingOptions()
        {
            string agent = PmType.Value == null ? string.Empty : PmType.Value.ToString();
            string options = PmOptions.Value == null ? string.Empty : PmOptions.Value.ToString();
            _fencingOptions = FencingOptionsWrapper.GetFencingOptionsObject(agent, options);

            if (PmSecure.IsAvailable && PmSecure.Value != null)
            {
                _fencingOptions.Add(PM_SECURE, PmSecure.ValueAsBoolean().ToString());
            }

            // A port of only spaces counts as empty and is left out rather than converted.
            if (PmPort.IsAvailable && PmPort.Value != null && PmPort.Value.ToString().Trim() != String.Empty)
            {
                _fencingOptions.Add(PM_PORT, PmPort.ValueAsInt32().ToString());
            }

            if (PmSlot.IsAvailable && PmSlot.Value != null && PmSlot.Value.ToString().Trim() != String.Empty)
            {
                _fencingOptions.Add(PM_SLOT, PmSlot.ValueAsInt32().ToString());
            }

            return _fencingOptions;
        }

        #region Validation

        /// <summary>
        /// Enables or disables every PM field together with the PM switch and marks each one valid,
        /// so a field hidden or disabled while invalid shows no leftover error.
        /// </summary>
        private void UpdatePmFields()
        {
            /// Management IP
            ManagementIp.IsChangeAllowed = IsPm.ValueAsBoolean();
            ManagementIp.IsValueValid = true;

            /// PM User Name
            PmUserName.IsChangeAllowed = IsPm.ValueAsBoolean();
            PmUserName.IsValueValid = true;

            /// PM Password
            PmPassword.IsChangeAllowed = IsPm.ValueAsBoolean();
            PmPassword.IsValueValid = true;

            /// PM Type
            PmType.IsChangeAllowed = IsPm.ValueAsBoolean();
            PmType.IsValueValid = true;

            PmOptions.IsChangeAllowed = IsPm.ValueAsBoolean();

            PmSecure.IsChangeAllowed = IsPm.ValueAsBoolean();

            PmPort.IsChangeAllowed = IsPm.ValueAsBoolean();
            PmPort.IsValueValid = true;

            PmSlot.IsChangeAllowed = IsPm.ValueAsBoolean();
            PmSlot.IsValueValid = true;
        }

        /// <summary>
        /// Runs the fence test; validators run only while PM is on, but the validity check below
        /// reads the current state of all these fields either way.
        /// </summary>
        private void Test()
        {
            if (IsPm.ValueAsBoolean())
            {
                /// Cluster
                Cluster.IsValueValid = true;
                Cluster.Accept(new NotEmptyValidator());

                SetPmValidators();
            }
            if (!Cluster.IsValueValid
                || !ManagementIp.IsValueValid
                || !PmUserName.IsValueValid
                || !PmPassword.IsValueValid
                || !PmType.IsValueValid
                || !PmPort.IsValueValid
                || !PmSlot.IsValueValid)
            {
                return;
            }
            // Shown until the background query posts its result over this message.
            TestProgress = "Testing in progress. It will take a few seconds. Please wait...";

            // Values are copied on the UI thread so the worker thread never reads the field
            // models.
            managementIp = ManagementIp.ValueAs<String>();
            pmType = PmType.ValueAs<String>();
            pmUserName = PmUserName.ValueAs<String>();
            pmPassword = PmPassword.ValueAs<String>();
            fencingOptionsData = this.GetFencingOptions();
            dataCenterId = Cluster.ValueAs<VDSGroup>().storage_pool_id.GetValueOrDefault();
            // Captures the calling thread's dispatcher, so the result can be posted back to this
            // thread.
            dispatcher = Dispatcher.CurrentDispatcher;

            ThreadPool.QueueUserWorkItem(TestProc);

        }

        /// <summary>
        /// Resets each PM field to valid before running its validators, so only the current value
        /// decides; port and slot are range-checked to 0..65535, and only while their fields are
        /// shown.
        /// </summary>
        private void SetPmValidators()
        {
            ManagementIp.IsValueValid = true;
            ManagementIp.Accept(new NotEmptyValidator());
            ManagementIp.Accept(new HostAddressValidator());

            PmUserName.IsValueValid = true;
            PmUserName.Accept(new NotEmptyValidator());

            PmPassword.IsValueValid = true;
            PmPassword.Accept(new NotEmptyValidator());

            PmType.IsValueValid = true;
            PmType.Accept(new NotEmptyValidator());

            PmPort.IsValueValid = true;
            if (PmPort.IsAvailable)
            {
                PmPort.Accept(new IntegerValidator { Minimum = 0, Maximum = ushort.MaxValue });
            }

            PmSlot.IsValueValid = true;
            if (PmSlot.IsAvailable)
            {
                PmSlot.Accept(new IntegerValidator { Minimum = 0, Maximum = ushort.MaxValue });
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, using only the values copied in Test; when the query
        /// returns null the progress text is set to an empty string.
        /// </summary>
        void TestProc(object state)
        {
            Thread.Sleep(500);
            string msg = string.Empty;
            // The options object was built from the fields in Test, on the UI thread.
            VdsFencingOptions fenceOptionsData = fencingOptionsData;
            VdcQueryReturnValue retVal = VdcFrontend.Frontend.RunQuery(VdcQueryType.GetNewVdsFenceStatus, new GetNewVdsFenceStatusParameters(VdsID, dataCenterId, managementIp,
                fenceOptionsData, pmType, pmUserName, pmPassword));
            if (retVal != null)
            {
                // Expects the query's return value to be a FenceStatusReturnValue; its text
                // becomes the shown result.
                FenceStatusReturnValue testResult = (FenceStatusReturnValue)retVal.ReturnValue;
                msg = testResult.ToString();
            }
            // TestProgress is set through the dispatcher because binders expect its change
            // notification on the UI thread.
            dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => 
            {
                this.TestProgress = msg;
            }));
        }

        #region Entry point

        /// <summary>
        /// Resets and validates each field; for example, "my host" fails the name pattern because
        /// of the space, and so does an empty or 256-character name.
        /// </summary>
        internal bool Validate()
        {
            /// Name
            Name.IsValueValid = true;
            Name.Accept(new NotEmptyValidator());
            string pattern = string.Format(@"^[0-9a-zA-Z-_\.]{{1,{0}}}$", HOST_NAME_MAX_LIMIT);
            string message = string.Format("This field can't contain blanks or special characters, must be at least one character long, legal values are 0-9, a-z, '_', '.' and a length of up to {0} characters.", HOST_NAME_MAX_LIMIT);
            Name.Accept(new RegexValidator { Expression = pattern, Message = message });

            /// Host name
            Host.IsValueValid = true;
            Host.Accept(new NotEmptyValidator());
            Host.Accept(new HostAddressValidator());

            /// Port
            Port.IsValueValid = true;
            Port.Accept(new NotEmptyValidator());
            Port.Accept(new IntegerValidator { Minimum = 0, Maximum = ushort.MaxValue });

            /// Cluster
            Cluster.IsValueValid = true;
            Cluster.Accept(new NotEmptyValidator());

            // Subnet Mask
            SubnetMask.IsValueValid = true;
            SubnetMask.Accept(new NotEmptyValidator());

            /// Name uniqueness
            string newName = Name.ValueAs<String>();
            // A name already in use is accepted only when it equals OriginalName, ignoring case,
            // which lets a host be saved under its own name.
            if (!DataProvider.IsHostNameUnique(newName))
            {
                if (string.Compare(newName, OriginalName, true) != 0)
                {
                    Name.IsValueValid = false;
                    Name.ValueInvalidityReasons.Add("Name must be unique.");
                }
            }



            // With PM off, the PM fields keep the valid state that UpdatePmFields gives them
            // whenever IsPm changes, so they don't block the result.
            if (IsPm.ValueAsBoolean())
            {
                SetPmValidators();
            }

            return Name.IsValueValid
                && Host.IsValueValid
                && Port.IsValueValid
                && Cluster.IsValueValid
                && ManagementIp.IsValueValid
                && PmUserName.IsValueValid
                && PmPassword.IsValueValid
                && PmType.IsValueValid
                && PmPort.IsValueValid
                && PmSlot.IsValueValid
                && SubnetMask.IsValueValid
                ;
        }

        /// <summary>
        /// Snapshot of the PM values for TestProc, written by Test before the work item is queued.
        /// </summary>
        string managementIp;
        string pmUserName;
        string pmPassword;
        Guid dataCenterId;
        string pmType;
        VdsFencingOptions fencingOptionsData;

        /// <summary>
        /// Dispatcher of the thread that started the test; TestProc posts its result through it.
        /// </summary>
        private Dispatcher dispatcher;
        #endregion

#endregion

    }
}
