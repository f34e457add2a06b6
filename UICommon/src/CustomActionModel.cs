/*
 * Holds the fields of a custom action dialog and raises Executed when ExecuteCommand runs.
 * Validate requires a name free of certain characters and a chosen file name.
 */
using System;

namespace UI.Common
{
	#region Model

	public class CustomActionModel : Model
	{
		/// <summary>
		/// Starts with an empty handler, so Execute can raise the event without a null check.
		/// </summary>
		public event EventHandler Executed = (a, b) => { };

		public UICommand ExecuteCommand { get; private set; }

		public bool IsNew { get; set; }
		public int ActionId { get; set; }
		public FieldModel Name { get; private set; }
		public FieldModel Description { get; private set; }
		public FieldModel Path { get; private set; }
		public ChooseFieldModel FileNames { get; private set; }
		public ChooseFieldModel Tabs { get; private set; }

		public CustomActionModel()
		{
			Name = new FieldModel();
			Description = new FieldModel();
			Path = new FieldModel();
			FileNames = new ChooseFieldModel();
			Tabs = new ChooseFieldModel();

			ExecuteCommand = new UICommand(Execute);
		}

		#region Command members

		void Execute()
		{
			Executed(this, System.EventArgs.Empty);
		}

		#endregion

		#region Validation

		/// <summary>
		/// Resets validity first so that an earlier failure does not carry over. Description, Path
		/// and Tabs are not checked.
		/// </summary>
		internal bool Validate()
        {
            Name.IsValueValid = true;
			Name.Accept(new NotEmptyValidator());
			// The name must contain none of the characters listed in the message.
			Name.Accept(new RegexValidator { Expression = @"^[^+=_/*(),@'$:;&!?]+$", Message = "Name cannot contain the following characters: +=_/*(),@'$:;&!?" });

			FileNames.IsValueValid = true;
			FileNames.Accept(new NotEmptyValidator());

			return Name.IsValueValid && FileNames.IsValueValid;
        }

		#endregion
	}

	#endregion
}
