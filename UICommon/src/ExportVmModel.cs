/*
 * Holds an export's settings: a storage choice and two flags that start as false.
 */
using VdcDAL;

namespace UI.Common
{
    public class ExportVmModel : Model
    {
        public ChooseFieldModel Storage { get; private set; }
        public FieldModel CollapseSnapshots { get; private set; }
        public FieldModel ForceOverride { get; private set; }

        public ExportVmModel()
        {
            Storage = new ChooseFieldModel();
            CollapseSnapshots = new FieldModel { Value = false };
            ForceOverride = new FieldModel { Value = false };
        }

        /// <summary>
        /// Only the storage choice is required; the two flags are never checked.
        /// </summary>
        internal bool Validate()
        {
            Storage.IsValueValid = true;
            Storage.Accept(new NotEmptyValidator());

            return Storage.IsValueValid;
        }
    }
}
