using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using VdcCommon.Errors;
using Xunit;

namespace Tests.VdcCommon
{
    /// <summary>
    /// A failed action reaches the client as a VdcFault built from the backend's exception; a
    /// VdcBLLException crosses process boundaries with its error code.
    /// </summary>
    public class ErrorsTests
    {
        [Fact]
        public void FaultFromErrorCode_CarriesCodeNameNumberAndInnerMessages()
        {
            // There are two nested inner exceptions, so Details must walk the whole chain,
            // outermost first.
            Exception ex = new VdcBLLException(VdcBllErrors.noVM, new InvalidOperationException("host said no", new IOException("socket closed")));

            // Given an explicit code, the fault's message is the enum member name rather than the
            // exception text.
            VdcFault fault = new VdcFault(ex, VdcBllErrors.noVM);

            Assert.Equal("noVM", fault.Message);
            Assert.Equal(1, fault.ErrorCode);
            Assert.Equal(new[] { "host said no", "socket closed" }, fault.Details.ToArray());
        }

        [Fact]
        public void FaultWithoutCode_KeepsExceptionMessageAndNoCode()
        {
            // Without a code, ErrorCode falls back to -1. Here there is no inner exception to fill
            // Details.
            VdcFault fault = new VdcFault(new Exception("plain failure"));

            Assert.Equal("plain failure", fault.Message);
            Assert.Equal(-1, fault.ErrorCode);
            Assert.Empty(fault.Details);
        }

        [Fact]
        public void BllException_KeepsErrorCodeThroughSerialization()
        {
            VdcBLLException sent = new VdcBLLException(VdcBllErrors.nfsErr, "mount failed");
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            // The code must survive BinaryFormatter, as it would crossing a process boundary.
            formatter.Serialize(stream, sent);
            stream.Position = 0;

            VdcBLLException received = (VdcBLLException)formatter.Deserialize(stream);

            Assert.Equal(VdcBllErrors.nfsErr, received.ErrorCode);
            // The numeric value is pinned too, so reordering the enum breaks this.
            Assert.Equal(3, (int)received.ErrorCode);
        }
    }
}
