/*
 * Creates and keeps the WCF channels that Frontend uses in remote mode: a backend channel for
 * direct login, an auto channel for automatic login, a user channel and a public-services channel.
 * The three duplex channels each get a BackendCallback that is created once and reused for every
 * later channel of the same kind. Each of those three also registers a Faulted handler, which
 * aborts it, clears the stored reference and notifies Frontend, and each becomes the
 * SessionContainer director. Endpoints come from named configuration when the WCF runtime can read
 * it, and are otherwise built in code from the RemoteUri setting.
 */
using System;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using VdcCommon;
using VdcCommon.Interfaces;
using VdcUtils;

namespace VdcFrontend
{
    internal static class WCFFactory
    {
        /// <summary>
        /// Created during type initialization; a failing configuration lookup or an unmatched
        /// RemoteUri then surfaces as a TypeInitializationException on the first use of WCFFactory.
        /// </summary>
        private static ChannelFactory<IPublicServices> _publicServicesFactory = CreateFactory<IPublicServices>("TcpBinding_IPublicServices");
        /// <summary>
        /// Guards only GetAutoBackend; the other channel members are read and replaced without
        /// locking.
        /// </summary>
        private static readonly object _autoBackendSync = new object();
        private static IUserBackend _userBackend;
        private static IPublicServices _publicServices;
        private static BackendCallback _backendCallBack;
        private static BackendCallback _userBackendCallBack;
        private static BackendCallback _autoBackendCallback;
        /// <summary>
        /// Frontend clears these after logoff or a failed login, and the Faulted handlers clear
        /// them on a fault.
        /// </summary>
        internal static IAutoBackend AutoBackend { get; set; }
        internal static IBackend Backend { get; set; }

        /// <summary>
        /// is called whenever login is done, the method will create a new IBackend connection for the freshly logged in user
        /// </summary>
        /// <returns></returns>
        internal static IBackend CreateBackend(out BackendCallback callback)
        {
            // The previous channel is closed before the new one replaces it; a channel that
            // faulted has normally already been cleared by Backend_Faulted.
            if (Backend != null && Backend as ICommunicationObject != null)
                (Backend as ICommunicationObject).Close();

            if(_backendCallBack == null)
                _backendCallBack = new BackendCallback();
            callback = _backendCallBack;

            // When configuration is readable, the RemoteInterface setting serves as the endpoint
            // configuration name.
            Backend = CreateDuplexChannel<IBackend>(_backendCallBack, Config.GetValue<string>(ConfigValues.RemoteInterface));

            ICommunicationObject channel = Backend as ICommunicationObject;
            if (channel != null)
            {
                channel.Faulted += new EventHandler(Backend_Faulted);
            }
            else
            {
                throw new BackendCreationException();
            }

            SessionContainer.Instance.Director = (ISession)Backend;
            return Backend;
        }

  
        /// <summary>
        /// Abort rather than Close, since a faulted channel cannot be closed normally; the
        /// reference is cleared before Frontend is notified, so IsUserLoggedIn already reads false
        /// inside the handler.
        /// </summary>
        private static void AutoBackend_Faulted(object sender, EventArgs e)
        {
            (sender as ICommunicationObject).Abort();
            AutoBackend = null;
            Frontend.BackendFaulted();
        }

        private static void Backend_Faulted(object sender, EventArgs e)
        {
            (sender as ICommunicationObject).Abort();
            Backend = null;
            Frontend.BackendFaulted();
        }

        internal static IBackend GetBackend()
        {
            // Never creates a channel; only CreateBackend, run at direct login, does, and without
            // one BackendNotExistException reaches Frontend's catch blocks.
            if (Backend == null)
            {
                throw new BackendNotExistException();
            }

            //verify channel is a communication object
            ICommunicationObject channel = Backend as ICommunicationObject;
            if (channel == null)
            {
                throw new BackendCommunicationException();
            }
            return Backend;
        }

