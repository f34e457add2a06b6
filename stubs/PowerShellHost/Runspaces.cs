// Stand-in (not PowerShell's own code) for the hosting types of System.Management.Automation.Runspaces that
// VdcBLL's RunCustomActionCommand calls: a runspace holds variables, a pipeline runs its scripts in PowerShell 7
// (pwsh, found on PATH, in ~/.dotnet/tools, or named by the PWSH environment variable) as a child process,
// with the variables set first; standard output lines raise Output.DataReady, the end raises StateChanged.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace System.Management.Automation
{
    /// <summary>The reason of a failed pipeline: the script's error output and exit code.</summary>
    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
    }
}

namespace System.Management.Automation.Runspaces
{
    public enum RunspaceState { BeforeOpen, Opening, Opened, Closed, Closing, Broken }

    public enum PipelineState { NotStarted, Running, Stopping, Stopped, Completed, Failed, Disconnected }

    public class RunspaceStateInfo
    {
        internal RunspaceStateInfo(RunspaceState state) { State = state; }
        public RunspaceState State { get; private set; }
    }

    public class PipelineStateInfo
    {
        internal PipelineStateInfo(PipelineState state, Exception reason) { State = state; Reason = reason; }
        public PipelineState State { get; private set; }
        public Exception Reason { get; private set; }
    }

    public class PipelineStateEventArgs : EventArgs
    {
        internal PipelineStateEventArgs(PipelineStateInfo info) { PipelineStateInfo = info; }
        public PipelineStateInfo PipelineStateInfo { get; private set; }
    }

    public static class RunspaceFactory
    {
        public static Runspace CreateRunspace() { return new Runspace(); }
    }

    public class SessionStateProxy
    {
        internal readonly Dictionary<string, object> Variables = new Dictionary<string, object>();
        public void SetVariable(string name, object value) { Variables[name] = value; }
    }

    public class Runspace : IDisposable
    {
        private readonly List<Pipeline> _pipelines = new List<Pipeline>();

        internal Runspace()
        {
            SessionStateProxy = new SessionStateProxy();
            RunspaceStateInfo = new RunspaceStateInfo(RunspaceState.BeforeOpen);
        }

        public SessionStateProxy SessionStateProxy { get; private set; }
        public RunspaceStateInfo RunspaceStateInfo { get; private set; }

        public void Open() { RunspaceStateInfo = new RunspaceStateInfo(RunspaceState.Opened); }

        public Pipeline CreatePipeline()
        {
            if (RunspaceStateInfo.State != RunspaceState.Opened)
                throw new InvalidOperationException("The runspace is not open.");
            var pipeline = new Pipeline(this);
            lock (_pipelines) _pipelines.Add(pipeline);
            return pipeline;
        }

        /// <summary>Stops the pipelines still running and closes the runspace.</summary>
        public void Close()
        {
            RunspaceStateInfo = new RunspaceStateInfo(RunspaceState.Closing);
            lock (_pipelines) foreach (Pipeline p in _pipelines) p.Stop();
            RunspaceStateInfo = new RunspaceStateInfo(RunspaceState.Closed);
        }

        public void Dispose()
        {
            if (RunspaceStateInfo.State != RunspaceState.Closed) Close();
        }
    }

    public class CommandCollection
    {
        internal readonly List<string> Scripts = new List<string>();
        public void AddScript(string scriptContents) { Scripts.Add(scriptContents); }
    }

    /// <summary>The pipeline's output: DataReady is raised for each line the script writes.</summary>
    public class PipelineReader
    {
        public event EventHandler DataReady;
        internal readonly List<string> Lines = new List<string>();
        /// <summary>
        /// Each item here is one line of pwsh's standard output as a string, whereas PowerShell's
        /// output holds the objects the script returns.
        /// </summary>
        internal void Add(string line)
        {
            lock (Lines) Lines.Add(line);
            EventHandler handler = DataReady;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }

    /// <summary>The pipeline's input: the scripts read none; Close ends it.</summary>
    public class PipelineWriter
    {
        public bool IsOpen { get; private set; }
        internal PipelineWriter() { IsOpen = true; }
        public void Close() { IsOpen = false; }
    }

    public class Pipeline
    {
        private readonly Runspace _runspace;
        private Process _process;
        private bool _stopped;

