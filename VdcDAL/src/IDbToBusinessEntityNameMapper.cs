namespace VdcDAL
{
    /// <summary>
    /// Interface that defines methods for mapping domain object (DTO) parameter names
    /// to initializer properties of the corresponding business entities.
    /// </summary>
    public interface IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Translates domain object (DTO) parameter names to business entity
        /// property names
        /// </summary>
        /// <param name="dbParameter">DTO parameter name</param>
        /// <returns>business entity property name</returns>
        string MapDbParameterToBusinessEntityProperty(string dbParameter);
    }
}
