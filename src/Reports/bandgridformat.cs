/*
 * Both constructors, including the one taking a DevExpress GridBand, have empty bodies.
 */
using DevExpress.XtraGrid.Views.BandedGrid;

namespace Reports.Reports
{
    public class bandgridformat
    {
        public bandgridformat()
        {

        }
        public bandgridformat(GridBand gridband)
        {

        }
    }
}
