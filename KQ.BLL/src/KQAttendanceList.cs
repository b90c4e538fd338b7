/*
 * Business layer for the kq_attendancelist attendance table. It adds, renames and drops project
 * columns of that table, queries its records for display, printing and paging, and builds
 * per-staff totals. It also screens an imported sheet for periods that already have records, and
 * hands uploads, deletes and review updates straight to KqAttendanceListDAO. Every query overload
 * first turns its date strings into integers by stripping dashes and then calls the DAO; most then
 * append a blank row and a 合计 row whose cells come from a separate sum query. Results travel in
 * the trinfo and dsinfo fields, which one instance shares across all calls, so any field a method
 * does not set keeps what an earlier call left.
 */
using GARTATRO.Model;
using System;
using System.Data;

namespace KQ.BLL
{
    public class KQAttendanceList
    {
        /// <summary>
        /// LSPublicBLL is used only for GetStarRows, which gives the first row of a requested page.
        /// </summary>
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();  
        /// <summary>
        /// mg.Cu() is the format provider passed to every Convert.ToInt32 in this class.
        /// </summary>
        private readonly Mg mg = new Mg();
        private readonly KQ.DAL_SQL.KqAttendanceListDAO attendancelistDAO = new KQ.DAL_SQL.KqAttendanceListDAO();
        /// <summary>
        /// trinfo holds the TransitInfo of the last column, delete or review call; the print
        /// overload also reads its RowsCount.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// dsinfo holds the last DataSetInfo; the date-error paths set StrException on it and
        /// return it without clearing its Ds.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// exlog records each date conversion failure with a location tag and the exception
        /// message.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        /// <summary>
        /// ExistProject is asked by table name and column name whether a column exists; the column
        /// methods call it before and after each schema change.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSPublicClassDAO publicclassDAO = new GARTATRO.DAL_SQL.LSPublicClassDAO();
        /// <summary>
        /// Supplies the kq_project_b rows whose 字段名称 values DsFormant expects as sheet columns.
        /// </summary>
        private readonly KQ.DAL_SQL.KQProjectBDAO projectB_DAO = new KQ.DAL_SQL.KQProjectBDAO();

        /// <summary>
        /// 增加列
        /// </summary>
        /// <param name="strproject"></param>
        /// <returns></returns>
        public TransitInfo InsProject(string strproject)
        {
            // A column that already exists is refused before any schema change; ColumnsCount = 1
            // is the only signal, and the other fields of the reused trinfo stay as an earlier
            // call set them.
            if (publicclassDAO.ExistProject("kq_attendancelist", strproject))
            {
                trinfo.ColumnsCount = 1;
                return trinfo;
            }
            // Only these two names get an int column; every other project becomes dec(18,2),
            // holding values with two decimals.
            if (strproject == "迟到次数" || strproject == "早退次数")
            {
                // The name is bracket-quoted with each ] doubled, the T-SQL escape for delimited
                // identifiers, so a]b becomes [a]]b] int; a null name turns into an empty bracket
                // pair.
                trinfo = attendancelistDAO.InsProject("[" + (strproject ?? string.Empty).Replace("]", "]]") + "] int");
            }
            else
            {
                trinfo = attendancelistDAO.InsProject("[" + (strproject ?? string.Empty).Replace("]", "]]") + "] dec(18,2)");
            }
            // If the column could not be added, return before filling defaults so EditAddDefault
            // never runs against a missing column.
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            //将表结构中为空的数据 填充默认数据
            trinfo = attendancelistDAO.EditAddDefault(strproject);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // Re-reading the schema confirms the column now exists; success is reported as
            // ColumnsCount 0 and ColumnsNum 1, and if the check fails neither field is set here.
            if (publicclassDAO.ExistProject("kq_attendancelist", strproject))
            {
                trinfo.ColumnsCount = 0;
                trinfo.ColumnsNum = 1;
            }
            return trinfo;
        }

