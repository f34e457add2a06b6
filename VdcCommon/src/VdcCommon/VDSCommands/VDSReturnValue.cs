/*
 * Holds the outcome of one host command so it can travel through data contract serialization: a
 * success flag, an untyped payload in ReturnValue, error text, an error descriptor and async task
 * creation info. ReturnValue is declared as object, so the KnownType list names the concrete
 * payload types the serializer may meet there. ExceptionObject carries no DataMember, so it exists
 * only in memory on the side that set it; only ExceptionString crosses a serialization boundary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcCommon.AsyncTasks;
using VdcCommon.Errors;


namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// The data contract serializer sees only the object declared type of ReturnValue and needs
    /// these listed types to write or read a payload of that runtime type; a payload of a type not
    /// known to it fails to serialize.
    /// </summary>
    [KnownType(typeof(VdcDAL.VMStatus))]
    [KnownType(typeof(VdcCommon.Errors.VDSError))]
    [KnownType(typeof(VdcDAL.DiskImage))]
    [KnownType(typeof(VdcDAL.VmStatic))]
    [KnownType(typeof(VdcDAL.IrsStatus))]
    [KnownType(typeof(VdcDAL.storage_domain_dynamic))]
    [KnownType(typeof(VdcDAL.storage_domain_static))]
    [KnownType(typeof(VdcDAL.storage_pool))]
    [KnownType(typeof(VdcDAL.storage_domains))]
    [KnownType(typeof(VdcCommon.Errors.VdcBllErrors))]
    [KnownType(typeof(Guid[]))]
    [KnownType(typeof(List<List<String>>))]
    [KnownType(typeof(List<VdcDAL.storage_server_connections>))]
    [KnownType(typeof(Dictionary<VdcDAL.storage_pool, List<VdcDAL.storage_domain_static>>))]
    [KnownType(typeof(List<string>))]
    [DataContract]
    public class VDSReturnValue
    {
        private bool _succeeded;
        private string _exceptionString;
        private object _returnValue;
        private Exception _exceptionObject;

        [DataMember]
        public object ReturnValue
        {
            get { return _returnValue; }
            set { _returnValue = value; }
        }

        [DataMember]
        public string ExceptionString
        {
            get { return _exceptionString; }
            set { _exceptionString = value; }
        }

        [DataMember]
        public bool Succeeded
        {
            get { return _succeeded; }
            set { _succeeded = value; }
        }


        /// <summary>
        /// Not a DataMember, so after a serialization round trip this is null even when
        /// ExceptionString holds text.
        /// </summary>
        public Exception ExceptionObject
        {
            get { return _exceptionObject; }
            set { _exceptionObject = value; }
        }
        

        /// <summary>
        /// Set only when the command started an asynchronous task; the shown code never fills it
        /// itself.
        /// </summary>
        [DataMember]
        public AsyncTaskCreationInfo CreationInfo { get; set; }

        [DataMember]
        public VDSError VdsError { get; set; }
    }
}
