using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// This base class is for tag operation commands
    /// such as Add and Update which are carried out on the Tag object
    /// </summary>
    internal abstract class TagsCommandOperationBase : TagsCommandBase
    {
        internal TagsCommandOperationBase(TagsOperationParameters parameters)
            : base(parameters) 
        { 
        }

        private TagsOperationParameters TagsOperationParameters
        {
            get { return Parameters as TagsOperationParameters; }
        }

        /// <summary>
        /// Operation commands use the Tag object carried in the parameters, not a DB lookup by
        /// TagId, so TagName reflects the incoming values.
        /// </summary>
        protected override tags Tag
        {
            get { return TagsOperationParameters.Tag; }
        }
    }
}
