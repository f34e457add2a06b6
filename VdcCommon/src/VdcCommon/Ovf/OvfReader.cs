/*
 * Turns an OVF XML document back into DiskImage objects, adding them to the list the caller passes
 * in. The constructor binds the ovf, rasd, vssd and xsi prefixes to the document's name table.
 * BuildReference creates one image per File element. BuildDisk then finds each image by id and
 * fills in its Disk attributes, so BuildReference must run first. Subclasses supply the OS,
 * hardware and general-data readers, and BuildVirtualSystem reaches only the general-data one.
 */
using System;
using System.Xml;
using VdcDAL;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Linq;

namespace VdcCommon.Ovf
{
    public abstract class OvfReader : IOvfBuilder
    {
        /// <summary>
        /// 1073741824 fits in an int, and GigabyteToBytes multiplies it by a long, so the product
        /// is computed in 64 bits: 10 gives 10737418240.
        /// </summary>
        private const int BYTES_IN_GB = 1024 * 1024 * 1024;

        protected XmlNamespaceManager _xmlNS;
        protected List<DiskImage> _images;
        protected XmlDocument _document;

        protected abstract void ReadOsSection(XmlNode section);
        protected abstract void ReadHardwareSection(XmlNode section);
        protected abstract void ReadGeneralData();

        public OvfReader(XmlDocument document, List<DiskImage> images)
        {
            _images = images;
            _document = document;
            _xmlNS = new XmlNamespaceManager(_document.NameTable);
            _xmlNS.AddNamespace("ovf", "http://schemas.dmtf.org/ovf/envelope/1/");
            _xmlNS.AddNamespace("rasd", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ResourceAllocationSettingData");
            _xmlNS.AddNamespace("vssd", "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_VirtualSystemSettingData");
            _xmlNS.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        }

        public void BuildReference()
        {
            // The path has no prefix, so it matches only File elements in no namespace, which is
            // how OvfWriter.BuildReference writes them inside the prefixed Envelope.
            XmlNodeList images = _document.SelectNodes("//*/File", _xmlNS);
            foreach (XmlNode file in images)
            {
                DiskImage image = new DiskImage();
                // An absent attribute makes the indexer return null, so .Value throws; a value
                // that is not a GUID makes the Guid constructor throw a FormatException.
                image.image_guid = new Guid(file.Attributes["ovf:id"].Value);
                // The group id is taken from the href file name, which the writer builds with
                // OvfParser.CreateImageFile.
                image.image_group_id = OvfParser.GetImageGrupIdFromImageFile(file.Attributes["ovf:href"].Value);
                // Every referenced image is marked active with OK status, whatever the document
                // says.
                image.active = true;
                image.imageStatus = ImageStatus.OK;

	            image.description = file.Attributes["ovf:description"].Value;
                _images.Add(image);
            }
        }

        public void BuildNetwork()
        {
        }

        protected long GigabyteToBytes(long gb)
        {
            return gb * BYTES_IN_GB;
        }

        public void BuildDisk()
        {
            // Each Disk is matched to an image by diskId and updated in place; nothing new is
            // added to the list here.
            XmlNodeList disks = _document.SelectNodes("//*/Section/Disk");
            foreach (XmlNode disk in disks)
            {
                Guid guid = new Guid(disk.Attributes["ovf:diskId"].Value);
                // The result is null when no File carried this id, and the assignments below need
                // an image.
                DiskImage image = _images.Where(img => img.image_guid == guid).FirstOrDefault();

                if (disk.Attributes["ovf:vm_snapshot_id"] != null)
                {
                    image.vm_snapshot_id = new Guid(disk.Attributes["ovf:vm_snapshot_id"].Value);
                }

                // The document stores whole gigabytes. The writer truncates, so 1610612736 bytes
                // is written as 1 and read back as 1073741824.
                if (disk.Attributes["ovf:size"] != null && !string.IsNullOrEmpty(disk.Attributes["ovf:size"].Value))
                {
                    image.size = GigabyteToBytes(long.Parse(disk.Attributes["ovf:size"].Value));
                }

                if (disk.Attributes["ovf:actual_size"] != null && !string.IsNullOrEmpty(disk.Attributes["ovf:actual_size"].Value))
                {
                    image.actual_size = GigabyteToBytes(long.Parse(disk.Attributes["ovf:actual_size"].Value));
                }

                // An absent attribute leaves the image's current value. An empty one sets
                // Unassigned, and any other text must be an enum member name or number, or
                // Enum.Parse throws an ArgumentException.
                if (disk.Attributes["ovf:volume-format"] != null)
                {
                    if (!string.IsNullOrEmpty(disk.Attributes["ovf:volume-format"].Value))
                    {
                        image.volume_format = (VolumeFormat)Enum.Parse(typeof(VolumeFormat), disk.Attributes["ovf:volume-format"].Value);
                    }
                    else
                    {
                        image.volume_format = VolumeFormat.Unassigned;
                    }
                }

                if (disk.Attributes["ovf:volume-type"] != null)
                {
                    if (!string.IsNullOrEmpty(disk.Attributes["ovf:volume-type"].Value))
                    {
                        image.volume_type = (VolumeType)Enum.Parse(typeof(VolumeType), disk.Attributes["ovf:volume-type"].Value);
                    }
                    else
                    {
                        image.volume_type = VolumeType.Unassigned;
                    }
                }

                // Unlike format, type and disk type, an empty interface has no Unassigned fallback
                // and leaves the value unchanged.
                if (disk.Attributes["ovf:disk-interface"] != null && !string.IsNullOrEmpty(disk.Attributes["ovf:disk-interface"].Value))
                {
                    image.disk_interface = (DiskInterface)Enum.Parse(typeof(DiskInterface), disk.Attributes["ovf:disk-interface"].Value);
                }

                if (disk.Attributes["ovf:disk-type"] != null)
                {
                    if (!string.IsNullOrEmpty(disk.Attributes["ovf:disk-type"].Value))
                    {
                        image.disk_type = (DiskType)Enum.Parse(typeof(DiskType), disk.Attributes["ovf:disk-type"].Value);
                    }
                    else
                    {
                        image.disk_type = DiskType.Unassigned;
                    }
                }

                // Convert.ToBoolean accepts "True"/"False" in any case, as bool.ToString writes
                // them, and throws a FormatException on other text.
                if (disk.Attributes["ovf:boot"] != null && !string.IsNullOrEmpty(disk.Attributes["ovf:boot"].Value))
                {
                    image.boot = Convert.ToBoolean(disk.Attributes["ovf:boot"].Value);
                }

                if (disk.Attributes["ovf:wipe-after-delete"] != null && !string.IsNullOrEmpty(disk.Attributes["ovf:wipe-after-delete"].Value))
                {
                    image.wipe_after_delete = Convert.ToBoolean(disk.Attributes["ovf:wipe-after-delete"].Value);
                }
            }
        }

        /// <summary>
        /// Only ReadGeneralData is called here; ReadOsSection and ReadHardwareSection are left for
        /// subclasses to call.
        /// </summary>
        public void BuildVirtualSystem()
        {
            ReadGeneralData();
        }
    }
}
