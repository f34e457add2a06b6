namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Tells how the result of a query registered for updates is kept and compared: the search
    /// query is a SEARCH registration, any other query answers as its parameter class says
    /// (UNDEFINED: the query cannot be registered).
    /// </summary>
    public static class RegisterableQueryTypes
    {
        public static RegisterableQueryReturnDataType GetReturnedDataTypeByQueryType(VdcQueryType queryType, VdcQueryParametersBase queryParams)
        {
            if (queryType == VdcQueryType.Search)
            {
                return RegisterableQueryReturnDataType.SEARCH;
            }
            if (queryParams == null)
            {
                return RegisterableQueryReturnDataType.UNDEFINED;
            }
            return queryParams.GetReturnedDataTypeByVdcQueryType(queryType);
        }
    }
}
