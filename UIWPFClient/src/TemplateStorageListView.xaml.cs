/*
 * List view that loads its XAML and exposes its model as a StorageTemplateListModel.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using UI.Common;

namespace UI.WPFClient
{
    public partial class StorageTemplateListView : ListView
	{
        public new StorageTemplateListModel Model
        {
            get
            {
                return base.Model as StorageTemplateListModel;
            }
            set
            {
                base.Model = value;
            }
        }

		/// <summary>
		/// Unity sets these properties when the container resolves the view; constructing it with
		/// new leaves them null.
		/// </summary>
		[Dependency]
		public IUnityContainer Container { get; set; }

		[Dependency]
		public WindowManager WindowManager { get; set; }

        public StorageTemplateListView()
		{
			this.InitializeComponent();
		}
	}
}
