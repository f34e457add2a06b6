/*
 * Receives failure callbacks from the frontend and forwards them to the Shell on the
 * SynchronizationContext stored in Context. Send is synchronous, so the calling thread waits until
 * the shell has opened its dialog. Context must be set before any callback arrives; Shell does
 * this right after resolving the handler and before registering it with the frontend.
 */
using System;
using System.Threading;
using VdcCommon.Errors;
using VdcCommon.VdcAction;
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcFrontend;

namespace UI.WPFClient
{
	public class GUIEventsHandler : IFrontendEventsHandler
	{
		private readonly Shell shell;

		public SynchronizationContext Context { get; set; }

		public GUIEventsHandler(Shell shell)
		{
			this.shell = shell;
		}

		public void ConnectionClosed(Exception ex)
		{
			Context.Send(a => shell.ConnectionClosed(ex), null);
		}

		public void RunActionFailed(List<VdcReturnValueBase> returnValues)
		{
			Context.Send(a =>
			{
				// Each result becomes one list: its description (empty when null), then its
				// CanDoAction messages. For example, "X" with ["a","b"] yields ["X","a","b"], the
				// shape CanDoActionDocumentBuilder reads.
				var messages = new List<List<string>>();
				foreach (var result in returnValues)
				{
					var resultsAndDetails = new List<string>();
					resultsAndDetails.Add(result.Description == null ? string.Empty : result.Description);
					resultsAndDetails.AddRange(result.CanDoActionMessages == null ? new List<string>() : result.CanDoActionMessages);
					messages.Add(resultsAndDetails);
				}
				shell.CanDoActionFailure(messages);
			}, null);
		}

		public void RunActionExecutionFailed(VdcActionType action, VdcFault fault)
		{
			// Builds a two-line message: the fault text, then the code in the d format, e.g.
			// "(Error code: 5)".
			Context.Send(a => shell.GeneralFailure(
				new List<string>(new[]
				                 	{
				                 		fault.Message,
				                 		string.Format("(Error code: {0:d})", fault.ErrorCode)
				                 	})), null);
		}

		public void RunQueryFailed(VdcQueryReturnValue returnValue)
		{

		}

		public void PublicConnectionClosed(Exception ex)
		{
			
		}

		/// <summary>
		/// Exposes the same context that the callbacks above marshal onto.
		/// </summary>
		public SynchronizationContext GuiSynchronizationContext
		{
			get { return Context; }
		}
	}
}
