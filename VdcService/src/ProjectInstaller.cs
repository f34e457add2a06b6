/*
 * Installer found by the install tooling through RunInstaller(true), whose constructor builds two
 * installers: one that runs the service process under the NetworkService account, and one that
 * registers the service for automatic start once MSDTC has started.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace VdcService
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private IContainer components;
        private ServiceProcessInstaller serviceProcessInstaller1;
        private ServiceInstaller serviceInstaller1;

        /// <summary>
        /// Releases the component container only on an explicit dispose, then lets the base
        /// installer clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            // service installation properties
            serviceProcessInstaller1 = new ServiceProcessInstaller();
            serviceInstaller1 = new ServiceInstaller();

            // usernames are not in use since we are running as network service
            serviceProcessInstaller1.Account = ServiceAccount.NetworkService;
            serviceProcessInstaller1.Password = null;
            serviceProcessInstaller1.Username = null;

            // service properties : display name, type,
            serviceInstaller1.Description = "PririVia Enterprise Virtualization Management Service";
            serviceInstaller1.DisplayName = "CALVEREN Manager";
            serviceInstaller1.ServiceName = "BeltaRex";
            serviceInstaller1.ServicesDependedOn = new String[] { "MSDTC" }; // wWe need MSDTC to be up and running before we wake up
            serviceInstaller1.StartType = ServiceStartMode.Automatic;
            serviceInstaller1.AfterInstall += new InstallEventHandler(serviceInstaller1_AfterInstall);

            Installers.AddRange(new Installer[] { serviceProcessInstaller1, serviceInstaller1 });
        }

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        private void serviceInstaller1_AfterInstall(object sender, InstallEventArgs e)
        {
        }
    }

}
