/*
 * Thin wrappers over dc_runtimeDAO for a questionnaire's runtime records: look them up by dcid,
 * insert a start and end pair given as strings, and delete one by id. Each result is also kept in
 * trinfo or dsinfo.
 */
using GARTATRO.Model;

namespace DC.BLL
{
    public class DC_Runtime
    {
        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();

        private DAL_SQL.dc_runtimeDAO runtimeDAO = new DAL_SQL.dc_runtimeDAO();

        public datasetinfo select_dcid(string strDcid)
        {
            dsinfo = runtimeDAO.select_dcid(strDcid);
            return dsinfo;
        }
        public transitinfo insRuntime(string strDcid, string strStar, string strEnd)
        {
            trinfo = runtimeDAO.insRuntime(strDcid,strStar,strEnd);
            return trinfo;
        }

        public transitinfo del_id(string strId)
        {
            trinfo = runtimeDAO.del_id(strId);
            return trinfo;
        }
    }
}
