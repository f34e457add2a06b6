/*
 * Visual Studio designer for the Dialog control that turns on template editing and exposes its
 * Frame and Content templates in one "Templates" group. Outside template mode the design surface
 * shows a placeholder prompt, and resizing is allowed only while a template is being edited.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;

namespace Brironor.WebControls
{
    public class DialogDesigner : CompositeControlDesigner
    {
        public override bool AllowResize
        {
            get
            {
                return InTemplateMode;
            }
        }

        private TemplateGroupCollection groups;
        public override TemplateGroupCollection TemplateGroups
        {
            get
            {
                // Built lazily on first request and then cached, so the base groups are fetched
                // and the Templates group is appended only once.
                if (groups == null)
                {
                    groups = base.TemplateGroups;
                    Dialog dialog = (Dialog)Component;
                    TemplateGroup group = new TemplateGroup("Templates");

                    TemplateDefinition template = new TemplateDefinition(this, "Frame Template", dialog, "Frame", true);
                    group.AddTemplateDefinition(template);

                    template = new TemplateDefinition(this, "Content Template", dialog, "Content", true);
                    group.AddTemplateDefinition(template);

                    groups.Add(group);
                }

                return groups;
            }
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // Template editing must be enabled so the task menu offers the template groups.
            SetViewFlags(ViewFlags.TemplateEditing, true);
        }

        public override string GetDesignTimeHtml()
        {
            return CreatePlaceHolderDesignTimeHtml("Click here and use the task menu to edit the templates.");
        }
    }
}
