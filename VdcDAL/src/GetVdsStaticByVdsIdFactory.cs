/*
 * Adds no members; row reading and commands come wholly from VdsStaticBaseFactory.
 */
namespace VdcDAL
{
	internal class GetVdsStaticByVdsIdFactory : VdsStaticBaseFactory
	{
	}
}
