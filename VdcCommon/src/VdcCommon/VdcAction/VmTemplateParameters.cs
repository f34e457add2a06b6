using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcAction
{
    /// <summary>
    /// Parameters for creating a template from a master VM.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AddVmTemplateParameters : VdcActionParametersBase
    {
        [DataMember]
        private readonly VmStatic _masterVm;

        [DataMember]
        private readonly string _name;

        /// <summary>
        /// Name and description are fixed at construction and have only getters.
        /// </summary>
        [DataMember]
        private readonly string _description;

        public AddVmTemplateParameters()
        {
        }

        public AddVmTemplateParameters(VmStatic masterVm, string name, string description)
        {
            _masterVm = masterVm;
            _name = name;
            _description = description;
        }

        public VmStatic MasterVm
        {
            get { return _masterVm; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string Description
        {
            get { return _description; }
        }

        // This ID is NEW, and no existing vm guid is used.
        [DataMember]
        public Guid VmTemplateID { get; set; }
    }

    [DataContract]
    public class AddVmTemplateFromImportParameters : AddVmTemplateParameters
    {
        public AddVmTemplateFromImportParameters()
        {
            _vmTemplateNewName = null;
        }
        /// <summary>
        /// Passes a placeholder VmStatic with an empty name and description; the candidate info
        /// defines the template.
        /// </summary>
        public AddVmTemplateFromImportParameters(VdcQueries.CandidateInfoParameters candidateInfoParameters, bool force)
            : base(new VmStatic(), "", "")
        {
            // A null new name keeps the candidate's own name.
            _vmTemplateNewName = null;
            _candidateInfoParameters = candidateInfoParameters;
            Force = force;
        }

        public AddVmTemplateFromImportParameters(VdcQueries.CandidateInfoParameters candidateInfoParameters, string vmTemplateNewName, bool force)
            : base(new VmStatic(), string.Empty, string.Empty)
        {
            _candidateInfoParameters = candidateInfoParameters;
            _vmTemplateNewName = vmTemplateNewName;
            Force = force;
        }

        [DataMember]
        private readonly VdcQueries.CandidateInfoParameters _candidateInfoParameters;

        [DataMember]
        private readonly string _vmTemplateNewName;

        [DataMember]
        public bool Force { get; protected set; }

        public VdcQueries.CandidateInfoParameters CandidateInfoParams
        {
            get { return _candidateInfoParameters; }
        }

        public string VmTemplateNewName
        {
            get { return _vmTemplateNewName; }
        }

    }

    [DataContract]
    public class UpdateVmTemplateParameters : VdcActionParametersBase
    {
        public UpdateVmTemplateParameters(VmTemplate vmTemplate)
        {
            _vmTemplate = vmTemplate;
        }

        [DataMember]
        private readonly VmTemplate _vmTemplate;

        public VmTemplate VmTemplateData
        {
            get { return _vmTemplate; }
        }
    }

    /// <summary>
    /// This parameters class should be inherited by parameters class that wants to add a template id.
    /// Most commands on templates will need the ID of the template. Instead of adding those for each new command Add
    /// it to this class, and have the parameters class inherit it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class VmTemplateParametersBase : VdcActionParametersBase
    {
        /// <summary>
        /// The template id is fixed at construction; only a getter exposes it.
        /// </summary>
        public VmTemplateParametersBase(Guid vmTemplateId)
        {
            _vmTemplateId = vmTemplateId;
        }

        public Guid VmTemplateId
        {
            get { return _vmTemplateId; }
        }


        /// <summary>
        /// Should this action check that all the disk images exists (not deleted)
        /// </summary>
        [DataMember]
        public bool CheckDisksExists { get; set; }

        [DataMember]
        private readonly Guid _vmTemplateId;

        // This member is used to determine those storage domains which the action requires. For example,
        // when copying a template, the user can choose to copy this template only to the choosen storage domains, 
        // and not necessarily to all/
        [DataMember]
        public List<Guid> StorageDomainsList { get; set; }
    }

    [Serializable]
    [DataContract]
    public class VmTemplateImportExportParameters : VmTemplateParametersBase
    {
        /// <summary>
        /// The id, domain and pool are all required here; Images stays null until set.
        /// </summary>
        public VmTemplateImportExportParameters(Guid vmTemplateId, Guid storageDomainId, Guid storagePoolId)
            : base(vmTemplateId)
        {
            StorageDomainId = storageDomainId;
            StoragePoolId = storagePoolId;
        }

        [DataMember]
        public Guid StorageDomainId { get; set; }

        [DataMember]
        public Guid StoragePoolId { get; set; }
        
        [DataMember]
        public List<DiskImage> Images { get; set; }
    }

    [DataContract]
    public class ExportVmTemplateParameters : VmTemplateParametersBase
    {
        public ExportVmTemplateParameters(Guid vmTemplateId, bool force, string path)
            : base(vmTemplateId)
        {
            Force = force;
            Path = path;
        }

        /// <summary>
        /// Force defaults to false.
        /// </summary>
        public ExportVmTemplateParameters(Guid vmTemplateId, string path)
            : this(vmTemplateId, false, path)
        {
        }

        [DataMember]
        public bool Force{ get; set;}

        [DataMember]
        public string Path { get; set;}
    }

    [DataContract]
    public class AddVmTemplateInterfaceParameters : VmTemplateParametersBase
    {
        /// <summary>
        /// templateName is kept beside the id so it can be shown without looking the template up.
        /// </summary>
        public AddVmTemplateInterfaceParameters(Guid vmtId, string templateName, Interface iface)
            : base(vmtId)
        {
            _interface = iface;
            _templateName = templateName;
        }

        [DataMember]
        private readonly Interface _interface;
        [DataMember]
        private readonly string _templateName;

        public Interface Interface
        {
            get { return _interface; }
        }

        public string TemplateName
        {
            get { return _templateName; }
        }
    }
}
