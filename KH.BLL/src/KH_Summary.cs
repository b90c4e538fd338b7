/*
 * Reads and saves a staff member's summary text and attachment for an evaluation period through
 * kh_summaryDAO. Saving first looks the summary up by staff id and period, then updates it if
 * found or inserts a new one.
 */
using KH.DAL_SQL;
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;

namespace KH.BLL
{
    /// <summary>
    /// 总结信息
    /// </summary>
    public class KH_Summary
    {
        GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();
        GARTATRO.BLL.LS_Departmentandpost departmentBLL = new GARTATRO.BLL.LS_Departmentandpost();
        KH.DAL_SQL.kh_summaryDAO summaryDAO = new KH.DAL_SQL.kh_summaryDAO();

        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        
        /// <summary>
        /// 查询内容
        /// </summary>
        /// <param name="strZhengjin"></param>
        /// <param name="strEvaluationdate"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectEvaluation(string strZhengjin, string strEvaluationdate)
        {
            dsinfo = summaryDAO.selectList(strZhengjin,strEvaluationdate);
            return dsinfo;
        }
        public GARTATRO.Model.transitinfo ins(string strEvaluationdate, string strContent, string strStaffid, string strStaffname, string strAttachment)
        {
            // An existing summary is updated with content and attachment only, so strStaffname is
            // used only when inserting; a lookup error returns through strException without
            // saving.
            dsinfo = summaryDAO.selectList(strStaffid, strEvaluationdate);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                trinfo = summaryDAO.updateSummary(strEvaluationdate, strContent, strStaffid, strAttachment);
            else
                trinfo = summaryDAO.ins(strEvaluationdate, strContent, strStaffid, strStaffname, strAttachment);
            return trinfo;
        }
    }
}