        /// <summary>
        /// called when first request is made against a user backend.
        /// </summary>
        /// <returns></returns>
        internal static IUserBackend CreateUserBackend(out BackendCallback callback)
        {
            // A faulted previous channel is aborted and any other state is closed, since Close
            // throws on a faulted channel.
            if (_userBackend != null && _userBackend as ICommunicationObject != null)
            {
                ICommunicationObject previous = (ICommunicationObject)_userBackend;
                if (previous.State == CommunicationState.Faulted)
                    previous.Abort();
                else
                    previous.Close();
            }

            if (_userBackendCallBack == null)
                _userBackendCallBack = new BackendCallback();
            callback = _userBackendCallBack;

            _userBackend = CreateDuplexChannel<IUserBackend>(_userBackendCallBack, Config.GetValue<string>(ConfigValues.RemoteInterface));

            ICommunicationObject channel = _userBackend as ICommunicationObject;
            if (channel != null)
            {
                channel.Faulted += new EventHandler(UserBackend_Faulted);
            }
            else
            {
                throw new BackendCreationException();
            }
            // Register Director so session will be deleted if disconnection from backend
            SessionContainer.Instance.Director = (ISession)_userBackend;
            return _userBackend;
        }

        private static void UserBackend_Faulted(object sender, EventArgs e)
        {
            (sender as ICommunicationObject).Abort();
            _userBackend = null;
            Frontend.BackendFaulted();
        }
        internal static IUserBackend GetUserBackend()
        {
            // Recreates the user channel when it is missing or Closed, Closing or Faulted; a
            // channel that is Created, Opening or Opened is reused.
            if (_userBackend == null || ((ICommunicationObject)_userBackend).State == CommunicationState.Closed || ((ICommunicationObject)_userBackend).State == CommunicationState.Faulted
                || ((ICommunicationObject)_userBackend).State == CommunicationState.Closing)
            {
                _userBackend = CreateUserBackend(out _userBackendCallBack);
            }

            ICommunicationObject channel = _userBackend as ICommunicationObject;
            if (channel == null)
            {
                throw new BackendCommunicationException();
            }

            return _userBackend;
        }

        internal static IAutoBackend GetAutoBackend(out BackendCallback callback)
        {
            // The lock makes concurrent callers share one auto channel; the callback is handed
            // back even when the channel already exists.
            object syncObj = _autoBackendSync;

            lock (syncObj)
            {
                if (_autoBackendCallback == null)
                    _autoBackendCallback = new BackendCallback();
                callback = _autoBackendCallback;

                if (AutoBackend == null)
                {
                    // The auto channel takes its configuration name from AutoRemoteInterface,
                    // while backend and user channels use RemoteInterface; when built in code, all
                    // three use RemoteUri.
                    AutoBackend = CreateDuplexChannel<IAutoBackend>(callback, Config.GetValue<string>(ConfigValues.AutoRemoteInterface));

                    ICommunicationObject channel = AutoBackend as ICommunicationObject;
                    if (channel != null)
                    {
                        channel.Faulted += new EventHandler(AutoBackend_Faulted);
                    }
                    else
                    {
                        throw new BackendCommunicationException();
                    }
                    // Register Director so session will be deleted if disconnection from backend
                    SessionContainer.Instance.Director = (ISession)AutoBackend;
                }
                return AutoBackend;
            }
        }

        private static IPublicServices CreatePublicServices()
        {
            // The previous channel is aborted, not closed, so it ends at once instead of closing
            // gracefully.
            if (_publicServices != null && _publicServices as ICommunicationObject != null)
                (_publicServices as ICommunicationObject).Abort();

            _publicServices = _publicServicesFactory.CreateChannel();

            ICommunicationObject channel = _publicServices as ICommunicationObject;
            if (channel == null)
            {
                throw new PublicServicesCommunicationException();
            }

            return _publicServices;
        }

