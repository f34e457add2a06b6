/*
 * Declares an empty internal class that has no members or behavior.
 */
namespace VdcCommon.Users
{
    internal class DummyUsers
    {
    }
}
