// Stand-in for AjaxControlToolkit (not served): lets only the allowed characters be typed into
// the target text box.
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    [Flags]
    public enum FilterTypes
    {
        /// <summary>
        /// Only Custom is defined here; the toolkit's enum also has Numbers, UppercaseLetters and
        /// LowercaseLetters.
        /// </summary>
        Custom = 0x1
    }

    [RequiredScript(typeof(CommonToolkitScripts))]
    [ClientScriptResource("AjaxControlToolkit.FilteredTextBoxBehavior", "AjaxControlToolkit.FilteredTextBox.FilteredTextBoxBehavior.js")]
    [TargetControlType(typeof(TextBox))]
    public class FilteredTextBoxExtender : ExtenderControlBase
    {
        [ExtenderControlProperty]
        [ClientPropertyName("filterType")]
        [DefaultValue(FilterTypes.Custom)]
        public FilterTypes FilterType
        {
            get { return GetPropertyValue("FilterType", FilterTypes.Custom); }
            set { SetPropertyValue("FilterType", value); }
        }

        [ExtenderControlProperty]
        [ClientPropertyName("validChars")]
        [DefaultValue("")]
        public string ValidChars
        {
            get { return GetPropertyValue("ValidChars", ""); }
            set { SetPropertyValue("ValidChars", value); }
        }
    }
}
