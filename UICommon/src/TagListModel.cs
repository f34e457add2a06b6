/*
 * Shows the tag tree under a single root and lets the user add, edit and remove tags through
 * dialogs kept in Window. Each search rebuilds the whole tree from DataProvider's root tag, wraps
 * every tag in a TagModel and selects the root. Ticking a tag updates SelectedItems through
 * OnTagSelectionChanged. SelectedItem decides where a new tag goes and which tag Edit and Remove
 * act on. A successful save or removal runs the search again.
 */
using System.Collections.Generic;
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
	 * - Search is synchronous
	 * - Support parent-child hierarchy
	 * - Multiple selection is allowed
	 */
	public class TagListModel : SearchableListModel
	{
		public UICommand NewCommand { get; private set; }
		public UICommand EditCommand { get; private set; }
		public UICommand RemoveCommand { get; private set; }

		public Model Window { get; protected set; }

		/// <summary>
		/// Hides the base SelectedItem to expose it as a TagModel. A selection that is not a
		/// TagModel reads as null.
		/// </summary>
		public new TagModel SelectedItem
		{
			get { return base.SelectedItem as TagModel; }
			set { base.SelectedItem = value; }
		}

		public TagListModel(IUnityContainer container)
			: base(container)
		{
			NewCommand = new UICommand(New);
			EditCommand = new UICommand(Edit);
			RemoveCommand = new UICommand(Remove);

			SearchCommand.Execute();
			UpdateActionAvailability();

			// Starts SelectedItems as an empty list of tag models, which OnTagSelectionChanged
			// copies and extends.
			SelectedItems = new List<TagModel>();
		}

		#region Sync/Async Search

		protected override void SyncSearch()
		{
			base.SyncSearch();

			// Rebuilds the tree from scratch, so each search creates new TagModel instances, all
			// with Selection false.
			var rootModel = TagToModel(DataProvider.GetRootTag());
			Items = new[] { rootModel };
			// Selecting the root enables New right after a search.
			SelectedItem = rootModel;
		}

		TagModel TagToModel(tags tag)
		{
			// Converts a tag and, recursively, all of its children. A null IsReadonly becomes
			// false, and a null parent_id becomes 0.
			var model = new TagModel
			{
				Id = tag.tag_id,
				Name = new FieldModel { Value = tag.tag_name },
				Description = new FieldModel { Value = tag.description },
				IsReadOnly = tag.IsReadonly.GetValueOrDefault(),
				Selection = false,
				ParentId = tag.parent_id.GetValueOrDefault(),
				Children = tag.Children.Select(a => TagToModel(a)).ToList()
			};

			// Every model in the tree reports its selection changes to this list.
			model.SelectionChanged += OnTagSelectionChanged;

			// The tag with id -1 cannot be selected.
			if (tag.tag_id == -1)
				Selector.SetIsSelectable(model, false);

			return model;
		}

		#endregion

		void OnTagSelectionChanged(object sender, TagModelSelectionEventArgs e)
		{
			// Copies the current list, adds or removes the sender, and assigns the copy, so
			// SelectedItems is replaced rather than changed in place.
			var items = new List<TagModel>();

			if (SelectedItems != null)
				items.AddRange(SelectedItems as List<TagModel>);

			if (e.Selection)
				items.Add((TagModel)sender);
			else
				items.Remove((TagModel)sender);

			SelectedItems = items;
		}

		protected override void AsyncSearch()
		{
			base.AsyncSearch();

			// Tag search has no asynchronous query here, so it runs the synchronous search.
			SyncSearch();
		}

		void Remove()
		{
			var confirmationModel = Container.Resolve<ConfirmationModel>();
			Window = confirmationModel;

			confirmationModel.Title = "Remove Tag(s)";
			confirmationModel.Message = "Tag(s):";
			// Only the current SelectedItem is named and removed, even when several tags are
			// ticked.
			confirmationModel.Items = new object[] { SelectedItem.Name.Value };

			MessageDecorator.SetMessage(confirmationModel, "NOTE:\n  - Removing the tag will also remove all of its descendants.\n  - Tag and descendants will be erased from all objects that are attached to them.");

			WindowDecorator.SetIsOpen(confirmationModel, true);
			WindowDecorator.SetCommands(confirmationModel,
				new UICommand(OnRemove) { Title = "OK", IsDefault = true },
				new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
		}

		void OnRemove()
		{
			// The tree reloads only on success, but the dialog closes either way.
			var returnValue = Frontend.RunAction(VdcActionType.RemoveTag, new TagsActionParametersBase(SelectedItem.Id));

			if (returnValue != null && returnValue.Succeeded)
				SearchCommand.Execute();

			Cancel();
		}

		void Edit()
		{
			var model = Container.Resolve<TagModel>();
			Window = model;

			model.Title = "Edit Tag";
			model.IsNew = false;
			model.Name.Value = SelectedItem.Name.Value;
			model.Description.Value = SelectedItem.Description.Value;
			model.ParentId = SelectedItem.ParentId;

			WindowDecorator.SetIsOpen(model, true);
			WindowDecorator.SetCommands(model,
				new UICommand(OnSave) { Title = "OK", IsDefault = true },
				new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
		}

		void New()
		{
			var model = Container.Resolve<TagModel>();
			Window = model;

			model.Title = "New Tag";
			model.IsNew = true;

			WindowDecorator.SetIsOpen(model, true);
			WindowDecorator.SetCommands(model,
				new UICommand(OnSave) { Title = "OK", IsDefault = true },
				new UICommand(Cancel) { Title = "Cancel", IsCancel = true });
		}

		void OnSave()
		{
			var model = (TagModel)Window;

			if (!model.Validate())
				return;

			// A new tag gets id 0 and becomes a child of SelectedItem. For example, with the root
			// selected, parent_id is the root's Id. An edit keeps the selected tag's own id and
			// parent.
			var entity = new tags
			{
				tag_id = model.IsNew ? 0 : SelectedItem.Id,
				parent_id = model.IsNew ? SelectedItem.Id : SelectedItem.ParentId,
				tag_name = (string)model.Name.Value,
				description = (string)model.Description.Value
			};

			VdcReturnValueBase returnValue;

			if (model.IsNew)
				returnValue = Frontend.RunAction(VdcActionType.AddTag, new TagsOperationParameters(entity));
			else
				returnValue = Frontend.RunAction(VdcActionType.UpdateTag, new TagsOperationParameters(entity));

			// On failure the dialog stays open and the tree is not reloaded.
			if (returnValue != null && returnValue.Succeeded)
			{
				Cancel();
				SearchCommand.Execute();
			}
		}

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
		}

		void UpdateActionAvailability()
		{
			// New only needs a selected parent. Edit and Remove also exclude tag -1 and read-only
			// tags.
			NewCommand.IsExecutionAllowed = SelectedItem != null;
			EditCommand.IsExecutionAllowed = SelectedItem != null && SelectedItem.Id != -1 && SelectedItem.IsReadOnly == false;
			RemoveCommand.IsExecutionAllowed = SelectedItem != null && SelectedItem.Id != -1 && SelectedItem.IsReadOnly == false;
		}
	}

	#endregion
}
