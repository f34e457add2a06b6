/*
 * Runs a custom action's PowerShell script asynchronously and audits its outcome. CanDoAction
 * checks the action exists, resolves its file under the configured custom actions folder, requires
 * it to lie inside that folder and exist, and stores the path for ExecuteCommand.
 * CustomActionCreate opens a runspace, prepends a snap-in load to the script text, passes the
 * selected items and the caller's WCF session id as variables and starts the pipeline without
 * waiting. The pipeline's state handler records the final state, writes the audit log and closes
 * the runspace; a timer also closes it after VdsRefreshRate minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.ServiceModel;
using System.Timers;
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{
    internal class RunCustomActionCommand : CustomActionsCommandBase , IDisposable
    {
        /// <summary>
        /// Opened in CustomActionCreate and closed either by the state handler or by the timer.
        /// </summary>
        private Runspace mRunspace;
        /// <summary>
        /// Set only when the pipeline reaches Completed, Failed or Stopped; AuditLogTypeValue uses
        /// it to choose between the final outcome and the launch result.
        /// </summary>
        private bool completed;
        /// <summary>
        /// Created after the pipeline starts; Dispose stops and releases it.
        /// </summary>
        private Timer runspaceTimer;
        /// <summary>
        /// Holds the last state the handler saw, including non-final ones.
        /// </summary>
        private PipelineState mState;

        internal RunCustomActionCommand(VdcCommon.VdcAction.RunCustomActionParameters parameters)
            : base(parameters)
        {
        }
        private VdcCommon.VdcAction.RunCustomActionParameters RunCustomActionCommandParameters
        {
            get { return Parameters as VdcCommon.VdcAction.RunCustomActionParameters; }
        }

        /// <summary>
        /// Set by CanDoAction and read by ExecuteCommand, so CanDoAction must run first; when it is
        /// null CustomActionCreate opens a runspace but runs no script.
        /// </summary>
        private string _customActionPath;

        protected override bool CanDoAction()
        {
            bool returnValue = true;

            // The second read confirms the row exists under the loaded action's own id.
            custom_actions action = (CustomAction == null ? null : VdcDAL.DbBroker.DbFacade.Instance.GetCustomActionById(CustomAction.action_id));
            if (action == null)
            {
                AddInvalidIdErrorMessages(VdcBllMessages.VAR__ACTION__RUN);
                returnValue = false;
            }

            if (returnValue)
            {
                string customActionsFolder = Config.GetValue<string>(ConfigValues.CustomActionsDirectoryPath);
                // Path.Combine returns CustomAction.path unchanged when it is rooted, so the
                // folder check below is what rejects absolute paths and those that climb out with
                // .. segments.
                _customActionPath = Path.Combine(customActionsFolder, CustomAction.path);
                if (!IsInsideFolder(customActionsFolder, _customActionPath) || !File.Exists(_customActionPath))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.CUSTOM_ACTION_FILE_NOT_EXISTS.ToString());
                    returnValue = false;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Compares full paths: the folder, or the current directory when it is empty, is
        /// normalized to end in exactly one separator, and the candidate must start with it,
        /// ignoring case. With folder C:\actions the root is C:\actions\, so C:\actions2\a.ps1 and
        /// C:\actions\..\x.ps1 (which resolves to C:\x.ps1) both fail. Any exception while
        /// resolving the paths gives false.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected override void ExecuteCommand()
        {
            if (CustomActionId != null)
            {
                // Succeeded here means the script was launched, not that it finished; the outcome
                // arrives later through pipeline_StateChanged.
                CustomActionCreate(_customActionPath);
                Succeeded = true;
            }
        }
        
        
        /// <summary>
        /// Does not wait for the script: it returns once the pipeline is started and the timer is
        /// running.
        /// </summary>
        private void CustomActionCreate(string fileName)
        {
            mRunspace = RunspaceFactory.CreateRunspace();
            mRunspace.Open();

            if (fileName != null)
            {
                string text;                

                using (StreamReader reader = File.OpenText(fileName))
                {
                    // The snap-in load line is placed before the file's text so its commands are
                    // available to the script.
                    text = "Add-PSSnapin rhevmpssnapin\n";
                    text += reader.ReadToEnd();    
                }


                    Pipeline pipeline = mRunspace.CreatePipeline();
                    
                    //adding events
                    pipeline.Output.DataReady += new EventHandler(pipeline_OnDataReady);
                    // Handlers are attached before InvokeAsync so no state change is missed.
                    pipeline.StateChanged += new EventHandler<PipelineStateEventArgs>(pipeline_StateChanged);
                    
                    //Add the commands you need.
                    pipeline.Commands.AddScript(text);

                    // We can now access the variables and assign whatever value we have in our Custom Actions Param List
                    mRunspace.SessionStateProxy.SetVariable("SelectedItems", (object[])RunCustomActionCommandParameters.CustomActionParameters);
                    // OperationContext.Current is the WCF context of the current call; outside a
                    // service call it is null and this line throws.
                    mRunspace.SessionStateProxy.SetVariable("CurrentUserSessionId", OperationContext.Current.SessionId);

                    // Execute the pipeline.
                    pipeline.InvokeAsync();
                    // Closing input tells the pipeline no more input is coming, so the script can
                    // run to the end instead of waiting for input.
                    pipeline.Input.Close();

                    //set timer to close runspace if the execution takes too long.
                    runspaceTimer = new System.Timers.Timer(Config.GetValue<int>(ConfigValues.VdsRefreshRate) * 1000 * 60);  //let the cluster have ConfigValues.VdsRefreshRate minutes to execute the script
                    runspaceTimer.Elapsed += new ElapsedEventHandler(closeRunspace);
                    runspaceTimer.Start();
                    Succeeded = true;
                    //we're done
            }

        }

        /// <summary>
        /// Reached from the timer thread or from the state handler, which passes null arguments;
        /// the state check lets either path run after the other has already closed the runspace,
        /// and Dispose then stops the timer.
        /// </summary>
        private  void closeRunspace(object obj, ElapsedEventArgs arg)
        {
            if (mRunspace.RunspaceStateInfo.State != RunspaceState.Closed)
                mRunspace.Close();
            Dispose();
        }
        /// <summary>
        /// Logs only the event arguments' string form; the output data itself is not read.
        /// </summary>
        private static void pipeline_OnDataReady(object sender, EventArgs e)
        {
            QLogger.Instance.Info(e.ToString());
        }

        /// <summary>
        /// Non-final states return early through the default branch and leave completed false. The
        /// three final states log, set completed, write the audit entry through log() and close the
        /// runspace.
        /// </summary>
        private void pipeline_StateChanged(object sender, PipelineStateEventArgs e)
        {
            mState = e.PipelineStateInfo.State;
            switch (e.PipelineStateInfo.State)
            {
                case PipelineState.Completed:
                    {
                        QLogger.Instance.InfoFormat("Script Completed. Action Name '{0}' In File {1}", CustomAction.action_name, CustomAction.path);
                        break;
                    }
                case PipelineState.Failed:
                    {
                        QLogger.Instance.ErrorFormat("Failed to Run a Script. Action Name '{0}' In File {1} Reason: {2}", CustomAction.action_name,
                                                                                                                                    CustomAction.path,
                                                                                                                                    e.PipelineStateInfo.Reason.Message);
                        // The failure reason is attached under the name Reason so the audit
                        // message can include it.
                        AddCustomValue("Reason", e.PipelineStateInfo.Reason.Message);
                        break;
                    }
                case PipelineState.Stopped:
                    {
                        QLogger.Instance.WarnFormat("Script Stopped. Action Name '{0}' In File {1}", CustomAction.action_name, CustomAction.path);
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
            // completed must be set before log() so AuditLogTypeValue returns the final state's
            // type rather than the launch type.
            completed=true;
            log();
            closeRunspace(null, null);
        }

        /// <summary>
        /// Before the script ends it reports the launch type, or failed if the launch did not
        /// succeed; after the handler runs it maps Completed, Failed and Stopped to their own
        /// types.
        /// </summary>
        public override AuditLogType AuditLogTypeValue
        {
            get { 
                if (completed)
                {
                    switch (mState)
                    {
                        case PipelineState.Completed: return AuditLogType.USER_RUN_CUSTOM_ACTION_COMPLETED;
                        case PipelineState.Failed: return AuditLogType.USER_RUN_CUSTOM_ACTION_FAILED;
                        case PipelineState.Stopped: return AuditLogType.USER_RUN_CUSTOM_ACTION_STOPPED;
                        default: return AuditLogType.USER_RUN_CUSTOM_ACTION;
                    }
                }
                else
                {
                    if (!Succeeded)
                    {
                        return AuditLogType.USER_RUN_CUSTOM_ACTION_FAILED;
                    }
                    return AuditLogType.USER_RUN_CUSTOM_ACTION;
                }
            }
            
        }
        #region IDisposable Members

        //defining the dispose mechnisem to prevent the runspace from not being closed.
        public void Dispose()
        {
            // Serializes calls from the timer thread and the pipeline handler; this only stops and
            // releases the timer, the runspace itself is closed in closeRunspace.
            lock (this)
            {
                if (runspaceTimer != null)
                {
                    runspaceTimer.Stop();
                    runspaceTimer.Dispose();
                }
            }
        }

        #endregion
    }
}
