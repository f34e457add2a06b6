namespace VdcDAL
{
	/// <summary>
	/// Update-specific name. All behaviour comes from VdsDynamicBaseFactory.
	/// </summary>
	internal class VdsDynamicUpdateFactory : VdsDynamicBaseFactory
	{
	}
}
