/*
 * Models a node of a tree of tri-state checkboxes. When a node's selection changes, it recomputes
 * each ancestor from its children, up to the root, then copies its own state down to every
 * descendant. IsSelectedNotificationPrevent stops a node from reacting to its own change, so
 * updates made during propagation don't start further propagation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace UI.Common.Models.Common
{
    public class SelectionTreeNodeModel : FieldModel
    {
        private string description;
        private bool? isSelected;
        private bool isExpanded;
        /// <summary>
        /// When set, changing IsSelected still raises PropertyChanged but skips IsSelectedChanged.
        /// </summary>
        private bool isSelectedNotificationPrevent;
        private SelectionTreeNodeModel parent;
        private List<SelectionTreeNodeModel> children;

        public string Description
        {
            get { return description; }
            set
            {
                if (description != value)
                {
                    description = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Description"));
                }
            }
        }

        /// <summary>
        /// True = Checked, False = Unchecked, Null = Undefined.
        /// </summary>
        public bool? IsSelected
        {
            get { return isSelected; }
            set
            {
                // Setting the same value does nothing, so no notification or propagation happens.
                if (isSelected != value)
                {
                    isSelected = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsSelected"));

                    if (!IsSelectedNotificationPrevent)
                    {
                        IsSelectedChanged();
                    }
                }
            }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                // Unlike the other setters, this raises PropertyChanged even when the value is
                // unchanged.
                isExpanded = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsExpanded"));
            }
        }

        public bool IsSelectedNotificationPrevent
        {
            get { return isSelectedNotificationPrevent; }
            set
            {
                if (isSelectedNotificationPrevent != value)
                {
                    isSelectedNotificationPrevent = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsSelectedNotificationPrevent"));
                }
            }
        }

        public SelectionTreeNodeModel Parent
        {
            get { return parent; }
            set {
                if (parent != value)
                {
                    parent = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Parent"));
                }
            }
        }

        public List<SelectionTreeNodeModel> Children
        {
            get { return children; }
            set {
                if (children != value)
                {
                    children = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Children"));
                }
            }
        }

        public SelectionTreeNodeModel()
        {
            // Starts with an empty list, so the Children loops never meet a null list.
            Children = new List<SelectionTreeNodeModel>();
        }

        /// <summary>
        /// Ancestors are recomputed before descendants are overwritten, and each child is
        /// suppressed while it is set so it doesn't start a second propagation back up the tree.
        /// </summary>
        public void IsSelectedChanged()
        {
            /// Update parent first;
            if (Parent != null)
            {
                UpdateParentSelection();
            }

            /// Prevent children from sending notification
            Children.Each(a => { a.IsSelectedNotificationPrevent = true; });

            /// Update children to be like the parent
            Children.Each(a => { a.IsSelected = IsSelected; a.PushSelectionToChildren(); });

            /// Re-allow children notification
            Children.Each(a => { a.IsSelectedNotificationPrevent = false; });
        }

        /// <summary>
        /// Sets each descendant's state while it is suppressed, then recurses, so a whole subtree
        /// follows one change without any node recomputing its parent.
        /// </summary>
        private void PushSelectionToChildren()
        {
            Children.Each(a => { a.IsSelectedNotificationPrevent = true; a.IsSelected = IsSelected; a.IsSelectedNotificationPrevent = false; a.PushSelectionToChildren(); });
        }

        /// <summary>
        /// Derives the parent's tri-state from its children: for children true, true, false the
        /// count is 2 of 3, so the parent becomes null (mixed); all false gives false; all true
        /// gives true; any null child makes a zero count mixed.
        /// </summary>
        public void UpdateParentSelection()
        {
            // Counts only children that are definitely true; null and false both count as not
            // selected.
            int trueCount = Parent.Children.Count(a => { var isSelected = a.IsSelected; return isSelected.GetValueOrDefault() && (isSelected != null); });
            // Suppressed so that setting the parent doesn't push its new state back down and
            // overwrite the siblings.
            Parent.IsSelectedNotificationPrevent = true;
            if (trueCount == 0 && !Parent.Children.Any(a => a.IsSelected == null))
            {
                Parent.IsSelected = false;
            }
            else if (Parent.Children.Count() == trueCount)
            {
                Parent.IsSelected = true;
            }
            else
            {
                Parent.IsSelected = null;
            }
            // After this the parent's own parent is updated in turn, so a change reaches the root.
            Parent.IsSelectedNotificationPrevent = false;
            if (Parent.Parent != null)
            {
                Parent.UpdateParentSelection();
            }
        }
    }
}
