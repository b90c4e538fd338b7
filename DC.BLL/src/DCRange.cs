/*
 * Passes survey scope requests straight to two range DAOs. The capitalised methods go through
 * rangeDAO and return TransitInfo or DataSetInfo; the lowercase ones go through dcrangeDAO and
 * return transitinfo or datasetinfo. Only AddRange adds logic of its own, a count check before the
 * insert. These methods neither read nor write the trinfo or dsinfo fields, so they need no
 * particular call order.
 */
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
        private DC.DAL_SQL.DcRangeDAO rangeDAO = new DC.DAL_SQL.DcRangeDAO();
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
        public TransitInfo AddRange(string dcid, string range)
        {
            TransitInfo info = new TransitInfo();
            // A count of zero means this dcid and range pair is not stored yet. Any other count
            // skips the insert, so adding the same range twice stores it once.
            if (rangeDAO.SelectConn(dcid, range) == 0)
            {
                info = rangeDAO.AddRange(dcid, range);
            }
            return info;
        }
        public TransitInfo DelRange(string dcid)
        {
            // This overload takes only dcid, unlike the next one, which also narrows the delete by
            // range.
            return rangeDAO.DelRange(dcid);
        }
        public TransitInfo DelRange(string dcid, string range)
        {
            return rangeDAO.DelRange(dcid, range);
        }
        /// <summary>
        /// 第一个范围（"公开调查" 即公开问卷）
        /// </summary>
        public string DelectRangeTop1(string dcid)
        {
            // Reads through SelectRangeTop1 and returns its string as is.
            return rangeDAO.SelectRangeTop1(dcid);
        }
        public DataSetInfo SelectRange(string dcid)
        {
            return rangeDAO.SelectRange(dcid);
        }
        public transitinfo delRange(string dcid)
        {
            // The lowercase methods mirror the ones above, but go through dcrangeDAO and use the
            // lowercase transitinfo and datasetinfo types.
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
