/*
 * Imports a candidate's image trees into the database once the storage-side import has run. The
 * constructor ties the command to the VM whose ID is the candidate ID. ExecuteCommand picks a
 * fresh image group ID and runs the inherited ProcessImageInIrs step, stopping without success if
 * it returns false. Then, for each key of the imported image map, SeparateLeafFromRest walks the
 * chain from that key's base image to find its leaf. The other images are added to the DB
 * directly, and the leaf is added last in LOCKED status through BaseImagesCommand.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using VdcCommon.VdcAction;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.Errors;

namespace VdcBLL
{
    [InternalCommand]
    internal class AddImagesFromImportCommand : AddImageFromImportCommand
    {
        internal AddImagesFromImportCommand(AddImagesFromImportParameters parameters)
            : base(parameters)
        {
            VmId = new Guid(AddImageFromImportParams.CandidateID);
        }

        protected AddImagesFromImportParameters AddImagesFromImportParams
        {
            get
            {
                return Parameters as AddImagesFromImportParameters;
            }
        }

        /// <summary>
        /// Sends the ImportCandidate storage command for the VM's storage pool and the current
        /// ImageGroupId. The candidate, base image IDs, source, path and force flag are passed
        /// straight from the parameters.
        /// </summary>
        protected override VDSReturnValue ResourceManagerImport()
        {
            return
                Backend.Instance.ResourceManager.RunVdsCommand(
                    VDSCommandType.ImportCandidate,
                    new ImportCandidateVDSCommandParameters(Vm.storage_pool_id, new Guid(), ImageGroupId, AddImagesFromImportParams.CandidateID, AddImagesFromImportParams.BaseID, AddImagesFromImportParams.BaseImageIDs, AddImagesFromImportParams.Source, AddImagesFromImportParams.Path, AddImagesFromImportParams.Force));
        }

        protected override void ExecuteCommand()
        {
            // A new group ID is generated on every run, before the import step;
            // ResourceManagerImport reads this value.
            ImageGroupId = Guid.NewGuid();
            if (!ProcessImageInIrs())
            {
                return;
            }

            // Separate leafs from the other images
            Dictionary<string, DiskImage> leafsList;
            Dictionary<string, List<DiskImage>> restList;
            SeparateLeafFromRest(AddImagesFromImportParams.ImportedImages, AddImagesFromImportParams.BaseImageIDs, out leafsList, out restList);

            // Adding all the tree (without the root) to DB, while the root will be added as a template's image.
            foreach (string key in restList.Keys)
            {
                List<DiskImage> list = restList[key];
                // Indexing leafsList by the same key relies on SeparateLeafFromRest filling both
                // dictionaries with identical keys.
                DiskImage leaf = leafsList[key];

                // Adding all the leafs to DB, and adding actual template disk
                foreach (DiskImage leafDisk in list)
                {
                    try
                    {
                        DbFacade.Instance.AddDiskImage(leafDisk);
                    }
                    catch (Exception exp)
                    {
                        QLogger.Instance.Error(
                            String.Format(
                                "ImagesHandler::AddImagesFromImportCommand::ExecuteCommand: Failed adding image {0} to DB",
                                leafDisk.image_guid),
                            exp);
                        // Any DB failure ends the whole loop with a VdcBLLException, and Succeeded
                        // is never set.
                        throw new VdcBLLException(VdcBllErrors.DB, exp);
                    }
                }

                // The leaf is stored only after every other image of its key, and in LOCKED
                // status.
                leaf.imageStatus = ImageStatus.LOCKED;
                BaseImagesCommand.AddDiskImageToDb(leaf);
            }

            Succeeded = true;
        }

        /// <summary>
        /// Splits each key's images into its leaf and the remaining images. Example: images A
        /// (parent = base B) and C (parent = A) give leaf C and rest [A]. A key that is missing
        /// from imageTemplateIDs throws KeyNotFoundException.
        /// </summary>
        private void SeparateLeafFromRest(Dictionary<string, List<DiskImage>> imagesList, Dictionary<string, Guid> imageTemplateIDs, out Dictionary<string, DiskImage> leafs, out Dictionary<string, List<DiskImage>> rests)
        {
            leafs = new Dictionary<string, DiskImage>();
            rests = new Dictionary<string, List<DiskImage>>();

            foreach (string key in imagesList.Keys)
            {
                DiskImage leaf;
                GetLeafRecurisvely(out leaf, imagesList[key], imageTemplateIDs[key]);

                DiskImage leafCopy = leaf;
                List<DiskImage> rest = imagesList[key].Where(a => a.image_guid != leafCopy.image_guid).ToList();
                leafs.Add(key, leaf);
                rests.Add(key, rest);
            }
        }

        /// <summary>
        /// Starting from the base ID, follows the first child found at each level until an image
        /// has no children; that image is the leaf. Where the tree branches, only the first match
        /// in list order is followed. If the base ID has no children and is not itself in the list,
        /// the [0] index throws ArgumentOutOfRangeException.
        /// </summary>
        private void GetLeafRecurisvely(out DiskImage leaf, List<DiskImage> imagesList, Guid parentImageID)
        {
            List<DiskImage> children = imagesList.Where(a => a.ParentId == parentImageID).ToList();
            if (children.Count > 0)
            {
                GetLeafRecurisvely(out leaf, imagesList, children[0].image_guid);
            }
            else
            {
                leaf = imagesList.Where(a => a.image_guid == parentImageID).ToList()[0];
            }
        }
    }
}
