using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.ComponentModel;
using TalmeNo.WebUtils;

namespace Brironor.WebControls
{
    /// <summary>
    /// Represents the state of the VM pool.
    /// </summary>
    public enum VmPoolViewState 
    {
        /// <summary>
        /// No VMs are available in the pool.
        /// </summary>
        NoAvailableVms, 

        /// <summary>
        /// There are one or more available VMs in the pool.
        /// </summary>
        AvailableVms, 

        /// <summary>
        /// The user has allocated a free VM from the pool.
        /// </summary>
        AllocatedVm
    };
    /// <summary>
    /// Chooses one of three templates from PoolState and fills the inner label and power button
    /// tooltip to match. Clicks on the power button are turned into allocate or deallocate requests
    /// according to the current state.
    /// </summary>
    public class VmPoolView : VmView
    {
        #region Public properties
        /// <summary>
        /// Gets or sets the id of the pool.
        /// </summary>
        [Category("Behavior"), DefaultValue("")]
        public string VmPoolId { get; set; }

        /// <summary>
        /// Gets or sets the pool name.
        /// </summary>
        [Category("Behavior"), DefaultValue("")]
        public string VmPoolName { get; set; }

        /// <summary>
        /// Gets or sets the pool description.
        /// </summary>
        [Category("Behavior"), DefaultValue("")]
        public string VmPoolDescription { get; set; }

        /// <summary>
        /// Gets or sets the pool state.
        /// </summary>
        /// <remarks>Setting the pool state causes the controls to be recreated.</remarks>
        public VmPoolViewState PoolState 
        {
            get 
            {
                return poolState; 
            }
            set 
            {
                poolState = value;

                // Changing the state rebuilds the child controls so the template for the new state
                // replaces the old one. Anything typed or set on the old children is lost.
                RecreateChildControls();
            }
        }

        /// <summary>
        /// Template for when no VMs are available in the pool.
        /// </summary>
        [Browsable(false)]
        [TemplateContainer(typeof(VmPoolView))]
        [PersistenceMode(PersistenceMode.InnerProperty), DefaultValue(typeof(ITemplate), "")]
        public ITemplate NoAvailableVmsTemplate { get; set; }

        /// <summary>
        /// Template for when one or more VMs are available in the pool.
        /// </summary>
        [Browsable(false)]
        [TemplateContainer(typeof(VmPoolView))]
        [PersistenceMode(PersistenceMode.InnerProperty), DefaultValue(typeof(ITemplate), "")]
        public ITemplate AvailableVmsTemplate { get; set; }

        /// <summary>
        /// Template for the allocated VM.
        /// </summary>
        [Browsable(false)]
        [TemplateContainer(typeof(VmPoolView))]
        [PersistenceMode(PersistenceMode.InnerProperty), DefaultValue(typeof(ITemplate), "")]
        public ITemplate AllocatedVmTemplate { get; set; }
        #endregion

        #region Public events
        /// <summary>
        /// Occurs when the user wants to allocate a VM from the pool.
        /// </summary>
        public event EventHandler<EventArgs> AllocateVm;
        /// <summary>
        /// Occurs when the user wants to deallocate the currently allocated VM.
        /// </summary>
        public event EventHandler<EventArgs> DeallocateVm;
        #endregion


        #region Private fields
        private VmPoolViewState poolState;
        #endregion


