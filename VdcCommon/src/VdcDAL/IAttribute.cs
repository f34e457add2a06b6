namespace VdcDAL
{

    /// <summary>
    /// Generic Generating Interface
    /// Can be used to write custom attributes for Enumeration.
    /// </summary>
    /// <typeparam name="T">Any Datatype</typeparam>
    public interface IAttribute<T>
    {
        /// <summary>
        /// Generic Value Property
        /// </summary>
        T Value { get;}
    }
}
