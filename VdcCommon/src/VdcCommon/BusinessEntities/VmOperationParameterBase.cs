using System;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [XmlInclude(typeof(HibernateVmParameters))]
    [XmlInclude(typeof(SetVmTicketParameters))]
    [XmlInclude(typeof(MonitorCommandParameters))]
    [XmlInclude(typeof(ChangeVMClusterParameters))]
    [XmlInclude(typeof(AddVMFromImportCandidateParameters))]    
    [XmlInclude(typeof(UpdateVmDiskParameters))]
    [XmlInclude(typeof(TryBackToAllSnapshotsOfVmParameters))]
    [XmlInclude(typeof(RestoreAllSnapshotsParameters))]
    [XmlInclude(typeof(RemoveVmInterfaceParameters))]
    [XmlInclude(typeof(AddVmInterfaceParameters))]
    [XmlInclude(typeof(SetDedicatedVmParameters))]
    [XmlInclude(typeof(MigrateVmParameters))]
    [XmlInclude(typeof(MigrateVmToServerParameters))]
    [XmlInclude(typeof(PowerClientMigrateOnConnectCheckParameters))]
    [XmlInclude(typeof(MergeSnapshotParamenters))]
    [XmlInclude(typeof(CreateAllSnapshotsFromVmParameters))]
    [XmlInclude(typeof(ExportVmParameters))]
    [XmlInclude(typeof(VmManagementParametersBase))]
    [XmlInclude(typeof(AddVmFromScratchParameters))]
    [XmlInclude(typeof(AddVmAndAttachToPoolParameters))]
    [XmlInclude(typeof(AddDiskToVmParameters))]
    [XmlInclude(typeof(AddVmAndAttachToUserParameters))]
    [XmlInclude(typeof(AddVmFromTemplateParameters))]
    [XmlInclude(typeof(RemoveDisksFromVmParameters))]
    [XmlInclude(typeof(ChangeDiskCommandParameters))]
    [XmlInclude(typeof(LogoffVmParameters))]
    [XmlInclude(typeof(RunVmParams))]
    [XmlInclude(typeof(RunVmOnceParams))]
    [XmlInclude(typeof(StopVmParameters))]
    [XmlInclude(typeof(ShutdownVmParameters))]
    [XmlInclude(typeof(RemoveVmParameters))]
    [XmlInclude(typeof(RemoveVmFromImportExportParamenters))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://service.engine.belraro.org")]
    public class VmOperationParameterBase : VdcActionParametersBase
    {
        
        private guid vmIdField;

        public VmOperationParameterBase()
        {
        }

        public VmOperationParameterBase(Guid vmId)
        {
            this.VmId = (guid)vmId;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0, Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public guid VmId
        {
            get
            {
                return this.vmIdField;
            }
            set
            {
                if (((nguid)this.vmIdField != (nguid)value))
                {
                    this.vmIdField = value;
                    this.RaisePropertyChanged("VmId");
                }
            }
        }
    }
}
