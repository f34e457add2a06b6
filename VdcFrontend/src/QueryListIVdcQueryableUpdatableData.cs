/*
 * Serves as an observable collection that applies list-query updates in place, all under one lock.
 * Removed items are dropped, updated ones have their changeable properties copied over, and new
 * ones are appended.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VdcCommon.VdcQueries;
using VdcDAL;

namespace VdcFrontend
{
	internal class QueryListIVdcQueryableUpdatableData : ObservableCollection<IVdcQueryable>, IQueryUpdatableData
	{
		private readonly object _locker = new object();

		internal void ListIVdcQueryableQueryDataChanged(Dictionary<object, IVdcQueryable> added,
		                                                List<object> removed,
		                                                Dictionary<object, IVdcQueryable> updated)
		{
			lock (_locker)
			{
				if (Count > 0)
				{
					// Walking backward keeps RemoveAt from shifting indices not yet visited, and
					// an id found in both removed and updated is removed.
					for (int i = Count - 1; i >= 0; i--)
					{
						if (removed.Contains(this[i].QueryableId))
						{
							RemoveAt(i);
						}
						else if (updated.ContainsKey(this[i].QueryableId))
						{
							// Updates copy properties into the existing object, so the collection
							// raises no change event for them and raises events only for removals
							// and additions.
							UpdateElement(i, updated[this[i].QueryableId]);
						}
					}
				}
				AddElements(added);
			}
		}

		private void UpdateElement(int index, IVdcQueryable updated)
		{
			IVdcQueryable updating = this[index];
			QuerySingleIVdcQueryableUpdatableData.UpdateIVdcQueryable(ref updating, updated);
		}

		private void AddElements(Dictionary<object, IVdcQueryable> added)
		{
			foreach (IVdcQueryable element in added.Values)
			{
				Add(element);
			}
		}

		#region IQueryData Members

		public void QueryDataChanged(IRegisterQueryUpdatedData updatedData)
		{
			// A null argument also fails this check and throws.
			if (updatedData is ListIVdcQueryableUpdatedData == false)
			{
				throw new ArgumentException(
					"ListIVdcQueryableQueryData::QueryDataChanged: Argument should be of type ListIVdcQueryableUpdatedData",
					"updatedData");
			}
			var data = updatedData as ListIVdcQueryableUpdatedData;
			ListIVdcQueryableQueryDataChanged(data.Added, data.Removed, data.Updated);
		}

		#endregion
	}
}
