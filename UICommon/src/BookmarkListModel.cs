/*
 * Lists all bookmarks and lets the user add, edit and remove them through dialog models that it
 * resolves from the container and keeps in Window. New and Edit open a BookmarkModel whose OK
 * command runs OnSave. Remove opens a ConfirmationModel whose OK command runs OnRemove. Cancel
 * closes whichever dialog Window holds. A non-null selection raises Navigated, and every selection
 * change recomputes which commands are enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Unity;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;

namespace UI.Common
{
	#region Model

	/*
	 * - Search can be synchronous/asynchronous
	 * - Bookmarks hierarchy is not supported
	 * - Multiple selection is allowed
	 */
	public class BookmarkListModel : SearchableListModel
	{
		/// <summary>
		/// Starts with an empty handler, so raising the event needs no null check when nobody has
		/// subscribed.
		/// </summary>
		public event EventHandler<BookmarkEventArgs> Navigated = (a, b) => { };

		public UICommand NewCommand { get; private set; }
		public UICommand EditCommand { get; private set; }
		public UICommand RemoveCommand { get; private set; }

		public Model Window { get; protected set; }

		public BookmarkListModel(IUnityContainer container)
			: base(container)
		{
			NewCommand = new UICommand(New);
			EditCommand = new UICommand(Edit);
			RemoveCommand = new UICommand(Remove);

			// Loads the bookmarks at construction, and then sets Edit and Remove from the current
			// selection, which disables them while nothing is selected.
			SearchCommand.Execute();
			UpdateActionAvailability();
		}

		#region Sync/Async Search

		protected override void SyncSearch()
		{
			base.SyncSearch();

			var returnValue = Frontend.RunQuery(VdcQueryType.GetAllBookmarks, new VdcQueryParametersBase());

			// A null or failed query result gives an empty list instead of keeping the previous
			// items.
			if (returnValue != null && returnValue.Succeeded)
				Items = (List<bookmarks>)returnValue.ReturnValue;
			else
				Items = new List<bookmarks>();
		}

		protected override void AsyncSearch()
		{
			base.AsyncSearch();

			ObservableCollection<IVdcQueryable> items;
			// Items is bound to the collection handed back by the registration, and AsyncSearchId
			// keeps the id of that registration.
			AsyncSearchId = Frontend.RegisterQuery(VdcQueryType.GetAllBookmarks, new VdcQueryParametersBase(), out items);
			Items = items;
		}

		#endregion

		void Remove()
		{
			var confirmationModel = Container.Resolve<ConfirmationModel>();
			Window = confirmationModel;

			confirmationModel.Title = "Remove Bookmark(s)";
			confirmationModel.Message = "Bookmark(s):";
			// Lists the name of every selected bookmark, so one confirmation covers a multiple
			// selection.
			confirmationModel.Items = SelectedItems.Cast<bookmarks>().Select(a => (string)a.bookmark_name);

			WindowDecorator.SetIsOpen(confirmationModel, true);
			WindowDecorator.SetCommands(confirmationModel,
				new UICommand(OnRemove) { Title = "OK", IsDefault = true },
				new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
		}

		void OnRemove()
		{
			// Sends one RemoveBookmark action per selected bookmark in a single call, then closes
			// the dialog whatever the result.
			Frontend.RunMultipleActions(VdcActionType.RemoveBookmark, SelectedItems.Cast<bookmarks>().Select(a => new BookmarksParametersBase(a.bookmark_id)).ToList<VdcActionParametersBase>());
			Cancel();
		}

		void Edit()
		{
			// Edit is enabled only when exactly one item is selected, so SelectedItem is the
			// bookmark being edited.
			var entity = (bookmarks)SelectedItem;

			var model = Container.Resolve<BookmarkModel>();
			Window = model;

			model.Title = "Edit Bookmark";
			model.IsNew = false;
			model.Name.Value = entity.bookmark_name;
			model.SearchString.Value = entity.bookmark_value;

			WindowDecorator.SetIsOpen(model, true);
			WindowDecorator.SetCommands(model,
				new UICommand(OnSave) { Title = "OK", IsDefault = true },
				new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
		}

		void New()
		{
			var model = Container.Resolve<BookmarkModel>();
			Window = model;

			model.Title = "New Bookmark";
			model.IsNew = true;
			// Prefills the new bookmark with the list's current search string.
			model.SearchString.Value = SearchString;

			WindowDecorator.SetIsOpen(model, true);
			WindowDecorator.SetCommands(model,
				new UICommand(OnSave) { Title = "OK", IsDefault = true },
				new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
		}

		void OnSave()
		{
			// Window holds the BookmarkModel that New or Edit opened.
			var model = (BookmarkModel)Window;

			if (!model.Validate())
				return;

			// A new bookmark gets id 0. An edit reads its id from SelectedItem at save time, not
			// from the moment the dialog opened.
			var entity = new bookmarks
			{
				bookmark_id = model.IsNew ? 0 : ((bookmarks)SelectedItem).bookmark_id,
				bookmark_name = model.Name.ValueAs<string>(),
				bookmark_value = model.SearchString.ValueAs<string>()
			};

			VdcReturnValueBase returnValue;

			if (model.IsNew)
				returnValue = Frontend.RunAction(VdcActionType.AddBookmark, new BookmarksOperationParameters(entity));
			else
				returnValue = Frontend.RunAction(VdcActionType.UpdateBookmark, new BookmarksOperationParameters(entity));

			// On failure the dialog stays open, so the user can correct the values and press OK
			// again.
			if (returnValue != null && returnValue.Succeeded)
				Cancel();
		}

		/// <summary>
		/// Closes the open dialog, if there is one, and clears Window. Calling it again does
		/// nothing.
		/// </summary>
		public void Cancel()
		{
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

			// Navigated fires only when an item is selected, and it passes that bookmark.
			if (SelectedItem != null)
				Navigated(this, new BookmarkEventArgs((bookmarks)SelectedItem));
		}

		protected override void SelectedItemsChanged()
		{
			base.SelectedItemsChanged();

			UpdateActionAvailability();
		}

		void UpdateActionAvailability()
		{
			// Edit needs exactly one selected bookmark, and Remove needs at least one.
			EditCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count == 1;
			RemoveCommand.IsExecutionAllowed = SelectedItems != null && SelectedItems.Count > 0;
		}
	}

	#endregion
}
