/*
 * Extends the VM model with pool settings: pool type, desktop count, and lease period and times.
 * The constructor builds the three pool-type choices and takes default values from `DataProvider`.
 * It also subscribes to `PoolType` changes, so the lease fields are shown only for Time Lease
 * pools. `Validate` runs the base checks and then the pool checks. The VM-name length limit comes
 * from the largest allowed pool size, and the desktop count is capped by the room left in the
 * pool. The general-tab and pool-tab validity flags are set from these results.
 */
using System.Linq;
using VdcDAL;
using Unity;

namespace UI.Common
{
    public class PoolModel : VmModel
    {

        public ChooseFieldModel PoolType { get; private set; }
        public FieldModel NumOfDesktops { get; private set; }
        public FieldModel LeaseTimePeriod { get; private set; }
        public FieldModel LeaseStartTime { get; private set; }
        public FieldModel LeaseEndTime { get; private set; }

        /// <summary>
        /// The number of VMs already in the pool; while editing, it lowers the upper bound that
        /// `Validate` sets for `NumOfDesktops`.
        /// </summary>
        private int assignedVms;

        private bool isPoolTabValid;

        private bool isAddVMMode;

        /// <summary>
        /// True for a new pool, or when the desktop count is zero.
        /// </summary>
        public bool CanDefineVM
        {
            get { return IsNew || NumOfDesktops.ValueAsInt32() == 0; }
        }

        public override bool IsNew
        {
            get
            {
                return base.IsNew;
            }
            // Setting `IsNew` also sets `IsAddVMMode` to the same value, before the base property
            // changes.
            set
            {
                IsAddVMMode = value;
                base.IsNew = value;
            }
        }

        public int AssignedVms
        {
            get { return assignedVms; }
            set
            {
                if (assignedVms != value)
                {
                    assignedVms = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AssignedVms"));
                }
            }
        }

        public bool IsPoolTabValid
        {
            get { return isPoolTabValid; }
            set
            {
                if (isPoolTabValid != value)
                {
                    isPoolTabValid = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsPoolTabValid"));
                }
            }
        }

        public bool IsAddVMMode
        {
            get { return isAddVMMode; }
            set
            {
                if (isAddVMMode != value)
                {
                    isAddVMMode = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsAddVMMode"));
                }
            }
        }

        public PoolModel(IUnityContainer container) : base(container)
        {
            // Kept in a variable so it can be chosen as the default option once the change handler
            // is attached.
            var newPoolModel = new EntityModel(container) { Title = "Automatic", Entity = VmPoolType.Automatic };
            this.PoolType = new ChooseFieldModel()
            {
                Options = new EntityModel[] {
                    newPoolModel,
                    new EntityModel(container) { Title = "Manual", Entity = VmPoolType.Manual },
                    new EntityModel(container) { Title = "Time Lease", Entity = VmPoolType.TimeLease }
                }
            };
            // Attached before `PoolType.Value` is set below, so the initial Automatic selection
            // already hides the lease fields.
            this.PoolType.PropertyChanged += PoolType_PropertyChanged;

            this.NumOfDesktops = new FieldModel() { Value = 1 };
            this.LeaseTimePeriod = new FieldModel() { Value = DataProvider.GetDefaultPoolLeasePeriod() };
            // The lease times are held as short time strings, which `Validate` later checks with
            // `TimeFormatValidator`.
            this.LeaseStartTime = new FieldModel() { Value = DataProvider.GetDefaultPoolLeaseStartTime().ToShortTimeString() };
            this.LeaseEndTime = new FieldModel() { Value = DataProvider.GetDefaultPoolLeaseEndTime().ToShortTimeString() };

            this.IsPoolTabValid = true;

            this.PoolType.Value = newPoolModel;
            this.OSType.Value = VmOsType.Windows;
        }

        /// <summary>
        /// Ignores the property name and rereads the selected option on any change. Hiding sets
        /// only `IsAvailable` and leaves `IsChangeAllowed` as it was.
        /// </summary>
        void PoolType_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var type = (VmPoolType)((EntityModel)this.PoolType.Value).Entity;
            if (type == VmPoolType.TimeLease)
            {
                this.LeaseTimePeriod.IsAvailable = this.LeaseTimePeriod.IsChangeAllowed = true;
                this.LeaseStartTime.IsAvailable = this.LeaseStartTime.IsChangeAllowed = true;
                this.LeaseEndTime.IsAvailable = this.LeaseEndTime.IsChangeAllowed = true;
            }
            else
            {
                this.LeaseTimePeriod.IsAvailable = false;
                this.LeaseStartTime.IsAvailable = false;
                this.LeaseEndTime.IsAvailable = false;
            }
        }

