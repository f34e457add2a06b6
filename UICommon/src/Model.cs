using System.Collections.Generic;
using System.ComponentModel;

namespace UI.Common
{
    /// <summary>
    /// Model class is one of main MVP pattern's abstractions. It contains business data
    /// along with methods that operate on this data, so it encapsulates all model related logic.
    /// </summary>
    public class Model : INotifyPropertyChanged
    {
        #region Events

        /// <summary>
        /// Occurs when model property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (a, b) => { };
        #endregion

        #region Properties

        /// <summary>
        /// The command of this model that ran last; UICommand.Execute sets it before the command's
        /// action runs, so a view that watches Window can tell which command opened it.
        /// </summary>
        public UICommand LastExecutedCommand { get; internal set; }

        /// <summary>
        /// Gets or sets model title.
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                // The equality check keeps repeated assignments of the same title from raising
                // PropertyChanged again.
                if (title != value)
                {
                    title = value;
                    // PropertyChanged starts as an empty handler, so raising it needs no null
                    // check even when no view is bound.
                    OnPropertyChanged(new PropertyChangedEventArgs("Title"));
                }
            }
        }

        /// <summary>
        /// Gets or sets model decorators collection.
        /// </summary>
        public IDictionary<string, IModelDecorator> Decorators
        {
            get
            {
                return decorators;
            }

            set
            {
                // This is a reference comparison. Assigning a different dictionary with the same
                // contents still raises PropertyChanged, and the old decorators are dropped with
                // it.
                if (decorators != value)
                {
                    decorators = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Decorators"));
                }
            }
        }

        #endregion

        #region Members

        string title;
        IDictionary<string, IModelDecorator> decorators;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="Model" /> class.
        /// </summary>
        public Model()
        {
            // Init model's decorators dictionary
            Decorators = new Dictionary<string, IModelDecorator>();
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Raise event
            PropertyChanged(this, e);
        }
        #endregion
    }
}
