/*
 * Base for views whose Model is simply their DataContext. When the DataContext changes, the view
 * moves its PropertyChanged subscription from the old model to the new one. It then calls the
 * ModelChanging and ModelChanged hooks, which subclasses override.
 */
using System.Windows;
using System.Windows.Controls;

namespace UI.WPFClient
{
    public class ViewBase : UserControl, IView
    {
        public object Model
        {
            get { return DataContext; }
            set
            {
                // Assigning the same object again changes nothing and calls no hook.
                if (DataContext != value)
                {
                    DataContext = value;
                    ModelChanged();
                }
            }
        }

        protected virtual void ModelChanging(Common.Model newValue, Common.Model oldValue)
        {
        }

        /// <summary>
        /// Runs on each PropertyChanged of the current model (the views override it; written).
        /// </summary>
        protected virtual void ModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        protected virtual void ModelChanged()
        {
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == DataContextProperty && e.NewValue != e.OldValue)
            {
                // Both values are cast to Common.Model, so a non-null DataContext of any other
                // type throws InvalidCastException here.
                if (e.OldValue != null)
                    ((Common.Model)e.OldValue).PropertyChanged -= ModelPropertyChanged;
                if (e.NewValue != null)
                    ((Common.Model)e.NewValue).PropertyChanged += ModelPropertyChanged;
                ModelChanging((Common.Model)e.NewValue, (Common.Model)e.OldValue);
                ModelChanged();
            }
        }
    }
}
