using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VdcDAL;

namespace VdcCommon.Ovf
{
    /// <summary>
    /// Fills the given template from the document written by OvfTemplateWriter and updates the
    /// matching entries of the image list read by the base reader.
    /// </summary>
    public class OvfTemplateReader : OvfReader
    {
        protected VmTemplate _vmTemplate;

        /// <summary>
        /// Fills vmTemplate in place. The images list must already hold one entry per disk Item in
        /// the document, because disks are matched to it by id and never created here.
        /// </summary>
        public OvfTemplateReader(XmlDocument document, VmTemplate vmTemplate, List<DiskImage> images)
            : base(document, images)
        {
            _vmTemplate = vmTemplate;
        }

        protected override void ReadOsSection(XmlNode section)
        {
            // The template id comes from the operating system section's ovf:id, not from
            // TemplateId. A missing attribute throws NullReferenceException, and a malformed id
            // throws FormatException.
            _vmTemplate.vmt_guid = new Guid(section.Attributes["ovf:id"].Value);
            // The writer stores the OS by enum name, so the member names must stay unchanged. An
            // unknown name throws ArgumentException.
            _vmTemplate.os = (VmOsType)Enum.Parse(typeof(VmOsType), section.SelectSingleNode("Description").InnerText);
        }

        protected override void ReadHardwareSection(XmlNode section)
        {
            foreach (XmlNode hardwareNode in section.SelectNodes("Item"))
            {
                // Every Item must carry a rasd:ResourceType, or InnerText on the null node throws.
                // Items of types not listed below are skipped.
                string resourceType = hardwareNode.SelectSingleNode("rasd:ResourceType", _xmlNS).InnerText;

                if (resourceType == OvfHardware.CPU)
                {
                    _vmTemplate.num_of_sockets = Convert.ToInt32(hardwareNode.SelectSingleNode("rasd:num_of_sockets", _xmlNS).InnerText);
                    _vmTemplate.cpu_per_socket = Convert.ToInt32(hardwareNode.SelectSingleNode("rasd:cpu_per_socket", _xmlNS).InnerText);
                }
                else if (resourceType == OvfHardware.Memory)
                {
                    _vmTemplate.mem_size_mb = Convert.ToInt32(hardwareNode.SelectSingleNode("rasd:VirtualQuantity", _xmlNS).InnerText);
                }
                else if (resourceType == OvfHardware.DiskImage)
                {
                    Guid guid = new Guid(hardwareNode.SelectSingleNode("rasd:InstanceId", _xmlNS).InnerText);
                    // This is null when no image in the list has this id, and every assignment
                    // below then throws.
                    DiskImage img = _images.FirstOrDefault(image => image.image_guid == guid);

                    string mapping = hardwareNode.SelectSingleNode("rasd:Caption", _xmlNS).InnerText;
                    // The writer sets the caption to "Drive " plus the mapping. Substring(6) drops
                    // those six characters, so "Drive 1" gives "1". Other captions leave the
                    // mapping as it was.
                    if (mapping.StartsWith("Drive "))
                    {
                        img.internal_drive_mapping = mapping.Substring(6);
                    }
                    img.image_group_id = OvfParser.GetImageGrupIdFromImageFile(hardwareNode.SelectSingleNode("rasd:HostResource", _xmlNS).InnerText);
                    // The writer writes an empty Parent for Guid.Empty, and an empty value leaves
                    // ParentId unchanged. Template, StorageId and StoragePoolId below follow the
                    // same rule.
                    if (!string.IsNullOrEmpty(hardwareNode.SelectSingleNode("rasd:Parent", _xmlNS).InnerText))
                    {
                        img.ParentId = new Guid(hardwareNode.SelectSingleNode("rasd:Parent", _xmlNS).InnerText);
                    }
                    if (!string.IsNullOrEmpty(hardwareNode.SelectSingleNode("rasd:Template", _xmlNS).InnerText))
                    {
                        img.it_guid = new Guid(hardwareNode.SelectSingleNode("rasd:Template", _xmlNS).InnerText);
                    }
                    // Unlike the ids, the application list is copied even when it is empty.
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
                    // A date that fails to parse leaves the image's existing value.
                    if (OvfParser.UtcDateStringToLocaDate(hardwareNode.SelectSingleNode("rasd:CreationDate", _xmlNS).InnerText, out date))
                    {
                        img.creation_date = date;
                    }
                    if (OvfParser.UtcDateStringToLocaDate(hardwareNode.SelectSingleNode("rasd:LastModified", _xmlNS).InnerText, out date))
                    {
                        img.lastModified = date;
                    }
                }
                else if (resourceType == OvfHardware.Network)
                {
                    // Each network Item adds a new interface, so Interfaces must be non-null.
                    // Reading into a template that already has interfaces appends to them.
                    Interface inter = new Interface();
                    // An empty subtype means the interface had no type, so the type stays unset.
                    if (!string.IsNullOrEmpty(hardwareNode.SelectSingleNode("rasd:ResourceSubType", _xmlNS).InnerText))
                    {
                        inter.type = int.Parse(hardwareNode.SelectSingleNode("rasd:ResourceSubType", _xmlNS).InnerText);
                    }
                    inter.network_name = hardwareNode.SelectSingleNode("rasd:Connection", _xmlNS).InnerText;
                    inter.name = hardwareNode.SelectSingleNode("rasd:Name", _xmlNS).InnerText;
                    _vmTemplate.Interfaces.Add(inter);
                }
                else if (resourceType == OvfHardware.USB)
                {
                    // Stored by name, like the OS, so renaming a UsbPolicy member breaks reading.
                    _vmTemplate.usb_policy = (UsbPolicy)Enum.Parse(typeof(UsbPolicy), hardwareNode.SelectSingleNode("rasd:UsbPolicy", _xmlNS).InnerText);
                }
                else if (resourceType == OvfHardware.Monitor)
                {
                    _vmTemplate.num_of_monitors = int.Parse(hardwareNode.SelectSingleNode("rasd:VirtualQuantity", _xmlNS).InnerText);
                }
            }
        }

