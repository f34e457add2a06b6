/*
 * Fills an existing VM object and its disk image list from an OVF XML document. ReadGeneralData
 * reads the Content element's scalar fields, then sends each Section to ReadOsSection or
 * ReadHardwareSection according to its xsi:type, and finally reads origin, VM type and display
 * type. The hardware pass finds each disk Item's entry in the image list by GUID and changes it in
 * place, and appends a new Interface to the VM for each network Item. Unknown section types and
 * unrecognized resource types are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.Ovf;
using VdcDAL;
using System.Xml;

namespace VdcCommon.Ovf
{
    public class OvfVmReader : OvfReader
    {
        /// <summary>
        /// The VM that every read method writes into; the caller supplies it, so results are seen
        /// through that object rather than returned.
        /// </summary>
        protected VM _vm;
        public OvfVmReader(XmlDocument document, VM vm, List<DiskImage> images)
            : base(document, images)
        {
            _vm = vm;
        }

        protected override void ReadOsSection(XmlNode section)
        {
            // The ovf:id attribute becomes the VM's GUID. The Description text must name a
            // VmOsType member exactly, or hold a numeric string, otherwise Enum.Parse throws.
            _vm.StaticData.vm_guid = new Guid(section.Attributes["ovf:id"].Value);
            _vm.StaticData.os = (VmOsType)Enum.Parse(typeof(VmOsType), section.SelectSingleNode("Description").InnerText);

        }
        protected override void ReadHardwareSection(XmlNode section)
        {
            // Each Item is classified by comparing its rasd:ResourceType text with OvfHardware
            // constants. If a child element read without a null check is missing, SelectSingleNode
            // returns null and the InnerText access throws.
            XmlNodeList hardwareList = section.SelectNodes("Item");
            string tmp;
            DiskImage img;


            foreach (XmlNode hardwareNode in hardwareList)
            {
                tmp = hardwareNode.SelectSingleNode("rasd:ResourceType", _xmlNS).InnerText;

                if (tmp == OvfHardware.CPU)
                {
                    _vm.StaticData.num_of_sockets = Convert.ToInt32(hardwareNode.SelectSingleNode("rasd:num_of_sockets", _xmlNS).InnerText);
                    _vm.StaticData.cpu_per_socket = Convert.ToInt32(hardwareNode.SelectSingleNode("rasd:cpu_per_socket", _xmlNS).InnerText);
                }
                else if (tmp == OvfHardware.Memory)
                {
                    _vm.StaticData.mem_size_mb = Convert.ToInt32(hardwareNode.SelectSingleNode("rasd:VirtualQuantity", _xmlNS).InnerText);
                }
                else if (tmp == OvfHardware.DiskImage)
                {
                    Guid guid = new Guid(hardwareNode.SelectSingleNode("rasd:InstanceId", _xmlNS).InnerText);
                    // The disk entry must already exist in the image list given to the
                    // constructor; it is matched on image_guid and its fields are overwritten in
                    // place.
                    img = _images.FirstOrDefault(img2 => img2.image_guid == guid);

                    string mapping = hardwareNode.SelectSingleNode("rasd:Caption", _xmlNS).InnerText;

                    // A caption such as "Drive 2" yields a mapping of "2", because Substring(6)
                    // drops the six-character prefix; any other caption leaves the mapping
                    // unchanged.
                    if (mapping.StartsWith("Drive "))
                    {
                        img.internal_drive_mapping = mapping.Substring(6);
                    }

                    img.image_group_id = OvfParser.GetImageGrupIdFromImageFile(hardwareNode.SelectSingleNode("rasd:HostResource", _xmlNS).InnerText);

                    // Parent, template, storage and pool GUIDs are assigned only when their text
                    // is non-empty, so an empty element keeps whatever the image already holds;
                    // malformed text makes the Guid constructor throw.
                    if (!string.IsNullOrEmpty(hardwareNode.SelectSingleNode("rasd:Parent", _xmlNS).InnerText))
                    {
                        img.ParentId = new Guid(hardwareNode.SelectSingleNode("rasd:Parent", _xmlNS).InnerText);
                    }
                    if (!string.IsNullOrEmpty(hardwareNode.SelectSingleNode("rasd:Template", _xmlNS).InnerText))
                    {
                        img.it_guid = new Guid(hardwareNode.SelectSingleNode("rasd:Template", _xmlNS).InnerText);
                    }
                    img.appList = hardwareNode.SelectSingleNode("rasd:ApplicationList", _xmlNS).InnerText;
                    if (!string.IsNullOrEmpty(hardwareNode.SelectSingleNode("rasd:StorageId", _xmlNS).InnerText))
                    {
                        img.storage_id = new Guid(hardwareNode.SelectSingleNode("rasd:StorageId", _xmlNS).InnerText);
                    }
                    if (!string.IsNullOrEmpty(hardwareNode.SelectSingleNode("rasd:StoragePoolId", _xmlNS).InnerText))
                    {
                        img.storage_pool_id = new Guid(hardwareNode.SelectSingleNode("rasd:StoragePoolId", _xmlNS).InnerText);
                    }
                    DateTime date;
                    // Each of the three dates is assigned only when UtcDateStringToLocaDate
                    // reports success, so a date that fails to parse leaves the existing value in
                    // place.
                    if (OvfParser.UtcDateStringToLocaDate(hardwareNode.SelectSingleNode("rasd:CreationDate", _xmlNS).InnerText, out date))
                    {
                        img.creation_date = date;
                    }
                    if (OvfParser.UtcDateStringToLocaDate(hardwareNode.SelectSingleNode("rasd:LastModified", _xmlNS).InnerText, out date))
                    {
                        img.lastModified = date;
                    }
                    if (OvfParser.UtcDateStringToLocaDate(hardwareNode.SelectSingleNode("rasd:last_modified_date", _xmlNS).InnerText, out date))
                    {
                        img.last_modified_date = date;
                    }
                }
                else if (tmp == OvfHardware.Network)
                {
                    Interface inter = new Interface();
                    // The subtype is optional: when its text is empty, type keeps the Interface
                    // default. MACAddress may be missing altogether, and then becomes an empty
                    // string.
                    if (!string.IsNullOrEmpty(hardwareNode.SelectSingleNode("rasd:ResourceSubType", _xmlNS).InnerText))
                    {
                        inter.type = int.Parse(hardwareNode.SelectSingleNode("rasd:ResourceSubType", _xmlNS).InnerText);
                    }
                    inter.network_name = hardwareNode.SelectSingleNode("rasd:Connection", _xmlNS).InnerText;
                    inter.name = hardwareNode.SelectSingleNode("rasd:Name", _xmlNS).InnerText;
                    inter.mac_addr = (hardwareNode.SelectSingleNode("rasd:MACAddress", _xmlNS) != null) ? hardwareNode.SelectSingleNode("rasd:MACAddress", _xmlNS).InnerText : string.Empty;
                    _vm.Interfaces.Add(inter);
                }
                else if (tmp == OvfHardware.USB)
                {
                    _vm.StaticData.usb_policy = (UsbPolicy)Enum.Parse(typeof(UsbPolicy), hardwareNode.SelectSingleNode("rasd:UsbPolicy", _xmlNS).InnerText);
                }
                else if (tmp == OvfHardware.Monitor)
                {
                    // The monitor count comes from VirtualQuantity, the same element the memory
                    // branch reads, and only ResourceType tells the two apart.
                    _vm.StaticData.num_of_monitors = int.Parse(hardwareNode.SelectSingleNode("rasd:VirtualQuantity", _xmlNS).InnerText);
                }
            }
        }

        protected override void ReadGeneralData()
        {
            // Selects the first Content element at any depth. The fields read from it are
            // optional: each is assigned only when its node exists, and the ID and name fields
            // also only when their text is non-empty. Boolean flags must read "true" or "false" in
            // any letter case, or bool.Parse throws.
            XmlNode vmNode = _document.SelectSingleNode("//*/Content");
            XmlNode nameNode = vmNode.SelectSingleNode("Name");

            if (nameNode != null)
            {
                _vm.StaticData.vm_name = nameNode.InnerText;
            }
            nameNode = vmNode.SelectSingleNode("TemplateId");
            if (nameNode != null && !string.IsNullOrEmpty(nameNode.InnerText))
            {
                _vm.StaticData.vmt_guid = new Guid(nameNode.InnerText);
            }
            nameNode = vmNode.SelectSingleNode("TemplateName");
            if (nameNode != null && !string.IsNullOrEmpty(nameNode.InnerText))
            {
                _vm.TemplateName = nameNode.InnerText;
            }
            nameNode = vmNode.SelectSingleNode("Description");
            if (nameNode != null)
            {
                _vm.StaticData.description = nameNode.InnerText;
            }
            nameNode = vmNode.SelectSingleNode("Domain");
            if (nameNode != null)
            {
                _vm.StaticData.domain = nameNode.InnerText;
            }
            nameNode = vmNode.SelectSingleNode("CreationDate");
            DateTime time;
            if (nameNode != null && OvfParser.UtcDateStringToLocaDate(nameNode.InnerText, out time))
            {
                _vm.StaticData.creation_date = time;
            }
            nameNode = vmNode.SelectSingleNode("IsInitilized");
            if (nameNode != null)
            {
                _vm.StaticData.is_initialized = bool.Parse(nameNode.InnerText);
            }
            nameNode = vmNode.SelectSingleNode("IsAutoSuspend");
            if (nameNode != null)
            {
                _vm.StaticData.is_auto_suspend = bool.Parse(nameNode.InnerText);
            }
            nameNode = vmNode.SelectSingleNode("TimeZone");
            if (nameNode != null)
            {
                _vm.StaticData.time_zone = nameNode.InnerText;
            }
            nameNode = vmNode.SelectSingleNode("IsStateless");
            if (nameNode != null)
            {
                _vm.StaticData.is_stateless = bool.Parse(nameNode.InnerText);
            }

            XmlNodeList sectionList = vmNode.SelectNodes("Section");
            string sectionType;

            foreach (XmlNode sectionNode in sectionList)
            {
                // Every Section must carry an xsi:type attribute; without it the indexer returns
                // null and reading Value throws. Sections are handled in document order, so a
                // second hardware section adds more interfaces and overwrites the scalar settings.
                sectionType = sectionNode.Attributes["xsi:type"].Value;

                switch (sectionType)
                {
                    case "ovf:OperatingSystemSection_Type":
                        ReadOsSection(sectionNode);
                        break;
                    case "ovf:VirtualHardwareSection_Type":
                        ReadHardwareSection(sectionNode);
                        break;
                    default:
                        break;
                }

            }
            // Origin, VM type and display type are stored as integers and cast straight to their
            // enums without a range check, so an undefined number is kept as it is.
            nameNode = vmNode.SelectSingleNode("Origin");
            if (nameNode != null && !string.IsNullOrEmpty(nameNode.InnerText))
            {
                _vm.origin = (OriginType)Convert.ToInt32(nameNode.InnerText);
            }
            nameNode = vmNode.SelectSingleNode("VmType");
            if (nameNode != null && !string.IsNullOrEmpty(nameNode.InnerText))
            {
                _vm.vm_type = (VmType)Convert.ToInt32(nameNode.InnerText);
            }
            nameNode = vmNode.SelectSingleNode("DefaultDisplayType");
            if (nameNode != null && !string.IsNullOrEmpty(nameNode.InnerText))
            {
                _vm.default_display_type = (DisplayType)Convert.ToInt32(nameNode.InnerText);
            }
        }
    }
}
