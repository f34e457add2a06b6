using System.ComponentModel;
using Unity;

namespace UI.Common
{
    /// <summary>
    /// Management network dialog of a host: the network (Entity), the interface it runs on, its
    /// boot protocol and addresses; address fields are editable only for a static boot protocol.
    /// </summary>
    public class HostManagementNetworkModel : EntityModel
    {
        private VdcDAL.NetworkBootProtocol bootProtocol;
        /// <summary>
        /// Starts true; the setter raises a change only when the value actually differs.
        /// </summary>
        private bool noneBootProtocolAvailable = true;

        public new VdcDAL.network Entity
        {
            get { return base.Entity as VdcDAL.network; }
            set { base.Entity = value; }
        }

        public ChooseFieldModel Interface { get; private set; }
        public FieldModel Address { get; private set; }
        public FieldModel Subnet { get; private set; }
        public FieldModel Gateway { get; private set; }
        public FieldModel CheckConnectivity { get; private set; }

        public VdcDAL.NetworkBootProtocol BootProtocol
        {
            get { return bootProtocol; }
            set
            {
                // Equal values are ignored so BootProtocolChanged does not clear the address
                // fields' errors for nothing.
                if (bootProtocol != value)
                {
                    bootProtocol = value;
                    // Runs before the notification so listeners already see the updated
                    // IsChangeAllowed flags.
                    BootProtocolChanged();
                    OnPropertyChanged(new PropertyChangedEventArgs("BootProtocol"));
                }
            }
        }

        public bool NoneBootProtocolAvailable
        {
            get { return noneBootProtocolAvailable; }
            set
            {
                if (noneBootProtocolAvailable != value)
                {
                    noneBootProtocolAvailable = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("NoneBootProtocolAvailable"));
                }
            }
        }

        public bool IsStaticAddress
        {
            get { return BootProtocol == VdcDAL.NetworkBootProtocol.StaticIp; }
        }

        public HostManagementNetworkModel(IUnityContainer container) : base(container)
        {
            Interface = new ChooseFieldModel();
            Address = new FieldModel();
            Subnet = new FieldModel();
            Gateway = new FieldModel();
            CheckConnectivity = new FieldModel();

            // bootProtocol still holds the enum default here, so the address fields start editable
            // only if that default is StaticIp.
            BootProtocolChanged();
        }

        void BootProtocolChanged()
        {
            // Validity is also reset because a field locked for a non-static protocol would
            // otherwise keep a stale invalid mark it can no longer be edited to clear.
            Address.IsChangeAllowed = Subnet.IsChangeAllowed = Gateway.IsChangeAllowed = IsStaticAddress;

            Address.IsValueValid = true;
            Subnet.IsValueValid = true;
            Gateway.IsValueValid = true;
        }

        /// <summary>
        /// An interface must be chosen; address and subnet are checked only for a static address.
        /// </summary>
        internal bool Validate()
        {
            Interface.IsValueValid = true;
            Interface.Accept(new NotEmptyValidator());

            // Reset before checking so switching away from static leaves no error from an earlier
            // call; Gateway is not checked and does not affect the result.
            Address.IsValueValid = true;
            Subnet.IsValueValid = true;
            if (IsStaticAddress)
            {
                Address.Accept(new NotEmptyValidator());
                Address.Accept(new RegexValidator { Expression = RegexValidator.IpAddressRegex, Message = RegexValidator.IpAddressMessage });

                Subnet.Accept(new NotEmptyValidator());
                Subnet.Accept(new RegexValidator { Expression = RegexValidator.IpAddressRegex, Message = RegexValidator.IpAddressMessage });
            }

            // Every field is checked before the result is combined, so all errors show at once.
            return Interface.IsValueValid && Address.IsValueValid && Subnet.IsValueValid;
        }
    }
}
