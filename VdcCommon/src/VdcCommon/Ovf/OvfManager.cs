/*
 * Converts VM and template objects to and from OVF XML strings. Export wraps a writer around a new
 * XmlDocument, runs the shared build steps, and returns the document's OuterXml. Import parses the
 * string, creates empty target objects and an image list, and lets a reader fill them through the
 * same steps. It then ties every image to the id of the VM or template it was read with. BuildOvf
 * fixes the order of the steps for readers and writers alike.
 */
using System.Collections.Generic;
using System.Xml;
using VdcDAL;

namespace VdcCommon.Ovf
{
    public class OvfManager
    {
        public static string DateTimeFormat = "dd/MM/yyy HH:mm:ss";

        public void ExportVm(out string ovfstring, VM vm, List<DiskImage> images)
        {
            XmlDocument ovfdoc;
            // The writer returns the document it fills through its out parameter. OuterXml is read
            // only after the using block has disposed the writer.
            using (OvfWriter writer = new OvfVmWriter(out ovfdoc, vm, images))
            {
                BuildOvf(writer);
            }
            ovfstring = ovfdoc.OuterXml;
        }

        public void ExportTemplate(out string ovfstring, VmTemplate vmTemplate, List<DiskImage> images)
        {
            XmlDocument ovfdoc = new XmlDocument();
            using (OvfWriter writer = new OvfTemplateWriter(out ovfdoc, vmTemplate, images))
            {
                BuildOvf(writer);
            }
            ovfstring = ovfdoc.OuterXml;
        }

        public void ImportVm(string ovfstring, out VM vm, out List<DiskImage> images)
        {
            XmlDocument ovfdoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external resources such as DTDs that the
            // string refers to.
            ovfdoc.XmlResolver = null;
            ovfdoc.LoadXml(ovfstring);
            vm = new VM();
            images = new List<DiskImage>();
            OvfReader reader = new OvfVmReader(ovfdoc, vm, images);
            BuildOvf(reader);
            foreach (DiskImage image in images)
            {
                // Each image read from the OVF gets the VM id that the reader placed in
                // StaticData. With no images the loop does nothing.
                image.vm_guid = vm.StaticData.vm_guid;
            }
        }

        public void ImportTemplate(string ovfstring, out VmTemplate vmTemplate, out List<DiskImage> images)
        {
            XmlDocument ovfdoc = new XmlDocument();
            ovfdoc.XmlResolver = null;
            ovfdoc.LoadXml(ovfstring);
            vmTemplate = new VmTemplate();
            images = new List<DiskImage>();
            OvfReader reader = new OvfTemplateReader(ovfdoc, vmTemplate, images);
            BuildOvf(reader);
            foreach (DiskImage image in images)
            {
                // For templates, the owning id goes into container_guid and comes from vmt_guid,
                // not from a VM's static data.
                image.container_guid = vmTemplate.vmt_guid;
            }
        }

        public bool IsOvfTemplate(string ovfstring)
        {
            // Only inspects the string and builds no VM or template objects.
            OvfParser parser = new OvfParser(ovfstring);
            return parser.IsTemplate();
        }

        /// <summary>
        /// Shared by both import and export, these steps always run in this order: references,
        /// networks, disks, and the virtual system last.
        /// </summary>
        private void BuildOvf(IOvfBuilder builder)
        {
            builder.BuildReference();
            builder.BuildNetwork();
            builder.BuildDisk();
            builder.BuildVirtualSystem();
        }
    }
}
