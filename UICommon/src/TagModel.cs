/*
 * Editable tag node with id, parent id, children, name and description fields, plus a three-state
 * selection that raises both SelectionChanged and a property change whenever its value changes;
 * Validate checks the name field.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using VdcDAL;

namespace UI.Common
{

    /// <summary>
    /// Carries the selection as a plain bool, so an indeterminate (null) selection arrives as
    /// false.
    /// </summary>
    public sealed class TagModelSelectionEventArgs : EventArgs
    {

        public bool Selection { get; private set; }

        public TagModelSelectionEventArgs(bool selection)
        {
            Selection = selection;
        }
    }

    public class TagModel : Model
    {

        public bool IsNew { get; set; }
        public int Id { get; set; }
        public int ParentId { get; set; }

        public IEnumerable<TagModel> Children { get; set; }

        public FieldModel Name { get; set; }

        public FieldModel Description { get; set; }

        bool isReadOnly;
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsReadOnly"));
                }
            }
        }

        /// <summary>
        /// Starts as an empty delegate so the event can be raised without a null check even when no
        /// handler is attached.
        /// </summary>
        EventHandler<TagModelSelectionEventArgs> onSelectionChanged = delegate { };
        public event EventHandler<TagModelSelectionEventArgs> SelectionChanged
        {
            add { onSelectionChanged += value; }
            remove { onSelectionChanged -= value; }
        }

        bool? selection;
        public bool? Selection
        {
            get { return selection; }
            set
            {
                if (selection != value)
                {
                    selection = value;
                    // The event fires before the property notification, after the new value is
                    // stored; setting null after true sends false to event handlers.
                    onSelectionChanged(this, new TagModelSelectionEventArgs(value.HasValue ? value.Value : false));
                    OnPropertyChanged(new PropertyChangedEventArgs("Selection"));
                }
            }
        }

        public TagModel()
        {
            Name = new FieldModel();
            Description = new FieldModel();
        }

        internal bool Validate()
        {
            // Resets the flag before both validators run, so the result reflects only this call;
            // the regex needs one or more characters with no whitespace, so "mytag" passes while
            // "my tag" and an empty name fail.
            Name.IsValueValid = true;

            Name.Accept(new NotEmptyValidator());
            Name.Accept(new RegexValidator
            {
                Expression = @"^[^\s]+$",
                Message = "This field can't contain spaces."
            });

            return Name.IsValueValid;
        }

    }
}
