/*
 * Defines parameters that add a host name and domain to VM creation, and a create command that
 * attaches a sysprep answer file. The command's constructor builds the sysprep text before
 * execution and stores it in the shared creation struct, so the base command's InitData adds its
 * own keys next to it when Execute runs.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using CookComputing.XmlRpc;

using VdsBroker.VdsBroker;
using VdcUtils;
using VdcCommon.VDSCommands;
using VdcCommon;


namespace VdsBroker
{
    /// <summary>
    /// Holds the host name and domain that are passed to the sysprep generator; both are fixed when
    /// the object is constructed.
    /// </summary>
    public class CreateVmFromSysPrepVDSCommandParameters : CreateVmVDSCommandParameters
    {
        private readonly string _hostName;
        private readonly string _domain;

        public CreateVmFromSysPrepVDSCommandParameters(int vdsId, VdcDAL.VM vm, string hostName, string domain)
            : base(vdsId, vm)
        {
            _hostName = hostName;
            _domain = domain;
        }

        public string HostName
        {
            get
            {
                return _hostName;
            }
        }

        public string Domain
        {
            get
            {
                return _domain;
            }
        }
    }

    /*  
     * 
     * Create VM from sysprep command.
     */
    internal class CreateVmFromSysPrepVDSCommand : CreateVDSCommand
    {
        public CreateVmFromSysPrepVDSCommand(CreateVmFromSysPrepVDSCommandParameters parameters)
            : base(parameters)
        {
            string sysPrep = string.Empty;
            // Sysprep text is generated only for a VM that is based on a template (non-empty
            // template id) or is marked for reinitialization; otherwise nothing is attached.
            if (parameters.Vm.vmt_guid != Guid.Empty || parameters.Vm.IsReinitialize)
            {
                sysPrep = SysprepHandler.GetSysPrep(parameters.Vm, parameters.HostName, parameters.Domain);
            }
            
            // An empty result adds no key; non-empty text is encoded as UTF-8 bytes, which the
            // XML-RPC library sends as base64.
            if (sysPrep != string.Empty)
            {
                UTF8Encoding encoder = new UTF8Encoding();
                byte[] bytes = encoder.GetBytes(sysPrep);
                mCreateInfo.Add(VdsProperties.sysprepInf, bytes);
            }
        }
    }
}
