/*
 * Renders a link button inside a one-row, three-cell table: a left cap image, the link itself in a
 * stretching middle cell that can carry a background image, and a right cap image. The control's
 * inline styles are copied onto the outer table. They are cleared only while the link's own begin
 * tag is written, so the styling is not applied twice. The three image URLs are plain fields
 * rather than view state, so they must be set again on every request, for example from markup or a
 * theme.
 */
using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.HtmlControls;

namespace Brironor.WebControls
{
    public class QButton : LinkButton
    {

        #region Style Properties

        private string leftImageUrl;
        private string rightImageUrl;
        private string backgroundImageUrl;

        [DefaultValue("")]
        [Category("Appearance")]
        [UrlProperty()]
        public string LeftImageUrl
        {
            get { return leftImageUrl; }
            set { leftImageUrl = value; }
        }

        [DefaultValue("")]
        [Category("Appearance")]
        [UrlProperty()]
        public string RightImageUrl
        {
            get { return rightImageUrl; }
            set { rightImageUrl = value; }
        }

        [Themeable(true)]
        [UrlProperty()]
        [DefaultValue("")]
        [Category("Appearance")]
        public string BackgroundImageUrl
        {
            get { return backgroundImageUrl; }
            set { backgroundImageUrl = value; }
        }
        #endregion

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            // The 1px width lets the table shrink to its content unless a CSS width copied from
            // Style below overrides it.
            writer.AddAttribute(HtmlTextWriterAttribute.Width, "1px");
            // Every inline style set on the control goes onto the table, so width, margins and
            // similar settings apply to the whole framed button.
            foreach (string item in Style.Keys)
            {
                writer.AddStyleAttribute(item, Style[item]);
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            HtmlImage leftImage = new HtmlImage();
            leftImage.Src = LeftImageUrl;
            // Border 0 removes the default border around the cap images.
            leftImage.Border = 0;
            leftImage.RenderControl(writer);
            writer.RenderEndTag();
            // The middle cell takes all remaining width, so the cap images stay at their natural
            // size at the edges.
            writer.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
            if (!string.IsNullOrEmpty(BackgroundImageUrl))
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, ResolveUrl(BackgroundImageUrl));
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            // Style is saved as a string and cleared, so base.RenderBeginTag writes the anchor
            // without the styles already placed on the table. It is restored right after, so view
            // state and later renders still see the styles.
            string styleValue = Style.Value;
            Style.Clear();
            base.RenderBeginTag(writer);
            Style.Value = styleValue;
            // The base class writes the link text and the closing anchor inside the middle cell.
            base.RenderContents(writer);
            base.RenderEndTag(writer);
            writer.RenderEndTag();
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            HtmlImage rightImage = new HtmlImage();
            rightImage.Src = RightImageUrl;
            rightImage.Border = 0;            
            rightImage.RenderControl(writer);
            writer.RenderEndTag();
            // These two closings end the row and then the table, matching the first two begin
            // tags.
            writer.RenderEndTag();
            writer.RenderEndTag();
        }
    }
}
