/*
 * Picks a WPF style for an item by reading the property named in TagPropertyName through
 * reflection and comparing its value with each mapping's Tag, falling back to DefaultStyle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace UI.WPFClient {
    public class StyleByTagSelector : StyleSelector {
        public string TagPropertyName { get; set; }
        public Style DefaultStyle { get; set; }
        public List<StyleToTagMapping> Mappings { get; set; }

        public StyleByTagSelector() {
            Mappings = new List<StyleToTagMapping>();
        }

        public override Style SelectStyle(object item, DependencyObject container) {
            Type type = item.GetType();
            // If the item has no property with that name, prop is null and DefaultStyle is
            // returned.
            PropertyInfo prop = type.GetProperty(this.TagPropertyName);
            if(prop != null) {
                object tag = prop.GetValue(item, null);
                // SingleOrDefault throws if two mappings have equal tags, and a mapping whose Tag
                // is null throws on Equals.
                var mapping = this.Mappings.SingleOrDefault(a => a.Tag.Equals(tag));
                if(mapping != null) {
                    return mapping.Style;
                }
            }
            return DefaultStyle;
        }
    }
}
