namespace VdcBLL
{
    /// <summary>
    /// Values of DbUser.status (an int column, users.status): whether the user is still found in the
    /// directory. Written for the build: DbUserCacheManager reads and sets these names and no file
    /// declared them; the numbers follow VdcDAL.AdRefStatus (Inactive = 0, Active = 1), the status
    /// of the directory groups the same manager refreshes.
    /// </summary>
    internal static class UserStatus
    {
        public const int Inactive = 0;
        public const int Active = 1;
    }
}
