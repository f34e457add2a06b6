/*
 * One queued database action for RunDBUnits: a script file name, resolved against DbScriptsPath
 * when run, or a stored procedure name with its parameters, as RunType says. The two-argument
 * constructor leaves SqlParameters null and is used for scripts.
 */
using Microsoft.Data.SqlClient;

namespace VdcUpgrade
{
    class DBRunnableUnit
    {
        public DBRunnableUnit(RunType runType, string scriptOrProcName, SqlParameter[] sqlParameters)
        {
            RunType = runType;
            ScriptOrProcName = scriptOrProcName;
            SqlParameters = sqlParameters;
        }

        public DBRunnableUnit(RunType runType, string scriptOrProcName)
        {
            RunType = runType;
            ScriptOrProcName = scriptOrProcName;
        }

        public RunType RunType { get; set; }
        public string ScriptOrProcName { get; set; }
        public SqlParameter[] SqlParameters { get; set; }
    }       
}
