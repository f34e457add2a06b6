/*
 * Extends `FieldModel` with untyped `Min`, `Max` and `Interval` values, each raising a change
 * notification when it is replaced.
 */
using System.ComponentModel;

using VdcCommon;
using VdcCommon.VdcAction;
using VdcFrontend;
using VdcUtils;

namespace UI.Common
{
    public class RangeFieldModel : FieldModel
    {
        object min;
        public object Min
        {
            get { return min; }
            set
            {
                // The values are of type `object`, so `!=` compares references. Assigning a newly
                // boxed number equal to the current one still counts as a change and raises the
                // notification.
                if (min != value)
                {
                    min = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Min"));
                }
            }
        }
        object max;
        public object Max
        {
            get { return max; }
            set
            {
                if (max != value)
                {
                    max = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Max"));
                }
            }
        }
        object interval;
        public object Interval 
        {
            get { return interval; }
            set
            {
                if (interval != value)
                {
                    interval = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Interval"));
                }
            }
        }
    }
}
