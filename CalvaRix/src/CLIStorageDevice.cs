/*
 * Wraps a LUN record. Id, LunType, PhysicalVolumeId and VolumeGroupId read and write the held
 * record directly, while LunConnections is a separate list of CLILunConnection snapshots built
 * once by the constructor. Replacing or editing that list does not change the record's own
 * connections.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalvaRix
{
    [Serializable]
    public class CLIStorageDevice : CLIStorage
    {
        #region Private Fields
        private List<CLILunConnection> _LunConnections;
        private readonly VdcDAL.LUNs _luNs = new VdcDAL.LUNs();
        #endregion Private Fields

        #region Constructors

        internal CLIStorageDevice(VdcDAL.LUNs lun)
        {
            // Replaces the default instance, so the property setters below write the caller's
            // record's own values back into it.
            _luNs = lun;
            Id = lun.LUN_id;
            PhysicalVolumeId = lun.phisical_volume_id;
            VolumeGroupId = lun.volume_group_id;
            // Builds one wrapper per connection; Select throws if the record's connection list is
            // null.
            LunConnections = lun.LunConnections.Select(conn => new CLILunConnection(conn)).ToList();
        }

        #endregion Constructors

        #region Public Properties

        public string Id
        {
            get { return _luNs.LUN_id; }
            set { _luNs.LUN_id = value; }
        }

        public VdcDAL.StorageType LunType
        {
            get { return _luNs.LunType; }
            set { _luNs.LunType = value; }
        }

        public string PhysicalVolumeId
        {
            get { return _luNs.phisical_volume_id; }
            set { _luNs.phisical_volume_id = value; }
        }

        public string VolumeGroupId
        {
            get { return _luNs.volume_group_id; }
            set { _luNs.volume_group_id = value; }
        }

        public List<CLILunConnection> LunConnections
        {
            get { return _LunConnections; }
            set { _LunConnections = value; }
        }

        #endregion Public Properties
    }
}
