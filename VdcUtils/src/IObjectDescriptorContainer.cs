/*
 * Declares a single yes-or-no check on changing an object's named field under a status.
 */
using System;

namespace VdcUtils
{
    public interface IObjectDescriptorContainer
    {
        bool CanUpdateField(Object obj, String fieldName, Enum status);
    }
}
