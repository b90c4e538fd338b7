using System.Collections.Generic;
using GARTATRO.Model;

namespace DC.BLL
{
    /// <summary>
    /// Business wrapper for the scopes of a survey. Each dcid can hold several range values.
    /// </summary>
    public class DCRange
    {
        private DC.DAL_SQL.dcrangeDAO dcrangeDAO = new DC.DAL_SQL.dcrangeDAO();
        private DAL_SQL.dc_titleDAO titleDAO = new DAL_SQL.dc_titleDAO();

        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();

        private DAL_SQL.dc_listDAO listDAO = new DAL_SQL.dc_listDAO();
        private DAL_SQL.dc_runtimeDAO runtimeDAO = new DAL_SQL.dc_runtimeDAO();
        private DC.DAL_SQL.dcdcprojectDAO dcdcprojectDAO = new DC.DAL_SQL.dcdcprojectDAO();
        private BLL.DC_Project projectBLL = new BLL.DC_Project();

        /// <summary>
        /// Duplicate scope values are skipped silently. The result is then a fresh transitinfo with
        /// no exception set.
        /// </summary>
        public transitinfo AddRange(string dcid, string range)
        {
            trinfo = new transitinfo();
            if (dcrangeDAO.selectconn(dcid, range) == 0)
            {
                trinfo = dcrangeDAO.AddRange(dcid, range);
            }
            return trinfo;
        }
        public transitinfo delRange(string dcid)
        {
            return dcrangeDAO.delRange(dcid);
        }
        public transitinfo delRange(string dcid, string range)
        {
            return dcrangeDAO.delRange(dcid, range);
        }
        public string selectRangeTop1(string dcid)
        {
            return dcrangeDAO.selectRangeTop1(dcid);
        }
        public datasetinfo selectRange(string dcid)
        {
            return dcrangeDAO.selectRange(dcid);
        }
    }
}
