/*
 * Stores Action objects keyed by their Name; adding a second action under an existing name throws.
 */
using System;
using System.Collections.ObjectModel;
using System.Web.UI;

namespace Brironor.WebControls
{
    public class ActionCollection
        : KeyedCollection<string, Action>
    {
        protected override string GetKeyForItem(Action item)
        {
            return item.Name;
        }
    }
}
