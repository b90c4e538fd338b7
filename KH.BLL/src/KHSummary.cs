/*
 * Reads and saves per-employee monthly summaries through KHSummaryDAO, with Ins acting as an
 * insert-or-update keyed on employee id and assessment month.
 */
using KH.DAL_SQL;
using GARTATRO.Model;
namespace KH.BLL
{
    public class KHSummary
    {
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        KHSummaryDAO summaryDAO = new KHSummaryDAO();
        /// <summary>
        /// 查询微信摘要中员工信息
        /// </summary>
        /// <param name="strTalmefen">员工编号</param>
        /// <param name="strEvaluationdate"></param>
        /// <returns></returns>
        public DataSetInfo SelectEvaluation(string strTalmefen, string strEvaluationdate)
        {
            // Filters by employee id and month, the same lookup Ins uses to choose between update
            // and insert.
            dsinfo = summaryDAO.SelectList(strTalmefen, strEvaluationdate);
            return dsinfo;
        }
        /// <summary>
        /// 插入员工信息
        /// </summary>
        /// <param name="strEvaluationdate">考核月份</param>
        /// <param name="strContent">摘要内容</param>
        /// <param name="strStaffid">员工编号</param>
        /// <param name="strStaffname">员工姓名</param>
        /// <param name="strAttachment">附件文件地址</param>
        /// <returns></returns>
        public TransitInfo Ins(string strEvaluationdate, string strContent, string strStaffid, string strStaffname,string strAttachment)
        {
            //检查指定月份是否存在
            dsinfo = summaryDAO.SelectList(strStaffid, strEvaluationdate);
            // A lookup error is copied into the shared trinfo and returned without writing
            // anything.
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            // Any matching row means the content and attachment are updated; otherwise a new row
            // is inserted. The staff name is passed only on insert, so an update keeps the stored
            // name.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                //存在指定月份，进行摘要修改
                trinfo = summaryDAO.Up(strEvaluationdate, strContent, strStaffid,strAttachment);
            }
            else
            {
                //不存在指定月份，进行摘要新增
                trinfo = summaryDAO.Ins(strEvaluationdate, strContent, strStaffid, strStaffname, strAttachment);
            }
            return trinfo;
        }
    }
}
