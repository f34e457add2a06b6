/*
 * Lists the kinds of backend connection, plus a not-initialized state.
 */
namespace VdcFrontend
{
	internal enum BackendType
	{
		Backend, UserBackend, AutoBackend, NotInitialized
	}
}
