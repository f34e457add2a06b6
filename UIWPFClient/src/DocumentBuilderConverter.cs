using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Documents;

namespace UI.WPFClient
{
    /// <summary>
    /// Turns a MessageModel's IDocumentBuilder into the FlowDocument MessageView shows (written: the
    /// builders of DocumentsBuilders.cs fill a document that nothing else creates).
    /// </summary>
    public class DocumentBuilderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var builder = value as IDocumentBuilder;
            if (builder == null)
                return null;

            var document = new FlowDocument();
            builder.BuildDocument(document);
            return document;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
