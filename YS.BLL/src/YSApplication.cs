/*
 * Coordinates printing applications and the operation log kept for each: it calls one DAO for the
 * application rows and another for the operation records, and writes a log entry after each
 * successful insert, state change or paper change. Each method stores the DAO result in the trinfo
 * or dsinfo field and returns it, so these fields hold only the latest result and carry nothing
 * between calls. Errors travel as StrException on the returned object rather than as exceptions,
 * and every multi-step method stops at the first non-null StrException. The search methods map the
 * literal "所有" to a wider query, and one of them renames and drops columns for display.
 */
using GARTATRO.Model;
using System;

namespace YS.BLL
{
    public class YSApplication
    {
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Overwritten by every write method; callers should read the returned object rather than
        /// keep a reference to this field.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly YS.DAL_SQL.YsApplicationDAO ys_applicationDAO = new YS.DAL_SQL.YsApplicationDAO();
        private readonly YS.DAL_SQL.YsOperationDAO ys_operationDAO = new YS.DAL_SQL.YsOperationDAO();

        public TransitInfo InsApplication(string staffid, string staffname, string department, string categories, string name, string pagetype, string pagedouble, int eachnumber, int copyiesnumber, string folder, string filename, string state, string remarks)
        {
            // The page total is computed here as each-count times copies, for example 10 pages
            // each and 3 copies gives 30, and the caller cannot supply it separately. The remarks
            // argument is not sent with the insert; it is only written to the operation log below.
            trinfo = ys_applicationDAO.InsApplication(staffid, staffname, department, categories, name, pagetype, pagedouble, eachnumber, copyiesnumber, eachnumber * copyiesnumber, folder, filename, state);
            if (trinfo.StrException != null) return trinfo;
            // A blank RowId means the insert returned no key, so no log entry is written and the
            // insert result is returned as it is.
            if (string.IsNullOrWhiteSpace(trinfo.RowId) == false)
            {
                //获取申请单
                dsinfo = ys_applicationDAO.SelectApplicationId(trinfo.RowId);
                // The application row already exists at this point; only the error is reported,
                // and no log entry is written for it.
                if (dsinfo.StrException != null)
                {
                    trinfo.StrException = dsinfo.StrException;
                    return trinfo;
                }
                // The log entry takes the id, staff, state and application time from the stored
                // first row rather than from the arguments, so it matches what the database kept.
                // The result of this insert replaces the application insert result.
                trinfo = ys_operationDAO.InsOperation(dsinfo.Ds.Tables[0].Rows[0]["id"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["staffname"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["state"].ToString(), remarks, Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["applicationtime"].ToString(), mg.Cu()));
            }
            return trinfo;
        }

        public TransitInfo UpdateState(string strId, string strState, string strRemarks, string strStaffid, string strStaffname, string strPlace)
        {
            // The log entry is written only when the update changed at least one row, so an
            // unknown id returns the update result with no log.
            trinfo = ys_applicationDAO.UpdateState(strId, strState, strPlace);
            if (trinfo.StrException != null) return trinfo;
            if (trinfo.SuccessRows > 0)
            {
                // Appends the place to the remarks, so "urgent" with place "A-3" becomes "urgent
                // 存放位置：A-3". Trim removes the leading space when the remarks are empty or null.
                if (string.IsNullOrWhiteSpace(strPlace) == false)
                { strRemarks = (strRemarks + " 存放位置：" + strPlace).Trim(); }
                trinfo = ys_operationDAO.InsOperation(strId, strStaffid, strStaffname, strState, strRemarks, DateTime.Now);
            }
            return trinfo;
        }

        public TransitInfo UpdatePaper(string strId, string strStaffid, string strStaffname, string pagetype, string pagedouble, int eachnumber, int copyiesnumber)
        {
            trinfo = ys_applicationDAO.UpdatePaper(strId, pagetype, pagedouble, eachnumber, copyiesnumber);
            if (trinfo.StrException != null) return trinfo;
            if (trinfo.SuccessRows > 0)
            {
                // A fixed description goes into the state slot of the log entry, and the remarks
                // are empty.
                trinfo = ys_operationDAO.InsOperation(strId, strStaffid, strStaffname, "更新纸张规格数量", "", DateTime.Now);
            }
            return trinfo;
        }

        /// <summary>
        /// A direct update with no operation log entry, unlike the state and paper updates.
        /// </summary>
        public TransitInfo UpdateEvaluate(string strId, string evaluate)
        {
            trinfo = ys_applicationDAO.UpdateEvaluate(strId, evaluate);
            return trinfo;
        }

        public DataSetInfo SelectApplicationOut(string staffid, string state)
        {
            dsinfo = ys_applicationDAO.SelectApplicationOut(staffid, state);
            return dsinfo;
        }

        public DataSetInfo SelectApplication(string strStaffid, string strState)
        {
            dsinfo = ys_applicationDAO.SelectApplication(strStaffid, strState);
            return dsinfo;
        }

        public DataSetInfo SelectApplication(string strStaffid, string[] arrState)
        {
            dsinfo = ys_applicationDAO.SelectApplication(strStaffid, arrState);
            return dsinfo;
        }

        public DataSetInfo SelectApplicationState(string strState)
        {
            dsinfo = ys_applicationDAO.SelectApplicationState(strState);
            return dsinfo;
        }

        public DataSetInfo SelectApplicationDepart(string[] arrDepartment, string strState)
        {
            dsinfo = ys_applicationDAO.SelectApplicationDepart(arrDepartment, strState);
            return dsinfo;
        }

        /// <summary>
        /// Picks one of four DAO queries. An exact match of "所有" for department or category drops
        /// that filter, and staff, date range and state are always passed on.
        /// </summary>
        public DataSetInfo SelectApplication(string strStaff, string strDepartment, string strCategories, DateTime dtDateStar, DateTime dtDateEnd, string strState)
        {
            if (strDepartment == "所有")
            {
                if (strCategories == "所有")
                {
                    dsinfo = ys_applicationDAO.SelectApplication(strStaff, dtDateStar, dtDateEnd, strState);
                }
                else
                {
                    dsinfo = ys_applicationDAO.SelectApplicationC(strStaff, strCategories, dtDateStar, dtDateEnd, strState);
                }
            }
            else
            {
                if (strCategories == "所有")
                {
                    dsinfo = ys_applicationDAO.SelectApplicationD(strStaff, strDepartment, dtDateStar, dtDateEnd, strState);
                }
                else
                {
                    dsinfo = ys_applicationDAO.SelectApplication(strStaff, strDepartment, strCategories, dtDateStar, dtDateEnd, strState);
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Uses the same four-way choice as the search above, then reshapes the result table for
        /// display or export.
        /// </summary>
        public DataSetInfo SelectApplicationOut(string strStaff, string strDepartment, string strCategories, DateTime dtDateStar, DateTime dtDateEnd, string strState)
        {
            if (strDepartment == "所有")
            {
                if (strCategories == "所有")
                {
                    dsinfo = ys_applicationDAO.SelectApplication(strStaff, dtDateStar, dtDateEnd, strState);
                }
                else
                {
                    dsinfo = ys_applicationDAO.SelectApplicationC(strStaff, strCategories, dtDateStar, dtDateEnd, strState);
                }
            }
            else
            {
                if (strCategories == "所有")
                {
                    dsinfo = ys_applicationDAO.SelectApplicationD(strStaff, strDepartment, dtDateStar, dtDateEnd, strState);
                }
                else
                {
                    dsinfo = ys_applicationDAO.SelectApplication(strStaff, strDepartment, strCategories, dtDateStar, dtDateEnd, strState);
                }
            }
            // Returns before touching Ds, because a failed query may carry no table.
            if (dsinfo.StrException != null) return dsinfo;

            // Columns are renamed in place to Chinese headers. If a named column is missing, the
            // indexer returns null and the rename throws.
            dsinfo.Ds.Tables[0].Columns["id"].ColumnName = "申请单号";
            dsinfo.Ds.Tables[0].Columns["applicationtime"].ColumnName = "申请时间";
            dsinfo.Ds.Tables[0].Columns["staffid"].ColumnName = "申请人编号";
            dsinfo.Ds.Tables[0].Columns["staffname"].ColumnName = "申请人姓名";
            dsinfo.Ds.Tables[0].Columns["department"].ColumnName = "所属机构";
            dsinfo.Ds.Tables[0].Columns["categories"].ColumnName = "类别";
            dsinfo.Ds.Tables[0].Columns["name"].ColumnName = "项目名称";
            dsinfo.Ds.Tables[0].Columns["pagetype"].ColumnName = "纸张规格";
            dsinfo.Ds.Tables[0].Columns["pagedouble"].ColumnName = "是否双面";
            dsinfo.Ds.Tables[0].Columns["eachnumber"].ColumnName = "每份页数";
            dsinfo.Ds.Tables[0].Columns["copyiesnumber"].ColumnName = "份数";
            dsinfo.Ds.Tables[0].Columns["pagenumber"].ColumnName = "用纸张数";
            dsinfo.Ds.Tables[0].Columns["state"].ColumnName = "处理状态";
            dsinfo.Ds.Tables[0].Columns["remarks"].ColumnName = "备注";
            dsinfo.Ds.Tables[0].Columns["place"].ColumnName = "存放位置";
            dsinfo.Ds.Tables[0].Columns["evaluate"].ColumnName = "评价";
            // Removing a column that does not exist throws, so the query must return all five of
            // these columns.
            dsinfo.Ds.Tables[0].Columns.Remove("folder");
            dsinfo.Ds.Tables[0].Columns.Remove("filename");
            dsinfo.Ds.Tables[0].Columns.Remove("A1");
            dsinfo.Ds.Tables[0].Columns.Remove("A2");
            dsinfo.Ds.Tables[0].Columns.Remove("A3");
            return dsinfo;
        }

        public DataSetInfo SelectApplication(string strId)
        {
            dsinfo = ys_applicationDAO.SelectApplicationId(strId);
            return dsinfo;
        }

        public DataSetInfo SelectOperation(string appid)
        {
            dsinfo = ys_operationDAO.SelectOperation(appid);
            return dsinfo;
        }

        /// <summary>
        /// The application is deleted first, and its operation rows only after that succeeds. A
        /// delete that matches no row still goes on to delete the operation rows.
        /// </summary>
        public TransitInfo DelId(string strId)
        {
            trinfo = ys_applicationDAO.DelId(strId);
            if (trinfo.StrException != null) return trinfo;
            trinfo = ys_operationDAO.DelAppId(strId);
            return trinfo;
        }
    }
}
