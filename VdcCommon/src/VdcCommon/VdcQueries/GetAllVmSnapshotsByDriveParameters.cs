/*
 * Query input of a VM id and a drive name, both fixed at construction and serialized from private
 * readonly fields.
 */
using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The snapshots of the disk of one VM on one drive.
    /// </summary>
    [DataContract]
    public class GetAllVmSnapshotsByDriveParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly Guid _id;

        [DataMember]
        private readonly string _drive;

        /// <summary>
        /// No null or empty check is made on drive. GetReturnedDataTypeByVdcQueryType is left to
        /// the base class, unlike the sibling query parameters, which return UNDEFINED.
        /// </summary>
        public GetAllVmSnapshotsByDriveParameters(Guid id, string drive)
        {
            _id = id;
            _drive = drive;
        }

        public Guid Id
        {
            get { return _id; }
        }

        public string Drive
        {
            get { return _drive; }
        }

    }
}
