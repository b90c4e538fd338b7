/*
 * Forwards gz info reads and updates to a SQL data-access object, adding no checks or logic.
 */
using GARTATRO.BLL;

namespace GZ.BLL
{
  public  class GZ_Info
    {
          /// <summary>
          /// Each instance creates its own data-access object.
          /// </summary>
          private GZ.DAL_SQL.gz_infoDAO infoDAO = new GZ.DAL_SQL.gz_infoDAO();
        public GARTATRO.Model.datasetinfo selectgzinfo()
        {
            return infoDAO.selectgzinfo();
        }
        /// <summary>
        /// The three values reach the data-access object unchecked.
        /// </summary>
        public GARTATRO.Model.transitinfo updategzinfo(int nViewNum, int nDaterangestaff, int nDaterangeadmin)
        {
            return infoDAO.updategzinfo(nViewNum, nDaterangestaff, nDaterangeadmin);
        }
    }
}
