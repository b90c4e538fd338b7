/*
 * Thin wrapper over GzInfoDAO for the wage settings. It reads the whole settings set, the wage
 * column count and the staff and admin date ranges, and writes all three numbers back in one call.
 */
using GZ.DAL_SQL;
using GARTATRO.Model;

namespace GZ.BLL
{
    public class GZSystem
    {
        private readonly GzInfoDAO infoDAO = new GzInfoDAO();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();

        public DataSetInfo SelectGzInfo()
        {
            dsinfo = infoDAO.SelectGzInfo();
            return dsinfo;
        }


        /// <summary>
        /// 工资列数
        /// </summary>
        /// <returns></returns>
        public int SelectGzColumn()
        {
            return infoDAO.SelectGzcolumn();
        }

        /// <summary>
        /// 职工查询时间范围
        /// </summary>
        /// <returns></returns>
        public int SelectDateRangeStaff()
        {
            return infoDAO.SelectDateRangeStaff();
        }

        /// <summary>
        /// 管理员查询时间范围
        /// </summary>
        /// <returns></returns>
        public int SelectDateRangeAdmin()
        {
            return infoDAO.SelectDateRangeAdmin();
        }

        /// <summary>
        /// 修改工资设置
        /// </summary>
        /// <param name="ViewNum"></param>
        /// <param name="Daterangestaff"></param>
        /// <param name="Daterangeadmin"></param>
        public TransitInfo Up(int ViewNum, int Daterangestaff, int Daterangeadmin)
        {
            // All three settings are written together, so a caller changing one must pass the
            // current values of the other two.
            trinfo = infoDAO.UpdateGzInfo(ViewNum, Daterangestaff, Daterangeadmin);
            return trinfo;
        }
    }
}
