/*
 * Manages attendance-list data: it adds, renames and drops project columns on the
 * kq_attendancelist table, queries attendance for a staff, department and date range, and checks
 * imported Excel rows before upload. Every query and update goes through the DAO fields, and each
 * result comes back in a transitinfo or datasetinfo whose strException is non-null on failure.
 * Before returning, the query methods append a blank row and then a row labelled "合计" that holds
 * totals from a second sum query. The trinfo and dsinfo fields are shared by all methods of an
 * instance, and each call overwrites them. Date strings are turned into integers by removing their
 * dashes.
 */
using System;

namespace KQ.BLL
{
    public class KQ_Attendancelist
    {
        /// <summary>
        /// Runs every attendance-list query and update used below.
        /// </summary>
        KQ.DAL_SQL.kq_attendancelistDAO attendancelistDAO = new KQ.DAL_SQL.kq_attendancelistDAO();
        /// <summary>
        /// Shared result holders that each method reassigns and returns, so a result from one call
        /// is replaced by the next call on the same instance.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Records exceptions from date parsing, keyed by a file and method label.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        GARTATRO.DAL_SQL.ls_staffDAO staffDAO = new GARTATRO.DAL_SQL.ls_staffDAO();
        /// <summary>
        /// Its selectproject looks up a named column on a named table and reports the match in
        /// columnscount.
        /// </summary>
        GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();
        /// <summary>
        /// Supplies the configured project field list that dsformant checks imports against.
        /// </summary>
        KQ.DAL_SQL.kq_projectB_DAO projectB_DAO = new KQ.DAL_SQL.kq_projectB_DAO();

        /// <summary>
        /// Adds a project column. The result has columnscount &gt; 0 when the column already
        /// existed, and columnscount 0 with columnsnum 1 once it was added and found again.
        /// </summary>
        public GARTATRO.Model.transitinfo insproject(string strproject)
        {
            #region 是否已添加此字段
            // A lookup error or an existing column ends the call here, so a duplicate name never
            // reaches the ALTER step.
            trinfo = publicclassDAO.selectproject("kq_attendancelist", strproject);
            if (trinfo.strException == null)
            {
                if (trinfo.columnscount > 0) return trinfo;
            }
            else
            {
                return trinfo;
            }
            #endregion

            #region 添加字段
            // Doubling "]" keeps a name containing "]" inside the bracket-quoted identifier, so a
            // name like a]b becomes [a]]b].
            string strcolumn = strproject == null ? null : strproject.Replace("]", "]]");
            // These two count columns are whole numbers; every other project stores amounts as
            // dec(18,2).
            if (strproject == "迟到次数" || strproject == "早退次数")
            {
                trinfo = attendancelistDAO.insproject("[" + strcolumn + "] int");
            }
            else
            {
                trinfo = attendancelistDAO.insproject("[" + strcolumn + "] dec(18,2)");
            }
            if (trinfo.strException != null) return trinfo;
            #endregion

            #region 添加默认值
            // Receives the raw, unescaped name, not strcolumn.
            trinfo = attendancelistDAO.editAdddefault(strproject);
            if (trinfo.strException != null) return trinfo;
            #endregion


            #region 结果集
            // Re-reads the column to confirm the add. columnscount is reset to 0 so that callers
            // can tell this success apart from the early "already exists" return.
            trinfo = publicclassDAO.selectproject("kq_attendancelist", strproject);
            if (trinfo.strException != null) return trinfo;
            if (trinfo.columnscount > 0)
            {
                trinfo.columnscount = 0;
                trinfo.columnsnum = 1;
            }

            return trinfo;
            #endregion
        }


        /// <summary>
        /// Drops a project column and reports columnsnum 1 when a follow-up lookup no longer finds
        /// it, or 0 when it is still there.
        /// </summary>
        public GARTATRO.Model.transitinfo delproject(string strProject)
        {
            trinfo = attendancelistDAO.delproject(strProject);
            if (trinfo.strException != null) return trinfo;

            #region 结果集
            trinfo = publicclassDAO.selectproject("kq_attendancelist", strProject);
            if (trinfo.strException != null) return trinfo;
            if (trinfo.columnscount > 0) trinfo.columnsnum = 0;
            else trinfo.columnsnum = 1;

            // Cleared in both cases, so callers read the outcome from columnsnum alone.
            trinfo.columnscount = 0;

            return trinfo;
            #endregion
        }


