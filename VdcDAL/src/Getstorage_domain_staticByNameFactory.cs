using System.Linq;

namespace VdcDAL
{
    /// <summary>
    /// Constructs storage_domain_static entity objects using data from a data reader.
    /// </summary>
    internal class Getstorage_domain_staticByNameFactory : Getstorage_domain_staticByidFactory
    {
    }
}
