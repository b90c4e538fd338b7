/*
 * Forwards both calls unchanged to one gz_infoDAO instance, created with the object, and returns
 * the DAO's own result object without checking or changing it.
 */
using GARTATRO.Model;
using GARTATRO.DAL_SQL;


namespace GARTATRO.BLL
{
    public class GZ_Info
    {
        public datasetinfo selectgzinfo()
        {
            datasetinfo dsinfo =  infoDAO.selectgzinfo();
            return dsinfo;
        }
        public transitinfo updategzinfo(int nViewNum)
        {
            transitinfo trinfo = infoDAO.updategzinfo(nViewNum);
            return trinfo;
        }

        private gz_infoDAO infoDAO = new gz_infoDAO();
    }
}
