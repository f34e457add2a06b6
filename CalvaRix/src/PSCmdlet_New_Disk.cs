/*
 * Builds a CLIImage disk description from its parameters and writes it to the pipeline; this
 * cmdlet runs no backend query or action itself. The enum-valued parameters are exposed as strings
 * backed by private enum fields with defaults: System disk type, Sparse volume type and Unassigned
 * format. The two switches also record whether they were bound at all, so the image can tell "not
 * given" apart from "given as false". Only the default parameter set produces output; any other
 * set raises the invalid-parameter-set error.
 */
using System;
using System.Management.Automation;
using VdcBLL = VdcFrontend.Frontend;

namespace CalvaRix
{
    using CalvaRix.Extentions.Validation.General;
    using static CalvaRix.Infrastructure.Providers;
    using VdcCommon;
    using VdcDAL;

    [Cmdlet(VerbsCommon.New, "Disk", DefaultParameterSetName = DEFAULT_PARAM_SET)]
    public class PSCmdlet_New_Disk : CLIVmCmdlet
    {
        private DiskInterface _diskInterface;
        /// <summary>
        /// These initial values are what the image receives when the matching parameter is omitted.
        /// </summary>
        private DiskType _diskType = VdcDAL.DiskType.System;
        private VolumeType _volType = VdcDAL.VolumeType.Sparse;
        private VolumeFormat _voFormat = VdcDAL.VolumeFormat.Unassigned;
        /// <summary>
        /// When the matching switch is never bound this stays false, and the Defined flag tells
        /// that apart from an explicit false.
        /// </summary>
        private bool _wipeAfterDelete;
        private bool _Bootable;

        [Parameter(Position = 0, ParameterSetName = DEFAULT_PARAM_SET, Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [ValidateRange(1, 2047)]
        public int DiskSize
        {
            get; set;
        }

        [Parameter(ParameterSetName = DEFAULT_PARAM_SET, ValueFromPipelineByPropertyName = true)]
        [ValidateEnumMemeber(typeof(VolumeFormat), "VolumeFormat", "Unassigned")]
        public string VolumeFormat
        {
            get { return _voFormat.ToString(); }
            // Enum.Parse is called without ignore-case, so the name must match a VolumeFormat
            // member exactly.
            set { _voFormat = (VolumeFormat)Enum.Parse(typeof(VolumeFormat), value); }
        }

        [Parameter(ParameterSetName = DEFAULT_PARAM_SET, ValueFromPipelineByPropertyName = true)]
        [ValidateEnumMemeber(typeof(DiskType), "DiskType", "Unassigned,Shared,Swap,Temp")]
        public string DiskType { get { return _diskType.ToString(); } set { _diskType = (DiskType)Enum.Parse(typeof(DiskType), value); } }

        [Parameter(ParameterSetName = DEFAULT_PARAM_SET, ValueFromPipelineByPropertyName = true)]       
        public string DiskInterface
        {
            // Unlike the other enum parameters, this one goes through translation providers in
            // both directions. The getter returns the translated name. The setter validates the
            // text and maps it back, taking ENUM_EXCEPTIONS_DISK_INTERFACE into account. With no
            // value given, _diskInterface keeps the enum's zero value.
            get { return EnumTranslatoinProvider.Translate(_diskInterface); }
            set { _diskInterface = EnumManipulationProvider.ValidateAndRevertTranslation<DiskInterface>(value, "DiskInterface", ENUM_EXCEPTIONS_DISK_INTERFACE); }
        }
        
        [Parameter(ParameterSetName = DEFAULT_PARAM_SET, ValueFromPipelineByPropertyName = true)]
        [ValidateEnumMemeber(typeof(VolumeType), "VolumeType", "Unassigned")]
        public string VolumeType
        {
            get { return _volType.ToString(); }
            // Enum.Parse here is case-sensitive as well, so the string must name a VolumeType
            // member exactly.
            set { _volType = (VolumeType)Enum.Parse(typeof(VolumeType), value); }
        }

        [Parameter(ParameterSetName = DEFAULT_PARAM_SET, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter WipeAfterDelete
        {
            get { return _wipeAfterDelete; }
            set
            { _wipeAfterDelete = value; IsWipeAfterDeleteDefined = true; }
        }

        [Parameter(ParameterSetName = DEFAULT_PARAM_SET, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter Bootable
        {
            get { return _Bootable; }
            // Same pattern as WipeAfterDelete: binding the switch in any form marks Bootable as
            // defined.
            set { _Bootable = value; IsBootableDefined = true; }
        }

        [Parameter(ParameterSetName = DEFAULT_PARAM_SET, ValueFromPipelineByPropertyName = true)]
        public PropagateErrors PropagateErrors { get; set; }

        #region Private vars
        /// <summary>
        /// Set only by the WipeAfterDelete setter and copied onto the written image.
        /// </summary>
        protected bool IsWipeAfterDeleteDefined { get; set; }

        internal bool IsBootableDefined { get; set; }
        #endregion Private vars

        #region CmdletBase<CLITemplate> Implementation

        protected override string getErrorType()
        {
          return "UnableToCreateNewDisk";
        }

        protected override void QProcessRecord()
        {
          switch(ParameterSetName)
          {
              case DEFAULT_PARAM_SET:
                // The Defined flags are copied through the object initializer after construction,
                // so consumers of the image know which switches were given explicitly.
                WriteObject(new CLIImage(DiskSize, _diskType, _diskInterface, _volType, _voFormat, WipeAfterDelete, Bootable, PropagateErrors)
                                          { IsBootableDefined = IsBootableDefined, IsWipeAfterDeleteDefined = IsWipeAfterDeleteDefined });                    
                    break;
                default:
                    ThrowErrorInvalidParameterSet();break;
          }                
        }

        #endregion
    }
}
