/*
 * Validates a comma-separated list of MAC address ranges, each written as start-end in
 * colon-separated hex. Checking stops at the first bad range and leaves its message in
 * errorMessage.
 */
using System;
using System.Xml;
using System.Text.RegularExpressions;

namespace ConfigureVDC
{
    class MACRangeField : BaseField
    {
        public MACRangeField(XmlNode xnField)
            : base(xnField)
        { }

        public MACRangeField(string key_, string displayName_, string toolTip_,bool readOnly_, bool hidden_, bool advanced_)
            : base(key_, displayName_, toolTip_, readOnly_, hidden_, advanced_)
        { }

        public override bool IsNewValueValid(string newValue, out string errorMessage)
        {
            bool isValid = false;
            errorMessage = string.Empty;
            string[] fullRanges = newValue.Split(',');
            foreach (string range in fullRanges)
            {
                string[] addresses = range.Split('-');
                // A range with no hyphen or more than one fails here; an empty input splits into
                // one empty range and fails this way too.
                if (addresses.Length != 2)
                {
                    errorMessage = string.Format("Format should include pairs of {0} valid addresses (address-address) {1} separated by ',' .", "\n", "\n");
                    isValid = false;
                    break;
                }

                Regex reex = new Regex(@"([0-9a-fA-F][0-9a-fA-F]:){5}([0-9a-fA-F][0-9a-fA-F])", RegexOptions.IgnoreCase);
                isValid = (reex.IsMatch(addresses[0]) && reex.IsMatch(addresses[1]));
                // The pattern is not anchored, so the 17-character length check is what makes the
                // whole address match it exactly instead of merely containing one.
                if (!isValid || (addresses[0].Length != 17 | addresses[1].Length != 17)) // 12 characters + 5 ":"
                {
                    errorMessage = string.Format("Format must be {0}MM:MM:MM:SS:SS:SS-MM:MM:MM:SS:SS:SS{1}[,MM:MM:MM:SS:SS:SS-MM:MM:MM:SS:SS:SS]*,{2}M-Manufacture(Hex), S-Serial(Hex)", "\n","\n","\n");
                    isValid = false;
                    break;
                }

                //Comparison needs to remove ":" and check if start_addr <= end_addr
                string sStart = addresses[0].Replace(":", "");
                string sEnd = addresses[1].Replace(":", "");
                // Twelve hex digits are at most 48 bits, so they fit in a long; e.g.
                // "00:11:22:33:44:55-00:11:22:33:44:66" compares 0x001122334455 with
                // 0x001122334466 and passes.
                long start = long.Parse(sStart, System.Globalization.NumberStyles.HexNumber);
                long end = long.Parse(sEnd, System.Globalization.NumberStyles.HexNumber);
                if (start > end)
                {
                    errorMessage = string.Format("Start address must be less or {0}equal to end address","\n");
                    isValid = false;
                    break;
                }
            }
            return isValid;
        }
    }
}
