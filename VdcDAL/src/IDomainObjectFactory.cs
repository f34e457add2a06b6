using System.Data;
using System.Data.Common;

namespace VdcDAL
{
    /// <summary>
    /// Interface specifying construction methods required of DataObjectFactory objects.
    /// </summary>
    public interface IDomainObjectFactory<TDomainObject>
    {
        /// <summary>
        /// Constructs an object of type T with the current row on the supplied IDataReader.
        /// </summary>
        /// <remarks>
        /// This method assumes that a call to IDataReader.Read() has already been performed to position the reader
        /// on the correct row.  This method will simply attempt to match the object instance properties with the column names returned
        /// by the reader (case insensitive).  The access to the data will be indexed into the reader by ordinal.  For this reason,
        /// the reader does not have to returned data in a particular order, nor must all the instance properties be represented in each
        /// reader. A SqlReader is a good example of where the data will sequential access based on the ordinal supplied, so it is a significant
        /// break in overhead between sequential and random access to chose the appropriate DataStorageContext to get the job done.
        /// </remarks>
        /// <param name="reader">An open IDataReader to read from.  The reader is NOT closed by this method.</param>
        /// <returns>An instance of an object of type T where T is the type of the factory.</returns>
        TDomainObject Construct(IDataReader reader);
    }
}
