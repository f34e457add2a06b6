/*
 * Size figures for one storage domain, stored as nullable ints and a Guid id, plus a shallow Clone
 * and a derived free-space percentage. The private fields carry DataMember, so their names are the
 * contract member names.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace VdcDAL
{
    [DataContract]
     	public class storage_domain_dynamic: ICloneable
		{
			[DataMember]
			private System.Nullable<int> available_disk_sizeField;
			
			[DataMember]
			private System.Guid idField;
			
			[DataMember]
			private System.Nullable<int> used_disk_sizeField;
			/// <summary>
			/// All three fields are value types or nullable value types, so the copy is fully
			/// independent of the original.
			/// </summary>
			public object Clone()
	{
		return this.MemberwiseClone();
	}
			public storage_domain_dynamic()
			{
			}
			
			public storage_domain_dynamic(System.Nullable<int> available_disk_size, System.Guid id, System.Nullable<int> used_disk_size)
					{
				this.available_disk_sizeField = available_disk_size;
				this.idField = id;
				this.used_disk_sizeField = used_disk_size;
			}
			
			public System.Nullable<int> available_disk_size
			{
				get
				{
					return this.available_disk_sizeField;
				}
				set
				{
						this.available_disk_sizeField = value;
				}
            }
            
            public System.Guid id
			{
				get
				{
					return this.idField;
				}
				set
				{
						this.idField = value;
				}
			}
			
			public System.Nullable<int> used_disk_size
			{
				get
				{
					return this.used_disk_sizeField;
				}
				set
				{
						this.used_disk_sizeField = value;
				}
            }
            
            /// <summary>
            /// Calling .Value throws InvalidOperationException when either size is null. A total of
            /// zero gives 0. Integer division truncates toward zero: used 30 and available 70 give
            /// 100 − 3000/100 = 70, while used 1 and available 2 give total 3 and 100 − 100/3 = 67.
            /// </summary>
            public int freeDiskPercent
            {
                get
                {
                    int totalSize, result;
                    totalSize = this.used_disk_size.Value + this.available_disk_size.Value;
                    result = totalSize == 0 ? 0 : 100 - this.used_disk_size.Value * 100 / totalSize;
                    return result;
                }
            }
		}
}
