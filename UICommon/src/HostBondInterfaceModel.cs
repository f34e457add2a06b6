using Unity;

namespace UI.Common
{
    /// <summary>
    /// Bond dialog of the host's network interfaces: the interface form (network, boot protocol,
    /// addresses, connectivity check) plus the bond to create or keep and its bonding options.
    /// </summary>
    public class HostBondInterfaceModel : HostInterfaceModel
    {
        public ChooseFieldModel Bond { get; private set; }
        public FieldModel BondingOptions { get; private set; }

        public HostBondInterfaceModel(IUnityContainer container) : base(container)
        {
            Bond = new ChooseFieldModel();
            BondingOptions = new FieldModel();
        }

        /// <summary>
        /// A bond name must be chosen besides the interface form's own checks.
        /// </summary>
        internal override bool Validate()
        {
            bool isValid = base.Validate();

            Bond.IsValueValid = true;
            Bond.Accept(new NotEmptyValidator());

            return isValid && Bond.IsValueValid;
        }
    }
}
