/*
 * Drives the custom action list screen. A search fills Items with all custom actions, either at
 * once or through a registered query. The New, Edit and Remove commands open a dialog held in
 * Window, each with OK and Cancel commands. OK runs OnSave or OnRemove, which send Add, Update or
 * Remove actions to Frontend, and Cancel closes the dialog and clears Window. Selection changes
 * decide which commands may run: Edit needs exactly one selected item and Remove needs at least
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Unity;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;
using VdcCommon;

namespace UI.Common
{
    /// <summary>
    /// Handles view logic for custom action list
    /// </summary>
    public class CustomActionListModel : SearchableListModel
    {
        /// <summary>
        /// Gets a command to execute when user wants to create a new custom action
        /// </summary>
        public UICommand NewCommand { get; private set; }

        /// <summary>
        /// Gets a command to execute when user wants to edit an existing custom action
        /// </summary>
        public UICommand EditCommand { get; private set; }

        /// <summary>
        /// Gets a command to execute when user wants to remove an existing custom action
        /// </summary>
        public UICommand RemoveCommand { get; private set; }

        /// <summary>
        /// Gets a currently active sub-window
        /// </summary>
        public Model Window { get; private set; }

        public CustomActionListModel(IUnityContainer container)
            : base(container)
        {
            Title = "Custom Actions";

            // The commands must exist before UpdateActionAvailability runs, because it sets
            // IsExecutionAllowed on EditCommand and RemoveCommand.
            NewCommand = new UICommand(new Action(New));
            EditCommand = new UICommand(new Action(Edit));
            RemoveCommand = new UICommand(new Action(Remove));

            // Loads the list as soon as the model is built, then sets command availability from
            // whatever selection exists afterwards.
            SearchCommand.Execute();
            UpdateActionAvailability();
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();

            // This query blocks until it returns. A null or failed response sets an empty list, so
            // a failed search shows no actions rather than the previous ones.
            VdcQueryReturnValue response =
                Frontend.RunQuery(VdcQueryType.GetAllCustomActions, new VdcQueryParametersBase {});

            if (response != null && response.Succeeded)
                Items = ((List<IVdcQueryable>)response.ReturnValue).Cast<custom_actions>().ToList();
            else
                Items = new List<custom_actions>();
        }

        protected override void AsyncSearch()
        {
            base.AsyncSearch();

            ObservableCollection<IVdcQueryable> returnValueList;

            // The query is registered rather than run here. Its id goes to AsyncSearchId, and
            // Items is bound to the collection handed back through the out parameter.
            AsyncSearchId =
                Frontend.RegisterQuery(
                    VdcQueryType.GetAllCustomActions,
                    new VdcQueryParametersBase { }, out returnValueList);
            Items = returnValueList;
        }

        private void Remove()
        {
            // The dialog is resolved from the container and kept in Window so that Cancel can
            // close it later.
            ConfirmationModel window = Container.Resolve<ConfirmationModel>();
            Window = window;

            window.Title = "Remove Custom Actions(s)";
            window.Message = "Custom Action(s)";
            // Only names are shown here. OnRemove reads SelectedItems again when OK is pressed, so
            // it removes whatever is selected at that moment.
            window.Items = SelectedItems.Cast<custom_actions>().Select(a => a.action_name);

            WindowDecorator.SetIsOpen(window, true);
            WindowDecorator.SetCommands(window,
                new UICommand(new Action(OnRemove)) { Title = "OK", IsDefault = true },
                new UICommand(new Action(Cancel)) { Title = "Cancel", IsCancel = true }
            );
        }

        private void OnRemove()
        {
            // Builds one parameter set per selected action, each with ForceSynconized set, and
            // sends them all in a single RunMultipleActions call.
            Frontend.RunMultipleActions(
                VdcActionType.RemoveCustomAction,
                SelectedItems.Cast<custom_actions>().Select(
                    a =>
                    {
                        CustomActionOperationParameters param = new CustomActionOperationParameters(a);
                        param.ForceSynconized = true;
                        return param;
                    }
                ).Cast<VdcActionParametersBase>().ToList()
                );

            // The dialog closes whatever the actions return, since no result is checked here.
            Cancel();
        }

        private void Edit()
        {
            // Assumes SelectedItem is a custom_actions; EditCommand is enabled only when exactly
            // one item is selected.
            custom_actions customAction = (custom_actions)SelectedItem;

            CustomActionModel window = Container.Resolve<CustomActionModel>();
            Window = window;

            window.Title = "Edit Custom Action";
            window.Name.Value = customAction.action_name;
            window.Description.Value = customAction.description;
            window.FileNames.Options = DataProvider.GetCustomActionFileNameList();
            window.FileNames.Value = customAction.path;

            // Desktops_Tab is left out of the tab choices. When IsLicenseHasDesktops returns
            // false, the list is rebuilt from the full tab list without Clusters, which replaces
            // the first filter rather than adding to it.
            var tabs = DataProvider.GetCustomActionTabList().Where(a => (TabType)a.Key != TabType.Desktops_Tab);
            if (!DataProvider.IsLicenseHasDesktops())
            {
                tabs = DataProvider.GetCustomActionTabList().Where(a => (TabType)a.Key != TabType.Clusters);
            }
            window.Tabs.Options = tabs;
            // The stored tab is matched by casting each option key to TabType.
            window.Tabs.Value = tabs.FirstOrDefault(a => (TabType) a.Key == customAction.tab);

            WindowDecorator.SetIsOpen(window, true);
            WindowDecorator.SetCommands(window,
                new UICommand(new Action(OnSave)) { Title = "OK", IsDefault = true },
                new UICommand(new Action(Cancel)) { Title = "Cancel", IsCancel = true }
            );
        }

        private void New()
        {
            CustomActionModel window = Container.Resolve<CustomActionModel>();
            Window = window;

            window.Title = "New Custom Action";

            // IsNew tells OnSave to build a new custom_actions and send AddCustomAction instead of
            // updating SelectedItem.
            window.IsNew = true;
            var tabs = DataProvider.GetCustomActionTabList().Where(a => (TabType)a.Key != TabType.Desktops_Tab);
            if (!DataProvider.IsLicenseHasDesktops())
            {
                tabs = DataProvider.GetCustomActionTabList().Where(a => (TabType)a.Key != TabType.Clusters);
            }
            window.Tabs.Options = tabs;
            // Defaults to the first allowed tab, using the same filtering as Edit.
            window.Tabs.Value = tabs.FirstOrDefault();

            // An empty file list leaves FileNames.Value null, since FirstOrDefault returns null
            // for strings.
            List<string> fileNameList = DataProvider.GetCustomActionFileNameList();
            window.FileNames.Options = fileNameList;
            window.FileNames.Value = fileNameList.FirstOrDefault(); // Set first value by default

            WindowDecorator.SetIsOpen(window, true);
            WindowDecorator.SetCommands(window,
                new UICommand(new Action(OnSave)) { Title = "OK", IsDefault = true },
                new UICommand(new Action(Cancel)) { Title = "Cancel", IsCancel = true }
            );
        }

        private void OnSave()
        {
            // Window still holds the dialog opened by New or Edit, which supplies the name,
            // description, file and tab values.
            CustomActionModel window = (CustomActionModel)Window;

            // If validation fails, the method returns and the dialog stays open so the fields can
            // be corrected.
            if (!window.Validate())
                return;

            // When editing, the selected item itself is changed in place before the update is
            // sent.
            custom_actions customAction = window.IsNew ? new custom_actions() : (custom_actions)SelectedItem;
            customAction.action_name = window.Name.ValueAs<string>();
            customAction.description = window.Description.ValueAs<string>();
            customAction.path = window.FileNames.ValueAs<string>();
            // Tabs options are KeyValuePair<object, string> entries, so the key holds the TabType.
            // No tab (the empty pair that FirstOrDefault gives in Edit) keeps the action's existing tab.
            if (window.Tabs.Value != null && ((KeyValuePair<object, string>)window.Tabs.Value).Key != null)
                customAction.tab = (TabType)(((KeyValuePair<object, string>)window.Tabs.Value).Key);

            // call core 
            VdcReturnValueBase response;
            // Both branches send the same parameter shape with ForceSynconized set. Only the
            // action type differs: AddCustomAction for a new action, UpdateCustomAction otherwise.
            if (window.IsNew)
            {
                VdcActionType type = VdcActionType.AddCustomAction;
                CustomActionOperationParameters param = new CustomActionOperationParameters(customAction);
                param.ForceSynconized = true;
                response = Frontend.RunAction(type, param);
            }
            else
            {
                VdcActionType type = VdcActionType.UpdateCustomAction;
                CustomActionOperationParameters param = new CustomActionOperationParameters(customAction);
                param.ForceSynconized = true;
                response = Frontend.RunAction(type, param);
            }

            // Only a successful response closes the dialog; after a null or failed response it
            // stays open with the entered values.
            if (response != null && response.Succeeded)
                Cancel();
        }

        private void Cancel()
        {
            // Calling Cancel with no open dialog does nothing. Clearing Window leaves it free for
            // the next New, Edit or Remove to set.
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();
            // Availability is re-evaluated on single-item changes as well as in
            // SelectedItemsChanged below.
            UpdateActionAvailability();
        }

        protected override void SelectedItemsChanged()
        {
            base.SelectedItemsChanged();
            UpdateActionAvailability();
        }

        private void UpdateActionAvailability()
        {
            // For example, with no items selected both commands are disabled, with one item both
            // are enabled, and with three only Remove is enabled. A null SelectedItems counts as
            // none.
            EditCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count == 1;
            RemoveCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count > 0;
        }

    }
}