        /// <summary>
        /// Renames a project column. It uses the same result convention as insproject: columnscount
        /// &gt; 0 means the new name was already taken and nothing changed.
        /// </summary>
        public GARTATRO.Model.transitinfo updateproject(string oldstrproject, string newstrproject)
        {
            // Checks the target name first, because renaming onto an existing column must be
            // refused.
            trinfo = publicclassDAO.selectproject("kq_attendancelist", newstrproject);
            if (trinfo.strException == null)
            {
                if (trinfo.columnscount > 0) return trinfo;
            }
            else
            {
                return trinfo;
            }

            trinfo = attendancelistDAO.updateproject(oldstrproject, newstrproject);
            if (trinfo.strException != null) return trinfo;

            #region 结果集
            // Success is confirmed by finding the new name, not by the absence of the old one.
            trinfo = publicclassDAO.selectproject("kq_attendancelist", newstrproject);
            if (trinfo.strException != null) return trinfo;
            if (trinfo.columnscount > 0)
            {
                trinfo.columnscount = 0;
                trinfo.columnsnum = 1;
            }
            return trinfo;
            #endregion
        }

        public GARTATRO.Model.datasetinfo selectAttendance(string strStaff)
        {
            dsinfo = attendancelistDAO.selectattendance(strStaff);
            return dsinfo;
        }

