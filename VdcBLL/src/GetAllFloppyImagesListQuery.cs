/*
 * Lists floppy image names for a storage pool. It first runs IsValid against the pool. When that
 * reports true, the GetFloppyList result is returned as a list of strings. Otherwise the result is
 * a one-element list holding the translated NoImagesFound text.
 */
#region Using Directives

using System.Collections.Generic;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcCommon;
using VdcCommon.Errors;
using VdcCommon.VdcQueries;

#endregion Using Directives

namespace VdcBLL
{
    class GetAllFloppyImagesListQuery : QueriesCommandBase
    {
        internal GetAllFloppyImagesListQuery(GetAllIsoImagesListParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Reuses the ISO query's parameter type, and only StoragePoolId is read from it.
        /// </summary>
        private GetAllIsoImagesListParameters GetParameters
        {
            get { return Parameters as GetAllIsoImagesListParameters; }
        }

        protected override void ExecuteQueryCommand()
        {
            //if spm is up - get list of images from irs
            if ((bool)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.IsValid, new IrsBaseVDSCommandParameters(GetParameters.StoragePoolId)).ReturnValue)
            {
                QueryReturnValue.ReturnValue = (List<string>)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetFloppyList, new IrsBaseVDSCommandParameters(GetParameters.StoragePoolId)).ReturnValue;
            }
            else
            {
                // The error text goes into the list in place of a file name rather than being
                // thrown, so callers must tell it apart from real entries.
                QueryReturnValue.ReturnValue = new List<string>() { Backend.Instance.VdsErrorsTranslator.TranslateErrorTextSingle(VdcBllErrors.NoImagesFound.ToString()) };
            }
        }
    }
}
