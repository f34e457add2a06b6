/*
 * A hosting page that builds a Unity container, registers shared services, gives the view
 * converters that container, rewrites the WCF client config, and connects the GUI events handler
 * to the frontend. It then shows the login or common screen by swapping DataContext, and the
 * LoggedIn and SingedOut events switch between the two. Failure callbacks open a MessageModel
 * window through the WindowManager. The most recent one is kept in a field so that a screen switch
 * can close it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel.Configuration;
using System.Windows;
using System.Windows.Controls;
using Unity;
using UI.Common;
using VdcFrontend;
using System.Windows.Interop;
using System.ServiceModel.Security;

namespace UI.WPFClient
{
	public partial class Shell : Page
	{
		private readonly IUnityContainer container;
		private readonly WindowManager windowManager;
		/// <summary>
		/// Latest message window opened by a failure method; each new one replaces the reference,
		/// and Cancel closes it.
		/// </summary>
		private Model window;

		public static readonly DependencyProperty ActiveXContainerProperty =
			DependencyProperty.Register("ActiveXContainer", typeof(ActiveXContainer),
									  typeof(Shell), new UIPropertyMetadata(null));

		/// <summary>
		/// Setting this replaces DataContext, which is how the page changes screens.
		/// </summary>
		public object Model
		{
			get { return DataContext; }
			set { DataContext = value; }
		}

		public ActiveXContainer ActiveXContainer
		{
			get { return (ActiveXContainer)GetValue(ActiveXContainerProperty); }
			set { SetValue(ActiveXContainerProperty, value); }
		}

		public Shell()
		{
			// Runs first because DragSurface, used below, is created by it.
			InitializeComponent();
			container = new UnityContainer();
			container.RegisterInstance(this);
			container.RegisterInstance<Configurator>(new WPFConfigurator());
			container.RegisterType<AboutModel, WPFAboutModel>();

			ActiveXContainer = new ActiveXContainer();
			// Registered as an instance, so every resolve that asks for it shares the object the
			// page exposes.
			container.RegisterInstance(ActiveXContainer);
			
			container.RegisterType<ISpice, Spice>();
			container.RegisterType<IVnc, Vnc>();
			container.RegisterType<IRdp, Rdp>();

			ModifyServiceModelConfigSection();

			// Set on the static converters before any view is resolved through them.
			ModelToViewConverter.Container = container;
			ModelToViewImportConverter.Container = container;

			windowManager = container.Resolve<WindowManager>();
			
			windowManager.AddDragSurface(DragSurface);
			// Registered after resolving, so later resolves get this same manager.
			container.RegisterInstance(windowManager);

			GUIEventsHandler eventsHandler = container.Resolve<GUIEventsHandler>();
			// Captured on the thread building the page and assigned before InitEventsHandler, so
			// callbacks are marshalled to it.
			eventsHandler.Context = System.Threading.SynchronizationContext.Current;
			Frontend.InitEventsHandler(eventsHandler);

			// Resolved once and registered, so all consumers share one busy indicator.
			container.RegisterInstance<IBusyIndicator>(container.Resolve<WPFBusyIndicator>());

			if (!Frontend.IsUserLoggedIn)
				GoToLogin();
			else
				GoToCommon();
		}

		private void ModifyServiceModelConfigSection()
		{
			// Opens the application's exe configuration; the changes below take effect on disk
			// only through Save at the end.
			var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			var sectionGroup =
				config.GetSectionGroup("system.serviceModel") as ServiceModelSectionGroup;

			foreach (ChannelEndpointElement endpoint in sectionGroup.Client.Endpoints)
				endpoint.Address = new Uri(endpoint.Address.ToString().Replace("backendhost", App.Host));
			
			var configurator = container.Resolve<WPFConfigurator>();
			foreach (EndpointBehaviorElement endpointBehaviorElement in sectionGroup.Behaviors.EndpointBehaviors)
			{
				// The first element of each endpoint behavior is cast to ClientCredentialsElement;
				// any other element type makes the cast throw.
				var clientCredentials = (ClientCredentialsElement) endpointBehaviorElement[0];

				// && binds tighter than ||, so this reads (AUTO and the page was loaded over
				// https) or TRUE. Every other case, such as AUTO over http, sets validation to
				// None.
				if(configurator.ValidateServerCertificate == ValidateServerCertificateEnum.AUTO &&
					BrowserInteropHelper.Source.Scheme == "https" ||
				   configurator.ValidateServerCertificate == ValidateServerCertificateEnum.TRUE)
				{
					clientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = 
						X509CertificateValidationMode.ChainTrust;

					clientCredentials.ServiceCertificate.Authentication.RevocationMode =
						System.Security.Cryptography.X509Certificates.X509RevocationMode.NoCheck;
				}
				else
				{
					clientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = 
						X509CertificateValidationMode.None;
				}
			}
			// Writes the modified configuration back to the exe config file.
			config.Save();
		}

		private void loginModel_LoggedIn(object sender, EventArgs e)
		{
			GoToCommon();
		}

		private void commonModel_SingedOut(object sender, EventArgs e)
		{
			GoToLogin();
		}

		public void GoToLogin()
		{
			// Closes the tracked message window; CloseAll then closes every window the manager
			// holds.
			Cancel();

			windowManager.CloseAll();

			var model = container.Resolve<LoginModel>();
				// The handler is attached before the model becomes the DataContext, so a login
				// raised afterwards reaches GoToCommon.
				model.LoggedIn += loginModel_LoggedIn;
				Model = model;
		}

		public void GoToCommon()
		{
			Cancel();

			var model = container.Resolve<CommonModel>();
				model.SingedOut += commonModel_SingedOut;
			Model = model;
		}

		public void GeneralFailure(IEnumerable<string> messages)
		{
			var model = container.Resolve<MessageModel>();

			window = model;
			model.Title = "Operation Canceled";
			model.DocumentBuilder = new GeneralFailureDocumentBuilder(messages);

			// Close only clears IsOpen on this model; it does not change screens.
			Action closeProc = () => WindowDecorator.SetIsOpen(model, false);

			WindowDecorator.SetIsOpen(model, true);
			// The only command, marked as both default and cancel.
			WindowDecorator.SetCommands(model, new[] { new UICommand(closeProc) { Title = "Close", IsDefault = true, IsCancel = true } });

			var view = container.Resolve<MessageView>();

			// The view is added to the window manager before its model is assigned.
			windowManager.AddWindow(view);
			view.Model = model;
		}
		public void CanDoActionFailure(IEnumerable<List<string>> messages)
		{
			var model = container.Resolve<MessageModel>();

			window = model;
			model.Title = "Operation Canceled";
			model.DocumentBuilder = new CanDoActionDocumentBuilder(messages);

			Action closeProc = () => WindowDecorator.SetIsOpen(model, false);

			WindowDecorator.SetIsOpen(model, true);
			WindowDecorator.SetCommands(model, new[] { new UICommand(closeProc) { Title = "Close", IsDefault = true, IsCancel = true } });

			var view = container.Resolve<MessageView>();

			windowManager.AddWindow(view);
			view.Model = model;
		}

		public void ConnectionClosed(Exception ex)
		{
			var model = container.Resolve<MessageModel>();

			window = model;
			model.Title = "Connection Lost";
			model.DocumentBuilder = new ConnectionClosedDocumentBuilder(ex);

			WindowDecorator.SetIsOpen(model, true);
			// Close here runs GoToLogin, which closes this window through Cancel, closes all
			// managed windows, and shows the login screen.
			WindowDecorator.SetCommands(model, new[] { new UICommand(GoToLogin) { Title = "Close", IsDefault = true, IsCancel = true } });

			var view = container.Resolve<MessageView>();

			windowManager.AddWindow(view);
			view.Model = model;
		}

		private void Cancel()
		{
			// Does nothing when no message window is tracked; clearing the field makes a repeated
			// call a no-op.
			if (window != null)
			{
				WindowDecorator.SetIsOpen(window, false);

				window = null;
			}
		}
	}
}
