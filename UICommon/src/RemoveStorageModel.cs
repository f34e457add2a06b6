using Unity;

namespace UI.Common
{
    /// <summary>
    /// A model for removing storage: a host list plus a Format flag that starts as false. Validate
    /// succeeds only when a host is selected.
    /// </summary>
    public class RemoveStorageModel : Model
    {
        public ListModel HostList { get; private set; }

        public FieldModel Format { get; private set; }

        public RemoveStorageModel(UnityContainer container)
        {
            HostList = container.Resolve<ListModel>();

            Format = container.Resolve<FieldModel>();
            Format.Value = false;
        }

        internal bool Validate()
        {
            // The result is stored through ValidationDecorator and then read back, so the view and
            // the caller see the same flag.
            ValidationDecorator.SetIsValid(HostList, HostList.SelectedItem != null);
            return ValidationDecorator.GetIsValid(HostList);
        }
    }
}