        protected override void ReadGeneralData()
        {
            // Uses the first Content element found under any element. If there is none,
            // templateNode is null and the next line throws.
            XmlNode templateNode = _document.SelectSingleNode("//*/Content");
            XmlNode node = templateNode.SelectSingleNode("Name");
            // The general-data elements are optional; a missing one leaves its template field
            // unchanged.
            if (node != null)
            {
                _vmTemplate.name = node.InnerText;
            }
            node = templateNode.SelectSingleNode("Description");
            if (node != null)
            {
                _vmTemplate.description = node.InnerText;
            }
            node = templateNode.SelectSingleNode("Domain");
            if (node != null)
            {
                _vmTemplate.domain = node.InnerText;
            }
            DateTime time;
            node = templateNode.SelectSingleNode("CreationDate");
            if (node != null && OvfParser.UtcDateStringToLocaDate(node.InnerText, out time))
            {
                _vmTemplate.creation_date = time;
            }
            node = templateNode.SelectSingleNode("IsAutoSuspend");
            if (node != null)
            {
                // bool.Parse accepts the "True"/"False" that bool.ToString writes, in any case,
                // and throws on anything else.
                _vmTemplate.is_auto_suspend = bool.Parse(node.InnerText);
            }
            node = templateNode.SelectSingleNode("TimeZone");
            if (node != null)
            {
                _vmTemplate.time_zone = node.InnerText;
            }
            node = templateNode.SelectSingleNode("IsStateless");
            if (node != null)
            {
                _vmTemplate.is_stateless = bool.Parse(node.InnerText);
            }

            foreach (XmlNode sectionNode in templateNode.SelectNodes("Section"))
            {
                // Each Section needs an xsi:type attribute or this throws. Section types other
                // than the two below, such as the application list, are ignored.
                switch (sectionNode.Attributes["xsi:type"].Value)
                {
                    case "ovf:OperatingSystemSection_Type":
                        ReadOsSection(sectionNode);
                        break;
                    case "ovf:VirtualHardwareSection_Type":
                        ReadHardwareSection(sectionNode);
                        break;
                }
            }

            node = templateNode.SelectSingleNode("Origin");
            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                // These enums are stored as integers. The cast does not check that the number
                // names a defined member.
                _vmTemplate.origin = (OriginType)Convert.ToInt32(node.InnerText);
            }
            node = templateNode.SelectSingleNode("VmType");
            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                _vmTemplate.vm_type = (VmType)Convert.ToInt32(node.InnerText);
            }
            node = templateNode.SelectSingleNode("DefaultDisplayType");
            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                _vmTemplate.default_display_type = (DisplayType)Convert.ToInt32(node.InnerText);
            }
        }
    }
}
