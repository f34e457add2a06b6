/*
 * Contract for client-side objects that apply backend query updates to themselves.
 */
using VdcCommon.VdcQueries;
using VdcDAL;

namespace VdcFrontend
{
	public interface IQueryUpdatableData
	{
		void QueryDataChanged(IRegisterQueryUpdatedData updatedData);
	}
}
