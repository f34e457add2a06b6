using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using VdcDAL;
using VdcDAL.DbBroker;

namespace Tests.BllHosts
{
    /// <summary>
    /// The host agent stand-in (stubs/HostAgent, its own program under mono) on a free port, for one
    /// test, with the management bridge when one is named; killed at the end. A host record reaches it
    /// by the host name (127.0.0.1, or localhost for a second host).
    /// </summary>
    public sealed class HostAgentProcess : IDisposable
    {
        private readonly Process _agent;
        // A host's address must be unique, so test processes that share the database take
        // an address one at a time.
        private readonly FileStream _address;

        private static FileStream TakeAddress(string hostName)
        {
            FileStream file = new FileStream(Path.Combine(Path.GetTempPath(), "vdc-host-" + hostName + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            for (int i = 0; ; i++)
            {
                try
                {
                    file.Lock(0, 1);
                    return file;
                }
                catch (IOException) when (i < 1200)
                {
                    Thread.Sleep(1000);
                }
            }
        }

        public HostAgentProcess(string managementBridge, string hostName = "127.0.0.1")
        {
            _address = TakeAddress(hostName);
            HostName = hostName;
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HostAgent.exe");
            _agent = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Port + " " + managementBridge)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            });
            string line = _agent.StandardOutput.ReadLine();
            if (line == null || !line.Contains("listening"))
            {
                throw new InvalidOperationException("host agent stand-in did not start: " + line);
            }
        }

        public int Port { get; private set; }

        public string HostName { get; private set; }

        /// <summary>Waits (up to a minute) until the monitoring has put the host into the status.</summary>
        public static VDSStatus WaitFor(int vdsId, VDSStatus status)
        {
            VDSStatus now = VDSStatus.Unassigned;
            for (int i = 0; i < 120; i++)
            {
                now = DbFacade.Instance.GetVdsDynamicById(vdsId).status;
                if (now == status)
                {
                    break;
                }
                Thread.Sleep(500);
            }
            return now;
        }

        public void Dispose()
        {
            // a test may stop the agent before its end
            if (_address.SafeFileHandle.IsClosed)
            {
                return;
            }
            if (!_agent.HasExited)
            {
                _agent.Kill();
            }
            _agent.Dispose();
            _address.Dispose();
        }
    }
}
