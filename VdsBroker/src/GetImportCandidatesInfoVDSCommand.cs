/*
 * Asks the IRS proxy for info on every import candidate at a path, of a given source and type, and
 * returns a dictionary from candidate id to ImportCandidateInfoBase. GetCandidateInfoByIrsInfoList
 * converts each candidate's XML-RPC struct. For the VMWARE source it reads fields directly; for
 * any other source it decodes OVF metadata into a VM or a template, with the disk images grouped
 * by drive. Conversion errors are logged and rethrown as IRSErrorException. The loop in
 * ExecuteIrsBrokerCommand catches them for each candidate, so one bad entry is skipped without
 * losing the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CookComputing.XmlRpc;

using VdcDAL;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcUtils;

using VdcCommon.VdcQueries;
using VdcCommon.Errors;
using VdcCommon.Ovf;

namespace VdsBroker
{
    internal class GetImportCandidatesInfoVDSCommand : GetImportCandidateBase
    {
        private ImportCandidatesInfoReturnForXmlRpc _candidatesInfoRetVal;

        internal GetImportCandidatesInfoVDSCommand(GetImportCandidatesVDSCommandParameters parameters)
            : base(parameters) { }

        protected override void ExecuteIrsBrokerCommand()
        {
            _candidatesInfoRetVal = IrsProxy.getImportCandidatesInfo(
                _parameters.Path.TrimEnd('/'),
                ImportEnumsManager.CandidateSourceString(_parameters.CandidateSource),
                ImportEnumsManager.CandidateTypeString(_parameters.CandidateType));

            ProceedProxyReturnValue();
            Dictionary<string, ImportCandidateInfoBase> tmpRetVal = new Dictionary<string, ImportCandidateInfoBase>();
            // A null reply or an empty info list yields an empty dictionary rather than null.
            if (_candidatesInfoRetVal != null && _candidatesInfoRetVal.mInfoList.Count > 0)
            {
                ImportCandidateInfoBase tmp;
                foreach (string key in _candidatesInfoRetVal.mInfoList.Keys)
                {
                    // Reset on each pass, so a candidate whose conversion throws is not stored
                    // with the previous candidate's info.
                    tmp = null;
                    try
                    {
                        tmp = GetCandidateInfoByIrsInfoList(_candidatesInfoRetVal.mInfoList[key] as XmlRpcStruct);
                    }
                    catch (Exception ex)
                    {
                        QLogger.Instance.Error(string.Format("IrsBrokerCommand::GetImportCandidatesInfoVDSCommand::ExecuteIrsBrokerCommand: Error while trying to build info candidate for {0}", key), ex);
                    }

                    if (tmp != null)
                    {
                        // When an id repeats, the first converted candidate is kept and any later
                        // one is only logged as a warning.
                        if (!tmpRetVal.ContainsKey(key))
                        {
                            tmpRetVal.Add(key, tmp);
                        }
                        else
                        {
                            QLogger.Instance.WarnFormat("IrsBrokerCommand::GetImportCandidatesInfoVDSCommand::ExecuteIrsBrokerCommand: There are several candidates that has '{0}' as ID", key);
                        }
                    }
                }
            }

            ReturnValue = tmpRetVal;

        }

        protected internal ImportCandidateInfoBase GetCandidateInfoByIrsInfoList(XmlRpcStruct irsInfoList)
        {
            ImportCandidateInfoBase tmpRetVal = null;
            // Only VMWARE is handled by field reads. Every other source, Brironor included, is
            // treated as OVF metadata.
            if (_parameters.CandidateSource == ImportCandidateSourceEnum.VMWARE)
            {
                VmStatic tmpVm = new VmStatic();

                try
                {
                    // These are unboxing casts, so a value that is not an int throws
                    // InvalidCastException, which the catch below handles.
                    tmpVm.nDiskSize = (int)irsInfoList["diskSize"];
                    tmpVm.mem_size_mb = (int)irsInfoList["memSize"];

                    GuessOsType(irsInfoList, tmpVm);

                    tmpVm.vm_name = (string)irsInfoList["displayName"];

                    string imgName = (string)irsInfoList["imageName"];
                    string imgDescr = (string)irsInfoList["imageDescr"];
                    // VMware candidates carry no image map, so null is passed where the OVF branch
                    // passes the images grouped by drive.
                    tmpRetVal = new VmCandidateInfo(tmpVm, ImportCandidateSourceEnum.VMWARE, null);
                }
                catch (Exception ex)
                {
                    // The raw struct is logged here, then the exception is wrapped, logged again
                    // and rethrown, so callers see an IRSErrorException.
                    QLogger.Instance.ErrorFormat("IrsBrokerCommand::GetImportCandidatesInfoVDSCommand::Failed recieving info, xmlRpcStruct = {0},\n Exception is : {1}", irsInfoList.ToString(), ex.ToString());
                    IRSErrorException exc1 = new IRSErrorException(ex);

                    QLogger.Instance.Error(exc1);
                    throw exc1;
                }
            }
            else
            {
                try
                {
                    // The metadata arrives as bytes and is decoded as UTF-8 text before it is
                    // handed to OvfManager.
                    byte[] metadata = (byte[])irsInfoList["metadata"];
                    UTF8Encoding ut8Decoding = new UTF8Encoding();
                    String metadataAsString = ut8Decoding.GetString(metadata);

                    List<DiskImage> images;
                    OvfManager ovfManager = new OvfManager();

                    // IsOvfTemplate decides whether the text is imported as a template or as a VM.
                    // Either way, the source is recorded as Brironor.
                    if (ovfManager.IsOvfTemplate(metadataAsString))
                    {
                        VmTemplate template;
                        ovfManager.ImportTemplate(metadataAsString,out template,out images);
                        tmpRetVal = new TemplateCandidateInfo(template, ImportCandidateSourceEnum.Brironor, GetListOfImageListsByDrive(images));
                    }
                    else
                    {
                        VM tmpVm;
                        ovfManager.ImportVm(metadataAsString,out tmpVm,out images);                        
                        tmpRetVal = new VmCandidateInfo(tmpVm.StaticData, ImportCandidateSourceEnum.Brironor, GetListOfImageListsByDrive(images));
                    }
                }
                catch (Exception ex)
                {
                    QLogger.Instance.ErrorFormat("IrsBrokerCommand::GetImportCandidatesInfoVDSCommand::Failed recieving 'metadata' from info or error analyzing info, xmlRpcStruct = {0},\n Exception is : {1}", irsInfoList.ToString(), ex.ToString());

                    IRSErrorException exc1 = new IRSErrorException(ex);

                    QLogger.Instance.Error(exc1);
                    throw exc1;
                }
            }

            return tmpRetVal;
        }

        /// <summary>
        /// Checks case-sensitive substrings in a fixed order, and the first match wins. "winxppro"
        /// gives WindowsXP and "otherlinux64" gives OtherLinux. A text holding both "2003" and
        /// "linux" gives Windows2003. "WinXP" gives Unassigned because "XP" is upper case. A null
        /// guestOS throws NullReferenceException, which the caller's catch wraps.
        /// </summary>
        private void GuessOsType(XmlRpcStruct irsInfoList, VmStatic tmpRetVal)
        {
            string guestOs = (string)irsInfoList["guestOS"];
            if (guestOs.Contains("xp"))
                tmpRetVal.os = VmOsType.WindowsXP;
            else if (guestOs.Contains("2003"))
                tmpRetVal.os = VmOsType.Windows2003;
            else if (guestOs.Contains("inux"))
                tmpRetVal.os = VmOsType.OtherLinux;
            else if (guestOs.Contains("2008"))
                tmpRetVal.os = VmOsType.Windows2008;
            else
                tmpRetVal.os = VmOsType.Unassigned;
        }

        /// <summary>
        /// Groups images by internal_drive_mapping and keeps their input order within each group.
        /// Images a, b and c with mappings "1", "1" and "2" give {"1": [a, b], "2": [c]}. A null or
        /// empty list gives an empty dictionary.
        /// </summary>
        protected internal Dictionary<string, List<DiskImage>> GetListOfImageListsByDrive(List<DiskImage> allDrivesImages)
        {
            Dictionary<string, List<DiskImage>> tmpRetVal = new Dictionary<string, List<DiskImage>>();
            if (allDrivesImages != null && allDrivesImages.Count > 0)
            {
                foreach (DiskImage curImg in allDrivesImages)
                {
                    if (!tmpRetVal.ContainsKey(curImg.internal_drive_mapping))
                    {
                        tmpRetVal.Add(curImg.internal_drive_mapping, new List<DiskImage>());
                    }

                    tmpRetVal[curImg.internal_drive_mapping].Add(curImg);
                }
            }

            return tmpRetVal;
        }

        /// <summary>
        /// Reads the multi-candidate reply. GetCandidateInfoVDSCommand overrides this to read its
        /// own reply field.
        /// </summary>
        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _candidatesInfoRetVal.mStatus; }
        }
    }
}
