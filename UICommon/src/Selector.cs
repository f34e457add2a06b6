/*
 * Attaches selection state, IsSelected and IsSelectable, to a Model by storing itself in the
 * model's Decorators under "SelectorDecorator". The static helpers find a model's selector,
 * creating and attaching one on first use. Callers can then read or set the flags and subscribe to
 * IsSelectedChanged without holding a Selector. Setting DecoratedModel moves that registration
 * from the old model to the new one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace UI.Common{
    public class Selector : INotifyPropertyChanged, IModelDecorator {
		#region Data

		private Model decoratedModel;
		private bool isSelected;
		private bool isSelectable;

		#endregion

		#region Events

		/// <summary>
		/// Both events start with empty handlers so they can be raised without null checks.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged = (a, b) => { };
		public event EventHandler IsSelectedChanged = (a, b) => { };

		#endregion

		#region Properties

		public Model DecoratedModel
		{
			get { return decoratedModel; }
			set
			{
				if (decoratedModel != value)
				{
					DecoratedModelChanging(value, this.decoratedModel);
					decoratedModel = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DecoratedModel"));
				}
			}
		}

		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				if (isSelected != value)
				{
					isSelected = value;
					// IsSelectedChanged fires before PropertyChanged, so its handlers run before
					// binding updates.
					IsSelectedChanged(this, EventArgs.Empty);
					OnPropertyChanged(new PropertyChangedEventArgs("IsSelected"));
				}
			}
		}

		public bool IsSelectable
		{
			get { return isSelectable; }
			set
			{
				if (isSelectable != value)
				{
					isSelectable = value;
					OnPropertyChanged(new PropertyChangedEventArgs("IsSelectable"));
				}
			}
		}

		#endregion

		#region Constructors

		public Selector()
		{
			// A new selector, including one made on demand by GetInstance, is selectable by
			// default.
			this.IsSelectable = true;
		}

		#endregion

		#region Methods

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			this.PropertyChanged(this, e);
		}

		private void DecoratedModelChanging(Model newValue, Model oldValue)
		{
			// The old model is released before the new one registers, so a model only keeps a
			// selector that still points at it.
			if (oldValue != null)
			{
				oldValue.Decorators.Remove("SelectorDecorator");
			}

			if (newValue != null)
			{
				newValue.Decorators.Add("SelectorDecorator", this);
			}
		}

		#endregion

		#region Util

		static Selector GetInstance(Model model)
		{
			// Setting DecoratedModel on the new instance registers it through
			// DecoratedModelChanging, which is why the lookup below finds it.
			if (!model.Decorators.ContainsKey("SelectorDecorator"))
			{
				var instance = new Selector();
				instance.DecoratedModel = model;
			}

			return (Selector)model.Decorators["SelectorDecorator"];
		}

		public static void SetIsSelected(Model model, bool value)
		{
			GetInstance(model).IsSelected = value;
		}

		public static bool GetIsSelected(Model model)
		{
			return GetInstance(model).IsSelected;
		}

		public static void SetIsSelectable(Model model, bool value)
		{
			GetInstance(model).IsSelectable = value;
		}

		public static bool GetSelectable(Model model)
		{
			return GetInstance(model).IsSelectable;
		}

		public static void AddIsSelectedChanged(Model model, EventHandler handler)
		{
			GetInstance(model).IsSelectedChanged += handler;
		}

		public static void RemoveIsSelectedChanged(Model model, EventHandler handler)
		{
			GetInstance(model).IsSelectedChanged -= handler;
		}
		#endregion

	}
}