        internal Pipeline(Runspace runspace)
        {
            _runspace = runspace;
            Commands = new CommandCollection();
            Output = new PipelineReader();
            Input = new PipelineWriter();
            PipelineStateInfo = new PipelineStateInfo(PipelineState.NotStarted, null);
        }

        public CommandCollection Commands { get; private set; }
        public PipelineReader Output { get; private set; }
        public PipelineWriter Input { get; private set; }
        public PipelineStateInfo PipelineStateInfo { get; private set; }
        public event EventHandler<PipelineStateEventArgs> StateChanged;

        private void SetState(PipelineState state, Exception reason)
        {
            PipelineStateInfo = new PipelineStateInfo(state, reason);
            EventHandler<PipelineStateEventArgs> handler = StateChanged;
            if (handler != null) handler(this, new PipelineStateEventArgs(PipelineStateInfo));
        }

        /// <summary>Starts the scripts in pwsh and returns; the end is told by StateChanged.</summary>
        public void InvokeAsync()
        {
            SetState(PipelineState.Running, null);
            new Thread(Run) { IsBackground = true }.Start();
        }

        internal void Stop()
        {
            _stopped = true;
            try { if (_process != null && !_process.HasExited) _process.Kill(); } catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Every variable reaches the script as quoted text made by Convert.ToString, so a number
        /// or date becomes a string in pwsh; PowerShell's SetVariable keeps the .NET object itself.
        /// </summary>
        private static string Quote(object value)
        {
            return "'" + Convert.ToString(value).Replace("'", "''") + "'";
        }

        private string ScriptText()
        {
            var text = new StringBuilder();
            foreach (KeyValuePair<string, object> variable in _runspace.SessionStateProxy.Variables)
            {
                var items = variable.Value as System.Collections.IEnumerable;
                if (variable.Value is string || items == null)
                {
                    text.AppendFormat("${0} = {1}\n", variable.Key, variable.Value == null ? "$null" : Quote(variable.Value));
                }
                else
                {
                    var quoted = new List<string>();
                    foreach (object item in items) quoted.Add(Quote(item));
                    text.AppendFormat("${0} = @({1})\n", variable.Key, string.Join(", ", quoted.ToArray()));
                }
            }
            foreach (string script in Commands.Scripts) text.Append(script).Append('\n');
            return text.ToString();
        }

        private static string FindPwsh()
        {
            string named = Environment.GetEnvironmentVariable("PWSH");
            if (!string.IsNullOrEmpty(named)) return named;
            foreach (string dir in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
            {
                if (dir.Length > 0 && File.Exists(Path.Combine(dir, "pwsh"))) return Path.Combine(dir, "pwsh");
            }
            string tool = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dotnet"), "tools");
            return Path.Combine(tool, "pwsh");
        }

        private void Run()
        {
            string scriptFile = Path.GetTempFileName() + ".ps1";
            try
            {
                File.WriteAllText(scriptFile, ScriptText());
                var start = new ProcessStartInfo(FindPwsh(), "-NoProfile -NonInteractive -File \"" + scriptFile + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
                // plain error text (no terminal colour codes) for the pipeline's failure reason
                start.EnvironmentVariables["NO_COLOR"] = "1";
                start.EnvironmentVariables["TERM"] = "dumb";
                var errors = new StringBuilder();
                using (_process = Process.Start(start))
                {
                    _process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (errors) errors.AppendLine(e.Data); };
                    _process.BeginErrorReadLine();
                    string line;
                    while ((line = _process.StandardOutput.ReadLine()) != null) Output.Add(line);
                    _process.WaitForExit();
                    // Any text on standard error marks the pipeline Failed here, whereas in
                    // PowerShell a non-terminating error goes to the Error stream and the pipeline
                    // still completes.
                    if (_stopped)
                        SetState(PipelineState.Stopped, null);
                    else if (_process.ExitCode != 0 || errors.Length > 0)
                        SetState(PipelineState.Failed, new RuntimeException(errors.Length > 0 ? errors.ToString().Trim() : "exit code " + _process.ExitCode));
                    else
                        SetState(PipelineState.Completed, null);
                }
            }
            catch (Exception e)
            {
                SetState(_stopped ? PipelineState.Stopped : PipelineState.Failed, new RuntimeException(e.Message));
            }
            finally
            {
                try { File.Delete(scriptFile); } catch (IOException) { }
            }
        }
    }
}
