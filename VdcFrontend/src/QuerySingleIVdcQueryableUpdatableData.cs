/*
 * Holds one queryable object and applies updates by copying, through reflection, each property
 * that the update lists as changeable, and updates never replace the held reference.
 */
using System;
using System.Reflection;
using VdcCommon.VdcQueries;
using VdcDAL;

namespace VdcFrontend
{
	public class QuerySingleIVdcQueryableUpdatableData : IQueryUpdatableData
	{
		public IVdcQueryable IVdcQueryableObject { get; protected set; }

		public QuerySingleIVdcQueryableUpdatableData(ref IVdcQueryable iVdcQueryableObject)
		{
			IVdcQueryableObject = iVdcQueryableObject;
		}

		public static void UpdateIVdcQueryable(ref IVdcQueryable toUpdate, IVdcQueryable toUpdateBy)
		{
			Type toUpdateType = toUpdate.GetType();
			foreach (string propertyName in toUpdateBy.ChangeablePropertiesList)
			{
				// Properties are looked up on the target's runtime type and names it lacks are
				// skipped, so for example a list of Name and Status copies just those two values.
				PropertyInfo propertyInfo = toUpdateType.GetProperty(propertyName);
				if (propertyInfo != null)
				{
					object value = propertyInfo.GetValue(toUpdateBy, null);
					propertyInfo.SetValue(toUpdate, value, null);
				}
			}
		}

		#region IQueryData Members

		public void QueryDataChanged(IRegisterQueryUpdatedData updatedData)
		{
			if (updatedData != null && updatedData is IVdcQueryable == false)
			{
				throw new ArgumentException("QueryISearchableData::QueryDataChanged: Argument should be of type IVdcQueryable",
				                            "updatedData");
			}
			// A null update is ignored rather than rejected.
			if (updatedData != null)
			{
				var data = updatedData as IVdcQueryable;
				IVdcQueryable target = IVdcQueryableObject;
				UpdateIVdcQueryable(ref target, data);
			}
		}

		#endregion
	}
}
