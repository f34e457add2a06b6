/*
 * Holds two lists of guide actions, compulsory and optional, that subclasses fill to suggest next
 * steps for an entity. Each list property raises a change notification only when a different list
 * instance is assigned, not when items inside the list change.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Unity;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcFrontend;

namespace UI.Common
{
    public class GuideModel : EntityModel
    {
        IList<GuideAction> compulsoryActions;
        public IList<GuideAction> CompulsoryActions
        {
            get { return compulsoryActions; }
            set
            {
                if (compulsoryActions != value)
                {
                    compulsoryActions = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CompulsoryActions"));
                }
            }
        }

        IList<GuideAction> optionalActions;
        public IList<GuideAction> OptionalActions
        {
            get { return optionalActions; }
            set
            {
                if (optionalActions != value)
                {
                    optionalActions = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("OptionalActions"));
                }
            }
        }

        /// <summary>
        /// Both lists start as empty observable collections, so subclasses can Clear and Add on
        /// them at once and views see item-level updates.
        /// </summary>
        public GuideModel(IUnityContainer container) : base(container)
        {
            // Init fields.
            CompulsoryActions = new ObservableCollection<GuideAction>();
            OptionalActions = new ObservableCollection<GuideAction>();
        }
    }
}
