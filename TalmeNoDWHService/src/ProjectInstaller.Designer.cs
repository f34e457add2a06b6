using System.ComponentModel;
using System.Configuration.Install;

namespace TalmeNoDWHService
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer 
    {
        private System.ComponentModel.IContainer components = null;
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller TalmeNoDWHService;

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required method for Designer support - do not modify
        //the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.TalmeNoDWHService = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.NetworkService;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // 
            // TalmeNoDWHService
            // 
            this.TalmeNoDWHService.Description = "TELVATIX Data Warehouse Service";
            this.TalmeNoDWHService.DisplayName = "TELVATIX History Service";
            this.TalmeNoDWHService.ServiceName = "TELVATIXHistoryService";
            this.TalmeNoDWHService.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            this.Installers.AddRange(new System.Configuration.Install.Installer[] { this.serviceProcessInstaller1, this.TalmeNoDWHService });
           
        }

        #endregion

        public ProjectInstaller()
        {
            InitializeComponent();
        }
    }
}
