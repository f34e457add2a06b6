/*
 * A list model for importing templates. It holds the source storage and pool, plus two choice
 * fields for the destination storage and the cluster. Detail models are resolved from the Unity
 * container. Changing the selection rebuilds a display string from the selected template. Validate
 * requires both choice fields to be non-empty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Unity;
using System.Collections.ObjectModel;
using VdcDAL;

namespace UI.Common
{
    public class ImportTemplateModel : ListModel
    {
        public storage_domain_static SourceStorage { get; set; }

        public storage_pool StoragePool { get; set; }

        public ChooseFieldModel DestinationStorage { get; private set; }

        public ChooseFieldModel Cluster { get; private set; }

        private string nameAndDescription;
        /// <summary>
        /// Notifies only when the text really changes, so assigning the same string raises no
        /// event.
        /// </summary>
        public string NameAndDescription
        {
            get
            {
                return nameAndDescription;
            }
            set
            {
                if (nameAndDescription != value)
                {
                    nameAndDescription = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("NameAndDescription"));
                }
            }
        }

        public ImportTemplateModel(IUnityContainer container)
            : base(container)
        {
            DestinationStorage = new ChooseFieldModel();
            Cluster = new ChooseFieldModel();
        }

        protected override void InitDetailModels()
        {
            base.InitDetailModels();
            // Assigned after the base call, so this three-model collection replaces whatever the
            // base set up.
            DetailModels = new ObservableCollection<EntityModel>
                { 
                    (EntityModel) Container.Resolve<TemplateGeneralModel>(),
                    (EntityModel) Container.Resolve<TemplateImportInterfaceListModel>(),
                    (EntityModel) Container.Resolve<TemplateImportDiskListModel>()
                  };
        }

        internal bool Validate()
        {
            // Reset to true before visiting, so a failure from an earlier call does not persist;
            // NotEmptyValidator can only turn it false.
            DestinationStorage.IsValueValid = true;
            DestinationStorage.Accept(new NotEmptyValidator());

            Cluster.IsValueValid = true;
            Cluster.Accept(new NotEmptyValidator());

            // Both fields are validated before this line, so each shows its own state even when
            // the other fails.
            return DestinationStorage.IsValueValid && Cluster.IsValueValid;
        }

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();

            if (SelectedItem != null)
            {
                // SelectedItem must be a KeyValuePair<VmTemplate, List<DiskImage>>; any other type
                // throws here.
                var template = (KeyValuePair<VmTemplate, List<DiskImage>>)SelectedItem;
                // For example, name "base" with description "web" gives "base [web]", and an empty
                // description gives just "base".
                NameAndDescription = string.Format("{0}{1}", template.Key.name,
                    !string.IsNullOrEmpty(template.Key.description) ? " [" + template.Key.description + "]" : string.Empty);
            }
            else
            {
                NameAndDescription = string.Empty;
            }
        }

    }
}
