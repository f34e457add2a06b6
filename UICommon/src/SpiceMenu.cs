using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using System.Text;

namespace UI.Common
{
    /// <summary>
    /// This class represents Spice menu
    /// </summary>
    public class SpiceMenu
    {
        private IList<SpiceMenuItem> items;
        
        /// <summary>
        /// Gets menu items
        /// </summary>
        public IList<SpiceMenuItem> Items
        {
            get
            {
                if (items == null)
                {
                    items = new List<SpiceMenuItem>();
                }
                return items;
            }
        }

        /// <summary>
        /// Gets all items of the menu
        /// </summary>
        /// <returns></returns>
        public IList<SpiceMenuItem> Descendants()
        {
            var res = new List<SpiceMenuItem>();
            foreach (var spiceMenuItem in Items)
            {
                DescendantsInternal(res, spiceMenuItem);
            }
            return res;
        }

        private void DescendantsInternal(IList<SpiceMenuItem> list, SpiceMenuItem root)
        {
            list.Add(root);
            if (root is SpiceMenuContainerItem)
            {
                foreach (var item in (root as SpiceMenuContainerItem).Items)
                {
                    DescendantsInternal(list, item);
                }
            }
        }

        /// <summary>
        /// Serializes every item, depth first, as one line per item: "parentId\rid\rtext\rflag\n".
        /// Top-level items use parent 0.
        /// </summary>
        public override string ToString()
        {
            var strItems = new StringBuilder();
            foreach (var menuItem in Items)
            {
                strItems.Append(ItemToString(menuItem, null));
            }
            return strItems.ToString();
        }
        
        private string ItemToString(SpiceMenuItem item, SpiceMenuItem parent)
        {
            var strMenu = new StringBuilder();
            int parentId = parent != null ? parent.Id : 0;
                
            if (item is SpiceMenuCommandItem)
            {
                SpiceMenuCommandItem commandItem = item as SpiceMenuCommandItem;
                // The last field is 0 for an enabled command and 2 for a disabled one.
                strMenu.AppendFormat("{0}\r{1}\r{2}\r{3}\n", parentId, commandItem.Id, commandItem.Text,
                    commandItem.IsEnabled ? 0 : 2);
            }
            if (item is SpiceMenuContainerItem)
            {
                SpiceMenuContainerItem containerItem = item as SpiceMenuContainerItem;
                // Containers are written with flag 4 and their children follow directly with this
                // container's id as parent.
                strMenu.AppendFormat("{0}\r{1}\r{2}\r4\n", parentId, containerItem.Id, containerItem.Text);
                if (containerItem.Items.Count > 0)
                {
                    foreach (SpiceMenuItem menuItem in containerItem.Items)
                    {
                        strMenu.Append(ItemToString(menuItem, containerItem));
                    }
                }
            }
            if (item is SpiceMenuSeparatorItem)
            {
                // Separators are written with text "-" and flag 1.
                strMenu.AppendFormat("{0}\r{1}\r{2}\r1\n", parentId, item.Id, "-");
            }
            return strMenu.ToString();
        }

    }

    /// <summary>
    /// This is an abstract class that represents Spice menu items.
    /// </summary>
    public abstract class SpiceMenuItem
    {
        /// <summary>
        /// Gets and sets id of the menu item.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets and sets, whether menu item is enabled or not.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Ctor
        /// </summary>
        protected SpiceMenuItem()
        {
            // Items start enabled, so only disabling needs an explicit call.
            IsEnabled = true;
        }
    }

    /// <summary>
    /// This class represents Spice menu container item. It can have child menu items.
    /// </summary>
    public class SpiceMenuContainerItem : SpiceMenuItem
    {
        private IList<SpiceMenuItem> items;

        /// <summary>
        /// Gets and sets text of the item
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets menu items
        /// </summary>
        public IList<SpiceMenuItem> Items
        {
            get
            {
                if (items == null)
                {
                    items = new List<SpiceMenuItem>();
                }
                return items;
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="id">Item's id</param>
        /// <param name="text">Item's text</param>
        public SpiceMenuContainerItem(int id, string text)
        {
            Id = id;
            Text = text;
        }
    }

    /// <summary>
    /// This class represents Spice menu command item.
    /// </summary>
    public class SpiceMenuCommandItem : SpiceMenuItem
    {
        /// <summary>
        /// Gets and sets text of the item.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets and sets command name of the item.
        /// </summary>
        public string CommandName { get; set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="id">Item's id</param>
        /// <param name="text">Item's text</param>
        /// <param name="commandName">Item's command name</param>
        public SpiceMenuCommandItem(int id, string text, string commandName)
        {
            Id = id;
            Text = text;
            CommandName = commandName;
        }
    }
}
