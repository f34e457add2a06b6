/*
 * Collects domain, user name and password for a login form, checks that each is non-empty and
 * passes them to Frontend.Login. A non-null user raises LoggedIn; otherwise only the password
 * field is cleared. The constructor disables LoginCommand and sets Message when the backend is
 * unreachable, but still loads the domain options and preselects the first. Login(object,
 * EventArgs) raises LoggedIn directly, with no credentials or validation.
 */
using System;
using System.Linq;
using Unity;
using VdcCommon.Users;
using VdcFrontend;
using VdcDAL;

namespace UI.Common
{
	public class LoginModel : Model
	{
		#region => Fields

		/// <summary>
		/// Starts as an empty handler so raising it never needs a null check, even with no
		/// subscribers.
		/// </summary>
		private EventHandler loggedIn = (a, b) => { };

		#endregion

		#region => Events

		public event EventHandler LoggedIn
		{
			add { this.loggedIn += value; }
			remove { this.loggedIn -= value; }
		}

		public void Login(object sender, EventArgs e)
		{
			this.loggedIn(sender, e);
		}

		#endregion

		#region => Properties

		public UICommand LoginCommand { get; set; }
		protected IUnityContainer Container { get; private set; }
		public ChooseFieldModel Domain { get; private set; }
		public FieldModel UserName { get; private set; }
		public FieldModel Password { get; private set; }
		public string Message { get; private set; }

		#endregion

		#region => Constructor

		public LoginModel(IUnityContainer container)
		{
			this.Container = container;
			LoginCommand = new UICommand(new Action(Login));
			this.Domain = new ChooseFieldModel();
			this.UserName = new FieldModel();
			this.Password = new FieldModel();

			if (!DataProvider.IsBackendAvailable())
			{
				Message = "Could not connect to RHEV Manager Service, please try to refresh the page.\nIf the problem persists contact your System Administrator.";
				LoginCommand.IsExecutionAllowed = false;
			}
	

            // Runs whether or not the backend check failed; FirstOrDefault leaves Value null when
            // no domains come back.
            var domains = DataProvider.GetDomainListViaPublic();
            Domain.Options = domains;
            Domain.Value = domains.FirstOrDefault();

		}

		#endregion

		#region => Methods

        public virtual void Login()
		{
			if (!Validate())
			{
				return;
			}

            VdcUser user = Frontend.Login(this.UserName.ValueAs<string>(), this.Password.ValueAs<string>(), this.Domain.ValueAs<string>());

			

			if (user != null)
			{
				this.loggedIn(this, EventArgs.Empty);
			}
			else
			{
				// A failed login clears only the password, so the user name and domain stay filled
				// in for the retry.
				this.Password.Value = string.Empty;
			}			
		}

		protected bool Validate()
		{
			// All three validators run before the results are combined, so every field gets its
			// own validity state even when an earlier one fails.
			this.UserName.Accept(new NotEmptyValidator());
			this.Password.Accept(new NotEmptyValidator());
			this.Domain.Accept(new NotEmptyValidator());

			return this.UserName.IsValueValid && this.Password.IsValueValid && this.Domain.IsValueValid;
		}
		#endregion
	}
}
