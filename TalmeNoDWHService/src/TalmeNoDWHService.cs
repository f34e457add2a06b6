/*
 * Hosts the Windows service: start opens the database connection and starts the worker loops
 * through SolideICEDWH, and stop closes that connection.
 */
using System.ServiceProcess;

namespace TalmeNoDWHService
{
    public partial class TalmeNoDWHService : ServiceBase
    {
        public TalmeNoDWHService()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            SolideICEDWH.onStart();
        }

        protected override void OnStop()
        {
            SolideICEDWH.onStop();
        }
    }
}
