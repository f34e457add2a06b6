/*
 * Code-behind for a WindowView whose three click handlers each set the view model's boot protocol
 * to None, DHCP or static IP.
 */
using System.Windows;
using System.Windows.Controls;
using UI.Common;
using VdcDAL;

namespace UI.WPFClient
{
    /// <summary>
    /// Interaction logic for HostBondView.xaml
    /// </summary>
    public partial class HostBondView : WindowView
    {
        public HostBondView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each handler casts Model to HostBondInterfaceModel, so it throws if the view was given
        /// null or any other model type.
        /// </summary>
        void None_Click(object sender, RoutedEventArgs e)
        {
            ((HostBondInterfaceModel)Model).BootProtocol = NetworkBootProtocol.None;
        }

        void DHCP_Click(object sender, RoutedEventArgs e)
        {
            ((HostBondInterfaceModel)Model).BootProtocol = NetworkBootProtocol.Dhcp;
        }

        void StaticIp_Click(object sender, RoutedEventArgs e)
        {
            ((HostBondInterfaceModel)Model).BootProtocol = NetworkBootProtocol.StaticIp;
        }
   }
}
