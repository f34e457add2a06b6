using System.Windows;
using UI.Common;

namespace UI.WPFClient
{
    /// <summary>
    /// The About model of the WPF client: copies the about text to the Windows clipboard (written:
    /// Shell registers it for AboutModel; no file declared it).
    /// </summary>
    public class WPFAboutModel : AboutModel
    {
        protected override void CopyToClipboard(string data)
        {
            Clipboard.SetText(data);
        }
    }
}
