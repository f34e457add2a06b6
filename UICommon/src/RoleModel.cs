using System.Collections.Generic;
using System.ComponentModel;
using Unity;
using UI.Common.Models.Common;

namespace UI.Common
{
    /// <summary>
    /// Role model.
    /// </summary>
    public class RoleModel : Model
    {
        #region Properties

        /// <summary>
        /// Gets the expand all command.
        /// </summary>
        /// <value>The expand all command.</value>
        public UICommand ExpandAllCommand { get; private set; }

        /// <summary>
        /// Gets the collapse all command.
        /// </summary>
        /// <value>The collapse all command.</value>
        public UICommand CollapseAllCommand { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is new.
        /// </summary>
        /// <value><c>true</c> if this instance is new; otherwise, <c>false</c>.</value>
        public bool IsNew { get; set; }

        /// <summary>
        /// Gets the name model.
        /// </summary>
        /// <value>The name model.</value>
        public FieldModel Name { get; private set; }

        /// <summary>
        /// Gets the description model.
        /// </summary>
        /// <value>The description model.</value>
        public FieldModel Description { get; private set; }

        /// <summary>
        /// Gets or sets the permission group models.
        /// </summary>
        /// <value>The permission group models.</value>
        public IEnumerable<SelectionTreeNodeModel> PermissionGroupModels
        {
            get { return permissionGroupModels; }
            set {
                // This is a reference comparison. Replacing the tree with a new sequence notifies
                // even when the nodes are the same.
                if (permissionGroupModels != value)
                {
                    permissionGroupModels = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("PermissionGroupModels"));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating permissions can be changed.
        /// </summary>
        public bool CanChangePermissions
        {
            get { return canChangePermissions; }
            set
            {
                if (canChangePermissions != value)
                {
                    canChangePermissions = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CanChangePermissions"));
                }
            }
        }

        #endregion

        #region Members

        IEnumerable<SelectionTreeNodeModel> permissionGroupModels;
        bool canChangePermissions;
        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="RoleModel" /> class.
        /// </summary>
        public RoleModel()
        {
            // Create fields and commands
            Name = new FieldModel();
            Description = new FieldModel();

            // The commands are created once in the constructor and act on whatever
            // PermissionGroupModels holds when they run.
            ExpandAllCommand = new UICommand(ExpandAll);
            CollapseAllCommand = new UICommand(CollapseAll);
        }

        /// <summary>
        /// Expand all command handler.
        /// </summary>
        void ExpandAll()
        {
            // Only the top-level group nodes are set here. Each node's own handling decides what
            // happens to its children.
            PermissionGroupModels.Each(a => a.IsExpanded = true);
        }

        /// <summary>
        /// Collapse all command handler.
        /// </summary>
        void CollapseAll()
        {
            PermissionGroupModels.Each(a => a.IsExpanded = false);
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        internal bool Validate()
        {
            // Resetting to valid first means the result reflects only the validators applied in
            // this call.
            Name.IsValueValid = true;

            // Name is required
            Name.Accept(new NotEmptyValidator());

            // Name must be up to 126 chars long and start with word character 
            Name.Accept(new RegexValidator { Expression = @"^\w.{0,125}$", Message = "Name must be up to 126 characters and start with any word character." });

            // Description is not validated, so only the name decides the outcome.
            return Name.IsValueValid;
        }
        #endregion
    }
}