        /// <summary>
        /// 删除列
        /// </summary>
        /// <param name="strProject"></param>
        /// <returns></returns>
        public TransitInfo DelProject(string strProject)
        {
            // The drop runs without first checking that the column exists; a DAO error is returned
            // as is.
            trinfo = attendancelistDAO.DelProject(strProject);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            // The outcome is read back from the schema: ColumnsNum is 1 when the column is gone
            // and 0 when it is still there.
            if (publicclassDAO.ExistProject("kq_attendancelist", strProject))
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
        /// 修改列
        /// </summary>
        /// <param name="oldstrproject"></param>
        /// <param name="newstrproject"></param>
        /// <returns></returns>
        public TransitInfo UpdateProject(string oldstrproject, string newstrproject)
        {
            // Renaming onto a name already in the table is refused with ColumnsCount = 1, as in
            // InsProject.
            if (publicclassDAO.ExistProject("kq_attendancelist", newstrproject))
            {
                trinfo.ColumnsCount = 1;
                return trinfo;
            }
            trinfo = attendancelistDAO.UpdateProject(oldstrproject, newstrproject);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // As in InsProject, success is confirmed only by finding the new name in the schema.
            if (publicclassDAO.ExistProject("kq_attendancelist", newstrproject))
            {
                trinfo.ColumnsCount = 0;
                trinfo.ColumnsNum = 1;
            }
            return trinfo;
        }

        /// <summary>
        /// 考勤记录查询 全部
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDateStar"></param>
        /// <param name="strDateEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectAttendance(string strStaff, string strDateStar, string strDateEnd)
        {
            int dateStar;
            int dateEnd;
            try
            {
                // Dashes are removed and the rest is parsed with mg.Cu(), so 12-34 gives 1234; a
                // null string, any other non-digit character or a value beyond int range throws
                // and lands in the catch below.
                dateStar = Convert.ToInt32(strDateStar.Replace("-", ""), mg.Cu());
                dateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""), mg.Cu());
            }
            catch (Exception ex)
            {
                // The catch logs the message and returns the shared dsinfo with an error text; its
                // Ds still holds whatever an earlier call stored.
                exlog.InsException("KQ_Attendancelist.cs selectattendance", ex.Message);
                dsinfo.StrException = "日期格式有误。";
                return dsinfo;
            }
            // The DAO gets the parsed integers; if it reports StrException, that result is
            // returned unchanged.
            dsinfo = attendancelistDAO.SelectAttendance(strStaff, dateStar, dateEnd);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            DataSet addDs = dsinfo.Ds;
            // Extra rows are added only when at least one record came back; an empty table or a
            // null Ds is passed through without them.
            if (addDs != null && addDs.Tables[0].Rows.Count > 0)
            {
                //校验成功 添加空行
                DataRow rowK = addDs.Tables[0].NewRow();
                // A blank separator row goes between the records and the footer.
                addDs.Tables[0].Rows.Add(rowK);

                //如果数据集纬度大于7代表存在考勤项目
                if (addDs.Tables[0].Columns.Count > 7)
                {
                    // The first seven columns are fixed record fields; from index 7 on they are
                    // project columns, and the sum query returns their totals in the same order
                    // starting at index 0.
                    DataSet sumDs = attendancelistDAO.SelectAttendanceSumA(strStaff, dateStar, dateEnd).Ds;
                    DataRow rowH = addDs.Tables[0].NewRow();
                    // Column 1 carries the 合计 label; the other fixed columns of this row stay
                    // empty.
                    rowH[1] = "合计";
                    for (int i = 7; i < addDs.Tables[0].Columns.Count; i++)
                    {
                        // Column i takes sum column i - 7: with 10 columns, indexes 7, 8 and 9
                        // read sum columns 0, 1 and 2, so the sum row must have at least as many
                        // columns as there are project columns.
                        rowH[i] = sumDs.Tables[0].Rows[0][i - 7];
                    }
                    addDs.Tables[0].Rows.Add(rowH);
                }
                else
                {

                    // Without project columns a second blank row takes the place of the total row,
                    // so the table still ends with two extra rows.
                    DataRow rowH = addDs.Tables[0].NewRow();
                    addDs.Tables[0].Rows.Add(rowH);
                }
            }
            // The fresh DataSetInfo carries only the dataset; DsRowsCount stays at its default in
            // this overload.
            dsinfo = new DataSetInfo
            {
                Ds = addDs
            };
            return dsinfo;
        }

