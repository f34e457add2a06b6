/*
 * Holds the editable fields of a data center and checks them before saving. Validate reads the
 * name length limit from DataProvider and checks the name, storage type and version. Description
 * gets no validator here, so its flag keeps whatever value it already had.
 */
using System;
using VdcDAL;

namespace UI.Common
{
    /// <summary>
    /// Name and Description are plain fields; StorageType and Version are chosen from options.
    /// </summary>
    public class DataCenterModel : Model
    {
        public bool IsNew { get; set; }
        public string OriginalName { get; set; }

        public FieldModel Name { get; set; }
        public FieldModel Description { get; set; }       
        public ChooseFieldModel StorageType { get; set; }       
        public ChooseFieldModel Version { get; set; }

        public DataCenterModel()
        {
            Name = new FieldModel();
            Description = new FieldModel();           
            StorageType = new ChooseFieldModel();
            Version = new ChooseFieldModel();
        }

        /// <summary>
        /// Each checked field's IsValueValid is set back to true before its validators are applied,
        /// and the result is the AND of all four flags. The doubled braces in the format string
        /// become literal braces, so a limit of 40 gives the pattern ^[^\s]{1,40}$: between 1 and
        /// 40 characters, none of them whitespace.
        /// </summary>
        internal bool Validate()
        {
            int maxLength = DataProvider.GetDataCenterMaxNameLength();
            string expression = string.Format(@"^[^\s]{{1,{0}}}$", maxLength);
            string message = string.Format("This field can't contain spaces, max length: {0}",maxLength);
                                         
            Name.IsValueValid = true;
            Name.Accept(new NotEmptyValidator());
            Name.Accept(new RegexValidator { Expression = expression, Message = message });

            StorageType.IsValueValid = true;
            StorageType.Accept(new NotEmptyValidator());

            Version.IsValueValid = true;
            Version.Accept(new NotEmptyValidator());

            return Name.IsValueValid && Description.IsValueValid
                && StorageType.IsValueValid && Version.IsValueValid;
        }
    }
}
