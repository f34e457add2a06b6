/*
 * Drives the template list screen: it searches for templates, shows detail tabs for the selected
 * one, and offers edit, remove, export, copy and custom-action commands. Each command handler
 * resolves a dialog model from the container, fills it from the selection and backend data, stores
 * it in Window, and attaches OK and Cancel commands. Each OK handler casts Window back to the type
 * its opener resolved, sends one or more backend actions through Frontend, and then calls Cancel
 * to close the dialog. Changes to the selection or to a selected item's status recompute which
 * commands are enabled. Each search also rebuilds the custom action list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Unity;
using VdcCommon;
using VdcCommon.Interfaces;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
    /// <summary>
    /// List of templates.
    /// </summary>
    public class TemplateListModel : SearchableListModel
    {

        /// <summary>
        /// These command objects are created once in the constructor; UpdateActionAvailability then
        /// keeps their IsExecutionAllowed flags in step with the selection.
        /// </summary>
        public UICommand EditCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }
        public UICommand ExportCommand { get; private set; }
        public UICommand CopyCommand { get; private set; }
        /// <summary>
        /// Holds the dialog currently open, or null when none is open. OnCopy, OnExport and OnSave
        /// cast it to the type that Copy, Export and Edit resolved, so each opener and its OK
        /// handler must agree on that type.
        /// </summary>
        public Model Window { get; private set; }



        List<CustomActionModel> customActions;

        public List<CustomActionModel> CustomActions
        {
            get { return customActions; }
            set
            {
                // Compares by reference, so assigning the same list again raises nothing. Search
                // changes the existing list in place with Clear and Add, and those changes do not
                // pass through this setter.
                if (customActions != value)
                {
                    customActions = value;

                    OnPropertyChanged(new PropertyChangedEventArgs("CustomActions"));
                }
            }
        }

        protected object[] SelectedKeys
        {
            get
            {
                if (SelectedItems != null)
                {
                    // Each selected template contributes its vmt_guid, boxed to object, so
                    // OnExecuteAction can pass the keys as an object array.
                    return SelectedItems.Cast<VmTemplate>().Select(a => a.vmt_guid).Cast<object>().ToArray();
                }

                // When SelectedItems is null, an empty array is returned, so a custom action runs
                // with no target keys.
                return new object[0];
            }
        }

        public TemplateListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Templates";
            DefaultSearchString = "Template:";
            // The default string starts with "template" once lowered, so it passes
            // IsSearchStringMatch and the first search lists templates.
            SearchString = DefaultSearchString;

            // Commands
            EditCommand = new UICommand(this.Edit);
            RemoveCommand = new UICommand(this.Remove);
            ExportCommand = new UICommand(this.Export);
            CopyCommand = new UICommand(this.Copy);

            //Custom Actions
            CustomActions = new List<CustomActionModel>();

            // Runs only after all four commands exist, because it sets a flag on each of them. It
            // starts them disabled or enabled to match the initial selection.
            UpdateActionAvailability();

            this.SearchNextPageCommand.IsAvailable = true;
            this.SearchPreviousPageCommand.IsAvailable = true;
        }

        /// <summary>
        /// Set when the custom-action confirmation opens and read when the user presses OK, so only
        /// one pending custom action is tracked at a time.
        /// </summary>
        int _actionId;
        /// <summary>
        /// Search subscribes this method to each CustomActionModel.Executed event, so the sender is
        /// the custom action whose id and name are used here.
        /// </summary>
        private void executeAction(object sender, EventArgs e)
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            Window = model;
            _actionId = (sender as CustomActionModel).ActionId;

            model.Title = "Run Custom Action";
            // With a selection, the dialog lists the template names. Without one, it shows only
            // the action name, and OnExecuteAction then sends an empty key array.
            if (SelectedItems != null)
            {
                model.Message = string.Format("Are you sure you want to run the Custom Action '{0}' on following Template(s)?", (sender as CustomActionModel).Name.Value);
                model.Items = SelectedItems.Cast<VmTemplate>().Select(a => a.name);
            }
            else
                model.Message = string.Format("Are you sure you want to run the Custom Action '{0}'?", (sender as CustomActionModel).Name.Value);

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                new UICommand(this.OnExecuteAction) { Title = "OK", IsDefault = true },
                new UICommand(this.Cancel) { Title = "Cancel", IsCancel = true });

        }

        private void OnExecuteAction()
        {
            // SelectedKeys is read when OK is pressed, not when the dialog opened, so the targets
            // are whatever is selected at that moment.
            RunCustomActionParameters action = new RunCustomActionParameters(_actionId, SelectedKeys);
            Frontend.RunAction(VdcActionType.RunCustomAction, action);
            Cancel();
        }

        /// <summary>
        /// Opens a dialog that lets the user pick storage domains to copy the selected template to.
        /// </summary>
        private void Copy()
        {
            VmTemplate template = (VmTemplate)SelectedItem;

            ListModel model = Container.Resolve<ListModel>();
            Window = model;

            model.Title = "Copy Template";
            // Exclude domains included in Storage Domain List

            List<storage_domains> domainsWithTemplate = DataProvider.GetStorageDomainListByTemplate(template.vmt_guid);
            // A domain is a candidate only if it is a Data or Master domain in the template's
            // pool, does not already hold the template, and is Active. Candidates are sorted by
            // name. A null pool id becomes the default value of its type.
            List<EntityModel> items = DataProvider.GetStorageDomainList(template.storage_pool_id.GetValueOrDefault())
                .Where(a => (a.storage_domain_type == StorageDomainType.Data || a.storage_domain_type == StorageDomainType.Master)
                    && domainsWithTemplate.All(b => b.id != a.id))
                .Where(a => a.status.GetValueOrDefault() == StorageDomainStatus.Active)
                .OrderBy(a => a.storage_name)
                .Select(a => new EntityModel(Container) { Entity = a }).ToList();
            model.Items = items;


            // A single candidate is preselected so OK copies there at once. With several
            // candidates none is selected, and OnCopy does nothing until the user checks at least
            // one.
            if (items.Count == 1)
                Selector.SetIsSelected(items[0], true);
            else
                items.Each(a => Selector.SetIsSelected(a, false));

            WindowDecorator.SetIsOpen(model, true);

            // With no candidates, only a Close command is attached, so OnCopy cannot be reached.
            if (items.Count == 0)
            {
                MessageDecorator.SetMessage(model, "Template exists on all available Storage Domains, no valid target Domain.");
                MessageDecorator.SetHasMessage(model, true);
                WindowDecorator.SetCommands(model,
                    new UICommand(this.Cancel) { Title = "Close", IsDefault = true, IsCancel = true }
                );
            }
            else
                WindowDecorator.SetCommands(model,
                    new UICommand(this.OnCopy) { Title = "OK", IsDefault = true },
                    new UICommand(this.Cancel) { Title = "Cancel", IsCancel = true }
                );
        }

        private void OnCopy()
        {
            VmTemplate template = (VmTemplate)SelectedItem;
            ListModel model = (ListModel)Window;
            // Reads the checked entries back from the dialog's items. Each entry's Entity is the
            // storage_domains object that Copy wrapped.
            List<storage_domains> domains = model.Items.Cast<EntityModel>().Where(Selector.GetIsSelected).Select(a => (storage_domains)a.Entity).ToList();
            // Returns without closing, so the dialog stays open for the user to pick a domain.
            if (domains.Count == 0)
                return;

            // Builds one parameter object per checked domain, all for the same template. For
            // example, two checked domains produce two MoveOrCopyParameters sent in a single
            // RunMultipleActions call.
            List<VdcActionParametersBase> parameters = domains.Select(a => (VdcActionParametersBase)new MoveOrCopyParameters(template.vmt_guid, a.id)).ToList();
            Frontend.RunMultipleActions(VdcActionType.MoveOrCopyTemplate, parameters);
            Cancel();
        }

        private void Export()
        {
            VmTemplate template = (VmTemplate)SelectedItem;

            ExportVmModel model = Container.Resolve<ExportVmModel>();
            Window = model;
            model.Title = "Backup Template";
            // Get all Storage Domains that are template holders, attached to DC
            List<storage_domains> domains = DataProvider.GetStorageDomainList(template.storage_pool_id.GetValueOrDefault()).Where(a => a.storage_domain_type == StorageDomainType.ImportExport).ToList();
            model.Storage.Options = domains;
            // The first export domain is preselected, or null when there are none.
            // showWarningOnExistingTemplates reads it, and it is reached only after the empty-list
            // check below has passed.
            model.Storage.Value = domains.FirstOrDefault();


            WindowDecorator.SetIsOpen(model, true);

            // The checks run in order: mixed data centers, then no export domain, then no active
            // one. The first that fails shows its message with only a Close command and returns.
            if (SelectedTemplatesOnDifferentDataCenters())
            {
                model.CollapseSnapshots.IsChangeAllowed = false;
                model.ForceOverride.IsChangeAllowed = false;
                MessageDecorator.SetHasMessage(model, true);
                MessageDecorator.SetMessage(model, "Templates reside on several Data Centers. Make sure the exported Templates reside on the same Data Center.");
                WindowDecorator.SetCommands(model,
                                            new UICommand(this.Cancel) { Title = "Close", IsDefault = true, IsCancel = true });

                return;
            }


            if (domains.Count == 0)
            {
                model.ForceOverride.IsChangeAllowed = false;
                MessageDecorator.SetHasMessage(model, true);
                MessageDecorator.SetMessage(model, "There is no Export Domain to export the Template into. Please attach an Export Domain to the Template's Data Center.");
                WindowDecorator.SetCommands(model,
                                            new UICommand(this.Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
                return;
            }

            // All is true on an empty list, but the empty case has already returned above. Export
            // therefore continues as soon as any export domain is Active.
            if (domains.All(a => a.status != StorageDomainStatus.Active))
            {
                model.ForceOverride.IsChangeAllowed = false;
                MessageDecorator.SetHasMessage(model, true);
                MessageDecorator.SetMessage(model, "The relevant Export Domain in not active. Please activate it.");
                WindowDecorator.SetCommands(model,
                                            new UICommand(this.Cancel) { Title = "Close", IsDefault = true, IsCancel = true });
                return;
            }

            // This only adds a warning message. OK stays available, and the Force Override value
            // decides what happens to duplicates.
            showWarningOnExistingTemplates(model);

            WindowDecorator.SetCommands(model,
                                        new UICommand(this.OnExport) { Title = "OK", IsDefault = true },
                                        new UICommand(this.Cancel) { Title = "Cancel", IsCancel = true }
            );
        }

        /// <summary>
        /// Checks whether the selected templates reside on different Data Centers
        /// </summary>
        private bool SelectedTemplatesOnDifferentDataCenters()
        {
            //check if templates reside on different data centers:
            List<VmTemplate> selectedVMs = SelectedItems.Cast<VmTemplate>().ToList();

            // Groups by storage_pool_id, and a null id forms its own group. For example, templates
            // in pools A, A and B give 2 groups, so the result is true. An empty selection gives 0
            // groups, so the result is false.
            int numOfDistictDC = selectedVMs.GroupBy(a => a.storage_pool_id).Count();
            if (numOfDistictDC <= 1)
                return false;


            return true;
        }

        private void showWarningOnExistingTemplates(ExportVmModel model)
        {
            storage_domains domain = model.Storage.ValueAs<storage_domains>();

            // If no pool is found for the chosen domain, the query is skipped and no warning is
            // shown.
            storage_pool pool = DataProvider.GetFirstStoragePoolByStorageDomain(domain.id);
            string duplicatesList = string.Empty;

            if (pool != null)
            {
                VdcQueryReturnValue ret =
                    Frontend.RunQuery(VdcQueryType.GetTemplatesFromExportDomain,
                                      new GetAllFromExportDomainQueryParamenters(pool.id, domain.id)
                                      {
                                          GetAll = true
                                      });


                if (ret != null && ret.Succeeded && ret.ReturnValue != null)
                {

                    // ReturnValue is treated as a dictionary keyed by the templates already stored
                    // on the export domain. A selected template counts as a duplicate when some
                    // key has the same vmt_guid.
                    foreach (VmTemplate template in SelectedItems.Cast<VmTemplate>())
                        if (((Dictionary<VmTemplate, List<DiskImage>>)ret.ReturnValue).Keys.SingleOrDefault(a => a.vmt_guid == template.vmt_guid) != null)
                            duplicatesList += "•    " + template.name + "\n";

                }

                // A non-empty list means at least one selected template is already on the domain.
                // The names are shown as bullet lines inside the warning.
                if (!string.IsNullOrEmpty(duplicatesList))
                {
                    MessageDecorator.SetHasMessage(model, true);
                    MessageDecorator.SetMessage(model, string.Format("Template(s):\n{0} already exist on the target Export Domain. If you want to override them, please check the 'Force Override' check-box.", duplicatesList));

                }
            }
        }

        private void OnExport()
        {

            ExportVmModel model = (ExportVmModel)Window;
            // When validation fails, the method returns without closing, so the user can correct
            // the dialog.
            if (!model.Validate())
                return;


            // Builds one parameter object per selected template. All of them target the same
            // chosen domain and share the same ForceOverride flag.
            Frontend.RunMultipleActions(VdcActionType.ExportVmTemplate
                    , SelectedItems.Cast<VmTemplate>().Select(a => (VdcActionParametersBase)new MoveOrCopyParameters(a.vmt_guid, model.Storage.ValueAs<storage_domains>().id)
                    {
                        ForceOverride = model.ForceOverride.ValueAsBoolean()
                    }).ToList());


            Cancel();
        }

        protected override void InitDetailModels()
        {
            base.InitDetailModels();
            // The order of this collection is the order of the detail tabs shown for the selected
            // template.
            DetailModels = new ObservableCollection<EntityModel>() {
                this.Container.Resolve<TemplateGeneralModel>(),
                this.Container.Resolve<TemplateVmListModel>(),
                this.Container.Resolve<TemplateInterfaceListModel>(),
                this.Container.Resolve<TemplateDiskListModel>(),
                this.Container.Resolve<TemplateEventListModel>()
            };
        }

        public override bool IsSearchStringMatch(string searchString)
        {
            // Trims and lowers the string before checking the prefix. For example, "  Templates:
            // name=x" becomes "templates: name=x", which starts with "template", so the result is
            // true.
            return searchString.Trim().ToLower().StartsWith("template");
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();

            // This is a blocking query, capped at SearchPageSize results.
            VdcQueryReturnValue ret = Frontend.RunQuery(VdcQueryType.Search, new SearchParameters(SearchString, SearchType.VmTemplate) { MaxCount = SearchPageSize });
            // On failure, Items is replaced with an empty list, so results from an earlier search
            // are not left on screen.
            if (ret != null && ret.Succeeded)
                Items = ((List<IVdcQueryable>)ret.ReturnValue).Cast<VmTemplate>().ToList();
            else
                Items = new List<VmTemplate>();
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();

            // RegisterSearch returns an id and a collection. The collection is assigned to Items
            // directly, and the id is kept in AsyncSearchId.
            var nextId = Frontend.RegisterSearch(SearchString, SearchType.VmTemplate, SearchPageSize, out ObservableCollection<IVdcQueryable> ret);
            AsyncSearchId = nextId;
            Items = ret;
        }

        protected override void Search()
        {
            base.Search();

            // Custom actions are rebuilt on every search. Each new model subscribes executeAction,
            // and the cleared models are dropped from the list.
            CustomActions.Clear();
            IEnumerable<custom_actions> list = DataProvider.GetCustomActionList(TabType.Templates);

            foreach (custom_actions ddb in list)
            {
                CustomActionModel newCustomAction = new CustomActionModel();
                newCustomAction.Name.Value = ddb.action_name;
                newCustomAction.Description.Value = ddb.description;
                newCustomAction.Path.Value = ddb.path;
                newCustomAction.ActionId = ddb.action_id;
                newCustomAction.Executed += new System.EventHandler(executeAction);
                CustomActions.Add(newCustomAction);
            }
        }

        /// <summary>
        /// Fills a VmModel from the selected template. Data center, provisioning and storage domain
        /// are locked, so an edit cannot move the template.
        /// </summary>
        private void Edit()
        {
            VmTemplate template = (VmTemplate)SelectedItem;

            VmModel model = Container.Resolve<VmModel>();
            Window = model;

            model.Title = "Edit Template";
            model.VmType = template.vm_type;

            model.DataCenter.Value = model.DataCenter.Options.Cast<storage_pool>().FirstOrDefault(
                a => a.id == template.storage_pool_id);
            model.DataCenter.IsChangeAllowed = false;
            model.Provisioning.IsChangeAllowed = false;
            model.StorageDomain.IsChangeAllowed = false;

            // Runs when the template's pool is not among the dialog's options. With a pool id,
            // that pool is fetched and becomes the only option. Without one, the cluster and
            // template options are narrowed to the template's own cluster and the template itself.
            if (model.DataCenter.Value == null)
            {
                if (template.storage_pool_id != null)
                {
                    List<storage_pool> items = new List<storage_pool>();
                    items.Add(DataProvider.GetDataCenterById(template.storage_pool_id.Value));
                    model.DataCenter.Options = items;
                    model.DataCenter.Value = items[0];
                }
                else
                {
                    model.Cluster.Options = new List<VDSGroup>() { DataProvider.GetClusterById(template.vds_group_id) };
                    model.Template.Options = new List<VmTemplate>() { template };
                    model.Template.Value = template;
                }
            }

            // The cluster is matched by ID. It stays null if the template's cluster is not among
            // the options.
            model.Cluster.Value = model.Cluster.Options.Cast<VDSGroup>().FirstOrDefault(
                a => a.ID == template.vds_group_id);
            model.Name.Value = template.name;
            model.Description.Value = template.description;
            model.MemSize.Value = template.mem_size_mb;
            model.OSType.Value = template.os;
            model.Domain.Value = template.domain;
            if (!string.IsNullOrEmpty(template.time_zone))
                model.TimeZone.Value = template.time_zone;
            model.DisplayProtocol.Value = model.DisplayProtocol.Options.Cast<EntityModel>().FirstOrDefault(
                a => (DisplayType)a.Entity == template.default_display_type);
            model.UsbPolicy.Value = template.usb_policy;
            model.NumOfMonitors.Value = template.num_of_monitors;
            model.NumOfSockets.Value = (double)template.num_of_sockets;
            model.TotalCPUCores.Value = (double)template.num_of_cpus;
            model.IsStateless.Value = template.is_stateless;
            model.BootSequence = template.default_boot_sequence;


            // The CD image stays editable only when the template already has an ISO path. OnSave
            // writes an empty path whenever it is not editable.
            bool isImagesAttached = !string.IsNullOrEmpty(template.iso_path);
            model.CdImage.IsChangeAllowed = isImagesAttached;
            if (isImagesAttached)
                model.CdImage.Value = template.iso_path;

            model.IsHighlyAvailable.Value = template.auto_startup;

            // RoundPriority maps the stored priority onto a value used for matching the Priority
            // options. If no option matches, the priority stays null.
            int priority = DataProvider.RoundPriority(template.priority);
            model.Priority.Value = model.Priority.Options.Cast<EntityModel>().FirstOrDefault(
                a => (int)a.Entity == priority);

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                                        new UICommand(this.OnSave) { Title = "OK", IsDefault = true },
                                        new UICommand(this.Cancel) { Title = "Cancel", IsCancel = true });
        }

        private void Remove()
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            Window = model;

            model.Title = "Remove Template(s)";
            model.Message = "Template(s)";
            // OnRemove later sends one VmTemplateParametersBase per selected template, reading
            // SelectedItems again at that time.
            model.Items = SelectedItems.Cast<VmTemplate>().Select(a => a.name);

            WindowDecorator.SetIsOpen(model, true);
            WindowDecorator.SetCommands(model,
                                        new UICommand(this.OnRemove) { Title = "OK", IsDefault = true },
                                        new UICommand(this.Cancel) { Title = "Cancel", IsCancel = true });
        }

        private void OnRemove()
        {
            var parameters = SelectedItems.Cast<VmTemplate>().Select(a => (VdcActionParametersBase)new VmTemplateParametersBase(a.vmt_guid)).ToList();
            Frontend.RunMultipleActions(VdcActionType.RemoveVmTemplate, parameters);
            Cancel();
        }

        private void OnSave()
        {
            VmModel model = (VmModel)Window;
            // Edits are made on a clone, so the displayed list item is not changed by OnSave
            // itself.
            VmTemplate template = (VmTemplate)((ICloneable)SelectedItem).Clone();

            if (!model.Validate())
                return;

            string name = model.Name.ValueAs<string>();

            // The name is rejected only when it is already taken and also differs from the current
            // name, ignoring case. Keeping the template's own name, or changing only its case,
            // passes.
            if (!DataProvider.IsTemplateNameUnique(name) && string.Compare(name, template.name, true) != 0)
            {
                model.Name.IsValueValid = false;
                model.Name.ValueInvalidityReasons.Add("Name must be unique.");
                model.IsGeneralTabValid = false;
                return;
            }

            template.vm_type = model.VmType;
            template.name = name;
            template.os = (VmOsType)model.OSType.Value;
            template.num_of_monitors = model.NumOfMonitors.ValueAsInt32();
            template.description = model.Description.ValueAs<string>();
            // Fields whose editors are unavailable are saved as empty strings, not as the old
            // values.
            template.domain = model.Domain.IsAvailable ? model.Domain.ValueAs<string>() : string.Empty;
            template.mem_size_mb = model.MemSize.ValueAsInt32();
            template.vds_group_id = model.Cluster.ValueAs<VDSGroup>().ID;
            template.time_zone = model.TimeZone.IsAvailable ? model.TimeZone.ValueAs<string>() : string.Empty;
            template.num_of_sockets = model.NumOfSockets.ValueAsInt32();
            // Cores per socket uses integer division of total cores by sockets. For example, 8
            // cores on 2 sockets gives 4, while 6 cores on 4 sockets gives 1.
            template.cpu_per_socket = model.TotalCPUCores.ValueAsInt32() / model.NumOfSockets.ValueAsInt32();
            template.default_display_type = (DisplayType)model.DisplayProtocol.ValueAs<EntityModel>().Entity;
            template.usb_policy = (UsbPolicy)model.UsbPolicy.Value;
            template.is_auto_suspend = false;
            template.is_stateless = model.IsStateless.ValueAsBoolean();
            template.default_boot_sequence = model.BootSequence;
            template.priority = (int)model.Priority.ValueAs<EntityModel>().Entity;
            template.iso_path = model.CdImage.IsChangeAllowed ? (string)model.CdImage.Value : string.Empty;
            template.auto_startup = (bool)model.IsHighlyAvailable.Value;

            VdcReturnValueBase ret = Frontend.RunAction(VdcActionType.UpdateVmTemplate, new UpdateVmTemplateParameters(template));
            // The dialog closes only when the update succeeds. A failed or null result leaves it
            // open.
            if (ret != null && ret.Succeeded)
                Cancel();
        }

        private void Cancel()
        {
            // Does nothing when no dialog is open, so it can be called more than once.
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();
            UpdateActionAvailability();
        }

        protected override void SelectedItemsChanged()
        {
            base.SelectedItemsChanged();
            UpdateActionAvailability();
        }

        protected override void SelectedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.SelectedItemPropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                // Only a change to status matters here, because Edit is disabled while a template
                // is Locked.
                case "status":
                    UpdateActionAvailability();
                    break;
            }
        }

        private void UpdateActionAvailability()
        {
            VmTemplate template = SelectedItem as VmTemplate;
            // A null SelectedItems is treated as an empty list, so every count-based rule below
            // simply fails.
            IList items = SelectedItems ?? new ArrayList();

            // Edit requires exactly one selected template that is not Locked. Copy below also
            // requires exactly one, while Remove and Export allow any non-zero count that
            // VdcActionUtils accepts.
            EditCommand.IsExecutionAllowed = items.Count == 1 && template != null && template.status != VmTemplateStatus.Locked;
            RemoveCommand.IsExecutionAllowed = items.Count > 0 && VdcActionUtils.CanExecute(items, typeof(VmTemplate), VdcActionType.RemoveVmTemplate);
            // Export and Copy also require the current SelectedItem to have a non-empty vmt_guid,
            // in addition to the backend check on all selected items.
            ExportCommand.IsExecutionAllowed = items.Count > 0 && template != null
                && template.vmt_guid != Guid.Empty && VdcActionUtils.CanExecute(items, typeof(VmTemplate), VdcActionType.ExportVmTemplate);
            CopyCommand.IsExecutionAllowed = items.Count == 1 && template != null && template.vmt_guid != Guid.Empty 
                && VdcActionUtils.CanExecute(items, typeof(VmTemplate), VdcActionType.MoveOrCopyTemplate);
        }
    }
}
