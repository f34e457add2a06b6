/*
 * Wraps a VdcBllErrors code in an ApplicationException and keeps it inside a VDSError, which
 * ErrorCode reads back. Runtime serialization saves only the code, under the key "errorCode":
 * GetObjectData writes it and the protected constructor reads it. The Message and Args of the
 * VDSError are not carried across.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using VdcCommon.Errors;

namespace VdcCommon.Errors
{
    [Serializable]
    public class VdcBLLException : ApplicationException
    {
        protected VdcBLLException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the one GetObjectData writes, or GetValue throws during
            // deserialization.
            this.VdsError = new VDSError { Code = (VdcBllErrors)info.GetValue("errorCode", typeof(VdcBllErrors)) };
        }
        public VdcBLLException(VdcBllErrors errCode, Exception baseException) : base("VdcBLLException:", baseException)
        {
            this.VdsError = new VDSError { Code = errCode };
        }

        public VdcBLLException(VdcBllErrors errCode, string errorStr) : base("VdcBLLException: " + errorStr)
        {
            this.VdsError = new VDSError { Code = errCode };
        }

        public VdcBLLException(VdcBllErrors errCode) : base("VdcBLLException: " + errCode.ToString())
        {
            this.VdsError = new VDSError { Code = errCode };
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("errorCode", ErrorCode);
            base.GetObjectData(info, context);
        }

        public VDSError VdsError { get; set; }

        /// <summary>
        /// Reads through VdsError, so it throws if VdsError has been set to null through its public
        /// setter.
        /// </summary>
        public VdcBllErrors ErrorCode
        {
            get { return this.VdsError.Code; }
        }
    }
}
