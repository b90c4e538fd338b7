/*
 * Business layer for repair tickets. It forwards inserts, updates, deletes and queries to
 * WxRepairDAO and reshapes the DataSets that come back. Most list queries share one pattern: fetch
 * tickets, copy the first table, add three columns, then for each ticket fetch its top detail
 * record through WXRepairDetailsDAO.SelectTop1 and copy that record's staff name, date and staff
 * id into the new columns. Date-range queries add one day to the end date before calling the DAO.
 * The Out methods drop internal columns and rename the rest with Chinese headers for export, and
 * SelectEvaluate builds a per-technician rating summary.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using WX.DAL_SQL;

namespace WX.BLL
{
    public class WXRepair
    {
        readonly LSPublic LSPublicBLL = new LSPublic();
        private readonly Mg mg = new Mg();
        readonly WXRepairDetailsDAO wx_repairdetailsDAO = new WXRepairDetailsDAO();
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared result fields that every method reassigns. The enrichment loops reuse dsinfo for
        /// each detail lookup, so no method should expect these to keep an earlier call's value.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        readonly WxRepairDAO repairDAO = new WxRepairDAO();
        readonly WXRepairManDAO wx_repairmanDAO = new WXRepairManDAO();

        /// <summary>
        /// 插入维修单
        /// </summary>
        /// <param name="strTrouble"></param>
        /// <param name="strStaffid"></param>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strFolder"></param>
        /// <param name="strAttachment"></param>
        /// <returns></returns>
        public TransitInfo InsTouble(string strTrouble, string strStaffid, string strStaff, string strDepartment, string strFolder, string strAttachment)
        {
            // Passes all six values straight to the DAO with no checks here.
            trinfo = repairDAO.InsTouble(strTrouble, strStaffid, strStaff, strDepartment, strFolder, strAttachment);
            return trinfo;
        }
        /// <summary>
        /// 查询报修单
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public DataSetInfo SelectRepair(string strStaffid)
        {
            // Tickets for one staff id. Errors from this query are returned before any reshaping.
            dsinfo = repairDAO.SelectRepair(strStaffid);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }

            // The first table is copied because dsinfo is reassigned to each detail lookup in the
            // loop below, which would otherwise lose the ticket rows. The copy keeps them and
            // receives the three extra columns.
            DataTable dt = dsinfo.Ds.Tables[0].Copy();
            // The added columns hold the top detail's staff name, date and staff id. Tickets with
            // no detail record keep these cells empty.
            dt.Columns.Add("最后更新");//新增列
            dt.Columns.Add("更新时间");
            dt.Columns.Add("upstaffid");
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // One query per ticket. The id is turned into text and parsed as Int32 with
                    // mg.Cu() as the format provider, so a non-numeric id throws a
                    // FormatException.
                    dsinfo = wx_repairdetailsDAO.SelectTop1(Convert.ToInt32(dt.Rows[i]["id"].ToString(), mg.Cu()));
                    if (dsinfo.StrException != null)
                    {
                        // A failed lookup returns that lookup's DataSetInfo, and the partly filled
                        // copy is discarded.
                        return dsinfo;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row of the lookup result is read.
                        dt.Rows[i]["最后更新"] = dsinfo.Ds.Tables[0].Rows[0]["staffname"].ToString();
                        dt.Rows[i]["更新时间"] = dsinfo.Ds.Tables[0].Rows[0]["repairdate"].ToString();
                        dt.Rows[i]["upstaffid"] = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                    }
                }
            }
            // dsinfo now holds the last lookup's result, or the original query result when there
            // were no tickets. Its tables are emptied and replaced by the enriched copy, so a
            // successful call returns exactly one table. For example, three tickets mean three
            // SelectTop1 calls and a returned set holding the three-row copy.
            dsinfo.Ds.Tables.Clear();
            dsinfo.Ds.Tables.Add(dt);
            return dsinfo;
        }
        /// <summary>
        /// For every repair row, copies the value in column oldfield into column newfield, with one
        /// UpdateRepairField call per row, and stops at the first failure. If oldfield is not a
        /// column of the query result, the row indexer throws. With no rows nothing is updated, and
        /// trinfo is returned with whatever the field currently holds.
        /// </summary>
        public TransitInfo RepairFieldUpdate(string oldfield, string newfield)
        {
            dsinfo = repairDAO.SelectRepair();
            if (dsinfo.StrException != null)
            {
                // The query error is moved into trinfo because this method returns a TransitInfo,
                // not a DataSetInfo.
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    // The value is read as text from the old column and written under the name in
                    // newfield, keyed by the row's id.
                    trinfo = repairDAO.UpdateRepairField(dsinfo.Ds.Tables[0].Rows[i]["id"].ToString(), newfield, dsinfo.Ds.Tables[0].Rows[i][oldfield].ToString());
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询维修人的报修单
        /// </summary>
        /// <param name="strRepairmanid"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public DataSetInfo SelectRepairRepairMan(string strRepairmanid, string strState)
        {
            // Tickets assigned to one technician in the given state.
            dsinfo = repairDAO.SelectRepairRepairMan(strRepairmanid, strState);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // Same detail enrichment as SelectRepair(string strStaffid), applied to this
            // technician's tickets.
            DataTable dt = dsinfo.Ds.Tables[0].Copy();
            dt.Columns.Add("最后更新");
            dt.Columns.Add("更新时间");
            dt.Columns.Add("upstaffid");
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dsinfo = wx_repairdetailsDAO.SelectTop1(Convert.ToInt32(dt.Rows[i]["id"].ToString(), mg.Cu()));
                    if (dsinfo.StrException != null)
                    {
                        return dsinfo;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Rows[i]["最后更新"] = dsinfo.Ds.Tables[0].Rows[0]["staffname"].ToString();
                        dt.Rows[i]["更新时间"] = dsinfo.Ds.Tables[0].Rows[0]["repairdate"].ToString();
                        dt.Rows[i]["upstaffid"] = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                    }
                }
            }
            dsinfo.Ds.Tables.Clear();
            dsinfo.Ds.Tables.Add(dt);
            return dsinfo;
        }

        /// <summary>
        /// 查询时间段维修信息
        /// </summary>
        /// <param name="strRepairmanid"></param>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectRepairList(string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // One day is added to dtDateEnd, so the DAO gets the day after the chosen end date as
            // its upper bound. No detail enrichment is done here.
            dsinfo = repairDAO.SelectRepairList(strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
            return dsinfo;
        }

        /// <summary>
        /// 真实姓名，专供導出Excel使用
        /// </summary>
        /// <param name="strRepairmanid"></param>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectRepairListOut(string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Same query and date handling as SelectRepairList. The result is then reshaped for
            // export.
            dsinfo = repairDAO.SelectRepairList(strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // Columns.Remove throws ArgumentException when a named column is absent, so the DAO
            // result must contain all ten columns removed here.
            dsinfo.Ds.Tables[0].Columns.Remove("evaluate");
            dsinfo.Ds.Tables[0].Columns.Remove("A1");
            dsinfo.Ds.Tables[0].Columns.Remove("A2");
            dsinfo.Ds.Tables[0].Columns.Remove("A3");
            dsinfo.Ds.Tables[0].Columns.Remove("folder");
            dsinfo.Ds.Tables[0].Columns.Remove("attachment");
            dsinfo.Ds.Tables[0].Columns.Remove("staffid");
            dsinfo.Ds.Tables[0].Columns.Remove("repairmanid");
            dsinfo.Ds.Tables[0].Columns.Remove("managerid");
            dsinfo.Ds.Tables[0].Columns.Remove("repairdateend");
            // Renaming through the column indexer needs each source column to exist; a missing one
            // yields null and a NullReferenceException. Unlike SelectRepairOut, staffid and
            // evaluate are removed here rather than renamed.
            dsinfo.Ds.Tables[0].Columns["id"].ColumnName = "报修编号";
            dsinfo.Ds.Tables[0].Columns["trouble"].ColumnName = "问题";
            dsinfo.Ds.Tables[0].Columns["staff"].ColumnName = "报修人姓名";
            dsinfo.Ds.Tables[0].Columns["department"].ColumnName = "所属机构";
            dsinfo.Ds.Tables[0].Columns["reportdate"].ColumnName = "报修时间";
            dsinfo.Ds.Tables[0].Columns["repairstate"].ColumnName = "状态";
            dsinfo.Ds.Tables[0].Columns["repairman"].ColumnName = "维修人";
            dsinfo.Ds.Tables[0].Columns["managername"].ColumnName = "业务办理人";
            return dsinfo;
        }

        /// <summary>
        /// 查询报修单
        /// </summary>
        /// <param name="strState"></param>
        /// <returns></returns>
        public DataSetInfo SelectRepairState(string strState)
        {
            // Tickets filtered only by state. They get the same latest-detail enrichment as
            // SelectRepair(string strStaffid).
            dsinfo = repairDAO.SelectRepairState(strState);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // The copy protects the ticket rows from the dsinfo reassignment inside the loop.
            DataTable dt = dsinfo.Ds.Tables[0].Copy();
            dt.Columns.Add("最后更新");
            dt.Columns.Add("更新时间");
            dt.Columns.Add("upstaffid");
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dsinfo = wx_repairdetailsDAO.SelectTop1(Convert.ToInt32(dt.Rows[i]["id"].ToString(), mg.Cu()));
                    if (dsinfo.StrException != null)
                    {
                        return dsinfo;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Rows[i]["最后更新"] = dsinfo.Ds.Tables[0].Rows[0]["staffname"].ToString();
                        dt.Rows[i]["更新时间"] = dsinfo.Ds.Tables[0].Rows[0]["repairdate"].ToString();
                        dt.Rows[i]["upstaffid"] = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                    }
                }
            }
            dsinfo.Ds.Tables.Clear();
            dsinfo.Ds.Tables.Add(dt);
            return dsinfo;
        }

        /// <summary>
        /// 根据编号查询维修单
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public DataSetInfo SelectRepairId(string strId)
        {
            // Returns the DAO result without enrichment.
            dsinfo = repairDAO.SelectRepairId(strId);
            return dsinfo;
        }

        /// <summary>
        /// 按部門查询维修单
        /// </summary>
        /// <param name="strDepartment"></param>
        /// <param name="strstaff"></param>
        /// <param name="strRepairstate"></param>
        /// <param name="strRepairmanid"></param>
        /// <returns></returns>
        public DataSetInfo SelectRepair(string strDepartment, string strstaff, string strRepairstate, string strRepairmanid)
        {
            // Chooses the DAO query from three inputs, where "所有" means no filter for department
            // or technician. For all departments, the states 完成, 维修中 and 维修完成 honour a technician
            // filter through SelectRepairR unless it is "所有"; any other state ignores the
            // technician. For example, department "所有", state "维修中" and technician "所有" call
            // SelectRepair(strstaff, strRepairstate).
            if (string.Equals(strDepartment, "所有", StringComparison.Ordinal))
            {
                if (string.Equals(strRepairstate, "完成", StringComparison.Ordinal)
                    || string.Equals(strRepairstate, "维修中", StringComparison.Ordinal)
                    || string.Equals(strRepairstate, "维修完成", StringComparison.Ordinal))
                {
                    if (string.Equals(strRepairmanid, "所有", StringComparison.Ordinal))
                    {
                        dsinfo = repairDAO.SelectRepair(strstaff, strRepairstate);
                    }
                    else
                    {
                        dsinfo = repairDAO.SelectRepairR(strstaff, strRepairstate, strRepairmanid);
                    }
                }
                else
                {
                    // Any other state, with all departments, searches by staff and state only,
                    // whatever technician was chosen.
                    dsinfo = repairDAO.SelectRepair(strstaff, strRepairstate);
                }
            }
            else if (string.Equals(strRepairstate, "完成", StringComparison.Ordinal)
                    || string.Equals(strRepairstate, "维修中", StringComparison.Ordinal)
                    || string.Equals(strRepairstate, "维修完成", StringComparison.Ordinal))
            {
                // For a specific department, the technician is used as a filter only for the three
                // listed states and only when it is not "所有".
                if (string.Equals(strRepairmanid, "所有", StringComparison.Ordinal))
                {
                    // Specific department with technician "所有": filtered by department and state.
                    dsinfo = repairDAO.SelectRepairD(strDepartment, strstaff, strRepairstate);
                }
                else
                {
                    // The four-argument overload filters by department, staff, state and
                    // technician together.
                    dsinfo = repairDAO.SelectRepair(strDepartment, strstaff, strRepairstate, strRepairmanid);
                }
            }
            else
            {
                // Specific department with any other state: filtered by department and state.
                dsinfo = repairDAO.SelectRepairD(strDepartment, strstaff, strRepairstate);
            }

            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // Whichever branch ran, its result gets the same latest-detail columns as the other
            // list queries.
            DataTable dt = dsinfo.Ds.Tables[0].Copy();
            dt.Columns.Add("最后更新");
            dt.Columns.Add("更新时间");
            dt.Columns.Add("upstaffid");
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dsinfo = wx_repairdetailsDAO.SelectTop1(Convert.ToInt32(dt.Rows[i]["id"].ToString(), mg.Cu()));
                    if (dsinfo.StrException != null)
                    {
                        return dsinfo;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Rows[i]["最后更新"] = dsinfo.Ds.Tables[0].Rows[0]["staffname"].ToString();
                        dt.Rows[i]["更新时间"] = dsinfo.Ds.Tables[0].Rows[0]["repairdate"].ToString();
                        dt.Rows[i]["upstaffid"] = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                    }
                }
            }
            dsinfo.Ds.Tables.Clear();
            dsinfo.Ds.Tables.Add(dt);
            return dsinfo;
        }
        /// <summary>
        /// Passes all four filters and the date range to SelectRepairA in one call, with the end
        /// date moved one day later. It then adds the latest-detail columns as the other list
        /// queries do.
        /// </summary>
        public DataSetInfo SelectRepair(string strDepartment, string strstaff, string strRepairstate, string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            dsinfo = repairDAO.SelectRepairA(strDepartment, strstaff, strRepairstate, strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            DataTable dt = dsinfo.Ds.Tables[0].Copy();
            dt.Columns.Add("最后更新");
            dt.Columns.Add("更新时间");
            dt.Columns.Add("upstaffid");
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dsinfo = wx_repairdetailsDAO.SelectTop1(Convert.ToInt32(dt.Rows[i]["id"].ToString(), mg.Cu()));
                    if (dsinfo.StrException != null)
                    {
                        return dsinfo;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Rows[i]["最后更新"] = dsinfo.Ds.Tables[0].Rows[0]["staffname"].ToString();
                        dt.Rows[i]["更新时间"] = dsinfo.Ds.Tables[0].Rows[0]["repairdate"].ToString();
                        dt.Rows[i]["upstaffid"] = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                    }
                }
            }
            dsinfo.Ds.Tables.Clear();
            dsinfo.Ds.Tables.Add(dt);
            return dsinfo;
        }

        /// <summary>
        /// 按时间搜索；维修人姓名和报修人姓名共同处理。
        /// </summary>
        /// <param name="strstaff"></param>
        /// <param name="strRepairmanid"></param>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectRepair(string strstaff, string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Technician "所有" drops the technician filter. Both branches search by staff and date
            // range, with the end date moved one day later.
            if (string.Equals(strRepairmanid, "所有", StringComparison.Ordinal))
            {
                dsinfo = repairDAO.SelectRepair(strstaff, dtDateStar, dtDateEnd.AddDays(1));
            }
            else
            {
                dsinfo = repairDAO.SelectRepair(strstaff, strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
            }
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // Same copy-and-enrich steps as the other list queries.
            DataTable dt = dsinfo.Ds.Tables[0].Copy();
            dt.Columns.Add("最后更新");
            dt.Columns.Add("更新时间");
            dt.Columns.Add("upstaffid");
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dsinfo = wx_repairdetailsDAO.SelectTop1(Convert.ToInt32(dt.Rows[i]["id"].ToString(), mg.Cu()));
                    if (dsinfo.StrException != null)
                    {
                        return dsinfo;
                    }
                    if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Rows[i]["最后更新"] = dsinfo.Ds.Tables[0].Rows[0]["staffname"].ToString();
                        dt.Rows[i]["更新时间"] = dsinfo.Ds.Tables[0].Rows[0]["repairdate"].ToString();
                        dt.Rows[i]["upstaffid"] = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                    }
                }
            }
            dsinfo.Ds.Tables.Clear();
            dsinfo.Ds.Tables.Add(dt);
            return dsinfo;
        }

        /// <summary>
        /// 按部門查询维修单
        /// </summary>
        /// <param name="strDepartment"></param>
        /// <param name="strstaff"></param>
        /// <param name="strRepairstate"></param>
        /// <param name="strRepairmanid"></param>
        /// <returns></returns>
        public DataSetInfo SelectRepairOut(string strDepartment, string strstaff, string strRepairstate, string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Same branching as the four-filter SelectRepair, but every branch carries the date
            // range with the end moved one day later, and the result is prepared for export
            // instead of enriched. Branches outside the three listed states pass department and
            // technician to the six-argument SelectRepairA unchanged, including the value "所有".
            // The == comparisons on strings are ordinal, matching the string.Equals checks.
            if (string.Equals(strDepartment, "所有", StringComparison.Ordinal))
            {
                if (string.Equals(strRepairstate, "完成", StringComparison.Ordinal)
                    || string.Equals(strRepairstate, "维修中", StringComparison.Ordinal)
                    || string.Equals(strRepairstate, "维修完成", StringComparison.Ordinal))
                {
                    if (strRepairmanid == "所有")
                    {
                        dsinfo = repairDAO.SelectRepairA(strstaff, strRepairstate, dtDateStar, dtDateEnd.AddDays(1));
                    }
                    else
                    {
                        // Technician-specific variant for all departments and one of the three
                        // listed states.
                        dsinfo = repairDAO.SelectRepairAR(strstaff, strRepairstate, strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
                    }
                }
                else
                {
                    dsinfo = repairDAO.SelectRepairA(strDepartment, strstaff, strRepairstate, strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
                }
            }
            else if (string.Equals(strRepairstate, "完成", StringComparison.Ordinal)
                    || string.Equals(strRepairstate, "维修中", StringComparison.Ordinal)
                    || string.Equals(strRepairstate, "维修完成", StringComparison.Ordinal))
            {
                if (strRepairmanid == "所有")
                {
                    // Department-specific variant with no technician filter.
                    dsinfo = repairDAO.SelectRepairAD(strDepartment, strstaff, strRepairstate, dtDateStar, dtDateEnd.AddDays(1));
                }
                else
                {
                    dsinfo = repairDAO.SelectRepairA(strDepartment, strstaff, strRepairstate, strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
                }
            }
            else
            {
                dsinfo = repairDAO.SelectRepairA(strDepartment, strstaff, strRepairstate, strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
            }

            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // Removes eight internal columns. Columns.Remove throws ArgumentException if any of
            // them is missing from the result.
            dsinfo.Ds.Tables[0].Columns.Remove("A1");
            dsinfo.Ds.Tables[0].Columns.Remove("A2");
            dsinfo.Ds.Tables[0].Columns.Remove("A3");
            dsinfo.Ds.Tables[0].Columns.Remove("folder");
            dsinfo.Ds.Tables[0].Columns.Remove("attachment");
            dsinfo.Ds.Tables[0].Columns.Remove("repairmanid");
            dsinfo.Ds.Tables[0].Columns.Remove("managerid");
            dsinfo.Ds.Tables[0].Columns.Remove("repairdateend");
            dsinfo.Ds.Tables[0].Columns["id"].ColumnName = "报修编号";
            dsinfo.Ds.Tables[0].Columns["trouble"].ColumnName = "问题";
            // staffid and evaluate are kept and renamed here, unlike in SelectRepairListOut, where
            // they are removed.
            dsinfo.Ds.Tables[0].Columns["staffid"].ColumnName = "报修人编号";
            dsinfo.Ds.Tables[0].Columns["staff"].ColumnName = "报修人姓名";
            dsinfo.Ds.Tables[0].Columns["department"].ColumnName = "所属机构";
            dsinfo.Ds.Tables[0].Columns["reportdate"].ColumnName = "报修时间";
            dsinfo.Ds.Tables[0].Columns["repairstate"].ColumnName = "状态";
            dsinfo.Ds.Tables[0].Columns["repairman"].ColumnName = "维修人";
            dsinfo.Ds.Tables[0].Columns["managername"].ColumnName = "业务办理人";
            dsinfo.Ds.Tables[0].Columns["evaluate"].ColumnName = "评价";
            return dsinfo;
        }

        /// <summary>
        /// 根据编号删除维修单
        /// </summary>
        /// <param name="strid"></param>
        /// <returns></returns>
        public TransitInfo DelId(string strid)
        {
            // Deletes the ticket by id through the DAO and returns its result.
            trinfo = repairDAO.DelId(strid);
            return trinfo;
        }
        /// <summary>
        /// 更改维修单状态
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public TransitInfo UpdateRepairState(string strId, string strState)
        {
            // Sets the ticket's state column to the given text. No check against the listed state
            // values is made here.
            trinfo = repairDAO.UpdateRepairState(strId, strState);
            return trinfo;
        }

        /// <summary>
        /// 更改维修单图片
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strFolder"></param>
        /// <param name="strAttachment"></param>
        /// <returns></returns>
        public TransitInfo UpdateRepairPic(string strId, string strFolder, string strAttachment)
        {
            // Folder and attachment are written together for the ticket.
            trinfo = repairDAO.UpdateRepairPic(strId, strFolder, strAttachment);
            return trinfo;
        }
        /// <summary>
        /// 更改维修单维修人
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strRepairmanid"></param>
        /// <param name="strRepairman"></param>
        /// <returns></returns>
        public TransitInfo UpdateRepairMan(string strId, string strRepairmanid, string strRepairman)
        {
            // Technician id and name are written together, so they stay paired on the ticket.
            trinfo = repairDAO.UpdateRepairMan(strId, strRepairmanid, strRepairman);
            return trinfo;
        }
        public TransitInfo UpdateRepairManage(string strId, string strRepairmanagerid, string strRepairmanagername)
        {
            // Records the handling manager's id and name on the ticket, in the same way
            // UpdateRepairMan records the technician.
            trinfo = repairDAO.UpdateRepairManage(strId, strRepairmanagerid, strRepairmanagername);
            return trinfo;
        }

        /// <summary>
        /// 更改维修单评价
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strEvaluate"></param>
        /// <returns></returns>
        public TransitInfo UpdateRepair(string strId, string strEvaluate)
        {
            // Writes the evaluation text for one ticket by id.
            trinfo = repairDAO.UpdateRepair(strId, strEvaluate);
            return trinfo;
        }

        /// <summary>
        /// 查询非办结的报修单数量
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public int WaitingSum(string strStaffid)
        {
            // Returns -1 when the first query fails and 0 when it finds no ticket. Otherwise it
            // returns SelectConnId's value for the id of the first row SelectRepairTop1 returns.
            int nSum = -1;

            dsinfo = repairDAO.SelectRepairTop1(strStaffid);
            if (dsinfo.StrException != null)
            {
                return nSum;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                nSum = repairDAO.SelectConnId(dsinfo.Ds.Tables[0].Rows[0]["id"].ToString());
            }
            else
            {
                nSum = 0;
            }
            return nSum;
        }

        /// <summary>
        /// 反序
        /// </summary>
        /// <param name="PageRows"></param>
        /// <param name="nPage"></param>
        /// <param name="strStaff"></param>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectRepair(int PageRows, int nPage, string strStaff, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // The matching rows are counted first, so LSPublic.GetStarRows can turn the total, the
            // page size and the page number into a starting row. That same total goes into
            // DsRowsCount for the caller. Both calls use the end date plus one day.
            int nRowsCount = repairDAO.StaffConn(strStaff, dtDateStar, dtDateEnd.AddDays(1));
            dsinfo = repairDAO.SelectRepair(LSPublicBLL.GetStarRows(nRowsCount, PageRows, nPage), PageRows, strStaff, dtDateStar, dtDateEnd.AddDays(1));
            dsinfo.DsRowsCount = nRowsCount;
            return dsinfo;
        }

        /// <summary>
        /// 维修完成后，过nDays天，自动确认评价
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <param name="nDays"></param>
        /// <param name="strEvaluate"></param>
        /// <returns></returns>
        public TransitInfo UpdateRepair(string strStaffid, int nDays, string strEvaluate)
        {
            // "所有" selects the DAO overload with no staff filter; any other value limits the
            // update to that staff id. nDays and strEvaluate pass through unchanged.
            if (string.Equals(strStaffid, "所有", StringComparison.Ordinal))
            {
                trinfo = repairDAO.UpdateRepair(nDays, strEvaluate);
            }
            else
            {
                trinfo = repairDAO.UpdateRepair(strStaffid, nDays, strEvaluate);
            }

            return trinfo;
        }

        /// <summary>
        /// 供maui.ExRepairEvaluate.cs使用
        /// </summary>
        /// <param name="strRepairman"></param>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <returns></returns>
        public DataSetInfo SelectEvaluate(string strRepairman, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // The end date is moved one day later once here and reused by every RowsCount call
            // below.
            dtDateEnd = dtDateEnd.AddDays(1);
            // Result table: technician name, counts of 好评, 中评 and 差评, their sum, and the
            // good-rating rate as text.
            DataTable dt1 = new DataTable();
            dt1.Columns.Add("维修人姓名");
            dt1.Columns.Add("好评", typeof(int));
            dt1.Columns.Add("中评", typeof(int));
            dt1.Columns.Add("差评", typeof(int));
            dt1.Columns.Add("总计", typeof(int));
            dt1.Columns.Add("好评率");

            // Technicians come from WXRepairManDAO.SelectRepairMan, filtered by strRepairman.
            dsinfo = wx_repairmanDAO.SelectRepairMan(strRepairman);
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            int nSumGood;//好评
            int nSumMedium;//中评
            int nSumBad;
            // Running totals across all technicians, used for the summary row.
            int nSumGoodA = 0;
            int nSumMediumA = 0;
            int nSumBadA = 0;
            // With no technicians, the repairman query result itself is returned, not the rating
            // table.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    DataRow dr1 = dt1.NewRow();
                    dr1[0] = dsinfo.Ds.Tables[0].Rows[i]["staff"].ToString();
                    // Three RowsCount queries per technician, one per rating label, each keyed by
                    // staffid and the date range.
                    nSumGood = repairDAO.RowsCount("好评", dsinfo.Ds.Tables[0].Rows[i]["staffid"].ToString(), dtDateStar, dtDateEnd);
                    nSumGoodA += nSumGood;
                    nSumMedium = repairDAO.RowsCount("中评", dsinfo.Ds.Tables[0].Rows[i]["staffid"].ToString(), dtDateStar, dtDateEnd);
                    nSumMediumA += nSumMedium;
                    nSumBad = repairDAO.RowsCount("差评", dsinfo.Ds.Tables[0].Rows[i]["staffid"].ToString(), dtDateStar, dtDateEnd);
                    nSumBadA += nSumBad;
                    dr1[1] = nSumGood;
                    dr1[2] = nSumMedium;
                    dr1[3] = nSumBad;
                    dr1[4] = nSumGood + nSumMedium + nSumBad;
                    if ((nSumGood + nSumMedium + nSumBad) > 0)
                    {
                        // The rate is computed in decimal, rounded to four places, multiplied by
                        // 100, formatted through mg.Cu() and given a % sign. For example, 2 好评 out
                        // of 3 ratings rounds to 0.6667 and prints with four decimals as 66.6700%.
                        dr1[5] = (Math.Round((decimal)nSumGood / (nSumGood + nSumMedium + nSumBad), 4) * 100).ToString(mg.Cu()) + "%";
                    }
                    else
                    {
                        // With no ratings, the cell holds the number 0 rather than a percentage
                        // string.
                        dr1[5] = 0;
                    }
                    dt1.Rows.Add(dr1);
                }

                //合计
                if (dt1.Rows.Count > 1)
                {
                    // The total row is added only when more than one technician was listed, since
                    // with one it would repeat that row.
                    DataRow dr1 = dt1.NewRow();
                    dr1[0] = "总计";
                    dr1[1] = nSumGoodA;
                    dr1[2] = nSumMediumA;
                    dr1[3] = nSumBadA;
                    dr1[4] = nSumGoodA + nSumMediumA + nSumBadA;
                    if ((nSumGoodA + nSumMediumA + nSumBadA) > 0)
                    {
                        // The total rate is computed in double instead of decimal, so its text can
                        // differ in form from the per-technician rates for the same fraction.
                        dr1[5] = ((Math.Round((double)nSumGoodA / (nSumGoodA + nSumMediumA + nSumBadA), 4)) * 100).ToString(mg.Cu()) + "%";
                    }
                    else
                    {
                        dr1[5] = 0;
                    }
                    dt1.Rows.Add(dr1);
                }

                DataSet ds1 = new DataSet();
                ds1.Tables.Add(dt1);
                // The rating table replaces the repairman query's DataSet, so callers receive this
                // single table.
                dsinfo.Ds = ds1;
            }

            return dsinfo;
        }
    }
}
