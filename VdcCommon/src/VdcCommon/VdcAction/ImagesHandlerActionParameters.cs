/*
 * Internal action-parameter contract that adds no members to VdcActionParametersBase.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [DataContract]
    internal class ImagesHandlerActionParameters : VdcActionParametersBase
    {
        public ImagesHandlerActionParameters()
        {
        }
    }
}
