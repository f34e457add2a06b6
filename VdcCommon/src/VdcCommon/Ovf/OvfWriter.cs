/*
 * Writes an OVF envelope for a list of DiskImage objects into a temporary file, then loads that
 * file into the XmlDocument handed out by the constructor. The constructor opens the writer and
 * starts the Envelope with its namespace declarations. Each Build method then appends one element,
 * so the order of calls sets the element order in the output. Subclasses write the general data,
 * application list and content items inside the Content element. Dispose closes the Envelope,
 * loads the file into the document and deletes the file, so the caller's document stays empty
 * until Dispose runs.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;

using VdcDAL;
using System.Collections.Generic;
using System.Linq;

namespace VdcCommon.Ovf
{
    public abstract class OvfWriter : IOvfBuilder, IDisposable
    {
        protected string _fileName;
        protected int _instanceId;
        protected List<DiskImage> _images;
        protected XmlTextWriter _writer;
        protected XmlDocument _document;

        protected abstract void WriteGeneralData();
        protected abstract void WriteAppList();
        protected abstract void WriteContentItems();

        /// <summary>
        /// The document is created here and handed out through the out parameter, but it is filled
        /// only when Dispose loads the written file.
        /// </summary>
        public OvfWriter(out XmlDocument document, List<DiskImage> images)
        {
            // The temp file is created empty here and is deleted in Dispose once the document is loaded.
            _fileName = Path.GetTempFileName();
            document = new XmlDocument();

            _document = document;
            _images = images;

            // Opening the writer on the temp path replaces the empty file that GetTempFileName
            // created.
            _writer = new XmlTextWriter(_fileName, Encoding.UTF8);

            WriteHeader();
        }

        private void WriteHeader()
        {
            _instanceId = 0;

            _writer.Formatting = Formatting.Indented;
            _writer.Indentation = 4;
            // Passing false writes standalone="no" in the XML declaration.
            _writer.WriteStartDocument(false);

            _writer.WriteStartElement("ovf", "Envelope", "http://schemas.dmtf.org/ovf/envelope/1/");
            _writer.WriteAttributeString("xmlns", "rasd", null, "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ResourceAllocationSettingData");
            _writer.WriteAttributeString("xmlns", "vssd", null, "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_VirtualSystemSettingData");
            _writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            _writer.WriteAttributeString("ovf", "version", null, "0.9");
        }

        /// <summary>
        /// Ends only the Envelope opened in WriteHeader, so each Build method must close every
        /// element it opens.
        /// </summary>
        private void CloseElements()
        {
            _writer.WriteEndElement();
        }

        protected long BytesToGigabyte(long bytes)
        {
            // Integer division truncates: 1610612736 bytes gives 1, and anything under 1073741824
            // gives 0.
            return (bytes / 1024 / 1024 / 1024);
        }

        public void BuildReference()
        {
            _writer.WriteStartElement("References");

            foreach (DiskImage diskImage in _images)
            {
                _writer.WriteStartElement("File");

                _writer.WriteAttributeString("ovf", "href", null, OvfParser.CreateImageFile(diskImage));
                _writer.WriteAttributeString("ovf", "id", null, diskImage.image_guid.ToString());
                // The File size is the raw byte count, while BuildDisk writes sizes in gigabytes;
                // OvfReader.BuildReference does not read this attribute.
                _writer.WriteAttributeString("ovf", "size", null, diskImage.size.ToString());
                _writer.WriteAttributeString("ovf", "description", null, diskImage.description);

                _writer.WriteEndElement();
            }
            _writer.WriteEndElement();
        }

        public void BuildNetwork()
        {
            _writer.WriteStartElement("Section");
            // The section is fixed, with one network named "Network 1" whatever the images are;
            // OvfReader.BuildNetwork reads nothing back.
            _writer.WriteAttributeString("xsi", "type", null, "ovf:NetworkSection_Type");
            _writer.WriteStartElement("Info");
            _writer.WriteRaw("List of networks");
            _writer.WriteEndElement();
            _writer.WriteStartElement("Network");
            _writer.WriteAttributeString("ovf", "name", null, "Network 1");
            _writer.WriteEndElement();
            _writer.WriteEndElement();
        }

        public void BuildDisk()
        {
            _writer.WriteStartElement("Section");
            _writer.WriteAttributeString("xsi", "type", null, "ovf:DiskSection_Type");
            _writer.WriteStartElement("Info");
            _writer.WriteRaw("List of Virtual Disks");
            _writer.WriteEndElement();

            foreach (DiskImage image in _images)
            {
                _writer.WriteStartElement("Disk");
                _writer.WriteAttributeString("ovf", "diskId", null, image.image_guid.ToString());
                _writer.WriteAttributeString("ovf", "size", null, BytesToGigabyte(image.size).ToString());
                _writer.WriteAttributeString("ovf", "actual_size", null, BytesToGigabyte(image.actual_size).ToString());
                // An empty string stands for an image with no snapshot id.
                _writer.WriteAttributeString("ovf", "vm_snapshot_id", null, image.vm_snapshot_id.HasValue ? image.vm_snapshot_id.Value.ToString() : string.Empty);

                // parentRef holds the parent's file name only when the parent image is itself in
                // the list; an empty ParentId or an absent parent both give an empty string.
                if (image.ParentId == Guid.Empty)
                {
                    _writer.WriteAttributeString("ovf", "parentRef", null, string.Empty);
                }
                else
                {
                    List<DiskImage> parents = _images.Where(img => image.ParentId == img.image_guid).ToList();
                    if (parents.Count > 0)
                    {
                        _writer.WriteAttributeString("ovf", "parentRef", null, OvfParser.CreateImageFile(parents[0]));
                    }
                    else
                    {
                        _writer.WriteAttributeString("ovf", "parentRef", null, string.Empty);
                    }
                }

                _writer.WriteAttributeString("ovf", "fileRef", null, OvfParser.CreateImageFile(image));

                string image_format = string.Empty;
                // RAW and COW map to a format URI; any other value writes an empty format
                // attribute.
                switch (image.volume_format)
                {
                    case VolumeFormat.RAW:
                        {
                            image_format = "http://www.vmware.com/specifications/vmdk.html#sparse";
                            break;
                        }
                    case VolumeFormat.COW:
                        {
                            image_format = "http://www.gnome.org/~markmc/qcow-image-format.html";
                            break;
                        }
                    case VolumeFormat.Unassigned:
                    default:
                        {
                            break;
                        }
                }
                _writer.WriteAttributeString("ovf", "format", null, image_format);
                // Enum names are written with ToString so that OvfReader.BuildDisk can read them
                // back with Enum.Parse.
                _writer.WriteAttributeString("ovf", "volume-format", null, image.volume_format.ToString());
                _writer.WriteAttributeString("ovf", "volume-type", null, image.volume_type.ToString());
                _writer.WriteAttributeString("ovf", "disk-interface", null, image.disk_interface.ToString());

                _writer.WriteAttributeString("ovf", "disk-type", null, image.disk_type.ToString());

                // bool.ToString writes "True" or "False", which Convert.ToBoolean in the reader
                // accepts.
                _writer.WriteAttributeString("ovf", "boot", null, image.boot.ToString());
                _writer.WriteAttributeString("ovf", "wipe-after-delete", null, image.wipe_after_delete.ToString());

                _writer.WriteEndElement();
            }
            _writer.WriteEndElement();
        }

        public void BuildVirtualSystem()
        {
            _writer.WriteStartElement("Content");
            _writer.WriteAttributeString("ovf", "id", null, "out");
            _writer.WriteAttributeString("xsi", "type", null, "ovf:VirtualSystem_Type");

            // The subclass output is written in this order, inside Content, which this method
            // opens and closes.
            WriteGeneralData();
            WriteAppList();
            WriteContentItems();

            _writer.WriteEndElement();
        }

        public void Dispose()
        {
            if (_writer != null)
            {
                CloseElements();
                // The writer must be closed before the load so that its output is flushed and the
                // file is released.
                _writer.Close();

                try
                {
                    _document.Load(_fileName);
                }
                finally
                {
                    // The temp file is deleted even when loading the written XML throws.
                    File.Delete(_fileName);
                }
            }
        }
    }
}
