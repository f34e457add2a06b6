/*
 * Allows every field update whatever the object, field name or status, unless a subclass overrides
 * CanUpdateField.
 */
using System;
using VdcCommon.Interfaces;
using VdcUtils;

namespace VdcCommon.Interfaces
{
    public class BaseHandler : IObjectDescriptorContainer
    {
        public virtual bool CanUpdateField(object obj, string fieldName, Enum status)
        {
            return true;
        }
    }
}
