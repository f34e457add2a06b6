/*
 * A grid column whose cells each get a new CheckBox with no data binding.
 */
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Brironor.WebControls
{
    public class QCheckBoxField : DataControlField
    {
        protected override DataControlField CreateField()
        {
            return new QCheckBoxField();
        }

        /// <summary>
        /// Base InitializeCell is not called, so header and footer cells also get only a checkbox,
        /// not header text.
        /// </summary>
        public override void InitializeCell(DataControlFieldCell cell, DataControlCellType cellType, DataControlRowState rowState, int rowIndex)
        {
            var cb = new CheckBox();
            cell.Controls.Add(cb);
        }
    }
}
