/*
 * Extends the standard grid view with a checkbox selection column, multi-row highlighting by data
 * key, a single selected row, sort indicator templates and an external pager, all kept in step
 * with a client-side script component. During binding, the first data key value of each row is
 * recorded by data item index, and highlighted or selected keys missing from the new data are
 * dropped. At pre-render the selected row is found by its key, and each row's checkbox and CSS
 * class are set from the highlight and selection state. That state is then written to a hidden
 * field. On postback, LoadPostData reads the field back and rebuilds the keys using the key type
 * recorded during binding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Brironor.WebControls
{
    public class QGridView : GridView, IScriptControl, IPostBackDataHandler
    {
        #region Fields (5) 

        private ITemplate sortAscTemplate;
        private ITemplate sortDescTemplate;
        /// <summary>
        /// Keys of the rows ticked with the selection checkbox. They are not kept in view state but
        /// rebuilt on each postback from the hidden client state field.
        /// </summary>
        private IList<object> highlightedDataKeys;
        private TableItemStyle selectionColumnStyle;
        /// <summary>
        /// Built lazily as a copy of the highlighted keys plus the selected row key. Once built, it
        /// is cached for the request and does not follow later changes to either source.
        /// </summary>
        private IList<object> selectedDataKeys;

        #endregion Fields 

        #region Properties (20) 

        /// <summary>
        /// Sort state this control keeps for grids not bound through DataSourceID. OnSorting and
        /// ForceSorting write it, and OnRowCreated reads it to choose the sort template.
        /// </summary>
        private string SortExpressionInternal
        {
            get { return ViewState["SortExpressionInternal"] as string ?? string.Empty; }
            set { ViewState["SortExpressionInternal"] = value; }
        }

        private SortDirection SortDirectionInternal
        {
            // Defaults to ascending when nothing has been stored.
            get { return ViewState["SortDirectionInternal"] as SortDirection? ?? SortDirection.Ascending; }
            set { ViewState["SortDirectionInternal"] = value; }
        }

        [DefaultValue(null)]
        [Category("Styles")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TableItemStyle SelectionColumnStyle
        {
            // Created on first access. If view state is already being tracked, the new style is
            // put into tracking too, so later changes to it are saved.
            get
            {
                if (selectionColumnStyle == null)
                {
                    selectionColumnStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)selectionColumnStyle).TrackViewState();
                    }
                }
                return selectionColumnStyle;
            }
        }

        [Themeable(false)]
        [Category("Behavior")]
        [DefaultValue("")]
        public string PagerID
        {
            // ID of a QGridPager anywhere on the page. When set, that pager is used instead of the
            // built-in pager row.
            get { return ViewState["PagerID"] as string; }
            set { ViewState["PagerID"] = value; }
        }

        [DefaultValue(false)]
        [Category("Behavior")]
        public bool ReadOnly
        {
            get { return ViewState["ReadOnly"] as bool? ?? false; }
            set { ViewState["ReadOnly"] = value; }
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool HasSelectionColumn
        {
            // Defaults to true. When on, cell 0 of every row holds the checkbox field, and every
            // loop over columns starts at 1 to skip it.
            get { return ViewState["HasSelectionColumn"] as bool? ?? true; }
            set { ViewState["HasSelectionColumn"] = value; }
        }

        [DefaultValue(false)]
        [Category("Behavior")]
        public bool ClientSideSelectionOnly
        {
            get { return ViewState["ClientSideSelectionOnly"] as bool? ?? false; }
            set { ViewState["ClientSideSelectionOnly"] = value; }
        }

        [DefaultValue(true)]
        [Category("Behavior")]
        public bool Selectable
        {
            get { return ViewState["Selectable"] as bool? ?? true; }
            set { ViewState["Selectable"] = value; }
        }

        [Themeable(false)]
        [Browsable(false)]
        public IList<object> SelectedDataKeys
        {
            get
            {
                if (selectedDataKeys == null)
                {
                    selectedDataKeys = new List<object>(HighlightedDataKeys);
                    if (SelectedRowDataKey != null && !selectedDataKeys.Contains(SelectedRowDataKey))
                    {
                        selectedDataKeys.Add(SelectedRowDataKey);
                    }
                }
                return selectedDataKeys;
            }
        }

        [Browsable(false)]
        [Themeable(false)]
        public IList<object> HighlightedDataKeys
        {
            get
            {
                if (highlightedDataKeys == null)
                {
                    highlightedDataKeys = new List<object>();
                }
                return highlightedDataKeys;
            }
            private set { highlightedDataKeys = value; }
        }

        [Category("Appearance")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate SortAscTemplate
        {
            get { return sortAscTemplate; }
            set { sortAscTemplate = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Category("Appearance")]
        public ITemplate SortDescTemplate
        {
            get { return sortDescTemplate; }
            set { sortDescTemplate = value; }
        }

        [Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowWhenEmpty
        {
            get { return ViewState["ShowWhenEmpty"] as bool? ?? true; }
            set { ViewState["ShowWhenEmpty"] = value; }
        }

        [Category("Appearance")]
        [DefaultValue("")]
        public string HighlightedRowCssClass
        {
            get { return ViewState["HighlightedRowCssClass"] as string ?? string.Empty; }
            set { ViewState["HighlightedRowCssClass"] = value; }
        }

        [Category("Appearance")]
        [DefaultValue("")]
        public string SelectedRowCssClass
        {
            get { return ViewState["SelectedRowCssClass"] as string ?? string.Empty; }
            set { ViewState["SelectedRowCssClass"] = value; }
        }

        [Category("Appearance")]
        [DefaultValue("")]
        public string ComplexRowCssClass
        {
            get { return ViewState["ComplexRowCssClass"] as string ?? string.Empty; }
            set { ViewState["ComplexRowCssClass"] = value; }
        }

        private Type DataKeysType
        {
            // Type of the first data key value seen during binding, kept across postbacks.
            // GetDataKeyFromString uses it to turn posted strings back into keys, so posted state
            // can only be parsed after a binding has recorded it.
            get { return ViewState["DataKeysTypeName"] as Type ?? null; }
            set { ViewState["DataKeysTypeName"] = value; }
        }

        private string ClientStateFieldID
        {
            // Name and id of the hidden field that carries highlight and selection state between
            // browser and server.
            get { return string.Format("{0}_ClientState", ClientID); }
        }

        /// <summary>
        /// Maps each absolute data item index to its first data key value. It is kept in view state
        /// so rows can be matched to keys on postbacks that do not rebind.
        /// </summary>
        private IDictionary<int, object> OriginDataKeys
        {
            get
            {
                // An empty map is created and stored on first use, so callers can index into it
                // directly.
                if (ViewState["OriginDataKeys"] == null)
                {
                    OriginDataKeys = new Dictionary<int, object>();
                }
                return ViewState["OriginDataKeys"] as IDictionary<int, object>;
            }
            set { ViewState["OriginDataKeys"] = value; }
        }

        [Browsable(false)]
        public object SelectedRowDataKey
        {
            // The selected row is held as a key rather than an index, so OnPreRender can map it to
            // whichever current row carries that key.
            get { return ViewState["SelectedRowDataKey"]; }
            set { ViewState["SelectedRowDataKey"] = value; }
        }

        #endregion Properties 

        #region Methods (30) 

        /// <summary>
        /// When PagerID is set, the built-in pager row gets no content. The named QGridPager, found
        /// by a case-insensitive search of the whole page tree, receives the paged data source
        /// instead, and a missing or wrongly typed control throws.
        /// </summary>
        protected override void InitializePager(GridViewRow row, int columnSpan, PagedDataSource pagedDataSource)
        {
            if (!string.IsNullOrEmpty(PagerID))
            {
                QGridPager pager = null;
                pager = new ControlFinder(Page).FindControlByID(PagerID) as QGridPager;
                if (pager == null)
                {
                    throw new InvalidCastException(string.Format("Can't find web control of type QGridPager with ID={0}", PagerID));
                }
                pager.Initialize(this, pagedDataSource);
            }
            else
            {
                base.InitializePager(row, columnSpan, pagedDataSource);
            }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // Sorting requires at least one DataKeyNames entry. The check runs after the base has
            // built the children.
            if (AllowSorting && DataKeyNames.Length == 0)
            {
                throw new NotSupportedException("When sorting is allowed DataKeyNames property must contain at lease one entry.");
            }
        }

        /// <summary>
        /// When the base produces no rows and ShowWhenEmpty is on, the table is rebuilt by hand so
        /// the header, an optional empty-data row and the footer still appear.
        /// </summary>
        protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
        {
            var result = base.CreateChildControls(dataSource, dataBinding);
            if (result == 0 && ShowWhenEmpty)
            {
                // The selection field is not in Columns, so the array gets one extra slot at the
                // front and Columns is copied from index 1. For example, three columns plus a
                // selection column give a four-field array.
                DataControlField[] allFields = new DataControlField[Columns.Count + (HasSelectionColumn ? 1 : 0)];
                if (HasSelectionColumn)
                {
                    allFields[0] = new QCheckBoxField();
                }
                Columns.CopyTo(allFields, HasSelectionColumn ? 1 : 0);
                Table table = CreateChildTable();
                if (ShowHeader)
                {
                    GridViewRow headerRow = CreateRow(-1, -1, DataControlRowType.Header, DataControlRowState.Normal);
                    InitializeRow(headerRow, allFields);
                    PostProceedHeaderRow(headerRow);
                    table.Rows.Add(headerRow);
                    // Each column's item width is copied onto its header cell, skipping the
                    // checkbox cell, so the empty table keeps the widths set on the columns.
                    for (int i = HasSelectionColumn ? 1 : 0; i < allFields.Length; i++)
                    {
                        headerRow.Cells[i].Style.Add(HtmlTextWriterStyle.Width, allFields[i].ItemStyle.Width.ToString());
                    }
                }
                if (EmptyDataTemplate != null)
                {
                    GridViewRow dataRow = CreateRow(0, -1, DataControlRowType.EmptyDataRow, DataControlRowState.Normal);
                    InitializeRow(dataRow, allFields);
                    table.Rows.Add(dataRow);
                }
                if (ShowFooter)
                {
                    GridViewRow footerRow = CreateRow(-1, -1, DataControlRowType.Footer, DataControlRowState.Normal);
                    InitializeRow(footerRow, allFields);
                    table.Rows.Add(footerRow);
                }
                // The hand-built table replaces whatever the base added.
                Controls.Clear();
                Controls.Add(table);
            }
            return result;
        }

        /// <summary>
        /// The checkbox field is put in front of the generated columns, which is why cell 0 is the
        /// selection cell everywhere else.
        /// </summary>
        protected override ICollection CreateColumns(PagedDataSource dataSource, bool useDataSource)
        {
            var columns = new ArrayList();
            if (HasSelectionColumn)
            {
                QCheckBoxField cbField = new QCheckBoxField();
                columns.Add(cbField);
            }
            columns.AddRange(base.CreateColumns(dataSource, useDataSource));
            return columns;
        }

        protected override void InitializeRow(GridViewRow row, DataControlField[] fields)
        {
            base.InitializeRow(row, fields);
            if (HasSelectionColumn)
            {
                // SelectionColumnStyle is applied to cell 0 of every row type, header and footer
                // included.
                row.Cells[0].ApplyStyle(SelectionColumnStyle);
            }
        }

        protected override void OnRowCreated(GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if (HasSelectionColumn && !ReadOnly)
                {
                    CheckBox selectCb = FindSelectControl(e.Row);
                    // Clicking the checkbox asks the client component to toggle highlighting of
                    // the element two levels above the checkbox.
                    selectCb.Attributes.Add("onclick", string.Format("$find('{0}').highlightRow(this.parentElement.parentElement)", ClientID));
                }
                // The row index is passed to the client script as a custom attribute.
                e.Row.Attributes.Add("rowIndex", e.Row.RowIndex.ToString());
                if (!ReadOnly)
                {
                    for (int cellIndex = HasSelectionColumn ? 1 : 0; cellIndex < e.Row.Cells.Count; cellIndex++)
                    {
                        // Every cell except the selection cell forwards clicks to the client
                        // clickRow handler, passing the row element.
                        e.Row.Cells[cellIndex].Attributes.Add("onclick", string.Format("$find('{0}').clickRow(this.parentElement)", ClientID));
                    }
                }
            }
            if (e.Row.RowType == DataControlRowType.Header)
            {
                if (HasSelectionColumn && !ReadOnly)
                {
                    FindSelectControl(e.Row).Attributes.Add("onclick", string.Format("$find('{0}').highlightAll(this)", ClientID));
                }
                // The base SortExpression and SortDirection are used when a data source control
                // drives the grid; otherwise the internal view state copies are used.
                var sortExpression = IsBoundUsingDataSourceID ? SortExpression : SortExpressionInternal;
                var sortDirection = IsBoundUsingDataSourceID ? SortDirection : SortDirectionInternal;
                if (AllowSorting && SortAscTemplate != null && SortDescTemplate != null)
                {
                    // Walks the header cells after the selection cell and stops once no Columns
                    // entry is left. Subtracting the offset gives the column index: cell 3 with a
                    // selection column maps to Columns[2].
                    for (int cellIndex = HasSelectionColumn ? 1 : 0; cellIndex < e.Row.Cells.Count && cellIndex - (HasSelectionColumn ? 1 : 0) < Columns.Count; cellIndex++)
                    {
                        var cell = e.Row.Cells[cellIndex];
                        var columnExpression = Columns[cellIndex - (HasSelectionColumn ? 1 : 0)].SortExpression;
                        if (!string.IsNullOrEmpty(sortExpression) && sortExpression == columnExpression)
                        {
                            if (sortDirection == SortDirection.Ascending)
                            {
                                SortAscTemplate.InstantiateIn(cell);
                            }
                            else
                            {
                                SortDescTemplate.InstantiateIn(cell);
                            }
                            // Sort buttons sitting directly in the instantiated template get the
                            // column's expression as their argument, so clicking one sorts that
                            // column.
                            foreach (var button in FindControlsByCommandName<IButtonControl>(cell, "Sort"))
                            {
                                button.CommandArgument = columnExpression;
                            }
                        }
                    }
                }
            }
            // The base call runs last, so RowCreated handlers see the attributes and templates
            // already added.
            base.OnRowCreated(e);
        }

        protected override void OnRowDataBound(GridViewRowEventArgs e)
        {
            base.OnRowDataBound(e);
            var index = e.Row.DataItemIndex;
            // Header, footer and pager rows have index -1 and are skipped, as are grids with no
            // key names.
            if (index > -1 && DataKeyNames.Length > 0)
            {
                int dataKeysIndex;
                if (AllowPaging)
                {
                    // With paging, DataKeys holds only the current page, so the absolute index is
                    // reduced to a page offset. For example, index 23 with PageSize 10 gives 23 -
                    // 10*2 = 3.
                    dataKeysIndex = index - PageSize * (index / PageSize);
                }
                else
                {
                    dataKeysIndex = index;
                }
                // The map is keyed by the absolute index, which is what row.DataItemIndex returns
                // in every later lookup.
                OriginDataKeys[index] = DataKeys[dataKeysIndex].Value;
                if (DataKeysType == null)
                {
                    // Only the first bound key sets the type. Later keys are assumed to share it.
                    DataKeysType = OriginDataKeys[index].GetType();
                }
            }
        }

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            // Mappings are cleared on every binding, so keys from a previous page or data set do
            // not linger.
            OriginDataKeys.Clear();
        }

        protected override void PerformDataBinding(IEnumerable data)
        {
            if (data != null)
            {
                // A source that is not a collection is buffered into a list because it is
                // enumerated twice: once to pull keys and once by the base binding.
                if (!(data is ICollection))
                {
                    var buffered = new ArrayList();
                    foreach (var item in data)
                    {
                        buffered.Add(item);
                    }
                    data = buffered;
                }
                // Only the first entry of DataKeyNames is read from each item.
                var originDataKeys = ExtractDataKeys(data);
                var count = HighlightedDataKeys.Count;
                var tmp = new List<object>();
                // Keys to drop are gathered first and removed afterwards, so the list is not
                // changed while it is being indexed.
                for (int i = 0; i < count; i++)
                {
                    var dataKey = HighlightedDataKeys[i];
                    if (!originDataKeys.Contains(dataKey))
                    {
                        tmp.Add(dataKey);
                    }
                }
                foreach (var dataKey in tmp)
                {
                    HighlightedDataKeys.Remove(dataKey);
                }
                // A selected key that is absent from the new data is cleared, so no row stays
                // marked as selected.
                if (!originDataKeys.Contains(SelectedRowDataKey))
                {
                    SelectedRowDataKey = null;
                }
            }
            base.PerformDataBinding(data);
        }

        private IList<object> ExtractDataKeys(IEnumerable data)
        {
            var originDataKeys = new List<object>();
            foreach (var item in data)
            {
                originDataKeys.Add(DataBinder.GetPropertyValue(item, DataKeyNames[0]));
            }
            return originDataKeys;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // The selection is remembered by key value rather than by the base's row index.
            SelectedRowDataKey = SelectedDataKey.Value;
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnSorting(GridViewSortEventArgs e)
        {
            if (!IsBoundUsingDataSourceID)
            {
                // Sorting the same expression again flips the stored direction. A new expression
                // keeps the direction the event arrived with.
                if (SortExpressionInternal == e.SortExpression)
                {
                    e.SortDirection = SortDirectionInternal == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
                }
            }
            base.OnSorting(e);
            // The new sort state is stored only when no handler cancelled the sort.
            if (!e.Cancel && !IsBoundUsingDataSourceID)
            {
                SortExpressionInternal = e.SortExpression;
                SortDirectionInternal = e.SortDirection;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            var row = FindRowByDataKey(SelectedRowDataKey);
            // SelectedIndex is recomputed from the key on every request, and becomes -1 when no
            // current row carries that key.
            SelectedIndex = row != null ? row.RowIndex : -1;
            if (HeaderRow != null)
            {
                PostProceedHeaderRow(HeaderRow);
            }
            foreach (GridViewRow item in Rows)
            {
                PostProceedRow(item);
            }
            // A ScriptManager must be on the page. The control registers for scripts and
            // descriptors, and for post data so that LoadPostData runs on the next postback.
            var scriptManager = ScriptManager.GetCurrent(Page);
            scriptManager.RegisterScriptControl(this);
            scriptManager.RegisterScriptDescriptors(this);
            Page.RegisterRequiresPostBack(this);
            // The hidden field gets the current state in the form jsonArray|jsonValue, as built by
            // SaveClientState.
            ScriptManager.RegisterHiddenField(this, ClientStateFieldID, SaveClientState());
        }

        private void PostProceedHeaderRow(GridViewRow row)
        {
            // Sort buttons in the header cells are taken out of the tab order.
            for (int cellIndex = HasSelectionColumn ? 1 : 0; cellIndex < row.Cells.Count; cellIndex++)
            {
                var cell = row.Cells[cellIndex];
                var wc = FindControlsByCommandName<IButtonControl>(cell, "Sort");
                foreach (var button in wc)
                {
                    (button as WebControl).TabIndex = -1;
                }
            }
        }

        private void PostProceedRow(GridViewRow row)
        {
            if (row.RowType == DataControlRowType.DataRow)
            {
                if (HasSelectionColumn)
                {
                    CheckBox selectCb = FindSelectControl(row);
                    // The checkbox shows ticked for a row that is either selected or highlighted.
                    selectCb.Checked = IsRowSelected(row) || IsRowHighlighted(row);
                }
                // The key's string form is written on the row for the client script and for
                // FindRow.
                row.Attributes.Add("dataKey", OriginDataKeys[row.DataItemIndex].ToString());
            }
            // Order of precedence: a row both selected and highlighted gets the complex class,
            // then the selected class, then the highlighted class, and otherwise the plain row
            // class. Each extra class is appended to the RowStyle class.
            if (IsComplexRow(row))
            {
                row.CssClass = WebUtils.AddCssClass(RowStyle.CssClass, ComplexRowCssClass);
            }
            else if (IsRowSelected(row))
            {
                row.CssClass = WebUtils.AddCssClass(RowStyle.CssClass, SelectedRowCssClass);
            }
            else if (IsRowHighlighted(row))
            {
                row.CssClass = WebUtils.AddCssClass(RowStyle.CssClass, HighlightedRowCssClass);
            }
            else
            {
                row.CssClass = RowStyle.CssClass;
            }
        }

        private GridViewRow FindRowByDataKey(object dataKey)
        {
            foreach (GridViewRow row in Rows)
            {
                // Keys are compared with Equals on the recorded objects. When no current row
                // carries the key, the result is null.
                if (OriginDataKeys[row.DataItemIndex].Equals(dataKey))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches the key's string form against the dataKey attribute. PostProceedRow sets that
        /// attribute only during pre-render, so an earlier call finds no row.
        /// </summary>
        public GridViewRow FindRow(object dataKey)
        {
            foreach (GridViewRow row in Rows)
            {
                if (row.Attributes["dataKey"] == dataKey.ToString())
                {
                    return row;
                }
            }
            return null;
        }

        private bool IsRowSelected(GridViewRow row)
        {
            if (SelectedRowDataKey == null)
            {
                return false;
            }
            return SelectedRowDataKey.Equals(OriginDataKeys[row.DataItemIndex]);
        }

        private bool IsComplexRow(GridViewRow row)
        {
            return IsRowSelected(row) && IsRowHighlighted(row);
        }

        private bool IsRowHighlighted(GridViewRow row)
        {
            return HighlightedDataKeys.Contains(OriginDataKeys[row.DataItemIndex]);
        }

        private CheckBox FindSelectControl(GridViewRow row)
        {
            // Relies on the checkbox being the first control in the first cell, which is where the
            // selection field puts it.
            return row.Controls[0].Controls[0] as CheckBox;
        }

        /// <summary>
        /// Only the direct children of root are searched, not deeper descendants.
        /// </summary>
        private ICollection<T> FindControlsByCommandName<T>(Control root, string commandName) where T : class, IButtonControl
        {
            ICollection<T> result = new Collection<T>();
            foreach (Control item in root.Controls)
            {
                if (item is IButtonControl && (item as IButtonControl).CommandName == commandName)
                {
                    result.Add(item as T);
                }
            }
            return result;
        }

        private void LoadClientState(string savedState)
        {
            // Splits the string written by SaveClientState. The part before the bar is a JSON
            // array of highlighted keys, which are added to the highlighted list; the part after
            // it is the selected key.
            var states = savedState.Split('|');
            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            var keys = serializer.Deserialize<IList<string>>(states[0]);
            foreach (var item in keys)
            {
                // Empty entries turn into null and are skipped.
                var key = GetDataKeyFromString(item);
                if (key != null)
                {
                    HighlightedDataKeys.Add(key);
                }
            }
            // Mono's serializer rejects a bare "null" (what SaveClientState writes when no row is
            // selected), so that one is read here.
            var selectesDataKey = GetDataKeyFromString(states[1] == "null" ? null : serializer.Deserialize<string>(states[1]));
            // An absent selection leaves SelectedRowDataKey unchanged rather than clearing it.
            if (selectesDataKey != null)
            {
                SelectedRowDataKey = selectesDataKey;
            }
        }

        private object GetDataKeyFromString(string value)
        {
            object result = null;
            if (!string.IsNullOrEmpty(value))
            {
                // Guid is parsed by its constructor because Convert.ChangeType cannot turn a
                // string into a Guid. Other types go through ChangeType, so "42" becomes 42 when
                // the key type is int.
                if (DataKeysType.Equals(typeof(Guid)))
                {
                    result = new Guid(value);
                }
                else
                {
                    result = Convert.ChangeType(value, DataKeysType);
                }
            }
            return result;
        }

        private string SaveClientState()
        {
            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            var states = new StringBuilder();
            // JavaScriptSerializer writes the list as a JSON array. For example, highlighted keys
            // 1 and 2 with no selection give [1,2]|null.
            states.Append(serializer.Serialize(HighlightedDataKeys));
            states.Append("|");
            states.Append(serializer.Serialize(SelectedRowDataKey));
            return states.ToString();
        }

        // Public Methods (5) 

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            // The client component is created under ClientID and receives the CSS class names, the
            // hidden field element, a postback script and the behavior flags. The postback script
            // keeps {0} as a placeholder for the argument the client fills in.
            var descriptor = new ScriptControlDescriptor("Brironor.QGridView", ClientID);
            descriptor.AddProperty("rowCssClass", RowStyle.CssClass);
            descriptor.AddProperty("highlightedRowCssClass", HighlightedRowCssClass);
            descriptor.AddProperty("selectedRowCssClass", SelectedRowCssClass);
            descriptor.AddProperty("complexRowCssClass", ComplexRowCssClass);
            descriptor.AddElementProperty("clientStateField", ClientStateFieldID);
            descriptor.AddProperty("postbackRef", Page.ClientScript.GetPostBackEventReference(this, "{0}"));
            descriptor.AddProperty("selectable", Selectable);
            descriptor.AddProperty("clientSideSelectionOnly", ClientSideSelectionOnly);
            descriptor.AddProperty("hasSelectionColumn", HasSelectionColumn);
            return new ScriptDescriptor[] { descriptor };
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            // The scripts are loaded from embedded resources in the named assemblies, in the order
            // listed.
            ScriptReference[] result ={
                                      new ScriptReference("AjaxControlToolkit.ExtenderBase.BaseScripts.js","AjaxControlToolkit"),
                                      new ScriptReference("AjaxControlToolkit.HoverExtender.HoverBehavior.js","AjaxControlToolkit"),
                                      new ScriptReference("Brironor.WebControls.QGridView.js", "Brironor.WebControls"),
                                  };
            return result;
        }

        public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            string clientState = postCollection[ClientStateFieldID];
            if (!string.IsNullOrEmpty(clientState))
            {
                LoadClientState(clientState);
            }
            // Returning false means RaisePostDataChangedEvent is never called, so reading state
            // raises no change event.
            return false;
        }

        public void RaisePostDataChangedEvent()
        {
        }

        public void ForceSorting(string expression, SortDirection direction)
        {
            // Sets the internal sort state without raising Sorting or rebinding. The header
            // reflects it only when rows are next created.
            SortExpressionInternal = expression;
            SortDirectionInternal = direction;
        }

        #endregion Methods 
    }
}
