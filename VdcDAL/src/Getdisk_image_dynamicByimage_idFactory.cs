using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a factory for Getdisk_image_dynamicByimage_id.
    /// </summary>
    internal class Getdisk_image_dynamicByimage_idFactory : GetAllFromdisk_image_dynamicFactory
    {
    }
}
