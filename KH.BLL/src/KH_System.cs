/*
 * Reads and updates the evaluation module's settings and lists evaluation periods by lock state,
 * each call passed to kh_infoDAO or kh_evaluationsetDAO.
 */
using KH.DAL_SQL;

namespace KH.BLL
{
    /// <summary>
    /// 总结信息
    /// </summary>
    public class KH_System
    {
        KH.DAL_SQL.kh_infoDAO infoDAO = new KH.DAL_SQL.kh_infoDAO();
        KH.DAL_SQL.kh_evaluationsetDAO eveluationsetDAO = new KH.DAL_SQL.kh_evaluationsetDAO();

        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        /// <summary>
        /// 查询信息
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectkhinfo()
        {
            dsinfo = infoDAO.selectkhinfo();
            return dsinfo;
        }

        /// <summary>
        /// 更新内容
        /// </summary>
        /// <param name="nDaterangestaff">日志可编辑天数</param>
        /// <param name="nDaterangeadmin">日志审批截止天数</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatekhinfo(int nDaterangestaff, int nDaterangeadmin)
        {
            // Both day limits are written together in one update; there is no range check here, so
            // zero or negative values reach the DAO as given.
            trinfo = infoDAO.updatekhinfo(nDaterangestaff, nDaterangeadmin);
            return trinfo;
        }

        /// <summary>
        /// 查询考核周期
        /// </summary>
        /// <param name="strLock">未考核(unlock)/锁定(lock)</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectevaluationdate_y(string strLock)
        {
            dsinfo = eveluationsetDAO.selectevaluationdate_y(strLock);
            return dsinfo;
        }

        /// <summary>
        /// Like selectevaluationdate_y, but also passes strEvaluationdate alongside the lock state.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectevaluationdate_year(string strEvaluationdate, string strLock)
        {
            dsinfo = eveluationsetDAO.selectevaluationdate_year(strEvaluationdate, strLock);
            return dsinfo;
        }
    }
}
