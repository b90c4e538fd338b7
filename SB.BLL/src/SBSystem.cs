/*
 * Keeps system settings and lookup lists: the parameter row in sb_system, device categories, loss
 * causes, units and reviewer grades. Setting a parameter updates the stored row when sb_system has
 * any row, and inserts one when it is empty. Adding a list entry first counts rows with the same
 * value and calls the DAO insert only when the count is zero. A duplicate gets the trinfo field
 * back unchanged, with no message set. Deletes and queries go straight to the matching DAO.
 */
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using SB.DAL_SQL;

namespace SB.BLL
{
    public class SBSystem
    {
        #region 参数设置表
        readonly LSPublicClassDAO lSPublicClassDAO = new LSPublicClassDAO();
        /// <summary>
        /// Returned by the add and update methods when they skip the DAO call. Such a call hands
        /// back the previous call's result, or the empty TransitInfo made here.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        readonly SBSystemDAO SbSystemDAO = new SBSystemDAO();
        readonly SBCategoriesDAO SbCategoriesDAO = new SBCategoriesDAO();
        readonly SBLossCauseDAO SbLosscauseDAO = new SBLossCauseDAO();
        readonly SBUnitDAO SbUnitDAO = new SBUnitDAO();
        readonly SBCheckerGradeDAO SbCcheckergradeDAO = new SBCheckerGradeDAO();

