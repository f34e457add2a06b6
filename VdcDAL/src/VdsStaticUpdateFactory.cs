namespace VdcDAL
{
	/// <summary>
	/// Update-specific name. All behaviour comes from VdsStaticBaseFactory.
	/// </summary>
	internal class VdsStaticUpdateFactory : VdsStaticBaseFactory
	{
	}
}
