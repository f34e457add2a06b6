/*
 * A field model that also carries the collection of choices offered for its value, and notifies
 * binders when that collection is swapped.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using VdcDAL;
using VdcFrontend;
using VdcCommon.VdcQueries;
namespace UI.Common
{
    public class ChooseFieldModel : FieldModel
    {
        private IEnumerable options;
        public IEnumerable Options
        {
            get { return options; }
            set
            {
                // This is a reference comparison, so refilling the same collection instance raises
                // no notification; a new instance must be assigned.
                if (options != value)
                {
                    options = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Options"));
                }
            }
        }

        public ChooseFieldModel()
            : base()
        {
        }
    }
}
