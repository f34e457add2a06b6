using System;
using System.Collections.Generic;

namespace VdcCommon.BusinessEntities
{
    using System.Linq.Expressions;
    using System.ComponentModel;    
    using System.Xml.Serialization;
    using org.belraro.engine.ui.uicompat;

    [Serializable]
    [XmlInclude(typeof(VmStatic))]
    [XmlInclude(typeof(vm_pools))]
    [XmlInclude(typeof(VM))]
    [XmlInclude(typeof(DiskImageBase))]
    [XmlInclude(typeof(DiskImage))]
    [XmlInclude(typeof(VmBase))]
    [XmlInclude(typeof(IVdcQueryable))]
    [XmlInclude(typeof(VmTemplate))]
    [XmlInclude(typeof(VdcFault))]
    [XmlInclude(typeof(network))]
    [XmlInclude(typeof(NetworkInterface))]
    [XmlInclude(typeof(VmNetworkInterface))]
    [XmlInclude(typeof(VdsNetworkInterface))]
    [XmlInclude(typeof(VDS))]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.telvatix.pririvia.com")]
    [XmlInclude(typeof(ListIVdcQueryableUpdatedData))]
    [XmlInclude(typeof(RepoFileMetaData))]
    [XmlInclude(typeof(VDSGroup))]
    [XmlInclude(typeof(bookmarks))]
    [XmlInclude(typeof(permissions))]
    [XmlInclude(typeof(storage_pool))]
    [XmlInclude(typeof(AdUser))]
    [XmlInclude(typeof(roles))]
    [XmlInclude(typeof(AuditLog))]
    [XmlInclude(typeof(event_subscriber))]
    [XmlInclude(typeof(DbUserBase))]
    [XmlInclude(typeof(ad_groups))]
    [XmlInclude(typeof(storage_domains))]
    [XmlInclude(typeof(DbUser))]
    public class IRegisterQueryUpdatedData : IProvidePropertyChangedEvent, INotifyPropertyChanged
    {
        public static EventDefinition PropertyChangedEventDefinition;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Event PropertyChangedEvent { get; set; }

        static IRegisterQueryUpdatedData()
        {
            PropertyChangedEventDefinition = new EventDefinition("PropertyChanged", typeof(IProvidePropertyChangedEvent));
        }

        public IRegisterQueryUpdatedData()
        {
            this.PropertyChangedEvent = new Event(PropertyChangedEventDefinition);
            
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
            if (handler != null)
            {
                handler(this, eventArgs);
            }
            this.PropertyChangedEvent.raise(this, eventArgs);
        }
    }

    [Serializable]
    [XmlInclude(typeof(AuditLog))]
    [XmlInclude(typeof(ad_groups))]
    [XmlInclude(typeof(VM))]
    [XmlInclude(typeof(DiskImageBase))]
    [XmlInclude(typeof(DiskImage))]
    [XmlInclude(typeof(VmBase))]
    [XmlInclude(typeof(VmStatic))]
    [XmlInclude(typeof(DbUser))]
    [XmlInclude(typeof(VdcFault))]
    [XmlInclude(typeof(network))]
    [XmlInclude(typeof(NetworkInterface))]
    [XmlInclude(typeof(VmNetworkInterface))]
    [XmlInclude(typeof(VdsNetworkInterface))]
    [XmlInclude(typeof(VDS))]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.telvatix.pririvia.com")]
    [XmlInclude(typeof(vm_pools))]
    [XmlInclude(typeof(VmTemplate))]
    [XmlInclude(typeof(VDSGroup))]
    [XmlInclude(typeof(bookmarks))]
    [XmlInclude(typeof(permissions))]
    [XmlInclude(typeof(storage_pool))]
    [XmlInclude(typeof(AdUser))]
    [XmlInclude(typeof(RepoFileMetaData))]
    [XmlInclude(typeof(event_subscriber))]
    [XmlInclude(typeof(roles))]
    [XmlInclude(typeof(storage_domains))]
    [XmlInclude(typeof(DbUserBase))]
    public class IVdcQueryable:IRegisterQueryUpdatedData
    {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual object QueryableId
        {
            get { throw new NotImplementedException("QueryableId not overridden in type"); }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public virtual List<string> ChangeablePropertiesList
        {
            get { throw new NotImplementedException("QueryableId not overridden in type"); }
        }

        public IVdcQueryable()
        {
        }
    }
}
