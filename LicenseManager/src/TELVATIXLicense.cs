using System;
using System.Xml.Serialization;

namespace LicenseManager
{
    /// <summary>
    /// The licence document as read from a .lic file: customer, licence, file identity and the list
    /// of resources (name, type, value). The enveloped XML signature that follows them is not part
    /// of this object; LicenseSignManager checks it on the file itself.
    /// </summary>
    [Serializable]
    [XmlRoot("TELVATIXLicense")]
    public class TELVATIXLicense
    {
        [XmlElement("Customer")]
        public TELVATIXLicenseCustomer Customer;

        [XmlElement("License")]
        public TELVATIXLicenseLicense License;

        [XmlElement("File")]
        public TELVATIXLicenseFile File;

        [XmlArray("Resources")]
        [XmlArrayItem("Resource")]
        public TELVATIXLicenseResource[] Resources;
    }

    [Serializable]
    public class TELVATIXLicenseCustomer
    {
        [XmlAttribute]
        public string id;

        [XmlAttribute]
        public string enterprise;
    }

    [Serializable]
    public class TELVATIXLicenseLicense
    {
        [XmlAttribute]
        public string id;

        [XmlAttribute]
        public string description;

        [XmlAttribute]
        public string version;
    }

    [Serializable]
    public class TELVATIXLicenseFile
    {
        [XmlAttribute]
        public string id;
    }

    [Serializable]
    public class TELVATIXLicenseResource
    {
        [XmlAttribute]
        public string name;

        [XmlAttribute]
        public string type;

        [XmlAttribute]
        public string value;
    }
}