        /// <summary>
        /// 打印用
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strDateStar"></param>
        /// <param name="strDateEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectAttendance(string strStaff,string strDepartment, string strDateStar, string strDateEnd)
        {
            int dateStar;
            int dateEnd;
            try
            {
                dateStar = Convert.ToInt32(strDateStar.Replace("-", ""), mg.Cu());
                dateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""), mg.Cu());
            }
            catch (Exception ex)
            {
                exlog.InsException("KQ_Attendancelist.cs selectAttendance", ex.Message);
                dsinfo.StrException = "日期格式有误。";
                return dsinfo;
            }
            // Only the exact string 所有, compared ordinally, selects the query over all
            // departments; any other value goes to the department-filtered DAO methods.
            if (string.Equals(strDepartment, "所有", StringComparison.Ordinal))
            {
                dsinfo = attendancelistDAO.SelectAttendance(strStaff, dateStar, dateEnd);
                if (dsinfo.StrException != null)
                {
                    return dsinfo;
                }
                DataSet addDs = dsinfo.Ds;
                if (addDs.Tables[0].Rows.Count > 0)
                {
                    //校验成功 添加空行
                    DataRow rowK = addDs.Tables[0].NewRow();
                    addDs.Tables[0].Rows.Add(rowK);
                    //如果数据集纬度大于6代表存在考勤项目
                    if (addDs.Tables[0].Columns.Count > 6)
                    {
                        DataSet sumDs = attendancelistDAO.SelectAttendanceSumA(strStaff, dateStar, dateEnd).Ds;
                        DataRow rowH = addDs.Tables[0].NewRow();
                        rowH[1] = "合计";
                        for (int i = 6; i < addDs.Tables[0].Columns.Count; i++)
                        {
                            rowH[i] = sumDs.Tables[0].Rows[0][i - 6];
                        }
                        addDs.Tables[0].Rows.Add(rowH);
                    }
                    else
                    {
                        DataRow rowH = addDs.Tables[0].NewRow();
                        addDs.Tables[0].Rows.Add(rowH);
                    }
                }
                // DsRowsCount is copied from the trinfo field, which nothing in this method
                // assigns, so it carries the RowsCount last set by an earlier call.
                dsinfo = new DataSetInfo
                {
                    DsRowsCount = trinfo.RowsCount,
                    Ds = addDs
                };
            }
            else
            {
                dsinfo = attendancelistDAO.SelectAttendanceA(strStaff, strDepartment, dateStar, dateEnd);
                if (dsinfo.StrException != null)
                {
                    return dsinfo;
                }
                DataSet addDs = dsinfo.Ds;
                if (addDs.Tables[0].Rows.Count > 0)
                {
                    //校验成功 添加空行
                    DataRow rowK = addDs.Tables[0].NewRow();
                    addDs.Tables[0].Rows.Add(rowK);
                    //如果数据集纬度大于6代表存在考勤项目
                    if (addDs.Tables[0].Columns.Count > 6)
                    {
                        // The total row here uses the department-filtered sum so that it covers
                        // the same records as the table.
                        DataSet sumDs = attendancelistDAO.SelectAttendanceSumA(strStaff, strDepartment, dateStar, dateEnd).Ds;
                        DataRow rowH = addDs.Tables[0].NewRow();
                        rowH[1] = "合计";
                        for (int i = 6; i < addDs.Tables[0].Columns.Count; i++)
                        {
                            rowH[i] = sumDs.Tables[0].Rows[0][i - 6];
                        }
                        addDs.Tables[0].Rows.Add(rowH);
                    }
                    else
                    {
                        DataRow rowH = addDs.Tables[0].NewRow();
                        addDs.Tables[0].Rows.Add(rowH);
                    }
                }
                dsinfo = new DataSetInfo
                {
                    DsRowsCount = trinfo.RowsCount,
                    Ds = addDs
                };
            }
            return dsinfo;
        }

        /// <summary>
        /// 考勤记录查询 全部 分页用
        /// </summary>
        /// <param name="PageRows"></param>
        /// <param name="nPage"></param>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strDateStar"></param>
        /// <param name="strDateEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectAttendance(int PageRows, int nPage, string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            int dateStar;
            int dateEnd;
            try
            {
                dateStar = Convert.ToInt32(strDateStar.Replace("-", ""), mg.Cu());
                dateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""), mg.Cu());
            }
            catch (Exception ex)
            {
                exlog.InsException("KQ_Attendancelist.cs selectAttendance", ex.Message);
                dsinfo.StrException = "日期格式有误。";
                return dsinfo;
            }
            if (string.Equals(strDepartment, "所有", StringComparison.Ordinal))
            {
                // The total count is fetched first because GetStarRows needs it, with the page
                // size and page number, to work out the first row of the requested page.
                int tempRowsCount = attendancelistDAO.SelectConn(strStaff, dateStar, dateEnd);
                dsinfo = attendancelistDAO.SelectAttendance(LSPublicBLL.GetStarRows(tempRowsCount, PageRows, nPage), PageRows, strStaff, dateStar, dateEnd);
                // Only a null Ds counts as no data; an empty table is returned normally with its
                // total count.
                if (dsinfo.Ds == null)
                {
                    dsinfo.StrException = "未查到数据。";
                    return dsinfo;
                }
                DataSet addDs = dsinfo.Ds;
                if (addDs.Tables[0].Rows.Count > 0)
                {
                    //校验成功 添加空行
                    DataRow rowK = addDs.Tables[0].NewRow();
                    addDs.Tables[0].Rows.Add(rowK);
                    //如果数据集纬度大于7代表存在考勤项目
                    if (addDs.Tables[0].Columns.Count > 7)
                    {
                        // The 合计 row covers the whole filtered date range, not just this page,
                        // since the sum query gets no paging arguments.
                        DataSet sumDs = attendancelistDAO.SelectAttendanceSumA(strStaff, dateStar, dateEnd).Ds;
                        DataRow rowH = addDs.Tables[0].NewRow();
                        rowH[1] = "合计";
                        for (int i = 7; i < addDs.Tables[0].Columns.Count; i++)
                        {
                            rowH[i] = sumDs.Tables[0].Rows[0][i - 7];
                        }
                        addDs.Tables[0].Rows.Add(rowH);
                    }
                    else
                    {
                        DataRow rowH = addDs.Tables[0].NewRow();
                        addDs.Tables[0].Rows.Add(rowH);
                    }
                }
                // DsRowsCount is the count over all pages, not the rows on this page, and it
                // excludes the two appended rows.
                dsinfo = new DataSetInfo
                {
                    DsRowsCount = tempRowsCount,
                    Ds = addDs
                };
            }
            else
            {
                int tempRowsCount = attendancelistDAO.SelectConn(strStaff, strDepartment, dateStar, dateEnd);
                dsinfo = attendancelistDAO.SelectAttendance(LSPublicBLL.GetStarRows(tempRowsCount, PageRows, nPage), PageRows, strStaff, strDepartment, dateStar, dateEnd);
                if (dsinfo.Ds == null)
                {
                    dsinfo.StrException = "未查到数据。";
                    return dsinfo;
                }
                DataSet addDs = dsinfo.Ds;
                if (addDs.Tables[0].Rows.Count > 0)
                {
                    //校验成功 添加空行
                    DataRow rowK = addDs.Tables[0].NewRow();
                    addDs.Tables[0].Rows.Add(rowK);
                    //如果数据集纬度大于7代表存在考勤项目
                    if (addDs.Tables[0].Columns.Count > 7)
                    {
                        DataSet sumDs = attendancelistDAO.SelectAttendanceSumA(strStaff, strDepartment, dateStar, dateEnd).Ds;
                        DataRow rowH = addDs.Tables[0].NewRow();
                        rowH[1] = "合计";
                        for (int i = 7; i < addDs.Tables[0].Columns.Count; i++)
                        {
                            rowH[i] = sumDs.Tables[0].Rows[0][i - 7];
                        }
                        addDs.Tables[0].Rows.Add(rowH);
                    }
                    else
                    {
                        DataRow rowH = addDs.Tables[0].NewRow();
                        addDs.Tables[0].Rows.Add(rowH);
                    }
                }
                dsinfo = new DataSetInfo
                {
                    DsRowsCount = tempRowsCount,
                    Ds = addDs
                };
            }
            return dsinfo;
        }

        /// <summary>
        /// 考勤记录查询 全部 分页用 带是否审核
        /// </summary>
        /// <param name="PageRows"></param>
        /// <param name="nPage"></param>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strDateStar"></param>
        /// <param name="strDateEnd"></param>
        /// <param name="strCheck"></param>
        /// <returns></returns>
        public DataSetInfo SelectAttendance(int PageRows, int nPage, string strStaff, string strDepartment, string strDateStar, string strDateEnd, string strCheck)
        {
            int dateStar;
            int dateEnd;
            int tempRowsCount;
            try
            {
                dateStar = Convert.ToInt32(strDateStar.Replace("-", ""), mg.Cu());
                dateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""), mg.Cu());
            }
            catch (Exception ex)
            {
                exlog.InsException("KQ_Attendancelist.cs selectAttendance", ex.Message);
                dsinfo.StrException = "日期格式有误。";
                return dsinfo;
            }
            if (string.Equals(strDepartment, "所有", StringComparison.Ordinal))
            {
                string strAutoCalculation;
                // The 未审核 filter is sent to the DAO as 自动计算; any other strCheck value is passed
                // unchanged.
                if (strCheck == "未审核")
                {
                    strAutoCalculation = "自动计算";
                }
                else
                {
                    strAutoCalculation = strCheck;
                }
                // The count and the page query get the same mapped value, so the total matches the
                // rows being paged.
                tempRowsCount = attendancelistDAO.SelectConnA(strStaff, dateStar, dateEnd, strAutoCalculation);
                dsinfo = attendancelistDAO.SelectAttendance(LSPublicBLL.GetStarRows(tempRowsCount, PageRows, nPage), PageRows, strStaff, dateStar, dateEnd, strAutoCalculation);
            }
            else
            {
                string strAutoCalculation;
                if (strCheck == "未审核")
                {
                    strAutoCalculation = "自动计算";
                }
                else
                {
                    strAutoCalculation = strCheck;
                }
                tempRowsCount = attendancelistDAO.SelectConnA(strStaff, strDepartment, dateStar, dateEnd, strAutoCalculation);
                dsinfo = attendancelistDAO.SelectAttendance(LSPublicBLL.GetStarRows(tempRowsCount, PageRows, nPage), PageRows, strStaff, strDepartment, dateStar, dateEnd, strAutoCalculation);
            }
            // Unlike the other query overloads, this one appends no blank or 合计 rows; it only
            // attaches the total count.
            if (dsinfo.Ds == null)
            {
                dsinfo.StrException = "未查到数据。";
                return dsinfo;
            }
            dsinfo.DsRowsCount = tempRowsCount;
            return dsinfo;
        }

        /// <summary>
        /// 考勤记录统计
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strDateStar"></param>
        /// <param name="strDateEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectAttendanceSum(string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            int dateStar;
            int dateEnd;
            try
            {
                dateStar = Convert.ToInt32(strDateStar.Replace("-", ""), mg.Cu());
                dateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""), mg.Cu());
            }
            catch (Exception ex)
            {
                exlog.InsException("KQ_Attendancelist.cs selectAttendance_sum", ex.Message);
                dsinfo.StrException = "日期格式有误。";
                return dsinfo;
            }
            if (string.Equals(strDepartment, "所有", StringComparison.Ordinal))
            {
                dsinfo = attendancelistDAO.SelectAttendanceSum(strStaff, dateStar, dateEnd);
                if (dsinfo.Ds == null)
                {
                    dsinfo.StrException = "未查到数据。";
                    return dsinfo;
                }
                DataSet addDs = dsinfo.Ds;
                // The count is taken before the blank and total rows are added, so DsRowsCount
                // covers only the real summary rows.
                int tempRowsCount = addDs.Tables[0].Rows.Count;
                if (tempRowsCount > 0)
                {
                    //校验成功 添加空行
                    DataRow rowK = addDs.Tables[0].NewRow();
                    addDs.Tables[0].Rows.Add(rowK);
                    // In the summary table only columns 0 and 1 are fixed; from index 2 on, column
                    // i takes column i - 2 of the SelectAttendanceSumSum row.
                    if (addDs.Tables[0].Columns.Count > 2)
                    {
                        DataSet sumDs = attendancelistDAO.SelectAttendanceSumSum(strStaff, dateStar, dateEnd).Ds;
                        DataRow rowH = addDs.Tables[0].NewRow();
                        rowH[1] = "合计";
                        for (int i = 2; i < addDs.Tables[0].Columns.Count; i++)
                        {
                            rowH[i] = sumDs.Tables[0].Rows[0][i - 2];
                        }
                        addDs.Tables[0].Rows.Add(rowH);
                    }
                    else
                    {
                        DataRow rowH = addDs.Tables[0].NewRow();
                        addDs.Tables[0].Rows.Add(rowH);
                    }
                }
                dsinfo = new DataSetInfo
                {
                    Ds = addDs,
                    DsRowsCount = tempRowsCount
                };
            }
            else
            {
                dsinfo = attendancelistDAO.SelectAttendanceSum(strStaff, strDepartment, dateStar, dateEnd);
                if (dsinfo.Ds == null)
                {
                    dsinfo.StrException = "未查到数据。";
                    return dsinfo;
                }
                DataSet addDs = dsinfo.Ds;
                int tempRowsCount = addDs.Tables[0].Rows.Count;
                if (tempRowsCount > 0)
                {
                    //校验成功 添加空行
                    DataRow rowK = addDs.Tables[0].NewRow();
                    addDs.Tables[0].Rows.Add(rowK);
                    if (addDs.Tables[0].Columns.Count > 2)
                    {
                        DataSet sumDs = attendancelistDAO.SelectAttendanceSumSum(strStaff, strDepartment, dateStar, dateEnd).Ds;
                        DataRow rowH = addDs.Tables[0].NewRow();
                        rowH[1] = "合计";
                        for (int i = 2; i < addDs.Tables[0].Columns.Count; i++)
                        {
                            rowH[i] = sumDs.Tables[0].Rows[0][i - 2];
                        }
                        addDs.Tables[0].Rows.Add(rowH);
                    }
                    else
                    {
                        DataRow rowH = addDs.Tables[0].NewRow();
                        addDs.Tables[0].Rows.Add(rowH);
                    }
                }
                dsinfo = new DataSetInfo
                {
                    Ds = addDs,
                    DsRowsCount = tempRowsCount
                };
            }
            return dsinfo;
        }

        /// <summary>
        /// EXCEL考勤数据导入到数据库
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public DataSetInfo Upload(DataSet ds)
        {
            // The whole dataset goes to the DAO in one call, and its result replaces the shared
            // dsinfo.
            dsinfo = attendancelistDAO.Upload(ds);
            return dsinfo;
        }

        /// <summary>
        /// 删除一行
        /// </summary>
        /// <param name="nid"></param>
        /// <returns></returns>
        public TransitInfo DelId(int nid)
        {
            // The row is removed by its integer id; the DAO result is returned unchanged.
            trinfo = attendancelistDAO.DelId(nid);
            return trinfo;
        }

        /// <summary>
        /// 格式化员工考勤计算批量导入
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public DataSetInfo DsFormant(DataSet ds)
        {
            // Rows whose staff and period already have records are counted here; the count becomes
            // DsRowsCount of the result.
            int errorClowsCount = 0;//已存在考勤统计记录的数量
            //先查kq_project_b表
            dsinfo = projectB_DAO.Select();
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // With no rows in kq_project_b there are no project columns to import, so the sheet is
            // refused.
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                dsinfo.StrException = "请先添加考勤项目";
                return dsinfo;
            }
            // The sheet must be a table named all with these six columns; a missing one fails the
            // check with a single message naming all six.
            if (!ds.Tables["all"].Columns.Contains("人员编号") ||
                !ds.Tables["all"].Columns.Contains("姓名") ||
                !ds.Tables["all"].Columns.Contains("所属机构") ||
                !ds.Tables["all"].Columns.Contains("起始日期") ||
                !ds.Tables["all"].Columns.Contains("终止日期") ||
                !ds.Tables["all"].Columns.Contains("摘要"))
            {
                dsinfo.StrException = "请检查EXCEL表中是否有人员编号、姓名、所属机构、起始日期、终止日期、摘要项目。";
                return dsinfo;
            }
            // Every project name stored in 字段名称 must also be a column of the sheet; the first
            // missing one is named in the error.
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                if (!(ds.Tables["all"].Columns.Contains(dsinfo.Ds.Tables[0].Rows[i]["字段名称"].ToString())))
                {
                    dsinfo.StrException = "请检查EXCEL表中是否有" + dsinfo.Ds.Tables[0].Rows[i]["字段名称"].ToString();
                    return dsinfo;
                }
            }
            for (int j = 0; j < ds.Tables["all"].Rows.Count; j++)
            {
                try
                {
                    // Start and end cells are parsed as they stand, with no dash stripping, so
                    // they must already be digit-only; a parse failure and a DAO error both give
                    // 查询异常 and stop at that row, and earlier rows keep any 摘要 already rewritten.
                    trinfo = attendancelistDAO.SelectAttendanceList(ds.Tables["all"].Rows[j]["人员编号"].ToString(), Convert.ToInt32(ds.Tables["all"].Rows[j]["起始日期"].ToString(), mg.Cu()), Convert.ToInt32(ds.Tables["all"].Rows[j]["终止日期"].ToString(), mg.Cu()));
                }
                catch
                {
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
                if (trinfo.StrException != null)
                {

                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
                else
                {
                    // A row that overlaps existing records is kept in the sheet; its 摘要 cell is
                    // overwritten with a message and the row is counted.
                    if (trinfo.RowsCount > 0)
                    {
                        ds.Tables["all"].Rows[j]["摘要"] = "系统中已存在此时间范围内的考勤统计记录";
                        errorClowsCount++;
                    }
                }
            }
            dsinfo.Ds = null;
            // The caller gets its own sheet back, with the marked 摘要 cells, in place of the
            // kq_project_b data.
            dsinfo.Ds = ds;
            dsinfo.DsRowsCount = errorClowsCount;
            return dsinfo;
        }

        /// <summary>
        /// 考勤记录审核
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="nLate"></param>
        /// <param name="nLeaveearly"></param>
        /// <param name="fthingsleave"></param>
        /// <param name="fsickleave"></param>
        /// <param name="fworkleave"></param>
        /// <param name="fstatutoryleave"></param>
        /// <param name="fotherleave"></param>
        /// <param name="fabsenteeism"></param>
        /// <returns></returns>
        public TransitInfo UpdateAtendanceList(string strid, int nLate, int nLeaveearly, decimal fthingsleave, decimal fsickleave, decimal fworkleave, decimal fstatutoryleave, decimal fotherleave, decimal fabsenteeism)
        {
            // All values are passed straight to the DAO; no range or sign check is done here.
            trinfo = attendancelistDAO.UpdateAtendanceList(strid, nLate, nLeaveearly, fthingsleave, fsickleave, fworkleave, fstatutoryleave, fotherleave, fabsenteeism);
            return trinfo;
        }

        /// <summary>
        /// 考勤记录审核
        /// </summary>
        /// <param name="strid"></param>
        /// <returns></returns>
        public TransitInfo UpdateAtendanceList(string strid)
        {
            // This overload sends only the id, without the lateness and leave values of the
            // overload above.
            trinfo = attendancelistDAO.UpdateAtendanceList(strid);
            return trinfo;
        }
    }
}
