/*
 * Holds an image id, optional read and write rates and an actual size, all marked for both data
 * contract and binary serialization. Only actual_size raises PropertyChanged when it is set.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace VdcDAL
{
    [DataContract,
     Serializable]
    public class DiskImageDynamic : INotifyPropertyChanged
    {
        /// <summary>
        /// A null rate means no value has been recorded, and it stays distinct from a measured
        /// zero.
        /// </summary>
        private Nullable<int> mReadRateKPerSec = null;
        private Nullable<int> mWriteRateKPerSec = null;
        private long actual_sizeField;

        [DataMember]
        public Guid image_id { get; set; }

#region Public members

        [DataMember]
        public Nullable<int> read_rate
        {
            get { return mReadRateKPerSec; }
            set { mReadRateKPerSec = value;}
        }

        [DataMember]
        public Nullable<int> write_rate
        {
            get { return mWriteRateKPerSec; }
            set { mWriteRateKPerSec = value; }
        }

        [DataMember]
        public long actual_size
        {
            get { return this.actual_sizeField; }
            set 
            {
                // The field is written before the event is raised, so handlers read the new value.
                // The event fires even when the value is unchanged.
                this.actual_sizeField = value;
                OnPropertyChanged(new PropertyChangedEventArgs("actual_size"));
            }
        }

#endregion

        /// <summary>
        /// The field attribute keeps the event's delegate, and so its subscribers, out of binary
        /// serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscribers PropertyChanged is null, so the event is raised only when at
            // least one handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
    }
}
