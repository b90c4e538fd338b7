/*
 * Manages per-staff IP settings. Most methods pass lookups, listing, inserts and deletes straight
 * to the staff-IP DAO, while selectNoIP builds an in-memory list of staff who have no IP set,
 * suggesting an IP from each one's login log. The dsinfo and trinfo fields are reassigned by each
 * call.
 */
using System;
using System.Data;

namespace KQ.BLL
{
    /// <summary>
    /// 人员IP设置
    /// </summary>
    public class KQ_Staffip
    {
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private KQ.DAL_SQL.kq_staffipDAO staffipDAO = new KQ.DAL_SQL.kq_staffipDAO();
        private GARTATRO.DAL_SQL.ls_staffDAO staffDAO = new GARTATRO.DAL_SQL.ls_staffDAO();
        private GARTATRO.DAL_SQL.ls_stafflogDAO stafflogDAO = new GARTATRO.DAL_SQL.ls_stafflogDAO();
        /// <summary>
        /// 查询人员IP
        /// </summary>
        /// <param name="strStaffid">人员ID</param>
        /// <param name="strIP">IP</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo selectstaffip(string strStaffid, string strIP)
        {
            // The two-argument form matches on staff number and IP; a rowscount above zero means
            // that pair is registered.
            trinfo = staffipDAO.selectstaffip(strStaffid, strIP);
            return trinfo;
        }
        /// <summary>
        /// 查询人员IP设置列表
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectsatffiplist()
        {
            dsinfo = staffipDAO.selectsatffiplist();
            return dsinfo;
        }
        /// <summary>
        /// 查询未设置IP的人
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectNoIP()
        {
            // Result table with staffid, staffname and ip columns, built in memory rather than
            // read from the database.
            System.Data.DataTable dtNoip = new System.Data.DataTable();
            dtNoip.Columns.Add("staffid");
            dtNoip.Columns.Add("staffname");
            dtNoip.Columns.Add("ip");
            dsinfo = staffDAO.selectstaff();
            if (dsinfo.strException != null) return dsinfo;
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The staff table is kept in a local because dsinfo is overwritten by the
                // login-log query inside the loop.
                System.Data.DataTable dt = dsinfo.ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // This one-argument lookup asks whether any IP is set for the trimmed staff
                    // number; a rowscount of 0 means none is set.
                    trinfo = staffipDAO.selectstaffip(dt.Rows[i]["人员编号"].ToString().Trim());
                    if (trinfo.strException != null)
                    {
                        dsinfo.strException = trinfo.strException;
                        return dsinfo;
                    }
                    if (trinfo.rowscount == 0)
                    {
                        System.Data.DataRow dr = dtNoip.NewRow();
                        dr["staffid"] = dt.Rows[i]["人员编号"].ToString().Trim();
                        dr["staffname"] = dt.Rows[i]["姓名"].ToString().Trim();
                        // The first login-log row supplies the suggested IP; with no log rows the
                        // ip column stays DBNull.
                        dsinfo = stafflogDAO.selectstafflog_Login(dt.Rows[i]["人员编号"].ToString().Trim());
                        if (dsinfo.strException != null) return dsinfo;
                        if (dsinfo.ds.Tables[0].Rows.Count > 0) dr["ip"] = dsinfo.ds.Tables[0].Rows[0]["登录IP"].ToString();
                        dtNoip.Rows.Add(dr);
                    }
                }
            }
            // On success, whichever DataSet dsinfo holds last (the staff query's or the latest
            // login-log query's) has its tables replaced, so dtNoip is read from Tables[0].
            dsinfo.ds.Tables.Clear();
            dsinfo.ds.Tables.Add(dtNoip);
            return dsinfo;
        }
        /// <summary>
        /// 新增设置人员IP
        /// </summary>
        /// <param name="strstaffid">人员编号</param>
        /// <param name="strStaffname">人员姓名</param>
        /// <param name="strIP">人员IP</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insIP(string strstaffid, string strStaffname, string strIP)
        {
            trinfo = staffipDAO.insIP(strstaffid, strStaffname, strIP);
            return trinfo;
        }
        /// <summary>
        /// 删除设置IP
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delIP(string strStaffid)
        {
            trinfo = staffipDAO.delIP(strStaffid);
            return trinfo;
        }
    }
}
