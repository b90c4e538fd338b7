/*
 * Inserts an application/bid pair through the bid DAO and then sets the application's state. Each
 * call returns a transitinfo whose non-null strException marks failure, so the state update runs
 * only after the insert succeeds.
 */
using System.Data.SqlClient;

namespace CG.BLL
{
    public class CG_Appbidid
    {
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        CG.DAL_SQL.cg_applicationDAO applicationDAO = new CG.DAL_SQL.cg_applicationDAO();
        CG.DAL_SQL.cg_appbididDAO appbididDAO = new CG.DAL_SQL.cg_appbididDAO();

        public GARTATRO.Model.transitinfo insAppbidid(string strAppid, string strBidid,string strState)
        {
            trinfo = appbididDAO.insAppbidid(strAppid, strBidid);
            if (trinfo.strException != null)
                return trinfo;
            trinfo = applicationDAO.updateapplication(strAppid, strState);
            return trinfo;
        }
    }
}
