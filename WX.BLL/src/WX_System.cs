/*
 * Business-layer entry point for repairman records and the system info settings, which hands each
 * operation to wx_repairmanDAO or wx_infoDAO. Most methods pass the DAO result straight back.
 * insStaffcategory first runs selectRepairman and inserts only when that lookup neither failed nor
 * found a row. Results pass through the shared trinfo and dsinfo fields, so calls on one instance
 * overwrite each other's stored results.
 */
using WX.BLL;
using WX.DAL_SQL;

namespace WX.BLL
{
    public class WX_System
    {
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private WX.DAL_SQL.wx_repairmanDAO wx_repairmanDAO = new WX.DAL_SQL.wx_repairmanDAO();
        private WX.DAL_SQL.wx_infoDAO wxinfoDAO = new WX.DAL_SQL.wx_infoDAO();

        public GARTATRO.Model.datasetinfo selectRepairman(string strStaffid)
        {
            dsinfo = wx_repairmanDAO.selectRepairman(strStaffid);
            return dsinfo;
        }

        /// <summary>
        /// 增加员工到技工表
        /// </summary>
        public GARTATRO.Model.transitinfo insStaffcategory(string strStaffid, string strStaff, string strStaffcategory)
        {
            // Looks up the staff id first, because the insert below runs only if this lookup
            // succeeds and its first table is empty.
            dsinfo = selectRepairman(strStaffid);
            // A lookup error is copied into trinfo and returned without attempting the insert.
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // Any row already stored for this id counts as a duplicate, so an error message is
            // returned instead of inserting.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                trinfo.strException = "已经存在此员工。";
                return trinfo;
            }
            // Reached only when the id has no row, and the DAO's result replaces trinfo entirely.
            trinfo = wx_repairmanDAO.insStaffcategory(strStaffid, strStaff, strStaffcategory);
            return trinfo;
        }//end insStaffcategory

        public GARTATRO.Model.transitinfo delStaffid(string strStaffid)
        {
            trinfo = wx_repairmanDAO.delStaffid(strStaffid);
            return trinfo;
        }//end delStaffid

        public GARTATRO.Model.datasetinfo selectRepairman_category(string strStaffcategory)
        {

            return wx_repairmanDAO.selectRepairman_category(strStaffcategory);
        }//end

        public GARTATRO.Model.datasetinfo selectRepairman_category()
        {

            return wx_repairmanDAO.selectRepairman_category();
        }//end

        public GARTATRO.Model.datasetinfo selectinfo()
        {
            dsinfo = wxinfoDAO.selectinfo();
            return dsinfo;
        }//end selectinfo

        public GARTATRO.Model.transitinfo updatewxinfo(int nDaysgood, string strNote)
        {
            trinfo = wxinfoDAO.updatewxinfo(nDaysgood, strNote);
            return trinfo;
        }//end

    }//end class
}//end namespace
