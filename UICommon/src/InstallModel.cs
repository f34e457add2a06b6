/*
 * Holds the root password and ISO choice for an install and validates them, requiring an ISO only
 * when isOVirt is true.
 */
namespace UI.Common
{
	#region Model

	public class InstallModel : Model
	{
		public FieldModel RootPassword { get; private set; }
		public ChooseFieldModel oVirtISO { get; private set; }

		public InstallModel()
		{
			RootPassword = new FieldModel();
			oVirtISO = new ChooseFieldModel();
		}

		#region Validation

		internal bool Validate(bool isOVirt)
		{
			RootPassword.IsValueValid = true;
			RootPassword.Accept(new NotEmptyValidator());

			// Marked valid first, so the field passes whenever isOVirt is false.
			oVirtISO.IsValueValid = true;

			if (isOVirt)
				oVirtISO.Accept(new NotEmptyValidator());

			return RootPassword.IsValueValid && oVirtISO.IsValueValid;
		}

		#endregion
	}

	#endregion
}
