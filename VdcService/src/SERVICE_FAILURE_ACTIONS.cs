namespace VdcService
{
	/// <summary>
	/// Settings of the service's recovery actions on failure.
	/// </summary>
	public struct SERVICE_FAILURE_ACTIONS				// This structure defines the array of
	{											// failure conditions in the event of a system failure.
		/// <summary>
		/// Field order follows the native structure; reordering breaks marshaling.
		/// </summary>
		public int	dwResetPeriod;
		public string	lpRebootMsg;
		public string	lpCommand;
		public int	cActions;
		public int 	lpsaActions;
	}
}
