namespace VdcDAL
{
	/// <summary>
	/// Delete-specific name. All behaviour comes from VdsStaticBaseFactory.
	/// </summary>
	internal class VdsStaticDeleteFactory : VdsStaticBaseFactory
	{
	}
}
