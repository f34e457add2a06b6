namespace VdcDAL
{
	/// <summary>
	/// Delete-specific name. All behaviour comes from VdsDynamicBaseFactory.
	/// </summary>
	internal class VdsDynamicDeleteFactory : VdsDynamicBaseFactory
	{
	}
}
