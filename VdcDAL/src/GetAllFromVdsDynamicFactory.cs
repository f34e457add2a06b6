/*
 * Adds no members; behaves exactly like VdsDynamicBaseFactory, from which it inherits everything.
 */
namespace VdcDAL
{
	internal class GetAllFromVdsDynamicFactory : VdsDynamicBaseFactory
	{
	}
}
