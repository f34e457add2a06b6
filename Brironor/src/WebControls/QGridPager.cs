/*
 * Builds a paging bar for a QGridView out of six user templates. Initialize stores the grid and
 * its PagedDataSource and forces the links to be rebuilt. CreateChildControls then emits the links
 * in this order: First, Prev, a block of numbered pages, Next and Last. Each template is
 * instantiated into its own wrapper control, and the first HyperLink directly inside it is given a
 * postback URL aimed at the grid, with an argument such as Page$Next or Page$3. Links that cannot
 * be followed, such as Prev on the first page or the current page number, get an empty URL.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web;

namespace Brironor.WebControls
{
    public class QGridPager : CompositeControl
    {
        private ITemplate currentItemTemplate;

        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate CurrentItemTemplate
        {
            get { return currentItemTemplate; }
            set { currentItemTemplate = value; }
        }

        private ITemplate itemTemplate;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        public ITemplate ItemTemplate
        {
            get { return itemTemplate; }
            set { itemTemplate = value; }
        }

        private ITemplate prevItemTemplate;

        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate PrevItemTemplate
        {
            get { return prevItemTemplate; }
            set { prevItemTemplate = value; }
        }

        private ITemplate nextItemTemplate;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        public ITemplate NextItemTemplate
        {
            get { return nextItemTemplate; }
            set { nextItemTemplate = value; }
        }

        private ITemplate firstItemTemplate;

        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate FirstItemTemplate
        {
            get { return firstItemTemplate; }
            set { firstItemTemplate = value; }
        }

        private ITemplate lastItemTemplate;

        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate LastItemTemplate
        {
            get { return lastItemTemplate; }
            set { lastItemTemplate = value; }
        }

        /// <summary>
        /// Set only by Initialize and not kept in view state, so until Initialize runs,
        /// CreateChildControls builds no links.
        /// </summary>
        private PagedDataSource dataSource;

        private QGridView grid;

        [Category("Behavior")]
        [DefaultValue(10)]
        public int MaxPages
        {
            get
            {
                return (int?)ViewState["MaxPages"] ?? 10;
            }
            set { ViewState["MaxPages"] = value; }
        }

        private int Offset
        {
            get { return (int?)ViewState["Offset"] ?? 0; }
            set  { ViewState["Offset"] = value; }
        }

        public void Initialize(QGridView grid, PagedDataSource dataSource)
        {
            this.dataSource = dataSource;

            this.grid = grid;

            // Mono's CompositeControl.RecreateChildControls calls CreateChildControls without
            // clearing the old links, so they showed twice; this is what it does on .NET.
            ChildControlsCreated = false;
            EnsureChildControls();
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            if (dataSource == null)
                return;

            // This is the start of the block of MaxPages pages that holds the current page: with
            // MaxPages 10 and CurrentPageIndex 23, floor(2.3) is 2, so start1 is 20.
            int start1 = MaxPages*Convert.ToInt32(Math.Floor(dataSource.CurrentPageIndex/(double) MaxPages));
            // The end is exclusive and capped at PageCount: with 25 pages, end1 is min(30, 25),
            // which is 25, so links 21 to 25 are shown.
            int end1 = Math.Min(start1 + MaxPages, dataSource.PageCount);

            // An empty NavigateUrl leaves the link without a target, which is how First and Prev
            // are turned off on page index 0.
            var lt = InstantiateTemplate(FirstItemTemplate);
            lt.NavigateUrl = dataSource.CurrentPageIndex > 0 ? this.Page.ClientScript.GetPostBackClientHyperlink(grid, "Page$First") : string.Empty;

            lt = InstantiateTemplate(PrevItemTemplate);
            lt.NavigateUrl = dataSource.CurrentPageIndex > 0 ? this.Page.ClientScript.GetPostBackClientHyperlink(grid, "Page$Prev") : string.Empty;

            for (int i = start1; i < end1; i++)
            {
                if (i == dataSource.CurrentPageIndex)
                    lt = InstantiateTemplate(CurrentItemTemplate);
                else
                    lt = InstantiateTemplate(ItemTemplate);

                // Page indexes are zero-based but the text and the postback argument are
                // one-based: index 20 shows 21 and posts Page$21.
                lt.Text = (i + 1).ToString();
                lt.NavigateUrl = dataSource.CurrentPageIndex != i ? this.Page.ClientScript.GetPostBackClientHyperlink(grid, string.Format("Page${0}", i + 1)) : string.Empty;
            }

            lt = InstantiateTemplate(NextItemTemplate);
            // On the last page, or when PageCount is 0 (0 < -1 is false), Next and Last stay
            // empty.
            lt.NavigateUrl = dataSource.CurrentPageIndex < dataSource.PageCount - 1 ? this.Page.ClientScript.GetPostBackClientHyperlink(grid, "Page$Next") : string.Empty;

            lt = InstantiateTemplate(LastItemTemplate);
            lt.NavigateUrl = dataSource.CurrentPageIndex < dataSource.PageCount - 1 ? this.Page.ClientScript.GetPostBackClientHyperlink(grid, "Page$Last") : string.Empty;
        }

        /// <summary>
        /// Every template must be set and must hold a HyperLink at its top level; otherwise the
        /// caller's NavigateUrl assignment fails on null. Because each wrapper is appended, the
        /// order of calls is the order in which the links render.
        /// </summary>
        private HyperLink InstantiateTemplate(ITemplate template)
        {
            var control = new Control();
            template.InstantiateIn(control);
            Controls.Add(control);

            return FindControlByType<HyperLink>(control);
        }

        /// <summary>
        /// Looks only at direct children, not nested ones, and returns null if none matches.
        /// </summary>
        private T FindControlByType<T>(Control root) where T : class
        {
            foreach (Control c in root.Controls)
                if (c is T)
                    return c as T;

            return default(T);
        }
    }
}
