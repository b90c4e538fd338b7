/*
 * Business wrapper for the technician register and the module's settings record. Technician
 * lookups, category queries and deletions pass straight to WXRepairManDAO, and settings are read
 * or updated through WxInfoDAO. InsStaffCategory is the only method with its own logic: it looks
 * up the staff id first and inserts only when no row is found.
 */
using GARTATRO.Model;
using WX.DAL_SQL;

namespace WX.BLL
{
    public class WXSystem
    {
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        readonly WXRepairManDAO wx_repairmanDAO = new WXRepairManDAO();
        readonly WxInfoDAO wxinfoDAO = new WxInfoDAO();
        /// <summary>
        /// 按工号查询驗收报告维修人
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public DataSetInfo SelectRepairMan(string strStaffid)
        {
            dsinfo = wx_repairmanDAO.SelectRepairMan(strStaffid);
            return dsinfo;
        }

        /// <summary>
        /// 按工号查获得维修人类别
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public string GetStaffCategory(string strStaffid)
        {
            // Returns the DAO's category string for the staff id as is.
            return wx_repairmanDAO.GetStaffcategory(strStaffid);
        }


        /// <summary>
        /// 添加驗收報告維修人
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <param name="strStaff"></param>
        /// <returns></returns>
        public TransitInfo InsStaffCategory(string strStaffid, string strStaff, string strStaffcategory)
        {
            // A failed lookup is copied into trinfo so the TransitInfo return type can carry it.
            dsinfo = SelectRepairMan(strStaffid);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            // Any existing row for the staff id blocks the insert, with "已经存在此员工。" set on
            // StrException. This is why a repeated WXInstall.InsExample stops here.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo.StrException = "已经存在此员工。";
                return trinfo;
            }
            trinfo = wx_repairmanDAO.Ins(strStaffid, strStaff, strStaffcategory);
            return trinfo;
        }

        /// <summary>
        /// 根据工号删除驗收報告維修人
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public TransitInfo DelStaffId(string strStaffid)
        {
            trinfo = wx_repairmanDAO.Del(strStaffid);
            return trinfo;
        }

        /// <summary>
        /// 按专业查询
        /// </summary>
        /// <param name="strStaffcategory"></param>
        /// <returns></returns>
        public DataSetInfo SelectRepairManCategory(string strStaffcategory)
        {
            return wx_repairmanDAO.SelectRepairManCategory(strStaffcategory);
        }

        /// <summary>
        /// 按专业查询
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectRepairManCategory()
        {
            // Parameterless overload: the DAO call takes no category filter.
            return wx_repairmanDAO.SelectRepairManCategory();
        }
        public DataSetInfo SelectInfo()
        {

            dsinfo = wxinfoDAO.SelectInfo();
            return dsinfo;

        }
        /// <summary>
        /// 更新 超時催單 和 運行情况
        /// </summary>
        /// <param name="nDaysgood"></param>
        /// <param name="strNote"></param>
        /// <returns></returns>
        public TransitInfo UpdateWxInfo(int nDaysgood, string strNote)
        {
            // The day count and the note are written together in one DAO update.
            trinfo = wxinfoDAO.UpdateWxInfo(nDaysgood, strNote);
            return trinfo;
        }
    }
}
