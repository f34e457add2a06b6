namespace VdcDAL
{
	/// <summary>
	/// Insert-specific name. All behaviour comes from VdsStaticBaseFactory.
	/// </summary>
	internal class VdsStaticInsertFactory : VdsStaticBaseFactory
	{
	}
}
