/*
 * Edits a network interface's name, network, NIC type and MAC address, and Validate checks all
 * four together before a save.
 */
using System.ComponentModel;

namespace UI.Common
{
    public class VmInterfaceModel : Model
    {
        public bool IsNew { get; set; }
        public FieldModel Name { get; private set; }
        public ChooseFieldModel Network { get; private set; }
        public ChooseFieldModel NicType { get; private set; }
        public FieldModel MAC { get; private set; }

        public VmInterfaceModel()
        {
            Name = new FieldModel();
            Network = new ChooseFieldModel();
            NicType = new ChooseFieldModel();
            MAC = new FieldModel();
            MAC.PropertyChanged += new PropertyChangedEventHandler(MAC_PropertyChanged);
        }

        /// <summary>
        /// When MAC becomes read-only, any error on it is cleared, which matches Validate skipping
        /// MAC while it cannot be changed.
        /// </summary>
        void MAC_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChangeAllowed" && !MAC.IsChangeAllowed) {
                MAC.IsValueValid = true;
            }
        }

        internal bool Validate()
        {
            Name.IsValueValid = true;
            Name.Accept(new NotEmptyValidator());
            // \w allows letters, digits and underscore, so eth_0 passes and eth-0 fails.
            Name.Accept(new RegexValidator { Expression = "^\\w+$", Message = "Name must contain alphanumeric characters only." });

            Network.IsValueValid = true;
            Network.Accept(new NotEmptyValidator());

            NicType.IsValueValid = true;
            NicType.Accept(new NotEmptyValidator());

            MAC.IsValueValid = true;
            if (MAC.IsChangeAllowed) {
                MAC.Accept(new NotEmptyValidator());
                // The value must be six pairs of hex digits, each optionally followed by a colon,
                // so both 00:1A:2B:3C:4D:5E and 001A2B3C4D5E pass.
                MAC.Accept(new RegexValidator { Expression = "^([\\dabcdefABCDEF]{2}:?){6}$", Message = "Invalid MAC address" });
            }

            return Name.IsValueValid && Network.IsValueValid && NicType.IsValueValid && MAC.IsValueValid;
        }
    }
}
