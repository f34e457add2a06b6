/*
 * Pairs a tag value with the style used for items whose tag equals it.
 */
using System.Windows;

namespace UI.WPFClient
{
    public class StyleToTagMapping
    {
        public object Tag { get; set; }
        public Style Style { get; set; }
    }
}
