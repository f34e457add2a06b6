/*
 * One link row between an int cluster id and a network Guid, with an int status and a display
 * flag, held in plain get/set properties with no serialization attributes or checks.
 */
using System;

namespace VdcDAL 
{
public  class network_cluster
    {
        	private int cluster_idField;	
        	private System.Guid network_idField;	
		    private int statusField;
            private bool is_displayField;
	public network_cluster()
	{
	}
		/// <summary>
		/// The isDisplay argument is stored as is_display. The status value is not checked against
		/// any set of allowed values.
		/// </summary>
		public network_cluster(int cluster_id, System.Guid network_id, int status, bool isDisplay)
		{
				this.cluster_idField = cluster_id;
				this.network_idField = network_id;
				this.statusField = status;
                this.is_displayField = isDisplay;
		}
			public int cluster_id
			{
				get
				{
					return this.cluster_idField;
				}
				set
				{
					this.cluster_idField = value;
				}
			}
			public System.Guid network_id
			{
				get
				{
					return this.network_idField;
				}
				set
				{
					this.network_idField = value;
				}
			}
			public int status
			{
				get
				{
					return this.statusField;
				}
				set
				{
					this.statusField = value;
				}
			}
            /// <summary>
            /// A plain flag; nothing in this class keeps it consistent with other rows.
            /// </summary>
            public bool is_display
            {
                get
                {
                    return this.is_displayField;
                }
                set
                {
                    this.is_displayField = value;
                }
            }
		}
    }
