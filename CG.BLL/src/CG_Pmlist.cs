/*
 * Thin wrapper over cg_pmlistDAO for project list rows: each method passes its arguments straight
 * through and returns the DAO's result.
 */
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using CG.DAL_SQL;
namespace CG.BLL
{
    public class CG_Pmlist
    {
        private datasetinfo dsinfo = new datasetinfo();
        private CG.DAL_SQL.cg_pmlistDAO pmlistDAO = new CG.DAL_SQL.cg_pmlistDAO();

        public datasetinfo selectPmlist(string strManatger, string strState)
        {
            dsinfo = pmlistDAO.selectPmlist(strManatger, strState);
            return dsinfo;
        }

        /// <summary>
        /// Differs from selectPmlist by capitalisation and takes a single Iouid instead of a
        /// manager and a state.
        /// </summary>
        public datasetinfo SelectPmlist(string Iouid)
        {
            return pmlistDAO.SelectPmlist(Iouid);
        }

        public datasetinfo selectPmlist_state(string strManatger, string strState)
        {
            // Calls a separate DAO query from selectPmlist, with the same manager and state
            // arguments.
            dsinfo = pmlistDAO.selectPmlist_state(strManatger, strState);
            return dsinfo;
        }

        //插入项目清单表
        public transitinfo insPmlist(string strConid, string strConname, string strState,string strManagerid, string strManagername)
        {
            return pmlistDAO.insPmlist(strConid, strConname, strState, strManagerid, strManagername);
           
        }

        public transitinfo delPmlist(string Iouid)
        {
            return pmlistDAO.delPmlist(Iouid);
        }
    }
}
