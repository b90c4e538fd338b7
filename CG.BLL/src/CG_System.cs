/*
 * Passes requests to add, delete and list measurement units, statistical years and departments,
 * and to read, add and update procurement system settings, to the data-access objects and returns
 * their results. The unit, year and department inserts first ask for an existing record and insert
 * only when that lookup reports no error and no rows. Unit and year calls return the DAO results
 * directly. Department and system calls pass the DAO result through OlderInfo.Old to get a
 * transitinfo or datasetinfo. Each call overwrites the shared trinfo or dsinfo field before
 * returning it.
 */
using GARTATRO.Model;
using CG.DAL_SQL;
using GARTATRO.DAL_SQL;
namespace CG.BLL
{
    public class CG_System
    {
        /// <summary>
        /// Reassigned by every transitinfo method before it returns, so its initial value is never
        /// handed to a caller.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Reassigned by every datasetinfo method before it returns.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        cg_unitDAO cg_unitDAO = new cg_unitDAO();
        cg_yearsDAO cg_yearsDAO = new cg_yearsDAO();
        CgSystemDAO CgSystemDAO = new CgSystemDAO();
        CgFinancedDAO CgFinanceDAO = new CgFinancedDAO();
        /// <summary>
        /// 增加计量单位
        /// </summary>
        /// <param name="strUnit"></param>
        /// <returns></returns>
        public transitinfo insUnit(string strUnit)
        {
            //查询记录是否存在
            trinfo = cg_unitDAO.selectconn(strUnit);
            // A lookup error or a positive count stops the insert and returns the lookup result
            // itself, so a lookup reporting rowscount 1 comes back as is and no insert runs.
            if (trinfo.strException != null || trinfo.rowscount > 0)
            {
                return trinfo;
            }
            //插入单位
            trinfo = cg_unitDAO.insUnit(strUnit);
            return trinfo;
        }
        /// <summary>
        /// 删除计量单位
        /// </summary>
        /// <param name="strUnit"></param>
        /// <returns></returns>
        public transitinfo delUnit(string strUnit)
        {
            // Deletion runs without an existence check, and the DAO's result is returned whatever
            // it reports.
            trinfo = cg_unitDAO.delUnit(strUnit);
            return trinfo;
        }
        /// <summary>
        /// 查询计量单位
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectUnit()
        {
            dsinfo = cg_unitDAO.selectUnit();
            return dsinfo;
        }
        /// <summary>
        /// 增加统计年数
        /// </summary>
        /// <param name="strYears"></param>
        /// <returns></returns>
        public transitinfo insYears(string strYears)
        {
            //查询记录是否存在
            trinfo = cg_yearsDAO.selectconn(strYears);
            // This is the same guard as for units: a failed lookup or an existing year returns the
            // lookup result and skips the insert.
            if (trinfo.strException != null || trinfo.rowscount > 0)
            {
                return trinfo;
            }
            //插入统计年数
            trinfo = cg_yearsDAO.insYears(strYears);
            return trinfo;
        }
        /// <summary>
        /// 删除统计年数
        /// </summary>
        /// <param name="strYears"></param>
        /// <returns></returns>
        public transitinfo delYears(string strYears)
        {
            trinfo = cg_yearsDAO.delYears(strYears);
            return trinfo;
        }
        /// <summary>
        /// 查询统计年数
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectYears()
        {

            dsinfo = cg_yearsDAO.selectYears();
            return dsinfo;
        }
        /// <summary>
        /// 增加部门
        /// </summary>
        /// <param name="Department"></param>
        /// <returns></returns>
        public transitinfo InsDepartment(string Department)
        {
            //查询记录是否存在
            trinfo = new transitinfo { rowscount = CgFinanceDAO.Rows(Department) };
            // Only rowscount is set on this locally built object, so the count from Rows is what
            // decides whether the insert runs.
            if (trinfo.strException != null || trinfo.rowscount > 0)
            {
                return trinfo;
            }
            //插入部门
            trinfo = OlderInfo.Old(CgFinanceDAO.InsDepartment(Department));
            return trinfo;
        }
        /// <summary>
        /// 删除部门
        /// </summary>
        /// <param name="Department"></param>
        /// <returns></returns>
        public transitinfo delDepartment(string Department)
        {
            // There is no existence check here; the converted delete result goes straight back.
            trinfo = OlderInfo.Old(CgFinanceDAO.DelDepartment(Department));
            return trinfo;
        }
        /// <summary>
        /// 查询部门
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectDepartment()
        {

            // The DAO result is converted by OlderInfo.Old into a datasetinfo and stored in the
            // shared dsinfo field.
            dsinfo = OlderInfo.Old(CgFinanceDAO.Select());
            return dsinfo;
        }
        /// <summary>
        /// 查询系统
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectSystem()
        {

            dsinfo = OlderInfo.Old(CgSystemDAO.SelectSystem());
            return dsinfo;
        }
        /// <summary>
        /// 修改实现共享
        /// </summary>
        /// <param name="sharecheck"></param>
        /// <returns></returns>
        public transitinfo UpdateShareCheck(string sharecheck)
        {
            // The sharecheck string reaches the DAO unchanged, with no validation in this layer.
            trinfo = OlderInfo.Old(CgSystemDAO.UpdateShareCheck(sharecheck));
            return trinfo;
        }
        /// <summary>
        /// 增加采购系统
        /// </summary>
        /// <returns></returns>
        public transitinfo insSystem()
        {
            // Unlike the unit, year and department inserts, adding system settings is not preceded
            // by an existence check.
            trinfo = OlderInfo.Old(CgSystemDAO.InsertSystemSetting());
            return trinfo;
        }
    }
}
