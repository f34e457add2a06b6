/*
 * Combines a storage domain's static data, dynamic data and pool-mapping record into one
 * observable, serializable view, routing each flat property to whichever of the three objects owns
 * it. The disk sizes drive two derived values: TotalDiskSize (available plus used) and the
 * over-commit percentage (committed relative to available). Each is recalculated when its inputs
 * are set and announced through PropertyChanged. Identity, equality and hashing rest on a
 * composite key of domain id and pool id, so the same domain in different pools gives different
 * keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using VdcCommon.VdcQueries;

namespace VdcDAL
{
    [DataContract]
    public class storage_domains : INotifyPropertyChanged, IVdcQueryable, IRegisterQueryUpdatedData, ICloneable
    {
        /// <summary>
        /// Not readonly: the StorageStaticData and StorageDynamicData setters can swap these
        /// objects out, after which the flat properties read and write the new ones.
        /// </summary>
        [DataMember]
        private storage_domain_static _staticData;
        [DataMember]
        private storage_domain_dynamic _dynamicData;
        /// <summary>
        /// This field and totalDiskSize below hold derived values and have no DataMember attribute,
        /// so they are not serialized; TotalDiskSize recomputes its value on every read.
        /// </summary>
        private int _storage_domain_over_commit_percent;
        private int _committedDiskSize;
        private Nullable<Int32> totalDiskSize;
        [DataMember]
        private string storage_pool_nameField;
        private StorageDomainSharedStatus _storageDomainSharedStatus;

        public storage_domains()
        {
            this._staticData = new storage_domain_static();
            this._dynamicData = new storage_domain_dynamic();
            StoragePoolIsoMapData = new storage_pool_iso_map();
        }
        public storage_domains(Guid id, String storage, String storage_name,
            Guid storage_pool_id, Nullable<Int32> available_disk_size, Nullable<Int32> used_disk_size,
            Nullable<StorageDomainStatus> status, string storage_pool_name,
            int storage_pool_type, int storage_type)
        {
            // The three component objects must exist before the id setter runs, because that
            // setter writes the id into all three; assigning id first would throw a
            // NullReferenceException.
            this._staticData = new storage_domain_static();
            this._dynamicData = new storage_domain_dynamic();
            StoragePoolIsoMapData = new storage_pool_iso_map();
            this.id = id;
            this.storage = storage;
            this.storage_name = storage_name;
            this.storage_pool_id = storage_pool_id;
            // available_disk_size is assigned while committed_disk_size is still 0, so the
            // over-commit percent computed here stays 0 until committed_disk_size is set.
            this.available_disk_size = available_disk_size;
            this.used_disk_size = used_disk_size;
            this.status = status;
            this.storage_pool_name = storage_pool_name;
            // Casts the integer storage_pool_type argument to StorageType, and the integer
            // storage_type argument to StorageDomainType.
            this.storage_type = (StorageType)storage_pool_type;
            this.storage_domain_type = (StorageDomainType)storage_type;
        }

        [DataMember]
        public storage_pool_iso_map StoragePoolIsoMapData { get; set; }

        public storage_domain_static StorageStaticData
        {
            get { return _staticData; }
            set { _staticData = value; }
        }

        public storage_domain_dynamic StorageDynamicData
        {
            get { return _dynamicData; }
            set { _dynamicData = value; }
        }

        /// <summary>
        /// Reads from the static data, but writes the id into all three component objects so that
        /// they stay keyed to the same domain.
        /// </summary>
        public System.Guid id
        {
            get { return this.StorageStaticData.id; }
            set
            {
                this.StorageStaticData.id = value;
                this.StorageDynamicData.id = value;
                this.StoragePoolIsoMapData.storage_id = value;
            }
        }

        public System.String storage
        {
            get { return this.StorageStaticData.storage; }
            set { this.StorageStaticData.storage = value; }
        }

        public System.String storage_name
        {
            get
            {
                return this.StorageStaticData.storage_name;
            }
            set
            {
                // Compares first, so PropertyChanged fires only on an actual change.
                if (this.StorageStaticData.storage_name != value)
                {
                    this.StorageStaticData.storage_name = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("storage_name"));
                }
            }
        }

        public System.Nullable<System.Guid> storage_pool_id
        {
            get { return this.StoragePoolIsoMapData.storage_pool_id; }
            set { this.StoragePoolIsoMapData.storage_pool_id = value; }
        }

        public Nullable<Int32> available_disk_size
        {
            get { return this.StorageDynamicData.available_disk_size; }
            // The new value is stored before TotalDiskSize and the over-commit percent are
            // recalculated, because both read it back from the dynamic data.
            set
            {
                this.StorageDynamicData.available_disk_size = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("available_disk_size"));
                this.UpdateTotalDiskSize();
                this.UpdateOverCommitPercent();
            }
        }
  
        private void UpdateOverCommitPercent()
        {
            int new_storage_domain_over_commit_percent;
            // A missing or non-positive available size gives 0, which also keeps the division
            // below from dividing by zero.
            if (!this.available_disk_size.HasValue || this.available_disk_size.Value <= 0)
            {
                new_storage_domain_over_commit_percent = 0;
            }
            else
            {
                // Integer division truncates. Committed 150 with available 200 gives 150*100/200 =
                // 75; committed 250 with available 200 gives 125, so values above 100 mean more is
                // committed than is available.
                new_storage_domain_over_commit_percent = committed_disk_size * 100 / this.available_disk_size.Value;
            }

            this.storage_domain_over_commit_percent = new_storage_domain_over_commit_percent;
        }

  
   
        
        public int storage_domain_over_commit_percent
        {
            get{return _storage_domain_over_commit_percent;}
            // Raises PropertyChanged on every assignment, including when UpdateOverCommitPercent
            // writes back an unchanged value.
            set
            {
                _storage_domain_over_commit_percent = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("storage_domain_over_commit_percent"));
            }
        }

        [DataMember]  
        public int committed_disk_size
        {
            get
            {
                return _committedDiskSize;
            }
            // Raises no event for committed_disk_size itself; only the recalculated
            // storage_domain_over_commit_percent is announced.
            set
            {
                _committedDiskSize = value;
                this.UpdateOverCommitPercent();
            }
        }


        public Nullable<Int32> used_disk_size
        {
            get { return this.StorageDynamicData.used_disk_size; }
            set
            {
                this.StorageDynamicData.used_disk_size = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("used_disk_size"));
                this.UpdateTotalDiskSize();
            }
        }

        /// <summary>
        /// Sums only when both sizes are known: available 30 and used 70 give 100, and if either is
        /// null the total becomes null. Assigning through the TotalDiskSize setter means an event
        /// fires only when the result differs.
        /// </summary>
        private void UpdateTotalDiskSize()
        {
            Nullable<Int32> available = this.StorageDynamicData.available_disk_size;
            Nullable<Int32> used = this.StorageDynamicData.used_disk_size;
            if (available.HasValue && used.HasValue)
                TotalDiskSize = available.Value + used.Value;
            else
                TotalDiskSize = null;
        }

        public Nullable<Int32> TotalDiskSize
        {
            get
            {
                // Recomputes before returning, so the value follows the current dynamic data even
                // after it was replaced through StorageDynamicData without going through the size
                // setters.
                UpdateTotalDiskSize();
                return totalDiskSize;
            }
            set
            {
                // Nullable comparison: null against null counts as equal and raises no event,
                // while null against a number counts as a change.
                if (totalDiskSize != value)
                {
                    totalDiskSize = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TotalDiskSize"));
                }
            }
        }
       
       
        public Nullable<StorageDomainStatus> status
        {
            get { return this.StoragePoolIsoMapData.status; }
            set
            {
                if (this.StoragePoolIsoMapData.status != value)
                {
                    this.StoragePoolIsoMapData.status = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("status"));
                }
            }
        }

        public Nullable<StorageDomainOwnerType> owner
        {
            get { return this.StoragePoolIsoMapData.owner; }
            set { this.StoragePoolIsoMapData.owner = value; }
        }

        public String storage_pool_name
        {
            get
            {
                return this.storage_pool_nameField;
            }
            set
            {
                this.storage_pool_nameField = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("storage_name"));
            }
        }

        [DataMember]
        public StorageType storage_type
        {
            get { return StorageStaticData.storage_type; }
            set { StorageStaticData.storage_type = value; }
        }

        [DataMember]
        public StorageDomainSharedStatus storage_domain_shared_status
        {
            get
            {
                return _storageDomainSharedStatus;
            }
            set
            {
                if (_storageDomainSharedStatus != value)
                {
                    _storageDomainSharedStatus = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("storage_domain_shared_status"));
                }
            }
        }

        public StorageDomainType storage_domain_type
        {
            get { return StorageStaticData.storage_domain_type; }
            set
            {
                StorageStaticData.storage_domain_type = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("storage_domain_type"));
            }
        }

        /// <summary>
        /// The property names reported through ChangeablePropertiesList; the derived TotalDiskSize
        /// and over-commit percent are not among them.
        /// </summary>
        private static readonly List<string> _spProperties = new List<string>() { 
            "storage_name",
            "status",
            "used_disk_size",
            "available_disk_size",
            "committed_disk_size",
            "storage_domain_type",
            "storage_domain_shared_status",
            "storage" };

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IVdcQueryable Members

        public object QueryableId
        {
            get
            {
                // Builds the composite key as the domain id, an underscore and the pool id. When
                // storage_pool_id has no value, the text of Guid.Empty takes the place of the pool
                // id.
                return String.Format("{0}_{1}",id.ToString(), storage_pool_id.HasValue ? storage_pool_id.Value.ToString() : Guid.Empty.ToString());
            }
        }

        #endregion

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) 
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e); 
        }

        public object Clone()
        {
            // MemberwiseClone is shallow: the clone shares the static, dynamic and pool-map
            // objects with the original, so setting a size or id on either changes both. It also
            // copies the PropertyChanged delegate field, so the clone starts with the same
            // subscribers.
            return this.MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            // Reference equality comes first; otherwise two storage_domains are equal when their
            // composite QueryableId strings match, which keeps Equals consistent with GetHashCode.
            bool result = base.Equals(obj);
            if (!result && obj != null && obj is storage_domains)
                result = this.QueryableId.Equals((obj as storage_domains).QueryableId);
            return result;
        }

        public override int GetHashCode()
        {
            return QueryableId.GetHashCode();
        }

        #region IRegisterQueryUpdatedData Members

        public List<string> ChangeablePropertiesList
        {
            get { return _spProperties; }
        }

        #endregion
    }
   
}
