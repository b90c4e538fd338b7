/*
 * Business layer for staff evaluation records. It routes filtered queries to KhEvaluationDAO and
 * builds per-grade count tables from them. It also reports which departments have no data for a
 * period, imports evaluation rows, manages evaluation periods and columns, and, when a period is
 * locked, computes and saves weighted scores and grades for each staff member. Queries pick a DAO
 * method from two switches: one on whether the department is 所有, one on whether the leveler is
 * "-1", empty or a concrete value. All writes go through Addlevaluation, which updates the record
 * for a staff id, date and leveler when one exists and inserts it otherwise. The dsinfo and trinfo
 * fields are shared by every method and overwritten by most calls, including inside
 * Addlevaluation.
 */
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using KH.DAL_SQL;
using GARTATRO.Model;
using System.Data;
using System.Text;
using System;

namespace KH.BLL
{
    /// <summary>
    /// Apart from dsinfo and trinfo, every field is a readonly helper created with the instance, so
    /// no method needs another method to run first.
    /// </summary>
    public class KHEvaluation
    {
        /// <summary>
        /// Used here only for GetStarRows, which turns a total count, page length and page number
        /// into the start argument for the paged queries.
        /// </summary>
        readonly LSPublic LSPublicBLL = new LSPublic();
        readonly Mg mg = new Mg();
        readonly KhEvaluationDAO evaluationDAO = new KhEvaluationDAO();
        readonly LSPublicClassDAO publicclassDAO = new LSPublicClassDAO();
        readonly LSDepartmentDAO departmentDAO = new LSDepartmentDAO();
        readonly LSStaffDAO staffDAO = new LSStaffDAO();
        /// <summary>
        /// Select(department) returns the per-department project configuration that both the import
        /// and the locking calculation read.
        /// </summary>
        readonly KHProjectBDAO projectB_DAO = new KHProjectBDAO();
        readonly KhEvaluationSetDAO eveluationsetDAO = new KhEvaluationSetDAO();

        /// <summary>
        /// Shared result holders; any call on the instance may replace or change them, and
        /// Addlevaluation replaces both while its callers are still using the results.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();

        /// <summary>
        /// Supplies the level rows (levelnum threshold, levelname grade) that LockEvaluationDate
        /// matches computed scores against.
        /// </summary>
        readonly KHLevelDAO levelBLL = new KHLevelDAO();

