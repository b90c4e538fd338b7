/*
 * Maintains the system's reference lists: unit types, years and finance-review departments, plus
 * the contract system settings. Each Ins method checks the DAO's Rows count and inserts only when
 * it is zero; otherwise it returns the trinfo field as it stands. On a new instance that is the
 * empty TransitInfo created at construction, and later it is whatever the last insert on this
 * instance returned. Deletes and selects pass through.
 */
using System.Data;
using CG.DAL_SQL;
using GARTATRO.Model;


namespace CG.BLL
{
    public class CGSystem
    {

        private TransitInfo trinfo = new TransitInfo();
        #region 单位类型
        private readonly CGUnitDAO cg_unitDAO = new CGUnitDAO();
        
        /// <summary>
        /// 单位类型有效性检查并插入
        /// </summary>
        /// <param name="Unit">单位</param>
        /// <returns>返回结果</returns>
        public TransitInfo InsUnit(string  Unit)
        {
            // Rows(Unit) == 0 is the only uniqueness check. For example, a count of 1 skips the
            // insert and returns trinfo unchanged, with no message set.
            if (cg_unitDAO.Rows(Unit) == 0)
            {
                trinfo = cg_unitDAO.Insert(Unit);
            }
           return trinfo;
        }
        /// <summary>
        /// 删除单位类型
        /// </summary>
        /// <param name="Unit">单位</param>
        /// <returns>返回结果</returns>
        public TransitInfo DelUnit(string  Unit)
        {
            return cg_unitDAO.Del(Unit);
        }
        /// <summary>
        /// 查询单位类型
        /// </summary>
        /// <returns>返回DT</returns>
        public DataTable  SelectUnit()
        {
            return cg_unitDAO.Select();
        }
        #endregion
        #region 年度 
        /// <summary>
        /// Years use YearDao, with the same count-then-insert pattern as units.
        /// </summary>
        private readonly YearDao cg_yearsDAO = new YearDao();
        /// <summary>
        /// 年度有效性检查并插入
        /// </summary>
        /// <param name="Years">年度</param>
        /// <returns>返回结果</returns>
        public TransitInfo InsYears(string  Years)
        {
            // An existing year is silently skipped, in the same way as units.
            if (cg_yearsDAO.Rows(Years) == 0)
            {
                trinfo = cg_yearsDAO.Insert(Years);
            }
            return trinfo;
        }
        /// <summary>
        /// 删除年度
        /// </summary>
        /// <param name="Years">年度</param>
        /// <returns>返回结果</returns>
        public TransitInfo DelYears(string  Years)
        {
            return cg_yearsDAO.Del(Years);
        }
        /// <summary>
        /// 查询年度
        /// </summary>
        /// <returns>返回DSinfo</returns>
        public DataSetInfo SelectYears()
        {
            return cg_yearsDAO.SelectYears();
        }
        /// <summary>
        /// 查询年度
        /// </summary>
        /// <returns>返回DT</returns>
        public DataTable  GetYears()
        {
            return cg_yearsDAO.GetYears();
        }

        #endregion

        private readonly CgFinancedDAO CgFinanceDAO= new CgFinancedDAO();
        #region 财政审核责任科室 
        public TransitInfo InsDepartment(string  Department)
        {
            // An existing department name is skipped without a message.
            if (CgFinanceDAO.Rows(Department) == 0)
            {
                trinfo = CgFinanceDAO.InsDepartment(Department);
            }
            return trinfo;
        }
        public TransitInfo DelDepartment(string  Department)
        {
            return CgFinanceDAO.DelDepartment(Department);
        }
        public DataSetInfo SelectFinance()
        {
            return CgFinanceDAO.Select();
        }
        #endregion

        #region 合同系统设置
        private readonly CgSystemDAO CgSystemDAO = new CgSystemDAO();
        public DataSetInfo SelectSystem()
        {
            return CgSystemDAO.SelectSystem();
        }
        /// <summary>
        /// Reads the ShareCheck setting as a string. UpdateShareCheck below writes it.
        /// </summary>
        public string GetShareCheck()
        {
            return CgSystemDAO.GetShareCheck();
        }
        public TransitInfo UpdateShareCheck(string ShareCheck)
        {
            return CgSystemDAO.UpdateShareCheck(ShareCheck);
        }
        /// <summary>
        /// Creates the system settings record through InsertSystemSetting with no arguments.
        /// </summary>
        public TransitInfo InsSystem()
        {
            return CgSystemDAO.InsertSystemSetting();
        }
        #endregion

    }


}
