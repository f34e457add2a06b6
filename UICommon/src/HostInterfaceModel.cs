/*
 * Edits one host network interface: the attached network, the boot protocol, and a static address,
 * subnet and gateway. Address, Subnet and Gateway can be edited only when the boot protocol is
 * StaticIp and the chosen network has a non-empty id. UpdateCanSpecify recomputes this whenever
 * the network choice or the boot protocol changes. Validate requires a network and, under that
 * same condition, checks Address and Subnet as dotted IPv4 addresses.
 */
using System.ComponentModel;
using System;
using Unity;

namespace UI.Common
{
    public class HostInterfaceModel : EntityModel
    {
        private string name;
        private VdcDAL.NetworkBootProtocol bootProtocol;
        /// <summary>
        /// This starts as true; the class only stores it and raises PropertyChanged.
        /// </summary>
        private bool noneBootProtocolAvailable = true;

        public FieldModel Address { get; private set; }
        public FieldModel Subnet { get; private set; }
        public FieldModel Gateway { get; private set; }
        public ChooseFieldModel Network { get; private set; }
        public FieldModel CheckConnectivity { get; private set; }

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

        public VdcDAL.NetworkBootProtocol BootProtocol
        {
            get { return bootProtocol; }
            set
            {
                if (bootProtocol != value)
                {
                    bootProtocol = value;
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

        public HostInterfaceModel(IUnityContainer container) : base(container)
        {
            Address = new FieldModel();
            Subnet = new FieldModel();
            Gateway = new FieldModel();
            Network = new ChooseFieldModel();
            Network.ValueChanged += Network_ValueChanged;
            CheckConnectivity = new FieldModel();

            // Runs the rule once without an event, because FieldModel creates the three address
            // fields as editable and they must start with the right editability.
            Network_ValueChanged(null, null);
        }

        private void Network_ValueChanged(object sender, EventArgs e)
        {
            UpdateCanSpecify();
        }

        void BootProtocolChanged()
        {
            UpdateCanSpecify();

            // Clears errors left from the previous protocol so they do not stay on fields that may
            // now be locked.
            Address.IsValueValid = true;
            Subnet.IsValueValid = true;
            Gateway.IsValueValid = true;
        }

        void UpdateCanSpecify()
        {
            VdcDAL.network network = Network.ValueAs<VdcDAL.network>();
            // A chosen network whose id is Guid.Empty counts as no network, so the fields stay
            // locked.
            Address.IsChangeAllowed = Subnet.IsChangeAllowed = Gateway.IsChangeAllowed = IsStaticAddress && network != null && network.id != Guid.Empty;
        }

        internal virtual bool Validate()
        {
            Network.IsValueValid = true;
            Network.Accept(new NotEmptyValidator());

            // These are reset before the check, so when the static-address condition fails,
            // earlier errors are cleared and both fields count as valid.
            Address.IsValueValid = true;
            Subnet.IsValueValid = true;
            if (IsStaticAddress && Network.ValueAs<VdcDAL.network>() != null && Network.ValueAs<VdcDAL.network>().id != Guid.Empty)
            {
                Address.Accept(new NotEmptyValidator());
                Address.Accept(new RegexValidator { Expression = @"^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$"
                    , Message = "This field must contain an IP address in format xxx.xxx.xxx.xxx" });

                Subnet.Accept(new NotEmptyValidator());
                Subnet.Accept(new RegexValidator { Expression = @"^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$"
                    , Message = "This field must contain an IP address in format xxx.xxx.xxx.xxx" });
            }

            // Gateway is not checked and is not part of the result.
            return Network.IsValueValid && Address.IsValueValid && Subnet.IsValueValid;
        }
    }
}
