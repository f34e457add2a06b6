using System.Collections.Generic;
using System.Web.Security;
using System.Web;
using VdcCommon;
using VdcUtils;

namespace TalmeNo.WebUtils
{
    /// <summary>
    /// the Frontend ErrorTranslator for the web
    /// NOTE: doesn't load multiple resource files!!!!
    /// </summary>
    public class FrontendErrorTranslatorForWeb : ErrorTranslator
    {
        //http://msdn2.microsoft.com/en-us/library/aa480544.aspx#AR

        /// <summary>
        /// Singeleton
        /// </summary>
        /// <returns></returns>
        public static FrontendErrorTranslatorForWeb Instance
        {
            // A single shared instance, created once when the type is first used.
            get { return _errorTranslator; }
        }

        /// <summary>
        /// Empty constructor
        /// NOTE: doesn't load multiple resource files!!!!
        /// </summary>
        private FrontendErrorTranslatorForWeb()
        {
            //no overload needed.
        }

        public override List<string> TranslateErrorText(List<string> errorMsg)
        {
            // The list is returned as is, the same object that was passed in.
            return errorMsg;
        }

        /// <summary>
        ///  Singeleton
        /// </summary>
        private static readonly FrontendErrorTranslatorForWeb _errorTranslator = new FrontendErrorTranslatorForWeb();
        
    }
}
