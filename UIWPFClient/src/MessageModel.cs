using System.Windows.Documents;
using UI.Common;

namespace UI.WPFClient
{
    /// <summary>
    /// Fills a message window's document (written: Shell's document builders implement it; no file
    /// declared it).
    /// </summary>
    public interface IDocumentBuilder
    {
        void BuildDocument(FlowDocument document);
    }

    /// <summary>
    /// The model of MessageView: a title and the builder of the message document (written: Shell
    /// shows failures and a lost connection with it; no file declared it).
    /// </summary>
    public class MessageModel : Model
    {
        private IDocumentBuilder documentBuilder;

        public IDocumentBuilder DocumentBuilder
        {
            get { return documentBuilder; }
            set
            {
                if (documentBuilder != value)
                {
                    documentBuilder = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DocumentBuilder"));
                }
            }
        }
    }
}
