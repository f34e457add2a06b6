/*
 * Builds the backend and public-services objects the frontend talks to. Configuration chooses
 * between a .NET Remoting proxy at a configured URI and the in-process VdcBLL.Backend, which is
 * found by reflection.
 */
using System;
using System.Reflection;
using VdcCommon.Interfaces;
using VdcUtils;

namespace VdcFrontend
{
	public static class BackendFactory
	{
		internal const string Remoting = "Remoting";

		/*
		 * Create the backend object according to configuration
		 * This object may be remote object or local object
		 */
		internal static IBackend createBackend()
		{
			IBackend backend;
			bool IsRemote = Config.GetValue<bool>(ConfigValues.RemoteBackend);
			if (IsRemote)
			{
				string remoteMethod = Config.GetValue<string>(ConfigValues.RemoteInterface);
				// Remoting is the only supported remote interface, and any other configured value
				// throws InvalidOperationException.
				if (remoteMethod == Remoting)
				{
					string RemotingObjURL = Config.GetValue<string>(ConfigValues.RemoteUri);
					// Activator.GetObject returns a proxy without contacting the server, so an
					// unreachable URI shows up only on the first call.
					backend = Activator.GetObject(typeof (IBackend), RemotingObjURL) as IBackend;
				}
				else
				{
					throw new InvalidOperationException();
				}
			}
			else
			{
				backend = GetDynamicBackend();
			}
			return backend;
		}

		/*
		 * Create the client (public) services object according to configuration
		 * This object may be remote object or local object
		 */
		internal static IPublicServices createClientPublicServices()
		{
			IPublicServices services;
			bool IsRemote = Config.GetValue<bool>(ConfigValues.RemoteBackend);
			if (IsRemote)
			{
				string remoteMethod = Config.GetValue<string>(ConfigValues.RemoteInterface);
				if (remoteMethod == Remoting)
				{
					string RemotingObjURL = Config.GetValue<string>(ConfigValues.RemoteUri);
					services = Activator.GetObject(typeof (IPublicServices), RemotingObjURL) as IPublicServices;
				}
				else
				{
					throw new InvalidOperationException();
				}
			}
			else
			{
				services = GetDynamicPublicServices();
			}
			return services;
		}

		internal static IBackend GetDynamicBackend()
		{
			Assembly bllassembly = ReflectionServices.GetAssembly("VdcBLL");
			if (bllassembly == null)
			{
				const string baseName = "VdcFrontend";
				const string replaceName = "VdcBLL";
				string FullName = Assembly.GetExecutingAssembly().FullName;
				// Swapping the name inside the full display name keeps the version, culture and
				// public key token, so VdcBLL is loaded with the same identity details as this
				// assembly.
				string tmp = FullName.Replace(baseName, replaceName);
				bllassembly = Assembly.Load(tmp);
			}
			Type bllBackendType = bllassembly.GetType("VdcBLL.Backend");
			// Reads the static Instance property of VdcBLL.Backend through reflection, and if that
			// type is missing, bllBackendType is null and this call throws.
			object bllBackend = bllBackendType.InvokeMember("Instance",
			                                                BindingFlags.GetProperty, null, bllBackendType,
			                                                null);
			var iBackend = bllBackend as IBackend;
			if (iBackend != null)
			{
				// each backend has to be initialized
				iBackend.Initialize();
			}
			// Returns null if the instance does not implement IBackend, and in that case
			// Initialize was skipped.
			return bllBackend as IBackend;
		}

		private static IPublicServices GetDynamicPublicServices()
		{
			Assembly bllassembly = ReflectionServices.GetAssembly("VdcBLL");
			// Uses the same static Instance property as GetDynamicBackend but does not call
			// Initialize.
			Type bllBackendType = bllassembly.GetType("VdcBLL.Backend");
			object bllBackend = bllBackendType.InvokeMember("Instance",
			                                                BindingFlags.GetProperty, null, bllBackendType,
			                                                null);
			return bllBackend as IPublicServices;
		}
	}
}
