using System.ComponentModel;
using Unity;

namespace UI.Common
{
    /// <summary>
    /// New/edit dialog of a data center's logical network: name, addresses, description, STP and
    /// an optional VLAN tag (0-4095, saved only while HasVLanTag is set).
    /// </summary>
    public class NetworkModel : Model
    {
        private bool isStpEnabled;
        private bool hasVLanTag;

        public bool IsNew { get; set; }
        public FieldModel Name { get; private set; }
        public FieldModel Address { get; private set; }
        public FieldModel Subnet { get; private set; }
        public FieldModel Gateway { get; private set; }
        public FieldModel Description { get; private set; }
        public FieldModel VLanTag { get; private set; }

        public bool IsStpEnabled
        {
            get { return isStpEnabled; }
            set
            {
                if (isStpEnabled != value)
                {
                    isStpEnabled = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsStpEnabled"));
                }
            }
        }

        public bool HasVLanTag
        {
            get { return hasVLanTag; }
            set
            {
                if (hasVLanTag != value)
                {
                    hasVLanTag = value;
                    // The field is only locked or unlocked; turning the tag off does not clear
                    // VLanTag.Value.
                    VLanTag.IsChangeAllowed = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasVLanTag"));
                }
            }
        }

        public NetworkModel(IUnityContainer container)
        {
            Name = new FieldModel();
            Address = new FieldModel();
            Subnet = new FieldModel();
            Gateway = new FieldModel();
            Description = new FieldModel();
            // Starts locked to match hasVLanTag, which starts false.
            VLanTag = new FieldModel { IsChangeAllowed = false };
        }

        /// <summary>
        /// The name is required and may not hold spaces; addresses, when given, must be IP
        /// addresses; the VLAN tag is checked only while HasVLanTag is set.
        /// </summary>
        internal bool Validate()
        {
            // Each field is reset to valid before its validators run, so an error from an earlier
            // call does not stick after the value is fixed.
            Name.IsValueValid = true;
            Name.Accept(new NotEmptyValidator());
            Name.Accept(new RegexValidator { Expression = RegexValidator.NoSpacesRegex, Message = RegexValidator.NoSpacesMessage });

            Address.IsValueValid = true;
            Address.Accept(new RegexValidator { Expression = RegexValidator.IpAddressRegex, Message = RegexValidator.IpAddressMessage });
            Subnet.IsValueValid = true;
            Subnet.Accept(new RegexValidator { Expression = RegexValidator.IpAddressRegex, Message = RegexValidator.IpAddressMessage });
            Gateway.IsValueValid = true;
            Gateway.Accept(new RegexValidator { Expression = RegexValidator.IpAddressRegex, Message = RegexValidator.IpAddressMessage });

            // Reset before the check so a tag that was turned off keeps no old error.
            VLanTag.IsValueValid = true;
            if (HasVLanTag)
            {
                VLanTag.Accept(new NotEmptyValidator());
                // 0-4095 is the 12-bit VLAN ID range (2^12 = 4096 values).
                VLanTag.Accept(new IntegerValidator { Minimum = 0, Maximum = 4095 });
            }

            // All validators have already run, so every invalid field is marked, not only the
            // first.
            return Name.IsValueValid && Address.IsValueValid && Subnet.IsValueValid && Gateway.IsValueValid && VLanTag.IsValueValid;
        }
    }
}
