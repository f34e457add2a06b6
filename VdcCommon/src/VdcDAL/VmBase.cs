using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace VdcDAL
{
    /// <summary>
    /// What a VM's stored settings (VmStatic) and a template (VmTemplate) have in common: the
    /// operating system and the change notification their setters raise.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(VmStatic))]
    [KnownType(typeof(VmTemplate))]
    public class VmBase : INotifyPropertyChanged
    {
        [DataMember]
        private VmOsType osField;

        public VmOsType os
        {
            get { return osField; }
            set
            {
                osField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("os"));
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