        protected override void FillTemplateList(System.Guid DataCenterId)
        {
            // Drops templates whose `vmt_guid` is `Guid.Empty`; the default is the first remaining
            // template, or null if none remain.
            var templates =
                from a in DataProvider.GetTemplateList(DataCenterId)
                where a.vmt_guid != System.Guid.Empty
                select a;

            this.Template.Options = templates;
            this.Template.Value = templates.FirstOrDefault();
        }

        internal override bool Validate()
        {
            var r = base.Validate();
            this.IsPoolTabValid = true;

            var os = (VmOsType)this.OSType.Value;
            var max = DataProvider.GetMaxVmsInPool();
            // One more than the digit count of the pool maximum. For example, a maximum of 1000
            // gives 5, so Windows names may be up to 15 − 5 = 10 characters and other names up to
            // 64 − 5 = 59.
            var maxLength = max.ToString().Length + 1;
            var windowsVmNamesMaxLength = 15 - maxLength;
            var genericVmNamesMaxLength = 64 - maxLength;

            // The doubled braces escape `string.Format`, so the regex gets a quantifier such as
            // {1,10}.
            var windowsExpression = string.Format("^[0-9a-zA-Z-_]{{1,{0}}}$", windowsVmNamesMaxLength);
            var windowsMessage = string.Format("Name must contain only alphanumeric characters. Maximum length: {0}.", windowsVmNamesMaxLength);
            var genericExpression = string.Format(@"^[-\w]{{1,{0}}}$", genericVmNamesMaxLength);
            var genericMessage = string.Format("Name cannot contain special characters. Maximum length: {0}.", genericVmNamesMaxLength);

            var expression = windowsExpression;
            var message = windowsMessage;

            if (!VM.IsWindows(os))
            {
                expression = genericExpression;
                message = genericMessage;
            }

            // Each `IsValueValid` is reset to true before its validators run, so a result left
            // from an earlier `Validate` call does not carry over.
            this.Name.IsValueValid = true;
            this.Name.Accept(new NotEmptyValidator());
            this.Name.Accept(new RegexValidator { Expression = expression, Message = message });

            this.NumOfDesktops.IsValueValid = true;
            this.NumOfDesktops.Accept(new NotEmptyValidator());
            // A new pool may take up to the maximum. An edited pool may take only the room left:
            // with a maximum of 1000 and 400 VMs assigned, the bound is 600.
            this.NumOfDesktops.Accept(new IntegerValidator { Minimum = 1, Maximum = this.IsNew ? max : max - this.AssignedVms });

            // Lease fields are checked only for Time Lease pools; for other types they are marked
            // valid, since they are hidden and cannot be corrected.
            var type = (VmPoolType)((EntityModel)this.PoolType.Value).Entity;
            if (type == VmPoolType.TimeLease)
            {
                this.LeaseTimePeriod.IsValueValid = true;
                this.LeaseTimePeriod.Accept(new NotEmptyValidator());
                this.LeaseTimePeriod.Accept(new IntegerValidator { Minimum = 1, Maximum = 365 });

                this.LeaseStartTime.IsValueValid = true;
                this.LeaseStartTime.Accept(new NotEmptyValidator());
                this.LeaseStartTime.Accept(new TimeFormatValidator());

                this.LeaseEndTime.IsValueValid = true;
                this.LeaseEndTime.Accept(new NotEmptyValidator());
                this.LeaseEndTime.Accept(new TimeFormatValidator());
            }
            else
            {
                this.LeaseTimePeriod.IsValueValid = true;
                this.LeaseStartTime.IsValueValid = true;
                this.LeaseEndTime.IsValueValid = true;
            }

            // Combined with the general-tab flag set by the base validation, so a failure found
            // there is kept.
            IsGeneralTabValid = IsGeneralTabValid && Name.IsValueValid && NumOfDesktops.IsValueValid;
            // Overwritten from the lease fields only; for non-lease pools these were just set to
            // valid, so the pool tab is then valid.
            IsPoolTabValid = LeaseTimePeriod.IsValueValid && LeaseStartTime.IsValueValid && LeaseEndTime.IsValueValid;

            // The overall result needs the base result and every pool field to pass.
            return r && Name.IsValueValid && NumOfDesktops.IsValueValid && LeaseTimePeriod.IsValueValid && LeaseStartTime.IsValueValid && LeaseEndTime.IsValueValid;
        }
    }
}
