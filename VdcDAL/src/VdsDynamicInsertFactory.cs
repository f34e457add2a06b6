namespace VdcDAL
{
	/// <summary>
	/// Insert-specific name. All behaviour comes from VdsDynamicBaseFactory.
	/// </summary>
	internal class VdsDynamicInsertFactory : VdsDynamicBaseFactory
	{
	}
}