        //4.1.1获得参数
        public DataSetInfo GetSystem()
        {
            dsinfo = SbSystemDAO.GetSystem();
            return dsinfo;
        }
        //4.1.2添加预购期
        public TransitInfo SetPredate(int nPredate)
        {
            if (lSPublicClassDAO.Rows("sb_system") > 0)
            {
                trinfo = SbSystemDAO.UpdatePredate(nPredate);
                return trinfo;
            }
            else
            {
                trinfo = SbSystemDAO.InsPredate(nPredate);
                return trinfo;
            }
        }
        //4.1.3添加借用期限
        public TransitInfo SetLendDays(int nLendDays)
        {
            if (lSPublicClassDAO.Rows("sb_system") > 0)
            {
                trinfo = SbSystemDAO.UpdateLendDays(nLendDays);
            }
            else
            {
                trinfo = SbSystemDAO.InsLendDays(nLendDays);
            }
            return trinfo;
        }
        //3.1.4添加归还日期
        public TransitInfo SetRetrunDate(System.DateTime dtRetrundate)
        {
            // The return date is passed as a DateTime, unlike the integer settings above, but the
            // update-or-insert test is the same.
            if (lSPublicClassDAO.Rows("sb_system") > 0)
            {
                trinfo = SbSystemDAO.UpdateRetrundate(dtRetrundate);
            }
            else
            {
                trinfo = SbSystemDAO.InsRetrundate(dtRetrundate);
            }
            return trinfo;
        }
        //4.1.5添加类别
        public TransitInfo InsCategories(string strCategories, string strNumber, string strType)//5-类别
        {
            // The duplicate test takes both the category name and strNumber, so
            // SbCategoriesDAO.Rows decides which match blocks the insert.
            if (SbCategoriesDAO.Rows(strCategories, strNumber) == 0)
            {
                trinfo = SbCategoriesDAO.InsCategories(strCategories, strNumber, strType);
            }
            return trinfo;
        }
        //4.1.6删除类别
        public TransitInfo DelCategories(string Id)
        {
            return SbCategoriesDAO.DelCategories(Id);
        }
        //4.1.7修改类别
        public TransitInfo UpdateCategories(string Id, string Categories, string strType)
        {
            // The update runs only when SelectConn returns 0 for the new name and this id.
            // Otherwise nothing is written and trinfo is returned as it stands.
            if (SbCategoriesDAO.SelectConn(Categories, Id) == 0)
            {
                trinfo = SbCategoriesDAO.UpdateCategories(Id, Categories, strType);
            }
            return trinfo;
        }
        //4.1.8查询类别
        public DataSetInfo SelectCategories()
        {
            return SbCategoriesDAO.SelectCategories();
        }
        //4.1.8查询类别
        public DataSetInfo SelectCategoriesType(string strType)
        {
            dsinfo = SbCategoriesDAO.SelectCategoriesType(strType);
            return dsinfo;
        }
        //4.1.9查询类别
        public DataSetInfo SelectCategories(string strCategories)
        {
            return SbCategoriesDAO.SelectCategories(strCategories);
        }
        public string GetType(string CategoriesId)
        {
            return SbCategoriesDAO.GetType(CategoriesId);
        }
        #region 报损
        //4.2.1添加原因
        public TransitInfo InsLosscause(string strLosscause)
        {
            // The duplicate check compares the given text with the losscause column of
            // sb_losscause.
            if (lSPublicClassDAO.Rows("sb_losscause", "losscause", strLosscause) == 0)
            {
                trinfo = SbLosscauseDAO.InsLosscause(strLosscause);
            }
            return trinfo;
        }
        //4.2.2删除原因
        public TransitInfo DelLosscause(string strLosscause)
        {
            // Deletes by cause text rather than by a row id, as DelUnit does with unit text.
            trinfo = SbLosscauseDAO.DelLossCause(strLosscause);
            return trinfo;
        }
        //4.2.3查询原因
        public DataSetInfo SelectLosscause()
        {
            dsinfo = SbLosscauseDAO.SelectLossCause();
            return dsinfo;
        }
        #endregion
        #region 单位
        //4.3.1添加单位
        public TransitInfo InsUnit(string strUnit)
        {
            if (lSPublicClassDAO.Rows("sb_unit", "unit", strUnit) == 0)
            {
                trinfo = SbUnitDAO.Ins(strUnit);
            }
            return trinfo;
        }
        //4.3.2删除单位
        public TransitInfo DelUnit(string strUnit)
        {
            trinfo = SbUnitDAO.Del(strUnit);
            return trinfo;
        }
        //4.3.3查询单位
        public DataSetInfo SelectUnit()
        {
            dsinfo = SbUnitDAO.Get();
            return dsinfo;
        }
        #endregion
        #region 审核等级
        //4.4.1添加审核等级
        public TransitInfo InsCheckerGrade(string strStaffnumber, string strStaffname, string strCheckergrade)
        {
            // Allows one grade per staff number: a staff number already in sb_checkergrade is not
            // added again, even with a different grade.
            if (lSPublicClassDAO.Rows("sb_checkergrade", "staffnumber", strStaffnumber) == 0)
            {
                trinfo = SbCcheckergradeDAO.InsCheckerGrade(strStaffnumber, strStaffname, strCheckergrade);
            }
            return trinfo;
        }
        //4.4.2删除审核等级
        public TransitInfo DelCheckerGrade(string strStaffnumber)
        {
            trinfo = SbCcheckergradeDAO.DelCheckerGrade(strStaffnumber);
            return trinfo;
        }
        //4.4.3查询审核等级
        public DataSetInfo SelectCheckerGrade()
        {
            dsinfo = SbCcheckergradeDAO.GetCheckerGrade();
            return dsinfo;
        }
        public int SelectRows(string strStaffnumber)
        {
            // Uses the same count as the duplicate check in InsCheckerGrade, so 0 means an insert
            // would go ahead.
            return lSPublicClassDAO.Rows("sb_checkergrade", "staffnumber", strStaffnumber);
        }
        #endregion
        public TransitInfo SetDeviceCharnumber(int nDevicecharnumber)
        {
            // Unlike the other settings, this value goes to the DAO without counting sb_system
            // rows first.
            trinfo = SbSystemDAO.SetDeviceCharNumber(nDevicecharnumber);
            return trinfo;
        }
        #endregion
    }
}
