using System.ServiceProcess;
using System;
using System.Runtime.InteropServices;

namespace VdcService
{
    /// <summary>
    /// This class handles all the recovery policy codes.
    /// </summary>
    class ServiceRecoveryHandler
    {
        /// <summary>
        /// This is the Interop code for using the ChangeServiceConfig2 method.
        /// </summary>
        /// <param name="hService">Handle to the service.</param>
        /// <param name="dwInfoLevel">The information level to set.</param>
        /// <param name="lpInfo">The parameter to set.</param>
        /// <returns>True if OK and false if not.</returns>
        [DllImport("advapi32.dll", EntryPoint = "ChangeServiceConfig2")]
        public static extern bool ChangeServiceFailureActions(
            System.Runtime.InteropServices.SafeHandle hService,
            int dwInfoLevel,
            [MarshalAs(UnmanagedType.Struct)] ref SERVICE_FAILURE_ACTIONS lpInfo);

        /// <summary>
        /// This method configures the recovery actions of the service.
        /// </summary>
        public static void ProceedServiceRecoveryConfiguration()
        {
            // Every failure here is swallowed, so the method never throws and reports no result.
            try
            {
                ServiceController telvatixService = new ServiceController("TalmeNoService");
                System.Runtime.InteropServices.SafeHandle handle = telvatixService.ServiceHandle;
                SERVICE_FAILURE_ACTIONS fail = new SERVICE_FAILURE_ACTIONS();
                IntPtr lpInfo = IntPtr.Zero;
                int cActions = 3;
                // each recovery action is made out of two parameters: action itself and delay.
                // example: 1) 1 minutes restart, 2) 1 minute restart, 3) 0 sec do nothing.
                int[] arrayActions = new int[cActions * 2];
                arrayActions[0] = 1; // failure n0. 1: restart.
                arrayActions[1] = 60000; //after 1 min
                arrayActions[2] = 1; // failure n0. 2: restart.
                arrayActions[3] = 60000; //after 1 min
                arrayActions[4] = (int)RecoverAction.None; // failure n0. 3: don't restart, nothing.
                arrayActions[5] = 0;// after zero seconds.

                // 3 actions × 2 ints × 4 bytes = 24 bytes, the same size Marshal.Copy writes
                // below.
                lpInfo = Marshal.AllocHGlobal(cActions * 8);// two ints per action
                Marshal.Copy(arrayActions, 0, lpInfo, cActions * 2);
                fail.cActions = cActions;
                fail.dwResetPeriod = 0;// reset counter after zero seconds.
                fail.lpCommand = "";// no particular command to run.
                fail.lpRebootMsg = "Vdc Rebooted";
                fail.lpsaActions = lpInfo; ;// system list of failures
                // Info level 2 selects the failure-actions configuration of ChangeServiceConfig2.
                const int ACTIONS = 2; //FailureActions configuration parameter, next constanct is the parameter we wish to update
                ChangeServiceFailureActions(handle, ACTIONS, ref fail);

                // Freed only after the call returns, because the call reads the buffer through
                // lpsaActions.
                Marshal.FreeHGlobal(lpInfo);
                lpInfo = IntPtr.Zero;// clean memory dependancy.
                handle.Close();
            }
            catch
            {
            }
        }


        public enum RecoverAction
        {
            None = 0,
            Reboot = 1,
            Restart = 2,
            RunCommand = 3
        }

        /// <summary>
        /// This structure defines the array of failure conditions in the event
        /// of a system failure.
        /// </summary>
        public struct SERVICE_FAILURE_ACTIONS
        {
            /// <summary>
            /// Field order must follow the native structure; reordering breaks marshaling.
            /// </summary>
            public int dwResetPeriod;
            public String lpRebootMsg;
            public String lpCommand;
            public int cActions;
            public IntPtr lpsaActions;
        }
    }
}
