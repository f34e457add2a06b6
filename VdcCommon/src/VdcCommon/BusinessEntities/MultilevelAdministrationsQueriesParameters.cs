using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ServiceModel;


namespace VdcCommon.BusinessEntities
{
    /// <summary>
    /// Base class for MultilevelAdministration Query Parameters,
    /// its queries return a list of IQueryable
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlInclude(typeof(MultilevelAdministrationByPermissionIdParameters))]
    [XmlInclude(typeof(MultilevelAdministrationByRoleNameParameters))]
    [XmlInclude(typeof(MultilevelAdministrationByRoleIdParameters))]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [XmlInclude(typeof(MultilevelAdministrationByAdElementIdParameters))]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class MultilevelAdministrationsQueriesParameters : VdcQueryParametersBase
    {
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.LIST_IQUERYABLE;
        }

        public MultilevelAdministrationsQueriesParameters()
        {
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class MultilevelAdministrationByAdElementIdParameters : MultilevelAdministrationsQueriesParameters
    {
        private guid adElementIdField;

        public MultilevelAdministrationByAdElementIdParameters()
        {
        }

        public MultilevelAdministrationByAdElementIdParameters(Guid adElementId)
        {
            AdElementId = adElementId;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public guid AdElementId
        {
            get { return adElementIdField; }
            set
            {
                if (adElementIdField != value)
                {
                    adElementIdField = value;
                    RaisePropertyChanged("AdElementId");
                }
            }
        }

    }
}
