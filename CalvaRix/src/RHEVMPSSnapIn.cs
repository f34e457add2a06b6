/*
 * Registers the cmdlets in this assembly as a PowerShell snap-in. RunInstaller(true) lets the .NET
 * installer tools find and register it, and Name is the name it is loaded under.
 */
using System.Management.Automation;
using System.ServiceProcess;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;

namespace CalvaRix
{
    [RunInstaller(true)]
    public class RHEVMPSSnapIn : PSSnapIn
    {
        public RHEVMPSSnapIn() : base() { }
        public override string Name { get { return "RHEVMPSSnapIn"; } }
        public override string Vendor { get { return "PririVia Inc."; } }
        public override string VendorResource { get { return "RHEVMPSSnapIn,PririVia"; } }
        public override string Description { get { return "This is a PowerShell snap-in for PririVia Enterprise Virtualisation Management Command Line Interface."; } }
    }
}
