/*
 * Grade table access for evaluations: reads the grade list and adds or deletes grades, each call
 * passed straight to kh_levelDAO.
 */
using KH.DAL_SQL;

namespace KH.BLL
{
    /// <summary>
    /// 考核-等级
    /// </summary>
    public class KH_Level
    {
        KH.DAL_SQL.kh_levelDAO levelDAO = new KH.DAL_SQL.kh_levelDAO();

        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
     
        public GARTATRO.Model.datasetinfo selectlevel()
        {
            //查询内容
            dsinfo = levelDAO.selectlevel();
            return dsinfo;
        }
        public GARTATRO.Model.transitinfo delevel(string strLevelname)
        {
            trinfo = levelDAO.delevel(strLevelname);
            return trinfo;
        }

        /// <summary>
        /// levelnum is passed as text; lockevaluationdate later parses it with Convert.ToInt32 and
        /// assigns the first grade whose threshold a score reaches.
        /// </summary>
        public GARTATRO.Model.transitinfo inslevel(string strLevelname, string strLevelnum)
        {
            trinfo = levelDAO.inslevel(strLevelname, strLevelnum);
            return trinfo;
        }
    }
}
