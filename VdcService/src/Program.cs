/*
 * Process entry point that hands a single TalmeNoService instance to the service control manager
 * through ServiceBase.Run.
 */
using System.ServiceProcess;
using System.ServiceModel;

namespace VdcService
{
    static class Program
    {
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] { new TalmeNoService() };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