        #region Protected overrides
        /// <summary>
        /// Only the template for the current PoolState is instantiated. When that template is not
        /// set, the view gets no children from a template at all.
        /// </summary>
        protected override void InstantiateTemplates()
        {
            ITemplate template = null;
            switch (PoolState) 
            {
                case VmPoolViewState.NoAvailableVms:
                    template = NoAvailableVmsTemplate; 
                    break;
                case VmPoolViewState.AvailableVms:
                    template = AvailableVmsTemplate;
                    break;
                case VmPoolViewState.AllocatedVm:
                    template = AllocatedVmTemplate;
                    break;
            }

            if (template != null) 
            {
                // The template's controls are added straight under this view, so FindControl on
                // this view can find them by ID.
                template.InstantiateIn((Control)this);
            }
        }
        /// <summary>
        /// Left empty on purpose so the pool view never changes its buttons the way the base view
        /// does.
        /// </summary>
        protected override void SetButtons()
        {
            // do nothing;
        }
        /// <summary>
        /// The label named by innerTextLabelID must be inside the current template. If it is
        /// missing or is not a Label, an ArgumentException is thrown.
        /// </summary>
        protected override void SetInnerText()
        {
            Control c = FindControl(innerTextLabelID);
            if (c == null || !(c is Label))
            {
                throw new ArgumentException(String.Format("Control with ID={0} must exist and be/inherit from Label class.", innerTextLabelID));
            }
            Label l = (c as Label);

            switch (PoolState) 
            {
                case VmPoolViewState.NoAvailableVms:
                    l.Text = GlobalResourcesHandler.GetCommon("VM_POOL_VIEW_NO_DESKTOPS_AVAILABLE_TEXT");
                    break;
                case VmPoolViewState.AvailableVms:
                    l.Text = GlobalResourcesHandler.GetCommon("VM_POOL_VIEW_DESKTOPS_AVAILABLE_TEXT");
                    break;
                case VmPoolViewState.AllocatedVm:
                    l.Text = GlobalResourcesHandler.GetCommon("VM_POOL_VIEW_ALLOCATING_DESKTOP_TEXT");
                    break;
            }
        }
        /// <summary>
        /// Only an enabled power button in the AvailableVms state gets a tooltip. In the other
        /// states the button keeps whatever text the template gave it.
        /// </summary>
        protected override void SetToolTips()
        {
            if (!string.IsNullOrEmpty(PowerButtonID)) 
            {
                Control c = FindControl(PowerButtonID);
                if (c == null || !(c is ImageButton))
                {
                    throw new ArgumentException(String.Format("Control with ID={0} must exist and be/inherit from ImageButton class.", PowerButtonID));
                }
                ImageButton b = (c as ImageButton);

                // The button is enabled, let's set the tooltip.
                if (b.Enabled) 
                {
                    switch (PoolState) 
                    {
                        case VmPoolViewState.AllocatedVm:
                            break;
                        case VmPoolViewState.AvailableVms:
                            b.AlternateText = GlobalResourcesHandler.GetCommon("VM_POOL_VIEW_ALLOCATE_TOOL_TIP");
                            // AlternateText and the title attribute get the same text, so the
                            // tooltip also shows in browsers that do not use alt text as a
                            // tooltip.
                            b.Attributes["title"] = GlobalResourcesHandler.GetCommon("VM_POOL_VIEW_ALLOCATE_TOOL_TIP");
                            break;
                        case VmPoolViewState.NoAvailableVms:
                            break;
                    }
                }
            }
        }
        protected virtual void OnAllocate(EventArgs e)
        {
            if (AllocateVm != null)
            {
                AllocateVm(this, e);
            }
        }
        protected virtual void OnDeallocate(EventArgs e)
        {
            if (DeallocateVm != null)
            {
                DeallocateVm(this, e);
            }
        }
        /// <summary>
        /// The button only gets CommandName "Power". Its click reaches this view through
        /// OnBubbleEvent, so no click handler is attached here.
        /// </summary>
        protected override void WireEventsOnButtons()
        {
            if (!string.IsNullOrEmpty(PowerButtonID))
            {
                Control c = FindControl(PowerButtonID);
                if (c == null || !(c is ImageButton))
                {
                    throw new ArgumentException(String.Format("Control with ID={0} must exist and be/inherit from ImageButton class.", PowerButtonID));
                }
                (c as ImageButton).CommandName = "Power";
            }
        }
        /// <summary>
        /// Every bubbled event is assumed to carry CommandEventArgs. Any other kind of event args
        /// leaves e null and throws here.
        /// </summary>
        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            CommandEventArgs e = args as CommandEventArgs;

            // Pin to home page event
            if (e.CommandName == "Pin")
                OnPin(EventArgs.Empty);
            else 
            {
                // Connect to the pool, active VM.
                switch (PoolState) 
                {
                    case VmPoolViewState.NoAvailableVms: 
                        break;
                    // Any command other than "Pin" is treated as the power click. What it means
                    // depends only on PoolState.
                    case VmPoolViewState.AvailableVms:
                        OnAllocate(EventArgs.Empty);
                        break;
                    // AllocatedVm lands here, so a click while a VM is allocated asks to
                    // deallocate it.
                    default: 
                        OnDeallocate(EventArgs.Empty);
                        break;
                }
            }
            // Don't propagate this event.
            return false;
        }
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Texts are set after the base pre-render, once events have had the chance to change
            // PoolState, so the texts shown match the final state.
            SetTexts();
        }
        #endregion
    }
}