        /// <summary>
        /// 按条件进行查询．
        /// </summary>
        /// <param name="PageRows">页长</param>
        /// <param name="nPage">页码</param>
        /// <param name="strStaff">名称的模糊查询</param>
        /// <param name="strEvaluationdate1">考核年度开始</param>
        /// <param name="strLeveler">记录状态</param>
        /// <returns>查询的结果集</returns>
        public DataSetInfo SelectEvaluation(int PageRows, int nPage, string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            // In every branch the count query runs first with the same filters as the page query.
            // Its total feeds GetStarRows together with PageRows and nPage to give the start
            // argument, and it is stored afterwards as DsRowsCount.
            int nCount;
            // Exact ordinal match on 所有; any other value, including null or an empty string, takes
            // the department-scoped Dep methods and passes strDepartment on.
            if (string.Equals(strDepartment, "所有", StringComparison.Ordinal))
            {
                // Leveler "-1" goes to the A methods, which take no leveler. An empty leveler goes
                // to the plain methods, also without one. Any other value is passed through as a
                // filter argument.
                switch (strLeveler)
                {
                    case "-1":
                        nCount = evaluationDAO.SelectConnA(strStaff,
                           strEvaluationdate1, strEvaluationdate2);
                        dsinfo = evaluationDAO.SelectEvaluationA(LSPublicBLL.GetStarRows(nCount, PageRows, nPage),
                            PageRows, strStaff, strEvaluationdate1, strEvaluationdate2);
                        break;
                    case "":
                        nCount = evaluationDAO.SelectConn(strStaff,
                           strEvaluationdate1, strEvaluationdate2);
                        dsinfo = evaluationDAO.SelectEvaluation(LSPublicBLL.GetStarRows(nCount, PageRows, nPage),
                            PageRows,
                           strStaff, strEvaluationdate1, strEvaluationdate2);
                        break;
                    default:
                        nCount = evaluationDAO.SelectConn(strStaff,
                           strEvaluationdate1, strEvaluationdate2, strLeveler);
                        dsinfo = evaluationDAO.SelectEvaluation(LSPublicBLL.GetStarRows(nCount, PageRows, nPage),
                            PageRows,
                            strStaff, strEvaluationdate1,
                            strEvaluationdate2, strLeveler);
                        break;
                }
            }
            else
            {
                switch (strLeveler)
                {
                    case "-1":
                        nCount = evaluationDAO.SelectConnDepA(strStaff, strDepartment,
                            strEvaluationdate1, strEvaluationdate2);
                        dsinfo = evaluationDAO.SelectEvaluationDepA(LSPublicBLL.GetStarRows(nCount, PageRows, nPage),
                            PageRows, strStaff,
                            strDepartment, strEvaluationdate1, strEvaluationdate2);
                        break;
                    case "":
                        nCount = evaluationDAO.SelectConnDep(strStaff, strDepartment,
                           strEvaluationdate1, strEvaluationdate2);
                        dsinfo = evaluationDAO.SelectEvaluationDep(LSPublicBLL.GetStarRows(nCount, PageRows, nPage),
                            PageRows, strStaff,
                            strDepartment, strEvaluationdate1, strEvaluationdate2);
                        break;
                    default:
                        nCount = evaluationDAO.SelectConnDep(strStaff, strDepartment,
                           strEvaluationdate1, strEvaluationdate2, strLeveler);
                        dsinfo = evaluationDAO.SelectEvaluationDep(LSPublicBLL.GetStarRows(nCount, PageRows, nPage),
                            PageRows, strStaff,
                            strDepartment, strEvaluationdate1, strEvaluationdate2, strLeveler);
                        break;
                }
            }
            // Set after the switch because every arm assigns both nCount and dsinfo; the value
            // comes from the count query, not from the rows returned for this page.
            dsinfo.DsRowsCount = nCount;
            return dsinfo;
        }
        /// <summary>
        /// 按条件进行查询．
        /// </summary>
        /// <param name="strStaff">名称的模糊查询</param>
        /// <param name="strEvaluationdate1">考核年度开始</param>
        /// <param name="strLeveler">记录状态</param>
        /// <returns>查询的结果集</returns>
        public DataSetInfo SelectEvaluation(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            dsinfo = new DataSetInfo();
            // Same routing as the paged overload, except that for all departments an empty leveler
            // calls SelectEvaluationB instead of SelectEvaluation. No count query is made.
            if (string.Equals(strDepartment, "所有", StringComparison.Ordinal))
            {
                switch (strLeveler)
                {
                    case "-1":
                        dsinfo = evaluationDAO.SelectEvaluationA(strStaff, strEvaluationdate1, strEvaluationdate2);
                        break;
                    case "":
                        dsinfo = evaluationDAO.SelectEvaluationB(strStaff, strEvaluationdate1, strEvaluationdate2);
                        break;
                    default:
                        dsinfo = evaluationDAO.SelectEvaluationA(strStaff, strEvaluationdate1,
                            strEvaluationdate2, strLeveler);
                        break;
                }
            }
            else
            {
                switch (strLeveler)
                {
                    case "-1":
                        dsinfo = evaluationDAO.SelectEvaluationDepA(strStaff, strDepartment,
                            strEvaluationdate1, strEvaluationdate2);
                        break;
                    case "":
                        dsinfo = evaluationDAO.SelectEvaluationDep(strStaff, strDepartment,
                            strEvaluationdate1, strEvaluationdate2);
                        break;
                    default:
                        dsinfo = evaluationDAO.SelectEvaluationDep(strStaff, strDepartment,
                            strEvaluationdate1, strEvaluationdate2, strLeveler);
                        break;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按条件进行查询．
        /// </summary>
        /// <param name="strStaff">名称的模糊查询</param>
        /// <param name="strEvaluationdate1">考核年度开始</param>
        /// <param name="strLeveler">记录状态</param>
        /// <returns>查询的结果集</returns>
        public DataSetInfo SelectEvaluationTongji(string strStaff, string strDepartment, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            // Fetches the detail rows with the same routing as the unpaged SelectEvaluation, keeps
            // their DataSet, then fetches the grade list and folds the detail rows into one row of
            // counts per grade.
            if (string.Equals(strDepartment, "所有", StringComparison.Ordinal))
            {
                switch (strLeveler)
                {
                    case "-1":
                        dsinfo = evaluationDAO.SelectEvaluationA(strStaff, strEvaluationdate1, strEvaluationdate2);
                        break;
                    case "":
                        dsinfo = evaluationDAO.SelectEvaluationB(strStaff, strEvaluationdate1, strEvaluationdate2);
                        break;
                    default:
                        dsinfo = evaluationDAO.SelectEvaluationA(strStaff, strEvaluationdate1,
                            strEvaluationdate2, strLeveler);
                        break;
                }
            }
            else
            {
                switch (strLeveler)
                {
                    case "-1":
                        dsinfo = evaluationDAO.SelectEvaluationDepA(strStaff,
                            strDepartment, strEvaluationdate1, strEvaluationdate2);
                        break;
                    case "":
                        dsinfo = evaluationDAO.SelectEvaluationDep(strStaff, strDepartment,
                            strEvaluationdate1, strEvaluationdate2);
                        break;
                    default:
                        dsinfo = evaluationDAO.SelectEvaluationDep(strStaff, strDepartment,
                            strEvaluationdate1, strEvaluationdate2, strLeveler);
                        break;
                }
            }
            // Captured before dsinfo is reassigned, because the grade query below replaces dsinfo
            // and the counts are computed from these detail rows.
            DataSet statisticsSet = dsinfo.Ds;
            // Grade-list routing mirrors the detail routing, using the Rank, RankA, RankDep and
            // RankDepA methods. The first column of the first returned table is read as the grade
            // name.
            if (string.Equals(strDepartment, "所有", StringComparison.Ordinal))
            {
                switch (strLeveler)
                {
                    case "-1":
                        dsinfo = evaluationDAO.SelectEvaluationRankA(strStaff,
                            strEvaluationdate1, strEvaluationdate2);
                        break;
                    case "":
                        dsinfo = evaluationDAO.SelectEvaluationRank(strStaff, strEvaluationdate1,
                            strEvaluationdate2);
                        break;
                    default:
                        dsinfo = evaluationDAO.SelectEvaluationRank(strStaff, strEvaluationdate1,
                            strEvaluationdate2, strLeveler);
                        break;
                }
            }
            else
            {
                switch (strLeveler)
                {
                    case "-1":
                        dsinfo = evaluationDAO.SelectEvaluationRankDepA(strStaff, strDepartment,
                            strEvaluationdate1, strEvaluationdate2);
                        break;
                    case "":
                        dsinfo = evaluationDAO.SelectEvaluationRankDep(strStaff, strDepartment,
                            strEvaluationdate1, strEvaluationdate2);
                        break;
                    default:
                        dsinfo = evaluationDAO.SelectEvaluationRankDep(strStaff, strDepartment,
                            strEvaluationdate1, strEvaluationdate2, strLeveler);
                        break;
                }
            }
            // One column per grade, named by the grade value. DataColumnCollection.Add throws
            // DuplicateNameException if two grade rows share a name, and adding fails the same way
            // if the set already has a table named tongji.
            DataTable statisticstable = statisticsSet.Tables.Add("tongji");
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                statisticstable.Columns.Add(dsinfo.Ds.Tables[0].Rows[i][0].ToString());
            }
            // Column i holds the number of detail rows whose 考核等第 equals grade i. For example,
            // grades X and Y counted over detail levels X, X, Y give the single row 2, 1. With an
            // empty grade list the table has no columns and one empty row.
            DataRow statisticsrows = statisticstable.NewRow();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                statisticsrows[i] = statisticsSet.Tables[0].Compute("count([考核等第])",
                   "[考核等第]='" + dsinfo.Ds.Tables[0].Rows[i][0] + "'");
            }
            statisticstable.Rows.Add(statisticsrows);
            // Dropping the detail table at index 0 leaves the tongji table in the returned set.
            // dsinfo itself is the grade query's result, with only Ds replaced.
            statisticsSet.Tables.RemoveAt(0);
            dsinfo.Ds = statisticsSet;
            return dsinfo;
        }
        /// <summary>
        /// 按条件进行查询．
        /// </summary>
        /// <param name="strStaff">名称的模糊查询</param>
        /// <param name="strEvaluationdate1">考核年度开始</param>
        /// <param name="strLeveler">记录状态</param>
        /// <returns>查询的结果集</returns>
        public DataSetInfo SelectEvaluationTongji(string strStaff, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            // Unscoped variant with no department argument. An empty leveler goes to
            // SelectEvaluation rather than SelectEvaluationB, and "-1" to SelectEvaluationA.
            switch (strLeveler)
            {
                case "-1":
                    dsinfo = evaluationDAO.SelectEvaluationA(strStaff, strEvaluationdate1,
                        strEvaluationdate2);
                    break;
                case "":
                    dsinfo = evaluationDAO.SelectEvaluation(strStaff, strEvaluationdate1,
                        strEvaluationdate2);
                    break;
                default:
                    dsinfo = evaluationDAO.SelectEvaluation(strStaff, strEvaluationdate1,
                        strEvaluationdate2, strLeveler);
                    break;
            }
            DataSet statisticsSet = dsinfo.Ds;
            // The grade list here is always the unfiltered SelectEvaluationRank, whatever
            // strLeveler is, so the count columns do not change with the leveler filter.
            dsinfo = evaluationDAO.SelectEvaluationRank(strStaff, strEvaluationdate1,
                strEvaluationdate2);
            // Built as in the department overload: one count column per grade, a single row, and
            // the detail table removed at the end.
            DataTable statisticstable = statisticsSet.Tables.Add("tongji");
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                statisticstable.Columns.Add(dsinfo.Ds.Tables[0].Rows[i][0].ToString());
            }
            DataRow statisticsrows = statisticstable.NewRow();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                statisticsrows[i] = statisticsSet.Tables[0].Compute("count([考核等第])",
                   "[考核等第]='" + dsinfo.Ds.Tables[0].Rows[i][0] + "'");
            }
            statisticstable.Rows.Add(statisticsrows);
            statisticsSet.Tables.RemoveAt(0);
            dsinfo.Ds = statisticsSet;
            return dsinfo;
        }
        /// <summary>
        /// 按条件进行查询．
        /// </summary>
        /// <param name="strStaff">名称的模糊查询</param>
        /// <param name="strEvaluationdate1">考核年度开始</param>
        /// <param name="strLeveler">记录状态</param>
        /// <returns>查询的结果集</returns>
        public DataSetInfo SelectEvaluationStaff(string strStaff, int strEvaluationdate1, int strEvaluationdate2, string strLeveler)
        {
            // Detail rows only, with the same leveler routing as the four-argument
            // SelectEvaluationTongji and no statistics table.
            switch (strLeveler)
            {
                case "-1":
                    dsinfo = evaluationDAO.SelectEvaluationA(strStaff, strEvaluationdate1,
                        strEvaluationdate2);
                    break;
                case "":
                    dsinfo = evaluationDAO.SelectEvaluation(strStaff, strEvaluationdate1,
                        strEvaluationdate2);
                    break;
                default:
                    dsinfo = evaluationDAO.SelectEvaluation(strStaff, strEvaluationdate1,
                        strEvaluationdate2, strLeveler);
                    break;
            }
            return dsinfo;
        }
        /// <summary>
        /// 按条件进行查询．
        /// </summary>
        /// <param name="strEvaluationdate">年份</param>
        /// <returns>查询的结果集</returns>
        public TransitInfo DistinctDepartList(string strEvaluationdate)
        {
            // The first column of each returned row is later compared with each department's first
            // column, both trimmed, so the query's column 0 is treated as a department value.
            dsinfo = evaluationDAO.SelectEvaluation(strEvaluationdate);
            // Only StrException is copied on a query error. trinfo is not recreated here, so
            // values an earlier call left on it stay there.
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            DataTable evalationtable = dsinfo.Ds.Tables[0];
            DataTable departistTable = departmentDAO.SelectDepartment();
            StringBuilder departname = new StringBuilder();
            // A department is listed when no evaluation row matches it; k records a match and the
            // inner loop stops at the first one. For example, departments A, B, C with evaluation
            // rows for B only produce A、C.
            for (int i = 0; i < departistTable.Rows.Count; i++)
            {
                int k = 0;
                for (int j = 0; j < evalationtable.Rows.Count; j++)
                {
                    if (evalationtable.Rows[j][0].ToString().Trim() == departistTable.Rows[i][0].ToString().Trim())
                    {
                        k = 1;
                        break;
                    }
                }
                if (k == 0)
                {
                    _ = departname.Append(departistTable.Rows[i][0].ToString().Trim() + "、");
                }
            }
            // An empty department table also yields the all-submitted message. Both outcomes are
            // reported through StrFail, and the trailing 、 separator is trimmed from the list.
            if (departname.Length == 0)
            {
                trinfo.StrFail = strEvaluationdate + "周期，所有机构都已经提交数据。";
            }
            else
            {
                trinfo.StrFail = strEvaluationdate + "周期，未提交数据的机构有：" + departname.ToString().TrimEnd('、') + "。";
            }
            return trinfo;
        }
        /// <summary>
        /// 历年荷载
        /// </summary>
        /// <param name="ds">数据集</param>
        /// <param name="strDate">日期</param>
        /// <param name="strDepartment">机构的代码．</param>
        /// <returns>结果集</returns>
        public DataSetInfo UpdateEevaluation(DataSet ds, string strDate, string strDepartment)
        {
            // Imports one row per staff member from the table named all. The first table must have
            // exactly five columns beyond the projects configured for strDepartment. Each row is
            // saved through Addlevaluation with leveler "1", and successnum counts rows whose save
            // reported affected rows.
            int successnum = 0;
            // Sized before the column check below, so a first table with fewer than five columns
            // gives a negative size and the array creation throws.
            string[] arrProject = new string[ds.Tables[0].Columns.Count - 5];
            decimal[] arrDetail = new decimal[ds.Tables[0].Columns.Count - 5];
            string sPeopleno, strSum, strLevel;
            string strLeveler = "1";

            // Each project row gives the target column (列名) and the import column to read it from
            // (字段名称). Their row order fixes the order of arrProject and arrDetail.
            dsinfo = projectB_DAO.Select(strDepartment);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            DataTable projectbTable = dsinfo.Ds.Tables[0];
            // A mismatch between the import and the configuration is reported through StrException
            // before anything is saved.
            if (ds.Tables[0].Columns.Count != projectbTable.Rows.Count + 5)
            {
                dsinfo.StrException = "导入项目与系统设定不一致。";
                return dsinfo;
            }
            for (int i = 0; i < projectbTable.Rows.Count; i++)
            {
                arrProject[i] = projectbTable.Rows[i]["列名"].ToString();
            }
            for (int j = 0; j < ds.Tables["all"].Rows.Count; j++)
            {
                sPeopleno = ds.Tables["all"].Rows[j]["人员编号"].ToString();
                strSum = ds.Tables["all"].Rows[j]["考核得分"].ToString();
                strLevel = ds.Tables["all"].Rows[j]["考核等第"].ToString();
                for (int k = 0; k < projectbTable.Rows.Count; k++)
                {
                    // Each value is read from the column named by 字段名称 and converted with
                    // Convert.ToDecimal, so an empty or non-numeric cell throws instead of being
                    // reported.
                    arrDetail[k] = Convert.ToDecimal(ds.Tables["all"].Rows[j][projectbTable.Rows[k]["字段名称"].ToString()].ToString());
                }
                // Addlevaluation reassigns the dsinfo field. From here on, dsinfo is the object
                // its last lookup left, and the error text, Ds and DsRowsCount below are written
                // onto that object.
                trinfo = Addlevaluation(arrProject, arrDetail, sPeopleno, strDate, strLeveler, strSum, strLevel);
                // The first failed save stops the import. Rows saved before it stay saved; this
                // method does not undo them.
                if (trinfo.StrException != null)
                {
                    dsinfo.StrException = trinfo.StrException;
                    return dsinfo;
                }
                // A saved row is deleted from ds's first table and j is stepped back one place.
                // The count of saved rows becomes DsRowsCount.
                if (trinfo.SuccessRows > 0)
                {
                    successnum++;
                    ds.Tables[0].Rows[j].Delete();
                    j--;
                }
            }
            // Ds carries the caller's own DataSet object, with the deletions applied.
            dsinfo.Ds = ds;
            dsinfo.DsRowsCount = successnum;
            return dsinfo;
        }
        /// <summary>
        /// 按条件进行查询．
        /// </summary>
        /// <returns>查询的结果集</returns>
        public DataSetInfo SelectEvaluationDate()
        {
            // Passes straight through to the DAO, keeping the result in the shared dsinfo field.
            dsinfo = evaluationDAO.SelectEvaluationDate();
            return dsinfo;
        }
        /// <summary>
        /// 按条件进行查询．
        /// </summary>
        /// <returns>查询的结果集</returns>
        public DataSetInfo SelectEvaluationDateY()
        {
            dsinfo = evaluationDAO.SelectEvaluationDateY();
            return dsinfo;
        }
        /// <summary>
        /// 按条件进行查询．
        /// </summary>
        /// <param name="strEvaluationdate">年度</param>
        /// <returns>查询的结果集</returns>
        public DataSetInfo SelectEvaluationDate(string strEvaluationdate)
        {
            dsinfo = evaluationDAO.SelectEvaluationDate(strEvaluationdate);
            return dsinfo;
        }
        /// <summary>
        /// 增加考核周期．
        /// </summary>
        /// <param name="strEvaluationdate">年度</param>
        /// <returns>插入的结果集</returns>
        public TransitInfo AddEvaluationDate(string strEvaluationdate, string strScope, int nRatio)
        {
            // A nonzero RowsCount means the period already exists. That trinfo is returned as is,
            // so the caller tells a duplicate from an insert by RowsCount and StrException.
            trinfo = evaluationDAO.SelectEvaluationDateConn(strEvaluationdate);
            if (trinfo.StrException != null || trinfo.RowsCount > 0)
            {
                return trinfo;
            }
            trinfo = evaluationDAO.AddEvaluationDate(strEvaluationdate, strScope, nRatio);
            return trinfo;
        }
        /// <summary>
        /// 考核周期锁定．
        /// </summary>
        /// <param name="nEvaluationdate">考核日期</param>
        /// <param name="strLock">锁</param>
        public TransitInfo LockEvaluationDate(int nEvaluationdate, string strLock)
        {
            // When strLock is 锁, scores for the period are computed per department and per staff
            // member before the period is locked. Any other value goes straight to the DAO lock
            // call. strLevel is declared once for the whole run.
            string[] arrProject;
            decimal[] arrDetail;
            string strSum;
            string strLevel = "";
            if (strLock == "锁")
            {
                // Period settings. Only the departmentratio of the first row is used, as the blend
                // weight (divided by 100) in the case where both tables have data.
                dsinfo = eveluationsetDAO.SelectEvaluationDate(nEvaluationdate.ToString());
                if (dsinfo.StrException != null)
                {
                    trinfo.StrException = dsinfo.StrException;
                    return trinfo;
                }
                DataTable dstabe1 = dsinfo.Ds.Tables[0];
                // For each department, the project rows give the score columns (列名) and, in a
                // column named after the department code, the integer weight of each project.
                DataTable departTable = departmentDAO.SelectDepartment();
                //开始计算
                for (int i = 0; i < departTable.Rows.Count; i++)
                {
                    dsinfo = projectB_DAO.Select(departTable.Rows[i]["department"].ToString());
                    if (dsinfo.StrException != null)
                    {
                        trinfo.StrException = dsinfo.StrException;
                        return trinfo;
                    }
                    DataTable projectbtable = dsinfo.Ds.Tables[0];
                    // Rebuilt per department because the number of projects can differ between
                    // departments.
                    arrProject = new string[projectbtable.Rows.Count];
                    arrDetail = new decimal[projectbtable.Rows.Count];
                    for (int j = 0; j < projectbtable.Rows.Count; j++)
                    {
                        arrProject[j] = projectbtable.Rows[j]["列名"].ToString();
                    }
                    dsinfo = staffDAO.GetStaffDepartment(departTable.Rows[i]["department"].ToString());
                    if (dsinfo.StrException != null)
                    {
                        trinfo.StrException = dsinfo.StrException;
                        return trinfo;
                    }
                    // A department with no staff rows writes nothing.
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        DataTable stafftable = dsinfo.Ds.Tables[0];
                        for (int k = 0; k < stafftable.Rows.Count; k++)
                        {
                            // Cleared for each staff member because the averaging branches add
                            // into arrDetail with +=.
                            for (int j = 0; j < arrDetail.Length; j++)
                            {
                                arrDetail[j] = 0;
                            }
                            // depart holds the member's records with leveler "1", the leveler
                            // UpdateEevaluation imports with; only its first row is read.
                            dsinfo = evaluationDAO.SelectEvaluationTongji(stafftable.Rows[k]["人员编号"].ToString(), nEvaluationdate, "1");
                            if (dsinfo.StrException != null)
                            {
                                trinfo.StrException = dsinfo.StrException;
                                return trinfo;
                            }
                            DataTable depart = dsinfo.Ds.Tables[0];
                            // staffdatatable holds the rows returned without a leveler filter.
                            // Which of the four cases below runs depends only on which of the two
                            // tables is empty.
                            dsinfo = evaluationDAO.SelectEvaluationTongji(stafftable.Rows[k]["人员编号"].ToString(), nEvaluationdate);
                            if (dsinfo.StrException != null)
                            {
                                trinfo.StrException = dsinfo.StrException;
                                return trinfo;
                            }
                            DataTable staffdatatable = dsinfo.Ds.Tables[0];
                            // Both tables have rows. Each project value is averaged over
                            // staffdatatable, rounded to two places and multiplied by 20; for
                            // example, values 4 and 5 give 9 / 2 = 4.5, then 90. Values are read
                            // with Convert.ToInt32, so text such as 4.5 throws.
                            if (staffdatatable.Rows.Count > 0 && depart.Rows.Count > 0)
                            {
                                for (int j = 0; j < staffdatatable.Rows.Count; j++)
                                {
                                    for (int r = 0; r < arrDetail.Length; r++)
                                    {
                                        arrDetail[r] += Convert.ToInt32(staffdatatable.Rows[j][arrProject[r]].ToString(), mg.Cu());
                                    }
                                }
                                for (int j = 0; j < arrDetail.Length; j++)
                                {
                                    arrDetail[j] = (Math.Round(arrDetail[j] / staffdatatable.Rows.Count, 2)) * 20;
                                }
                                // The score is the weighted mean of the project values, using the
                                // department weights. For example, values 90 and 70 with weights 3
                                // and 1 give (270 + 70) / 4 = 85. If the weights sum to 0, the
                                // decimal division throws DivideByZeroException.
                                decimal denominator = 0;
                                decimal molecule = 0;
                                for (int j = 0; j < arrDetail.Length; j++)
                                {
                                    denominator += Convert.ToInt32(projectbtable.Rows[j][departTable.Rows[i]["department"].ToString()].ToString().Trim(), mg.Cu());
                                    molecule += arrDetail[j] * Convert.ToInt32(projectbtable.Rows[j][departTable.Rows[i]["department"].ToString()].ToString().Trim(), mg.Cu());
                                }
                                var div = molecule / denominator;
                                strSum = Math.Round(div, 2).ToString(mg.Cu());
                                // The grade is the levelname of the first level row whose levelnum
                                // is at or below the score, so the row order returned by
                                // SelectLevel decides which grade wins. If no row qualifies,
                                // strLevel keeps the value it already had.
                                dsinfo = levelBLL.SelectLevel();
                                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                {
                                    for (int h = 0; h < dsinfo.Ds.Tables[0].Rows.Count; h++)
                                    {
                                        if (div >= Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[h]["levelnum"].ToString().Trim(), mg.Cu()))
                                        {
                                            strLevel = dsinfo.Ds.Tables[0].Rows[h]["levelname"].ToString().Trim();
                                            break;
                                        }
                                    }
                                }
                                // The averaged values, score and grade are saved first, under
                                // leveler "2".
                                trinfo = Addlevaluation(arrProject, arrDetail, stafftable.Rows[k]["人员编号"].ToString(), nEvaluationdate.ToString(mg.Cu()), "2", strSum, strLevel);
                                if (trinfo.StrException != null) return trinfo;
                                // Each project is then blended with the leveler "1" record: value
                                // × (1 − ratio/100) + record value × ratio/100, in decimal. For
                                // example, ratio 30, average 90 and record 60 give 63 + 18 = 81.
                                for (int j = 0; j < arrDetail.Length; j++)
                                {
                                    arrDetail[j] = arrDetail[j] * (1 - (decimal)Convert.ToInt32(dstabe1.Rows[0]["departmentratio"].ToString(), mg.Cu()) / 100)
                                        + (decimal)Convert.ToInt32(depart.Rows[0][arrProject[j]].ToString(), mg.Cu()) * Convert.ToInt32(dstabe1.Rows[0]["departmentratio"].ToString(), mg.Cu()) / 100;
                                }
                                // Score and grade are recomputed from the blended values, using
                                // the same weights and level rule as before the blend.
                                denominator = 0;
                                molecule = 0;
                                for (int j = 0; j < arrDetail.Length; j++)
                                {
                                    denominator += Convert.ToInt32(projectbtable.Rows[j][departTable.Rows[i]["department"].ToString()].ToString().Trim(), mg.Cu());
                                    molecule += arrDetail[j] * Convert.ToInt32(projectbtable.Rows[j][departTable.Rows[i]["department"].ToString()].ToString().Trim(), mg.Cu());
                                }
                                div = molecule / denominator;
                                strSum = Math.Round(div, 2).ToString(mg.Cu());
                                dsinfo = levelBLL.SelectLevel();
                                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                {
                                    for (int h = 0; h < dsinfo.Ds.Tables[0].Rows.Count; h++)
                                    {
                                        if (div >= Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[h]["levelnum"].ToString().Trim(), mg.Cu()))
                                        {
                                            strLevel = dsinfo.Ds.Tables[0].Rows[h]["levelname"].ToString().Trim();
                                            break;
                                        }
                                    }
                                }
                                // The blended result is saved under leveler "0".
                                trinfo = Addlevaluation(arrProject, arrDetail, stafftable.Rows[k]["人员编号"].ToString(), nEvaluationdate.ToString(), "0", strSum, strLevel);
                                if (trinfo.StrException != null) return trinfo;
                            }
                            //历史有单位，近1年没有人员的单位．
                            else if (staffdatatable.Rows.Count == 0 && depart.Rows.Count > 0)
                            {
                                // Only the leveler "1" record exists: its project values, score
                                // and grade are copied unchanged to leveler "0". Convert.ToDecimal
                                // here accepts fractional text.
                                for (int j = 0; j < arrDetail.Length; j++)
                                {
                                    arrDetail[j] = Convert.ToDecimal(depart.Rows[0][arrProject[j]].ToString(), mg.Cu());
                                }
                                strSum = depart.Rows[0]["考核得分"].ToString();
                                strLevel = depart.Rows[0]["考核等第"].ToString();
                                trinfo = Addlevaluation(arrProject, arrDetail, stafftable.Rows[k]["人员编号"].ToString(), nEvaluationdate.ToString(mg.Cu()), "0", strSum, strLevel);
                                if (trinfo.StrException != null) return trinfo;
                            }
                            //新单位，近1年有人员，没有历史的数据的单位
                            else if (staffdatatable.Rows.Count > 0 && depart.Rows.Count == 0)
                            {
                                // Only the unfiltered rows exist: the same averaging, weighting
                                // and grading as the first case, without the blend. The one result
                                // is saved under both leveler "2" and leveler "0".
                                for (int j = 0; j < staffdatatable.Rows.Count; j++)
                                {
                                    for (int r = 0; r < arrDetail.Length; r++)
                                    {
                                        arrDetail[r] += Convert.ToInt32(staffdatatable.Rows[j][arrProject[r]].ToString(), mg.Cu());
                                    }
                                }
                                for (int j = 0; j < arrDetail.Length; j++)
                                {
                                    arrDetail[j] = (Math.Round(arrDetail[j] / staffdatatable.Rows.Count, 2)) * 20;
                                }
                                decimal denominator = 0;
                                decimal molecule = 0;
                                for (int j = 0; j < arrDetail.Length; j++)
                                {
                                    denominator += Convert.ToInt32(projectbtable.Rows[j][departTable.Rows[i]["department"].ToString()].ToString().Trim(), mg.Cu());
                                    molecule += arrDetail[j] * Convert.ToInt32(projectbtable.Rows[j][departTable.Rows[i]["department"].ToString()].ToString().Trim(), mg.Cu());
                                }
                                var div = molecule / denominator;
                                strSum = Math.Round(div, 2).ToString(mg.Cu());
                                dsinfo = levelBLL.SelectLevel();
                                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                                {
                                    for (int h = 0; h < dsinfo.Ds.Tables[0].Rows.Count; h++)
                                    {
                                        if (div >= Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[h]["levelnum"].ToString().Trim(), mg.Cu()))
                                        {
                                            strLevel = dsinfo.Ds.Tables[0].Rows[h]["levelname"].ToString().Trim();
                                            break;
                                        }
                                    }
                                }
                                trinfo = Addlevaluation(arrProject, arrDetail, stafftable.Rows[k]["人员编号"].ToString(), nEvaluationdate.ToString(mg.Cu()), "2", strSum, strLevel);
                                if (trinfo.StrException != null) return trinfo;
                                trinfo = Addlevaluation(arrProject, arrDetail, stafftable.Rows[k]["人员编号"].ToString(), nEvaluationdate.ToString(mg.Cu()), "0", strSum, strLevel);
                                if (trinfo.StrException != null) return trinfo;
                            }
                            else
                            {
                                // Neither table has rows: every project value and the score become
                                // -1 and the grade 无等级, saved under leveler "0".
                                for (int j = 0; j < arrDetail.Length; j++)
                                {
                                    arrDetail[j] = -1;
                                }
                                strSum = "-1";
                                strLevel = "无等级";
                                trinfo = Addlevaluation(arrProject, arrDetail, stafftable.Rows[k]["人员编号"].ToString(), nEvaluationdate.ToString(mg.Cu()), "0", strSum, strLevel);
                                if (trinfo.StrException != null) return trinfo;
                            }
                        }
                    }
                }
            }
            // Runs after the calculation. If the calculation or a save returns early on an error,
            // the period is not locked.
            trinfo = evaluationDAO.LockEvaluationDate(nEvaluationdate, strLock);
            return trinfo;
        }

        /// <summary>
        /// 删除考核周期．
        /// </summary>
        /// <param name="strEvaluationdate">年度</param>
        /// <returns>删除的结果集</returns>
        public TransitInfo DelEvaluationDate(string strEvaluationdate)
        {
            // Passes the period straight to the DAO; nothing here checks whether it exists or is
            // locked.
            trinfo = evaluationDAO.DelEvaluationDate(strEvaluationdate);
            return trinfo;
        }
        /// <summary>
        /// 按条件进行查询．
        /// </summary>
        /// <param name="strLock">0表示非锁定，1锁定</param>
        /// <returns>查询的结果集</returns>
        public DataSetInfo SelectEvaluationDateLock(string strLock)
        {
            dsinfo = evaluationDAO.SelectEvaluationDateLock(strLock);
            return dsinfo;
        }
        /// <summary>
        /// 在evaluation中增加字段
        /// </summary>
        /// <param name="strproject">字段名</param>
        /// <returns>插入的结果集．</returns>
        public TransitInfo InsProject(string strproject)
        {
            // Result codes on the shared trinfo. ColumnsCount 1 means the column already existed
            // and nothing was added. After an add, ColumnsCount 0 with ColumnsNum 1 means the
            // column is now present.
            if (publicclassDAO.ExistProject("kh_evaluation", strproject))
            {
                trinfo.ColumnsCount = 1;
                return trinfo;
            }
            else
            {
                trinfo = evaluationDAO.InsProject(strproject);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
                // Existence is checked again after the DAO call. If the column is still missing,
                // trinfo is returned as the DAO set it, without these codes.
                if (publicclassDAO.ExistProject("kh_evaluation", strproject))
                {
                    trinfo.ColumnsCount = 0;
                    trinfo.ColumnsNum = 1;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 在evaluation中删除字段
        /// </summary>
        /// <param name="strProject">字段名</param>
        /// <returns>删除的结果集．</returns>
        public TransitInfo DelProject(string strProject)
        {
            // After the delete, ColumnsNum 1 means the column is gone and 0 means it is still
            // present. ColumnsCount is set to 0 on every path past the error check.
            trinfo = evaluationDAO.DelProject(strProject);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            if (publicclassDAO.ExistProject("kh_evaluation", strProject))
            {
                trinfo.ColumnsNum = 0;
            }
            else
            {
                trinfo.ColumnsNum = 1;
            }
            trinfo.ColumnsCount = 0;
            return trinfo;
        }
        /// <summary>
        /// 按条件进行查询．
        /// </summary>
        /// <param name="strEvaluationdate">年度</param>
        /// <returns>查询的结果集</returns>
        public DataSetInfo SelectEvaluationDateYear(string strEvaluationdate)
        {
            dsinfo = evaluationDAO.SelectEvaluationDateYear(strEvaluationdate);
            return dsinfo;
        }
        /// <summary>
        ///  年度查询
        /// </summary>
        /// <param name="strEvaluationdate">年度</param>
        /// <param name="strDepartment">单位的代码．</param>
        /// <param name="strLeveler">编辑</param>
        /// <returns>查询的结果集</returns>
        public DataSetInfo SelectEvaluation(string strEvaluationdate, string strDepartment, string strLeveler)
        {
            dsinfo = evaluationDAO.SelectEvaluation(strEvaluationdate, strDepartment, strLeveler);
            return dsinfo;
        }
        /// <summary>
        /// 插入考核信息．
        /// </summary>
        /// <param name="arrProject">项目的集合．</param>
        /// <param name="arrDetail">项目的集合．</param>
        /// <param name="strZhengjian">身份证号．</param>
        /// <param name="strDate">时间</param>
        /// <param name="strLeveler">编辑</param>
        /// <param name="strSum">得分</param>
        /// <param name="strLevel">等级</param>
        /// <returns>插入的结果集．</returns>
        public TransitInfo Addlevaluation(string[] arrProject, decimal[] arrDetail, string strZhengjian, string strDate, string strLeveler, string strSum, string strLevel)
        {
            // Works as an upsert keyed by staff id, date and leveler. An existing record is
            // updated through its id with the new project values, score and grade; otherwise a new
            // record is inserted.
            dsinfo = evaluationDAO.SelectEvaluationLeveler(strZhengjian, strDate, strLeveler);
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // If several records share the key, only the first returned row is updated.
                trinfo = evaluationDAO.Updateevaluation(arrProject, arrDetail, dsinfo.Ds.Tables[0].Rows[0]["id"].ToString().Trim(), strSum, strLevel);
            }
            else
            {
                // For an insert, the staff id is looked up to get the name (姓名) and department
                // (所属机构) that are stored with the new record.
                dsinfo = staffDAO.GetStaffStaffId(strZhengjian);
                if (dsinfo.StrException != null)
                {
                    trinfo.StrException = dsinfo.StrException;
                    return trinfo;
                }
                // If the staff id is unknown, nothing is written and an empty trinfo is returned.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    trinfo = evaluationDAO.Addevaluation(arrProject, arrDetail, strZhengjian, dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString().Trim(), dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString().Trim(), strDate, strLeveler, strSum, strLevel);
                }
                else
                {
                    trinfo = new TransitInfo();
                }
            }
            return trinfo;
        }
    }
}
