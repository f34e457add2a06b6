using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlInclude(typeof(RunVmOnceParams))]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class RunVmParams : VmOperationParameterBase
    {
        private BootSequence? bootSequenceField;
        private bool bootSequenceFieldSpecified;
        private string diskPathField;
        private bool kvmEnableField;
        private bool runAndPauseField;
        private bool? useVncField;
        private bool useVncFieldSpecified;
        private bool acpiEnableField;
        private bool? win2kHackEnableField;
        private bool win2kHackEnableFieldSpecified;
        private string customPropertiesField;
        private string floppyPathField;
        private string clientIpField;
        private VdcUser requestingUserField;
        private bool _internalField;
        private guid destinationVdsIdField;
        private bool reinitializeField;
        private bool? runAsStatelessField;
        private bool runAsStatelessFieldSpecified;
        private string initrd_urlField;
        private string kernel_urlField;
        private string kernel_paramsField;

        public RunVmParams(Guid vmId)
            : base(vmId)
        {
            _internal = false;
            DiskPath = String.Empty;
            KvmEnable = true;
            AcpiEnable = true;
        }

        /// <summary>
        /// Default constructor for serialization
        /// </summary>
        public RunVmParams()
        {
            _internal = false;
            DiskPath = String.Empty;
            KvmEnable = true;
            AcpiEnable = true;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 0)]
        public BootSequence? BootSequence
        {
            get { return bootSequenceField; }
            set
            {
                if (bootSequenceField != value)
                {
                    bootSequenceField = value;
                    RaisePropertyChanged("BootSequence");
                }
                bootSequenceFieldSpecified = value.HasValue;
            }
        }

        [XmlIgnore]
        public bool BootSequenceSpecified
        {
            get { return bootSequenceFieldSpecified; }
            set
            {
                if (bootSequenceFieldSpecified != value)
                {
                    bootSequenceFieldSpecified = value;
                    RaisePropertyChanged("BootSequenceSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public string DiskPath
        {
            get { return diskPathField; }
            set
            {
                if (diskPathField != value)
                {
                    diskPathField = value;
                    RaisePropertyChanged("DiskPath");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public bool KvmEnable
        {
            get { return kvmEnableField; }
            set
            {
                if (kvmEnableField != value)
                {
                    kvmEnableField = value;
                    RaisePropertyChanged("KvmEnable");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 3)]
        public bool RunAndPause
        {
            get { return runAndPauseField; }
            set
            {
                if (runAndPauseField != value)
                {
                    runAndPauseField = value;
                    RaisePropertyChanged("RunAndPause");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 4)]
        public bool? UseVnc
        {
            get { return useVncField; }
            set
            {
                if (useVncField != value)
                {
                    useVncField = value;
                    RaisePropertyChanged("UseVnc");
                }
                useVncFieldSpecified = value.HasValue;
            }
        }

        [XmlIgnore]
        public bool UseVncSpecified
        {
            get { return useVncFieldSpecified; }
            set
            {
                if (useVncFieldSpecified != value)
                {
                    useVncFieldSpecified = value;
                    RaisePropertyChanged("UseVncSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 5)]
        public bool AcpiEnable
        {
            get { return acpiEnableField; }
            set
            {
                if (acpiEnableField != value)
                {
                    acpiEnableField = value;
                    RaisePropertyChanged("AcpiEnable");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 6)]
        public bool? Win2kHackEnable
        {
            get { return win2kHackEnableField; }
            set
            {
                if (win2kHackEnableField != value)
                {
                    win2kHackEnableField = value;
                    RaisePropertyChanged("Win2kHackEnable");
                }
                win2kHackEnableFieldSpecified = value.HasValue;
            }
        }

        [XmlIgnore]
        public bool Win2kHackEnableSpecified
        {
            get { return win2kHackEnableFieldSpecified; }
            set
            {
                if (win2kHackEnableFieldSpecified != value)
                {
                    win2kHackEnableFieldSpecified = value;
                    RaisePropertyChanged("Win2kHackEnableSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 7)]
        public string CustomProperties
        {
            get { return customPropertiesField; }
            set
            {
                if (customPropertiesField != value)
                {
                    customPropertiesField = value;
                    RaisePropertyChanged("CustomProperties");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 8)]
        public string FloppyPath
        {
            get { return floppyPathField; }
            set
            {
                if (floppyPathField != value)
                {
                    floppyPathField = value;
                    RaisePropertyChanged("FloppyPath");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 9)]
        public string ClientIp
        {
            get { return clientIpField; }
            set
            {
                if (clientIpField != value)
                {
                    clientIpField = value;
                    RaisePropertyChanged("ClientIp");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 10)]
        public VdcUser RequestingUser
        {
            get { return requestingUserField; }
            set
            {
                if (!object.ReferenceEquals(requestingUserField, value))
                {
                    requestingUserField = value;
                    RaisePropertyChanged("RequestingUser");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 11)]
        public bool _internal
        {
            get { return _internalField; }
            set
            {
                if (_internalField != value)
                {
                    _internalField = value;
                    RaisePropertyChanged("_internal");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 12)]
        public guid DestinationVdsId
        {
            get { return destinationVdsIdField; }
            set
            {
                if ((nguid)destinationVdsIdField != (nguid)value)
                {
                    destinationVdsIdField = value;
                    RaisePropertyChanged("DestinationVdsId");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 13)]
        public bool Reinitialize
        {
            get { return reinitializeField; }
            set
            {
                if (reinitializeField != value)
                {
                    reinitializeField = value;
                    RaisePropertyChanged("Reinitialize");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 14)]
        public bool? RunAsStateless
        {
            get { return runAsStatelessField; }
            set
            {
                if (runAsStatelessField != value)
                {
                    runAsStatelessField = value;
                    RaisePropertyChanged("RunAsStateless");
                }
                runAsStatelessFieldSpecified = value.HasValue;
            }
        }

        [XmlIgnore]
        public bool RunAsStatelessSpecified
        {
            get { return runAsStatelessFieldSpecified; }
            set
            {
                if (runAsStatelessFieldSpecified != value)
                {
                    runAsStatelessFieldSpecified = value;
                    RaisePropertyChanged("RunAsStatelessSpecified");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 15)]
        public string initrd_url
        {
            get { return initrd_urlField; }
            set
            {
                if (initrd_urlField != value)
                {
                    initrd_urlField = value;
                    RaisePropertyChanged("initrd_url");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 16)]
        public string kernel_url
        {
            get { return kernel_urlField; }
            set
            {
                if (kernel_urlField != value)
                {
                    kernel_urlField = value;
                    RaisePropertyChanged("kernel_url");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 17)]
        public string kernel_params
        {
            get { return kernel_paramsField; }
            set
            {
                if (kernel_paramsField != value)
                {
                    kernel_paramsField = value;
                    RaisePropertyChanged("kernel_params");
                }
            }
        }
    }
}
