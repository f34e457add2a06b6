/*
 * Callbacks the frontend raises when connections close or when actions and queries fail, and its
 * GuiSynchronizationContext, when non-null, receives posted query updates.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VdcCommon.Errors;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;

namespace VdcFrontend
{
	public interface IFrontendEventsHandler
	{
		void ConnectionClosed(Exception ex);

		void RunActionFailed(List<VdcReturnValueBase> returnValues);

		void RunActionExecutionFailed(VdcActionType action, VdcFault fault);

		void RunQueryFailed(VdcQueryReturnValue returnValue);

		void PublicConnectionClosed(Exception ex);

		SynchronizationContext GuiSynchronizationContext { get; }
	}
}
