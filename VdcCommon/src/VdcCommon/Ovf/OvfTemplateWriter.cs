using System;
using System.Collections.Generic;
using System.Xml;
using VdcDAL;

namespace VdcCommon.Ovf
{
    /// <summary>
    /// Writes a template and its disk images in the form OvfTemplateReader reads back. The
    /// TemplateId and the ovf:id of the operating system section are both the template id, which
    /// is how OvfParser.IsTemplate tells a template from a VM.
    /// </summary>
    public class OvfTemplateWriter : OvfWriter
    {
        /// <summary>
        /// The rasd elements are written in this namespace. The reader finds them through the rasd
        /// prefix, so its namespace manager has to bind that prefix to this same URI.
        /// </summary>
        protected const string RasdNamespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ResourceAllocationSettingData";

        protected VmTemplate _vmTemplate;

        public OvfTemplateWriter(out XmlDocument document, VmTemplate vmTemplate, List<DiskImage> images)
            : base(out document, images)
        {
            _vmTemplate = vmTemplate;
        }

        protected override void WriteGeneralData()
        {
            _writer.WriteElementString("Name", _vmTemplate.name);
            // This is the template's own id; a VM writes the id of its template here.
            _writer.WriteElementString("TemplateId", _vmTemplate.vmt_guid.ToString());
            // Null becomes an empty element, which the reader copies as an empty string rather
            // than leaving the field alone.
            _writer.WriteElementString("Description", _vmTemplate.description ?? string.Empty);
            _writer.WriteElementString("Domain", _vmTemplate.domain ?? string.Empty);
            // Dates are stored as UTC strings and turned back into local time on reading.
            _writer.WriteElementString("CreationDate", OvfParser.LocalDateToUtcDateString(_vmTemplate.creation_date));
            _writer.WriteElementString("IsAutoSuspend", _vmTemplate.is_auto_suspend.ToString());
            _writer.WriteElementString("TimeZone", _vmTemplate.time_zone ?? string.Empty);
            _writer.WriteElementString("IsStateless", _vmTemplate.is_stateless.ToString());
            // Origin, VmType and DefaultDisplayType are written as integers, while the OS and USB
            // policy are written by name. Renumbering the first group or renaming the second
            // changes how existing documents read.
            _writer.WriteElementString("Origin", ((int)_vmTemplate.origin).ToString());
            _writer.WriteElementString("VmType", ((int)_vmTemplate.vm_type).ToString());
            _writer.WriteElementString("DefaultDisplayType", ((int)_vmTemplate.default_display_type).ToString());
        }

        /// <summary>
        /// A template runs no guest, so it has no application list.
        /// </summary>
        protected override void WriteAppList()
        {
        }

        protected override void WriteContentItems()
        {
            _writer.WriteStartElement("Section");
            // The reader takes the template id from here, not from TemplateId.
            _writer.WriteAttributeString("ovf", "id", null, _vmTemplate.vmt_guid.ToString());
            _writer.WriteAttributeString("ovf", "required", null, "false");
            _writer.WriteAttributeString("xsi", "type", null, "ovf:OperatingSystemSection_Type");
            _writer.WriteElementString("Info", "Guest Operating System");
            _writer.WriteElementString("Description", _vmTemplate.os.ToString());
            _writer.WriteEndElement();

            _writer.WriteStartElement("Section");
            _writer.WriteAttributeString("xsi", "type", null, "ovf:VirtualHardwareSection_Type");
            // This is informational only: 2 sockets of 2 CPUs with 4096 MB gives "4 CPU, 4096
            // Memory". The reader does not read it.
            _writer.WriteElementString("Info", string.Format("{0} CPU, {1} Memory", _vmTemplate.num_of_sockets * _vmTemplate.cpu_per_socket, _vmTemplate.mem_size_mb));

            // Numbered Items take the next counter value. Disk Items use their image id instead
            // and leave the counter alone.
            StartItem(OvfHardware.CPU, "Number of virtual CPU", (++_instanceId).ToString());
            WriteRasd("num_of_sockets", _vmTemplate.num_of_sockets.ToString());
            WriteRasd("cpu_per_socket", _vmTemplate.cpu_per_socket.ToString());
            _writer.WriteEndElement();

            StartItem(OvfHardware.Memory, "Memory Size", (++_instanceId).ToString());
            WriteRasd("AllocationUnits", "MegaBytes");
            WriteRasd("VirtualQuantity", _vmTemplate.mem_size_mb.ToString());
            _writer.WriteEndElement();

            foreach (DiskImage image in _images)
            {
                // The InstanceId is the image id, which the reader uses to find the image. The
                // "Drive " caption prefix is stripped on reading.
                StartItem(OvfHardware.DiskImage, "Drive " + image.internal_drive_mapping, image.image_guid.ToString());
                WriteRasd("HostResource", OvfParser.CreateImageFile(image));
                // Guid.Empty and absent storage ids are written as empty strings, which the reader
                // skips.
                WriteRasd("Parent", image.ParentId == Guid.Empty ? string.Empty : image.ParentId.ToString());
                WriteRasd("Template", image.it_guid == Guid.Empty ? string.Empty : image.it_guid.ToString());
                WriteRasd("ApplicationList", image.appList ?? string.Empty);
                WriteRasd("StorageId", image.storage_id.HasValue ? image.storage_id.Value.ToString() : string.Empty);
                WriteRasd("StoragePoolId", image.storage_pool_id.HasValue ? image.storage_pool_id.Value.ToString() : string.Empty);
                WriteRasd("CreationDate", OvfParser.LocalDateToUtcDateString(image.creation_date));
                WriteRasd("LastModified", OvfParser.LocalDateToUtcDateString(image.lastModified));
                _writer.WriteEndElement();
            }

            // A null interface list writes no network Items.
            if (_vmTemplate.Interfaces != null)
            {
                foreach (Interface iface in _vmTemplate.Interfaces)
                {
                    StartItem(OvfHardware.Network, "Ethernet adapter on " + iface.network_name, (++_instanceId).ToString());
                    WriteRasd("ResourceSubType", iface.type.HasValue ? iface.type.Value.ToString() : string.Empty);
                    WriteRasd("Connection", iface.network_name);
                    WriteRasd("Name", iface.name);
                    _writer.WriteEndElement();
                }
            }

            StartItem(OvfHardware.USB, "USB Controller", (++_instanceId).ToString());
            WriteRasd("UsbPolicy", _vmTemplate.usb_policy.ToString());
            _writer.WriteEndElement();

            StartItem(OvfHardware.Monitor, "Graphical Controller", (++_instanceId).ToString());
            WriteRasd("VirtualQuantity", _vmTemplate.num_of_monitors.ToString());
            _writer.WriteEndElement();

            // Closes the hardware Section.
            _writer.WriteEndElement();
        }

        /// <summary>
        /// Opens an Item; the caller closes it.
        /// </summary>
        protected void StartItem(string resourceType, string caption, string instanceId)
        {
            _writer.WriteStartElement("Item");
            WriteRasd("Caption", caption);
            WriteRasd("InstanceId", instanceId);
            WriteRasd("ResourceType", resourceType);
        }

        protected void WriteRasd(string name, string value)
        {
            // Null becomes an empty element, so each rasd element the reader looks up is present.
            _writer.WriteElementString("rasd", name, RasdNamespace, value ?? string.Empty);
        }
    }
}
