/*
 * Pairs an integer VdsId with an integer LogType, set together by the constructor; both properties
 * stay publicly writable afterwards.
 */
namespace VdcDAL
{
    /// <summary>
    ///  processing log_GetUpAlerts_Result stored procedure
    /// </summary>
    internal class LogVdsIdLogTypePair
    {
        public LogVdsIdLogTypePair(int vdsId, int logType)
        {
            VdsId = vdsId;
            LogType = logType;
        }

        public int VdsId { get; set; }
        public int LogType { get; set; }
    }
}