        /// <summary>
        /// Returns one staff member's records in a date range, followed by a blank row and a totals
        /// row.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectAttendance(string strStaff, string strDateStar, string strDateEnd)
        {
            int nDateStar, nDateEnd;
            try
            {
                // Removing dashes turns a yyyy-MM-dd string into an eight-digit int that orders
                // the same way as the dates. A null or non-numeric string throws and is handled by
                // the catch below.
                nDateStar = Convert.ToInt32(strDateStar.Replace("-", ""));
                nDateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""));
            }
            catch (Exception ex)
            {
                exlog.insexception("KQ_Attendancelist.cs selectattendance", ex.Message);
                // The failure is reported on the shared dsinfo field, not on a fresh object.
                dsinfo.strException = "日期格式有误。";
                return dsinfo;
            }
            #region 考勤记录
            dsinfo = attendancelistDAO.selectattendance(strStaff, nDateStar, nDateEnd);
            if (dsinfo.strException != null) return dsinfo;
            #region 加合计行
            System.Data.DataSet ds = dsinfo.ds;
            if (ds != null)
            {
                // The blank and totals rows are added only when there is at least one record; an
                // empty table is returned unchanged.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // This empty row separates the records from the totals row that follows.
                    System.Data.DataRow drsum = ds.Tables[0].NewRow();
                    ds.Tables[0].Rows.Add(drsum);
                    // The first seven columns are fixed descriptive columns, and project columns
                    // start at index 7. The sum query returns one row whose columns line up with
                    // those project columns starting at 0.
                    if (ds.Tables[0].Columns.Count > 7)
                    {
                        GARTATRO.Model.datasetinfo dsinfosumx = attendancelistDAO.selectattendancesum(strStaff, nDateStar, nDateEnd);
                        System.Data.DataSet dssumx = dsinfosumx.ds;
                        System.Data.DataRow drx = ds.Tables[0].NewRow();
                        drx[1] = "合计";

                        // Maps sum column i-7 to table column i. With 10 columns, sum columns 0, 1
                        // and 2 fill table columns 7, 8 and 9.
                        for (int i = 7; i < ds.Tables[0].Columns.Count; i++)
                        {
                            drx[i] = dssumx.Tables[0].Rows[0][i - 7].ToString();
                        }
                        ds.Tables[0].Rows.Add(drx);
                    }
                    else
                    {
                        // With no project columns there is nothing to total, so a second blank row
                        // stands in for the totals row.
                        System.Data.DataRow drx = ds.Tables[0].NewRow();
                        ds.Tables[0].Rows.Add(drx);
                    }
                }
            }
            #endregion
            // A fresh datasetinfo carries only the dataset, so no fields from the DAO result are
            // passed on.
            dsinfo = new GARTATRO.Model.datasetinfo();
            dsinfo.ds = ds;
            #endregion
            return dsinfo;
        }

        /// <summary>
        /// Department variant of the range query. Here the result has six fixed columns, so project
        /// totals start at index 6.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectAttendance(string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            int nDateStar, nDateEnd;
            try
            {
                nDateStar = Convert.ToInt32(strDateStar.Replace("-", ""));
                nDateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""));
            }
            catch (Exception ex)
            {
                exlog.insexception("KQ_Attendancelist.cs selectAttendance", ex.Message);
                dsinfo.strException = "日期格式有误。";
                return dsinfo;
            }

            #region 考勤记录
            dsinfo = attendancelistDAO.selectattendance(strStaff, strDepartment, nDateStar, nDateEnd);
            // A null dataset is reported as "no data" and is not left for the caller to
            // dereference.
            if (dsinfo.ds == null)
            {
                dsinfo.strException = "未查到数据。";
                return dsinfo;
            }
            #region 加合计行
            System.Data.DataSet ds = dsinfo.ds;
            if (ds.Tables[0].Rows.Count > 0)
            {
                System.Data.DataRow drsum = ds.Tables[0].NewRow();
                ds.Tables[0].Rows.Add(drsum);
                if (ds.Tables[0].Columns.Count > 6)
                {
                    GARTATRO.Model.datasetinfo dsinfosumx = attendancelistDAO.selectattendancesum(strStaff, strDepartment, nDateStar, nDateEnd);
                    System.Data.DataSet dssumx = dsinfosumx.ds;
                    System.Data.DataRow drx = ds.Tables[0].NewRow();
                    drx[1] = "合计";
                    // Maps sum column i-6 to table column i.
                    for (int i = 6; i < ds.Tables[0].Columns.Count; i++)
                    {
                        drx[i] = dssumx.Tables[0].Rows[0][i - 6].ToString();
                    }
                    ds.Tables[0].Rows.Add(drx);
                }
                else
                {
                    System.Data.DataRow drx = ds.Tables[0].NewRow();
                    ds.Tables[0].Rows.Add(drx);
                }
            }

            #endregion
            dsinfo = new GARTATRO.Model.datasetinfo();
            dsinfo.dsrowscount = trinfo.rowscount;
            dsinfo.ds = ds;
            #endregion
            return dsinfo;
        }

        /// <summary>
        /// Paged department query. selectconn counts matching rows, Allowpage turns that count and
        /// the page request into a start offset, and the page query then fetches Record_Per_Page
        /// rows from that offset.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectAttendance(int Record_Per_Page, int nPage, string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            int nDateStar, nDateEnd;
            try
            {
                nDateStar = Convert.ToInt32(strDateStar.Replace("-", ""));
                nDateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""));
            }
            catch (Exception ex)
            {
                exlog.insexception("KQ_Attendancelist.cs selectAttendance", ex.Message);
                dsinfo.strException = "日期格式有误。";
                return dsinfo;
            }
            // The total row count is needed before paging, both to compute the offset and to
            // return to the caller as dsrowscount.
            trinfo = attendancelistDAO.selectconn(strStaff, strDepartment, nDateStar, nDateEnd);
            if (trinfo.strException != null)
            {
                dsinfo.strException = trinfo.strException;
                return dsinfo;
            }

            GARTATRO.BLL.LS_Allowpaging allowpageBLL = new GARTATRO.BLL.LS_Allowpaging();
            GARTATRO.Model.allowpaging allowpage = allowpageBLL.Allowpage(trinfo.rowscount, Record_Per_Page, nPage);
            // A positive nException from the paging helper means the page request could not be
            // placed within the row count.
            if (allowpage.nException > 0)
            {
                dsinfo.strException = "分页异常。";
                return dsinfo;
            }

            dsinfo = attendancelistDAO.selectattendance(allowpage.nPageStart, Record_Per_Page, strStaff, strDepartment, nDateStar, nDateEnd);
            if (dsinfo.ds == null)
            {
                dsinfo.strException = "未查到数据。";
                return dsinfo;
            }

            #region 考勤记录
            #region 加合计行

            System.Data.DataSet ds = dsinfo.ds;
            if (ds.Tables[0].Rows.Count > 0)
            {
                System.Data.DataRow drsum = ds.Tables[0].NewRow();
                ds.Tables[0].Rows.Add(drsum);
                // Totals come from the whole date range rather than the current page, because the
                // sum query receives no paging arguments.
                if (ds.Tables[0].Columns.Count > 7)
                {
                    GARTATRO.Model.datasetinfo dsinfosumx = attendancelistDAO.selectattendancesum(strStaff, strDepartment, nDateStar, nDateEnd);
                    System.Data.DataSet dssumx = dsinfosumx.ds;
                    System.Data.DataRow drx = ds.Tables[0].NewRow();
                    drx[1] = "合计";
                    for (int i = 7; i < ds.Tables[0].Columns.Count; i++)
                    {
                        drx[i] = dssumx.Tables[0].Rows[0][i - 7].ToString();
                    }
                    ds.Tables[0].Rows.Add(drx);
                }
                else
                {
                    System.Data.DataRow drx = ds.Tables[0].NewRow();

                    ds.Tables[0].Rows.Add(drx);
                }
            }
            #endregion
            dsinfo = new GARTATRO.Model.datasetinfo();
            // Reports the full match count, not the page size, so a pager can work out the number
            // of pages.
            dsinfo.dsrowscount = trinfo.rowscount;
            dsinfo.ds = ds;
            #endregion


            return dsinfo;
        }

        /// <summary>
        /// Paged query narrowed further by strCheck. It adds no blank or totals rows, so the page
        /// holds data rows only.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectAttendance(int Record_Per_Page, int nPage, string strStaff, string strDepartment, string strDateStar, string strDateEnd, string strCheck)
        {
            int nDateStar, nDateEnd;
            try
            {
                nDateStar = Convert.ToInt32(strDateStar.Replace("-", ""));
                nDateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""));
            }
            catch (Exception ex)
            {
                exlog.insexception("KQ_Attendancelist.cs selectAttendance", ex.Message);
                dsinfo.strException = "日期格式有误。";
                return dsinfo;
            }
            // strCheck is passed to both the count and the page query so that the count matches
            // the rows being paged.
            trinfo = attendancelistDAO.selectconn(strStaff, strDepartment, nDateStar, nDateEnd, strCheck);
            if (trinfo.strException != null)
            {
                dsinfo.strException = trinfo.strException;
                return dsinfo;
            }
            GARTATRO.BLL.LS_Allowpaging allowpageBLL = new GARTATRO.BLL.LS_Allowpaging();
            GARTATRO.Model.allowpaging allowpage = allowpageBLL.Allowpage(trinfo.rowscount, Record_Per_Page, nPage);
            if (allowpage.nException > 0)
            {
                dsinfo.strException = "分页有误。";
                return dsinfo;
            }
            #region 考勤记录
            dsinfo = attendancelistDAO.selectattendance(allowpage.nPageStart, Record_Per_Page, strStaff, strDepartment, nDateStar, nDateEnd, strCheck);
            if (dsinfo.ds == null)
            {
                dsinfo.strException = "未查到数据。";
                return dsinfo;
            }
            dsinfo.dsrowscount = trinfo.rowscount;
            return dsinfo;
            #endregion
        }


        /// <summary>
        /// Returns per-row range totals with two fixed leading columns, followed by a blank row and
        /// a grand-total row.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectAttendance_sum(string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            int nDateStar, nDateEnd;
            try
            {
                nDateStar = Convert.ToInt32(strDateStar.Replace("-", ""));
                nDateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""));
            }
            catch (Exception ex)
            {
                exlog.insexception("KQ_Attendancelist.cs selectAttendance_sum", ex.Message);
                dsinfo.strException = "日期格式有误。";
                return dsinfo;
            }

            #region 考勤记录
            dsinfo = attendancelistDAO.selectattendance_sum(strStaff, strDepartment, nDateStar, nDateEnd);
            if (dsinfo.ds == null)
            {
                dsinfo.strException = "未查到数据。";
                return dsinfo;
            }
            #region 加合计行
            System.Data.DataSet ds = dsinfo.ds;
            // The count is taken before the blank and totals rows are added, so dsrowscount
            // reflects data rows only.
            int nsums = ds.Tables[0].Rows.Count;
            if (nsums > 0)
            {
                System.Data.DataRow drsum = ds.Tables[0].NewRow();
                ds.Tables[0].Rows.Add(drsum);
                if (ds.Tables[0].Columns.Count > 2)
                {
                    GARTATRO.Model.datasetinfo dsinfosumx = attendancelistDAO.selectattendancesum_sum(strStaff, strDepartment, nDateStar, nDateEnd);
                    System.Data.DataSet dssumx = dsinfosumx.ds;
                    System.Data.DataRow drx = ds.Tables[0].NewRow();
                    drx[1] = "合计";
                    // Maps sum column i-2 to table column i, starting after the two fixed columns.
                    for (int i = 2; i < ds.Tables[0].Columns.Count; i++)
                    {
                        drx[i] = dssumx.Tables[0].Rows[0][i - 2].ToString();
                    }
                    ds.Tables[0].Rows.Add(drx);
                }
                else
                {
                    System.Data.DataRow drx = ds.Tables[0].NewRow();
                    ds.Tables[0].Rows.Add(drx);
                }
            }
            #endregion
            dsinfo = new GARTATRO.Model.datasetinfo();
            dsinfo.ds = ds;
            dsinfo.dsrowscount = nsums;
            #endregion
            return dsinfo;
        }


        /// <summary>
        /// Range query whose DAO call also receives the number of calendar months in the range. Its
        /// totals query is given that month count times the number of data rows.
        /// </summary>
        public GARTATRO.Model.datasetinfo selectAttendance_ave(string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            int nDateStar, nDateEnd, nmonth;
            try
            {
                nDateStar = Convert.ToInt32(strDateStar.Replace("-", ""));
                nDateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""));
                // Convert.ToDateTime parses with the current culture, so the same strings must
                // also be valid dates and not just digits.
                DateTime dt1 = Convert.ToDateTime(strDateEnd);
                DateTime dt2 = Convert.ToDateTime(strDateStar);
                int y1 = dt1.Year;
                int y2 = dt2.Year;
                int m1 = dt1.Month;
                int m2 = dt2.Month;
                // Counts calendar months inclusively. A range from month 11 of one year to month 2
                // of the next gives (1)*12 + 2 - 11 + 1 = 4.
                nmonth = (y1 - y2) * 12 + m1 - m2 + 1;
            }
            catch (Exception ex)
            {
                exlog.insexception("KQ_Attendancelist.cs selectAttendance_ave", ex.Message);
                dsinfo.strException = "日期格式有误。";
                return dsinfo;
            }

            #region 考勤记录
            dsinfo = attendancelistDAO.selectattendance_ave(strStaff, strDepartment, nDateStar, nDateEnd, nmonth);
            if (dsinfo.ds == null)
            {
                dsinfo.strException = "未查到数据。";
                return dsinfo;
            }
            #region 加合计行
            System.Data.DataSet ds = dsinfo.ds;
            int nsums = ds.Tables[0].Rows.Count;
            if (nsums > 0)
            {
                System.Data.DataRow drsum = ds.Tables[0].NewRow();
                ds.Tables[0].Rows.Add(drsum);
                if (ds.Tables[0].Columns.Count > 2)
                {
                    // With 3 data rows over 4 months, ncounts is 12.
                    int ncounts = nmonth * nsums;
                    GARTATRO.Model.datasetinfo dsinfosumx = attendancelistDAO.selectattendancesum_sum(strStaff, strDepartment, nDateStar, nDateEnd, ncounts);
                    System.Data.DataSet dssumx = dsinfosumx.ds;
                    System.Data.DataRow drx = ds.Tables[0].NewRow();
                    drx[1] = "合计";
                    for (int i = 2; i < ds.Tables[0].Columns.Count; i++)
                    {
                        drx[i] = dssumx.Tables[0].Rows[0][i - 2].ToString();
                    }
                    ds.Tables[0].Rows.Add(drx);
                }
                else
                {
                    System.Data.DataRow drx = ds.Tables[0].NewRow();
                    ds.Tables[0].Rows.Add(drx);
                }
            }
            #endregion
            dsinfo = new GARTATRO.Model.datasetinfo();
            dsinfo.ds = ds;
            dsinfo.dsrowscount = nsums;
            #endregion
            return dsinfo;
        }

        /// <summary>
        /// Passes the dataset straight to the DAO upload.
        /// </summary>
        public GARTATRO.Model.datasetinfo upload(System.Data.DataSet ds)
        {
            dsinfo = attendancelistDAO.upload(ds);
            return dsinfo;
        }

        public GARTATRO.Model.transitinfo del_id(int nid)
        {
            trinfo = attendancelistDAO.del_id(nid);
            return trinfo;
        }

        /// <summary>
        /// Deletes data for one date. The date string is converted here without a try block, so a
        /// malformed value throws to the caller.
        /// </summary>
        public GARTATRO.Model.transitinfo delData(string strProjectA, string strDate)
        {
            int nDate = Convert.ToInt32(strDate.Replace("-", ""));
            trinfo = attendancelistDAO.delData(nDate);
            return trinfo;

        }

        #region 格式化EXCEL导入数据
        /// <summary>
        /// Checks an imported Excel dataset before upload. It marks rows that overlap existing
        /// records and returns the dataset with dsrowscount set to the number of marked rows.
        /// </summary>
        public GARTATRO.Model.datasetinfo dsformant(System.Data.DataSet ds)
        {
            int errorcount = 0;
            #region 取常规项目
            // The configured project list drives the column check below, so an import must carry a
            // column for every project.
            dsinfo = projectB_DAO.selectFieldList();//取字段

            if (dsinfo.strException != null) return dsinfo;
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                dsinfo.strException = "请先添加考勤项目";
                return dsinfo;
            }
            #endregion

            #region 先判断数据否在

            // The table named "all" must have the six fixed columns; the first one missing stops
            // the check with a message listing all six.
            if (!ds.Tables["all"].Columns.Contains("人员编号") || !ds.Tables["all"].Columns.Contains("姓名") || !ds.Tables["all"].Columns.Contains("部门") || !ds.Tables["all"].Columns.Contains("起始日期") || !ds.Tables["all"].Columns.Contains("终止日期") || !ds.Tables["all"].Columns.Contains("摘要"))
            {
                dsinfo.strException = "请检查EXCEL表中是否有人员编号、姓名、部门、起始日期、终止日期、摘要项目。";
                return dsinfo;
            }
            // Each configured project's "字段名称" value must appear as a column name in the import.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                if (!ds.Tables["all"].Columns.Contains(dsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString()))
                {
                    dsinfo.strException = "请检查EXCEL表中是否有" + dsinfo.ds.Tables[0].Rows[i]["字段名称"].ToString();
                    return dsinfo;
                }

            }
            #endregion
            #region 已考勤项目判断
            // Every row is checked, and a conflict marks the row instead of stopping the loop, so
            // all conflicts are reported at once.
            for (int i = 0; i < ds.Tables["all"].Rows.Count; i++)
            {
                try
                {
                    // Dates here are converted directly without removing dashes, so the import
                    // must already hold digit-only dates. A bad value or a failed call both end up
                    // as "查询异常".
                    trinfo = attendancelistDAO.selectAttendanceList(ds.Tables["all"].Rows[i]["人员编号"].ToString(), Convert.ToInt32(ds.Tables["all"].Rows[i]["起始日期"].ToString()), Convert.ToInt32(ds.Tables["all"].Rows[i]["终止日期"].ToString()));
                }
                catch
                {
                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }

                if (trinfo.strException != null)
                {
                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
                // Any existing record for this staff number in the row's range counts as a
                // conflict, and the row's "摘要" cell is overwritten with the message.
                if (trinfo.rowscount > 0)
                {
                    ds.Tables["all"].Rows[i]["摘要"] = "系统中已存在此时间范围内的考勤统计记录";
                    errorcount++;
                }
            }
            #endregion
            // The caller gets back its own dataset, now carrying the marks, and the conflict
            // count.
            dsinfo.ds = null;
            dsinfo.ds = ds;
            dsinfo.dsrowscount = errorcount;
            return dsinfo;
        }
        #endregion

        /// <summary>
        /// Passes the record id and the late count, early-leave count and leave amounts straight to
        /// the DAO update.
        /// </summary>
        public GARTATRO.Model.transitinfo updateAtendancelist(string strid, int nLate, int nLeaveearly, decimal fthingsleave, decimal fsickleave, decimal fworkleave, decimal fstatutoryleave, decimal fotherleave, decimal fabsenteeism)
        {
            trinfo = attendancelistDAO.updateAtendancelist(strid, nLate, nLeaveearly, fthingsleave, fsickleave, fworkleave, fstatutoryleave, fotherleave, fabsenteeism);
            return trinfo;
        }
        /// <summary>
        /// Single-id update that passes only strid to the DAO.
        /// </summary>
        public GARTATRO.Model.transitinfo updateAtendancelist(string strid)
        {
            trinfo = attendancelistDAO.updateAtendancelist(strid);
            return trinfo;
        }
    }
}