        internal static IPublicServices PublicServices
        {
            get {
                // Every read replaces and aborts the previous channel, so an object returned by an
                // earlier read stops working after the next one.
                _publicServices = CreatePublicServices();
                return _publicServices; }
        }

        // A host whose WCF reads no endpoint configuration (PowerShell 7 on .NET: no constructors taking an
        // endpoint configuration name, no system.serviceModel section) builds the same endpoint in code: the
        // clients' netTcpBinding (security None, sizes as in the shipped client configuration) at the address
        // in the RemoteUri setting whose path is the contract's name without its I (net.tcp://127.0.0.1:8733/Backend
        // for IBackend); RemoteUri lists the service's addresses, separated by white space.
        private static bool ReadsEndpointConfiguration
        {
            // Probes by reflection for the ChannelFactory constructor taking only a configuration
            // name; IPublicServices serves only as the type argument for the probe.
            get { return typeof(ChannelFactory<IPublicServices>).GetConstructor(new Type[] { typeof(string) }) != null; }
        }

        private static ChannelFactory<TChannel> CreateFactory<TChannel>(string endpointConfigurationName)
        {
            if (ReadsEndpointConfiguration)
                return CreateConfiguredFactory<TChannel>(endpointConfigurationName);
            return new ChannelFactory<TChannel>(CreateBinding(), GetAddress<TChannel>());
        }

        private static TChannel CreateDuplexChannel<TChannel>(BackendCallback callback, string endpointConfigurationName)
        {
            // The same probe chooses between a named configuration and a binding and address built
            // in code; the callback is wrapped in a new InstanceContext either way.
            if (ReadsEndpointConfiguration)
                return CreateConfiguredDuplexChannel<TChannel>(callback, endpointConfigurationName);
            return DuplexChannelFactory<TChannel>.CreateChannel(new InstanceContext(callback), CreateBinding(), GetAddress<TChannel>());
        }

        // Kept in their own methods: on a host without them these are compiled only when called.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ChannelFactory<TChannel> CreateConfiguredFactory<TChannel>(string endpointConfigurationName)
        {
            return new ChannelFactory<TChannel>(endpointConfigurationName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static TChannel CreateConfiguredDuplexChannel<TChannel>(BackendCallback callback, string endpointConfigurationName)
        {
            return DuplexChannelFactory<TChannel>.CreateChannel(new InstanceContext(callback), endpointConfigurationName);
        }

        private static System.ServiceModel.Channels.Binding CreateBinding()
        {
            // Message, buffer, array and string-content limits are raised to int.MaxValue, and the
            // one-day ReceiveTimeout lets an idle session stay open that long.
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue, ReceiveTimeout = TimeSpan.FromDays(1) };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            // The service's binary encoder keeps adding names to the session's dictionary (a host alone brings many);
            // past the client's default 2048 bytes the session ends ("binary encoder session information exceeded").
            System.ServiceModel.Channels.CustomBinding custom = new System.ServiceModel.Channels.CustomBinding(binding);
            custom.Elements.Find<System.ServiceModel.Channels.BinaryMessageEncodingBindingElement>().MaxSessionSize = int.MaxValue;
            return custom;
        }

        private static EndpointAddress GetAddress<TChannel>()
        {
            // The path is the contract name without its first character; for example IAutoBackend
            // gives "/AutoBackend". The first RemoteUri entry ending in that path, ignoring case,
            // is used, and splitting with a null separator array splits on any white space and
            // drops empty entries.
            string path = "/" + typeof(TChannel).Name.Substring(1);
            foreach (string address in Config.GetValue<string>(ConfigValues.RemoteUri).Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                if (address.EndsWith(path, StringComparison.OrdinalIgnoreCase))
                    return new EndpointAddress(address);
            }
            // Raised from channel creation, or from the type initializer for IPublicServices, when
            // no RemoteUri entry ends in the path.
            throw new InvalidOperationException("RemoteUri names no address ending in " + path);
        }
    }
}
