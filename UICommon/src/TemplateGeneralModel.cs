using System.Collections.Generic;
using System.ComponentModel;
using Unity;
using VdcDAL;

namespace UI.Common
{
    /// <summary>
    /// Template's general sub-tab model.
    /// </summary>
    public class TemplateGeneralModel : EntityModel
    {
        #region Properties

        /// <summary>
        /// Gets or sets CPU info (e.g. '1 Socket, 2 Cores per Socket').
        /// </summary>
        public string CpuInfo
        {
            get
            {
                return cpuInfo;
            }

            set
            {
                if (cpuInfo != value)
                {
                    cpuInfo = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CpuInfo"));
                }
            }
        }

        #endregion

        #region Members

        string cpuInfo;
        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateGeneralModel" /> class.
        /// </summary>
        /// <param name="container">Container.</param>
        public TemplateGeneralModel(IUnityContainer container)
            : base(container)
        {
            Title = "General";
        }

        /// <summary>
        /// Called when entity has changed.
        /// </summary>
        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            // A null entity leaves CpuInfo at its last value rather than clearing it.
            if (Entity != null)
            {
                UpdateProperties();
            }
        }

        /// <summary>
        /// Called when entity has signaled a property change.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);

            // Entity property has changed
            if (e.PropertyName == "num_of_cpus")
            {
                // Only num_of_cpus triggers a refresh. Changes to the socket or core fields alone
                // do not update CpuInfo.
                UpdateProperties();
            }
        }

        void UpdateProperties()
        {
            VmTemplate template;

            // The check is for the exact type, so subclasses of VmTemplate fall through to the
            // final return.
            if (Entity.GetType() == typeof(VmTemplate))
            {
                template = (VmTemplate)Entity;
            }
            else if (Entity.GetType() == typeof(KeyValuePair<VmTemplate, List<DiskImage>>))
            {
                template = ((KeyValuePair<VmTemplate, List<DiskImage>>)Entity).Key;
            }
            else
            {
                // An unrecognized entity type leaves CpuInfo unchanged.
                return;
            }

            // For example, 4 CPUs, 2 sockets and 2 cores give "4 (2 Sockets, 2 Cores per Socket)".
            CpuInfo = string.Format("{0} ({1} Sockets, {2} Cores per Socket)", template.num_of_cpus, template.num_of_sockets, template.cpu_per_socket);
        }
        #endregion
    }
}
