/*
 * Forwards repair-detail inserts, lookups and deletes to wx_repairdetailsDAO and returns its
 * result objects unchanged. Each method first stores the DAO result in the trinfo or dsinfo field
 * and then returns it, so a later call on the same instance replaces what an earlier one left
 * there.
 */
using WX.BLL;

namespace WX.BLL
{
    public class WX_Repairdetails
    {
        private GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();
        /// <summary>
        /// Holds the latest result from ins or deltrouble and is replaced by each of those calls.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Holds the latest result from either selectRepairdetails overload.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private WX.DAL_SQL.wx_repairdetailsDAO wx_repairdetailsDAO = new WX.DAL_SQL.wx_repairdetailsDAO();
        private WX.DAL_SQL.wx_repairmanDAO wx_repairmanDAO = new WX.DAL_SQL.wx_repairmanDAO();

        public GARTATRO.Model.transitinfo ins(int nTrouble, string strStaffid, string strStaffname,
            string strDetails, string strFolder, string strAttachment,
            string strRemarks)
        {
            trinfo = wx_repairdetailsDAO.ins(nTrouble, strStaffid, strStaffname,
            strDetails, strFolder, strAttachment, strRemarks);
            return trinfo;
        }//end ins


        public GARTATRO.Model.datasetinfo selectRepairdetails(int nTrouble)
        {
            dsinfo = wx_repairdetailsDAO.selectRepairdetails(nTrouble);
            return dsinfo;
        }

        /// <summary>
        /// Overload that hands the remarks string to the DAO alongside the trouble id.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectRepairdetails(int nTroubleid, string strRemarks)
        {
            dsinfo = wx_repairdetailsDAO.selectRepairdetails(nTroubleid, strRemarks);
            return dsinfo;
        }//end selectRepairdetails

        public GARTATRO.Model.transitinfo deltrouble(string strTrouble)
        {
            trinfo = wx_repairdetailsDAO.deltrouble(strTrouble);
            return trinfo;
        }
    }//end Class
}//end namespace
