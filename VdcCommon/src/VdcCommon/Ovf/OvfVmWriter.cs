using System;
using System.Collections.Generic;
using System.Xml;
using VdcDAL;

namespace VdcCommon.Ovf
{
    /// <summary>
    /// Writes a VM and its disk images in the form OvfVmReader reads back: the general data as
    /// children of Content, then the operating system section (its ovf:id is the VM id) and the
    /// hardware section with one Item per cpu, memory, disk, network interface, USB and monitor.
    /// </summary>
    public class OvfVmWriter : OvfWriter
    {
        /// <summary>
        /// The prefix and URI must match what the reader's namespace manager binds for rasd.
        /// </summary>
        protected const string RasdNamespace = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ResourceAllocationSettingData";

        protected VM _vm;

        public OvfVmWriter(out XmlDocument document, VM vm, List<DiskImage> images)
            : base(out document, images)
        {
            _vm = vm;
        }

        protected override void WriteGeneralData()
        {
            _writer.WriteElementString("Name", _vm.StaticData.vm_name);
            // This is the id of the template the VM was made from. The VM's own id goes in the
            // operating system section's ovf:id, and that difference marks the document as a VM.
            _writer.WriteElementString("TemplateId", _vm.StaticData.vmt_guid.ToString());
            _writer.WriteElementString("TemplateName", _vm.TemplateName ?? string.Empty);
            _writer.WriteElementString("Description", _vm.StaticData.description ?? string.Empty);
            _writer.WriteElementString("Domain", _vm.StaticData.domain ?? string.Empty);
            _writer.WriteElementString("CreationDate", OvfParser.LocalDateToUtcDateString(_vm.StaticData.creation_date));
            // Element names are matched by exact text, so renaming any of these, spelling
            // included, changes the format.
            _writer.WriteElementString("IsInitilized", _vm.StaticData.is_initialized.ToString());
            _writer.WriteElementString("IsAutoSuspend", _vm.StaticData.is_auto_suspend.ToString());
            _writer.WriteElementString("TimeZone", _vm.StaticData.time_zone ?? string.Empty);
            _writer.WriteElementString("IsStateless", _vm.StaticData.is_stateless.ToString());
            // Enums are stored as integers here, while the OS and USB policy go by name.
            _writer.WriteElementString("Origin", ((int)_vm.origin).ToString());
            _writer.WriteElementString("VmType", ((int)_vm.vm_type).ToString());
            _writer.WriteElementString("DefaultDisplayType", ((int)_vm.default_display_type).ToString());
        }

        /// <summary>
        /// A template reader ignores sections of this type.
        /// </summary>
        protected override void WriteAppList()
        {
            _writer.WriteStartElement("Section");
            _writer.WriteAttributeString("xsi", "type", null, "ovf:ProductSection_Type");
            _writer.WriteElementString("Info", "Guest Applications");
            _writer.WriteElementString("AppList", _vm.app_list ?? string.Empty);
            _writer.WriteEndElement();
        }

        protected override void WriteContentItems()
        {
            _writer.WriteStartElement("Section");
            // This is the VM's own id, unlike TemplateId above.
            _writer.WriteAttributeString("ovf", "id", null, _vm.StaticData.vm_guid.ToString());
            _writer.WriteAttributeString("ovf", "required", null, "false");
            _writer.WriteAttributeString("xsi", "type", null, "ovf:OperatingSystemSection_Type");
            _writer.WriteElementString("Info", "Guest Operating System");
            _writer.WriteElementString("Description", _vm.StaticData.os.ToString());
            _writer.WriteEndElement();

            _writer.WriteStartElement("Section");
            _writer.WriteAttributeString("xsi", "type", null, "ovf:VirtualHardwareSection_Type");
            // This is informational only: 1 socket of 4 CPUs with 2048 MB gives "4 CPU, 2048
            // Memory".
            _writer.WriteElementString("Info", string.Format("{0} CPU, {1} Memory", _vm.StaticData.num_of_sockets * _vm.StaticData.cpu_per_socket, _vm.StaticData.mem_size_mb));

            // Non-disk Items are numbered through the counter, while disk Items use their image
            // id.
            StartItem(OvfHardware.CPU, "Number of virtual CPU");
            WriteRasd("num_of_sockets", _vm.StaticData.num_of_sockets.ToString());
            WriteRasd("cpu_per_socket", _vm.StaticData.cpu_per_socket.ToString());
            _writer.WriteEndElement();

            StartItem(OvfHardware.Memory, "Memory Size");
            WriteRasd("AllocationUnits", "MegaBytes");
            WriteRasd("VirtualQuantity", _vm.StaticData.mem_size_mb.ToString());
            _writer.WriteEndElement();

            foreach (DiskImage image in _images)
            {
                // The image id is the InstanceId, so images need distinct ids to be told apart on
                // reading.
                StartItem(OvfHardware.DiskImage, "Drive " + image.internal_drive_mapping, image.image_guid.ToString());
                WriteRasd("HostResource", OvfParser.CreateImageFile(image));
                WriteRasd("Parent", image.ParentId == Guid.Empty ? string.Empty : image.ParentId.ToString());
                WriteRasd("Template", image.it_guid == Guid.Empty ? string.Empty : image.it_guid.ToString());
                WriteRasd("ApplicationList", image.appList ?? string.Empty);
                WriteRasd("StorageId", image.storage_id.HasValue ? image.storage_id.Value.ToString() : string.Empty);
                WriteRasd("StoragePoolId", image.storage_pool_id.HasValue ? image.storage_pool_id.Value.ToString() : string.Empty);
                WriteRasd("CreationDate", OvfParser.LocalDateToUtcDateString(image.creation_date));
                WriteRasd("LastModified", OvfParser.LocalDateToUtcDateString(image.lastModified));
                // VM disks carry last_modified_date in addition to the fields a template disk has.
                WriteRasd("last_modified_date", OvfParser.LocalDateToUtcDateString(image.last_modified_date));
                _writer.WriteEndElement();
            }

            // Interfaces must be non-null here; unlike the template writer, there is no null
            // check.
            foreach (Interface iface in _vm.Interfaces)
            {
                StartItem(OvfHardware.Network, "Ethernet adapter on " + iface.network_name);
                WriteRasd("ResourceSubType", iface.type.HasValue ? iface.type.Value.ToString() : string.Empty);
                WriteRasd("Connection", iface.network_name);
                WriteRasd("Name", iface.name);
                // Only VM interfaces carry a MAC address.
                WriteRasd("MACAddress", iface.mac_addr);
                _writer.WriteEndElement();
            }

            StartItem(OvfHardware.USB, "USB Controller");
            WriteRasd("UsbPolicy", _vm.StaticData.usb_policy.ToString());
            _writer.WriteEndElement();

            StartItem(OvfHardware.Monitor, "Graphical Controller");
            WriteRasd("VirtualQuantity", _vm.StaticData.num_of_monitors.ToString());
            _writer.WriteEndElement();

            // Closes the hardware Section.
            _writer.WriteEndElement();
        }

        /// <summary>
        /// Opens an Item of the given resource type, numbered in order; the caller closes it.
        /// </summary>
        protected void StartItem(string resourceType, string caption)
        {
            // The counter is pre-incremented, so the first Item gets one more than its starting
            // value.
            StartItem(resourceType, caption, (++_instanceId).ToString());
        }

        /// <summary>
        /// Opens an Item with the given instance id (a disk item carries its image id).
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
            // Null becomes an empty element rather than an omitted one.
            _writer.WriteElementString("rasd", name, RasdNamespace, value ?? string.Empty);
        }
    }
}
