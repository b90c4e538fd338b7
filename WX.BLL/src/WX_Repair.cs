/*
 * Business layer for repair reports. Most query methods pick one wx_repairDAO query according to
 * department, reporter, state, repairman and date range. Many of them then copy the result and add
 * three columns per row, filled from the top row of that repair's details through
 * wx_repairdetailsDAO. The _out variants instead drop internal columns and give the rest Chinese
 * headers. The update methods set the state, repairman, handling manager or evaluation, including
 * an evaluation pass over many reports. selectEvaluate counts each repairman's evaluations into a
 * summary table. Failure is signalled by a non-null strException on the shared trinfo/dsinfo
 * fields, and each method returns as soon as a step reports one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WX.DAL_SQL;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using GARTATRO.BLL;

namespace WX.BLL
{
    public class WX_Repair
    {
        /// <summary>
        /// dsinfo and trinfo are instance fields that every call reassigns, so what a method
        /// returns is whichever object its last DAO call stored there.
        /// </summary>
        private mg mg = new mg();
        private LS_Allowpaging Allowpages = new LS_Allowpaging();
        private wx_repairdetailsDAO wx_repairdetailsDAO = new wx_repairdetailsDAO();
        private ls_publicclass publicclassDAO = new ls_publicclass();

        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();
        private WX.DAL_SQL.wx_repairDAO repairDAO = new wx_repairDAO();
        private wx_repairmanDAO wx_repairmanDAO = new wx_repairmanDAO();


        /// <summary>
        /// 报修(insert)
        /// </summary>
        /// <param name="strTrouble"></param>
        /// <param name="strStaffid"></param>
        /// <param name="strdepartment"></param>
        /// <returns></returns>
        public transitinfo insTouble(string strTrouble, string strStaffid, string strStaff, string strDepartment, string strFolder, string strAttachment)
        {
            // Passes all six values straight to the DAO; no checking is done at this level.
            trinfo = repairDAO.insTouble(strTrouble, strStaffid, strStaff, strDepartment, strFolder ,strAttachment);
            
            return trinfo;
        }

        /// <summary>
        /// 查询报修(StaffID)
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public datasetinfo selectRepair(string strStaffid)
        {
            // Loads this reporter's repairs, then adds to each row the staff name, date and staff
            // id from that repair's top detail row.
            dsinfo = repairDAO.selectRepair(strStaffid);
            if (dsinfo.strException != null) return dsinfo;

            // The rows are copied into dt because dsinfo is reassigned by every detail lookup
            // inside the loop; without the copy the repair rows would be lost after the first
            // lookup.
            DataTable dt = dsinfo.ds.Tables[0].Copy();
            // The three added columns hold strings and stay empty for a repair whose detail query
            // returns no row.
            dt.Columns.Add("最后更新");
            dt.Columns.Add("更新时间");
            dt.Columns.Add("upstaffid");
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // One detail query per repair row; a row's id must parse as Int32, or Convert
                    // throws. An error on any row returns that error at once, and the rows
                    // enriched so far are discarded.
                    dsinfo = wx_repairdetailsDAO.selectRepairdetailsTop1(Convert.ToInt32(dt.Rows[i]["id"].ToString(), mg.cu()));
                    if (dsinfo.strException != null) return dsinfo;
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Rows[i]["最后更新"] = dsinfo.ds.Tables[0].Rows[0]["staffname"].ToString();
                        dt.Rows[i]["更新时间"] = dsinfo.ds.Tables[0].Rows[0]["repairdate"].ToString();
                        dt.Rows[i]["upstaffid"] = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                    }
                }
            }
            // dsinfo now holds the last detail lookup (or the original result when there were no
            // repairs); its tables are swapped for dt, so the caller receives one enriched table
            // and a null strException.
            dsinfo.ds.Tables.Clear();
            dsinfo.ds.Tables.Add(dt);

            return dsinfo;
        }

        /// <summary>
        /// 某-字段修改
        /// </summary>
        /// <param name="oldfield"></param>
        /// <param name="newfield"></param>
        /// <returns></returns>
        public transitinfo Repair_fieldupdate(string oldfield, string newfield)
        {
            // For every repair row, copies the value in column oldfield into column newfield, one
            // update per row. A DataSet error is copied into trinfo, because this method returns a
            // transitinfo.
            dsinfo = repairDAO.selectRepair();
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    // The first failing update stops the loop and earlier rows keep their new
                    // value. With no rows at all, trinfo is returned as it was left by any earlier
                    // call on this instance.
                    trinfo = repairDAO.updateRepair_field(dsinfo.ds.Tables[0].Rows[i]["id"].ToString(), newfield, dsinfo.ds.Tables[0].Rows[i][oldfield].ToString());                    
                    if (trinfo.strException != null) return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询报修(Repairman,State)
        /// </summary>
        /// <param name="strRepairmanid"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public datasetinfo selectRepair_repairman(string strRepairmanid, string strState)
        {
            // Same copy-and-enrich steps as selectRepair(strStaffid), applied to the repairs
            // returned for a repairman and state.
            dsinfo = repairDAO.selectRepair_repairman(strRepairmanid, strState);
            if (dsinfo.strException != null) return dsinfo;

            DataTable dt = dsinfo.ds.Tables[0].Copy();
            dt.Columns.Add("最后更新");
            dt.Columns.Add("更新时间");
            dt.Columns.Add("upstaffid");
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dsinfo = wx_repairdetailsDAO.selectRepairdetailsTop1(Convert.ToInt32(dt.Rows[i]["id"].ToString(), mg.cu()));
                    if (dsinfo.strException != null) return dsinfo;
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Rows[i]["最后更新"] = dsinfo.ds.Tables[0].Rows[0]["staffname"].ToString();
                        dt.Rows[i]["更新时间"] = dsinfo.ds.Tables[0].Rows[0]["repairdate"].ToString();
                        dt.Rows[i]["upstaffid"] = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                    }
                }
            }
            dsinfo.ds.Tables.Clear();
            dsinfo.ds.Tables.Add(dt);

            return dsinfo;
        }

        public datasetinfo selectRepairList(string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // The DAO receives the day after dtDateEnd. For example, an end date at midnight of
            // day N becomes midnight of day N+1, so records stamped during day N come before that
            // bound.
            dsinfo = repairDAO.selectRepairList(strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
            return dsinfo;
        }

        public datasetinfo selectRepairList_out(string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            dsinfo = repairDAO.selectRepairList(strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
            if (dsinfo.strException != null) return dsinfo;

            // Columns.Remove throws ArgumentException if a column is missing, so the DAO result
            // must contain every column named here. The remaining columns get display headers.
            dsinfo.ds.Tables[0].Columns.Remove("evaluate");
            dsinfo.ds.Tables[0].Columns.Remove("A1");
            dsinfo.ds.Tables[0].Columns.Remove("A2");
            dsinfo.ds.Tables[0].Columns.Remove("A3");
            dsinfo.ds.Tables[0].Columns.Remove("folder");
            dsinfo.ds.Tables[0].Columns.Remove("attachment");
            dsinfo.ds.Tables[0].Columns.Remove("staffid");
            dsinfo.ds.Tables[0].Columns.Remove("repairmanid");
            dsinfo.ds.Tables[0].Columns.Remove("managerid");
            dsinfo.ds.Tables[0].Columns.Remove("repairdateend");
            // Renaming through the indexer needs each source column to exist; a missing one
            // returns null and the assignment throws.
            dsinfo.ds.Tables[0].Columns["id"].ColumnName = "报修编号";
            dsinfo.ds.Tables[0].Columns["trouble"].ColumnName = "问题";
            dsinfo.ds.Tables[0].Columns["staff"].ColumnName = "报修人姓名";
            dsinfo.ds.Tables[0].Columns["department"].ColumnName = "所属机构";
            dsinfo.ds.Tables[0].Columns["reportdate"].ColumnName = "报修时间";
            dsinfo.ds.Tables[0].Columns["repairstate"].ColumnName = "状态";
            dsinfo.ds.Tables[0].Columns["repairman"].ColumnName = "维修人";
            dsinfo.ds.Tables[0].Columns["managername"].ColumnName = "业务办理人";

            return dsinfo;
        }

        /// <summary>
        /// 查询报修(State)
        /// </summary>
        /// <param name="strState"></param>
        /// <returns></returns>
        public datasetinfo selectRepair_state(string strState)
        {
            // Same enrichment as the other list queries, applied to every repair in one state.
            dsinfo = repairDAO.selectRepair_state(strState);
            if (dsinfo.strException != null) return dsinfo;

            DataTable dt = dsinfo.ds.Tables[0].Copy();
            dt.Columns.Add("最后更新");
            dt.Columns.Add("更新时间");
            dt.Columns.Add("upstaffid");
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dsinfo = wx_repairdetailsDAO.selectRepairdetailsTop1(Convert.ToInt32(dt.Rows[i]["id"].ToString(), mg.cu()));
                    if (dsinfo.strException != null) return dsinfo;
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Rows[i]["最后更新"] = dsinfo.ds.Tables[0].Rows[0]["staffname"].ToString();
                        dt.Rows[i]["更新时间"] = dsinfo.ds.Tables[0].Rows[0]["repairdate"].ToString();
                        dt.Rows[i]["upstaffid"] = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                    }
                }
            }

            dsinfo.ds.Tables.Clear();
            dsinfo.ds.Tables.Add(dt);

            return dsinfo;
        }

        /// <summary>
        /// 查询报修(ID)
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public datasetinfo selectRepair_id(string strId)
        {
            // Passes the id through unchanged; the result is not enriched.
            dsinfo = repairDAO.selectRepair_id(strId);
            return dsinfo;
        }

        /// <summary>
        /// 查询报修(Department,State)
        /// </summary>
        /// <param name="strDepartment"></param>
        /// <param name="strRepairstate"></param>
        /// <returns></returns>
        public datasetinfo selectRepair(string strDepartment, string strstaff, string strRepairstate, string strRepairmanid)
        {
            // For the three in-progress or done states, a repairman other than "所有" becomes a SQL
            // fragment with single quotes doubled inside the quoted literal; null becomes an empty
            // id. "所有" and every other state clear the filter to an empty string.
            if (strRepairstate == "完成" || strRepairstate == "维修中" || strRepairstate=="维修完成")
            {
                if (strRepairmanid == "所有")
                    strRepairmanid = "";
                else
                    strRepairmanid = " AND [repairmanid]='" + (strRepairmanid ?? "").Replace("'", "''") + "'";
            }
            else
                strRepairmanid = "";

            // "所有" as the department means no department filter. The branch then chooses among the
            // DAO overloads by state and by the repairman value produced above.
            if (strDepartment == "所有")
            {
                if (strRepairstate == "完成" || strRepairstate == "维修中" || strRepairstate == "维修完成")
                {
                    if (strRepairmanid=="所有")
                    {
                        dsinfo = repairDAO.selectRepair(strstaff, strRepairstate);
                    }
                    else
                    {
                        dsinfo = repairDAO.selectRepairR(strstaff, strRepairstate, strRepairmanid);
                    }
                }
                else
                {
                        dsinfo = repairDAO.selectRepair(strstaff, strRepairstate);
                }
            }
            else
            {
                if(strRepairstate == "完成" || strRepairstate == "维修中" || strRepairstate == "维修完成")
                {
                    if (strRepairmanid == "所有")
                    {
                        dsinfo = repairDAO.selectRepairD(strDepartment, strstaff, strRepairmanid);
                    }
                    else
                    {
                        dsinfo = repairDAO.selectRepair(strDepartment, strstaff, strRepairstate, strRepairmanid);
                    }
                }
                else
                {
                        dsinfo = repairDAO.selectRepairD(strDepartment, strstaff, strRepairstate);
                }
            }

            // Every branch assigns dsinfo, so the check covers whichever query ran; the enrichment
            // that follows matches selectRepair(strStaffid).
            if (dsinfo.strException != null) return dsinfo;

            DataTable dt = dsinfo.ds.Tables[0].Copy();
            dt.Columns.Add("最后更新");
            dt.Columns.Add("更新时间");
            dt.Columns.Add("upstaffid");
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dsinfo = wx_repairdetailsDAO.selectRepairdetailsTop1(Convert.ToInt32(dt.Rows[i]["id"].ToString(), mg.cu()));
                    if (dsinfo.strException != null) return dsinfo;
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Rows[i]["最后更新"] = dsinfo.ds.Tables[0].Rows[0]["staffname"].ToString();
                        dt.Rows[i]["更新时间"] = dsinfo.ds.Tables[0].Rows[0]["repairdate"].ToString();
                        dt.Rows[i]["upstaffid"] = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                    }
                }
            }
            dsinfo.ds.Tables.Clear();
            dsinfo.ds.Tables.Add(dt);

            return dsinfo;
        }

        /// <summary>
        /// 查询报修(Department,State,日期)
        /// </summary>
        /// <param name="strDepartment"></param>
        /// <param name="strRepairstate"></param>
        /// <returns></returns>
        public datasetinfo selectRepair(string strDepartment, string strstaff, string strRepairstate, string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Same department/state/repairman dispatch as the undated overload, but through the
            // date-bounded A, AR and AD queries. Each receives dtDateEnd plus one day, and the
            // repairman id is passed unchanged.
            if (strDepartment == "所有")
            {
                if (strRepairstate == "完成" || strRepairstate == "维修中" || strRepairstate == "维修完成")
                {
                    if (strRepairmanid=="所有")
                    {
                        dsinfo = repairDAO.selectRepairA(strstaff, strRepairstate, dtDateStar, dtDateEnd.AddDays(1));
                    }
                    else
                    {
                        dsinfo = repairDAO.selectRepairAR(strstaff, strRepairstate, strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
                    }
                }
                else
                {
                    dsinfo = repairDAO.selectRepairA(strstaff, strRepairstate, dtDateStar, dtDateEnd.AddDays(1));
                }
            }
            else
            {
                if (strRepairstate == "完成" || strRepairstate == "维修中" || strRepairstate == "维修完成")
                {
                    if (strRepairmanid == "所有")
                    {
                        dsinfo = repairDAO.selectRepairAD(strDepartment, strstaff, strRepairstate, dtDateStar, dtDateEnd.AddDays(1));
                    }
                    else
                    {
                        dsinfo = repairDAO.selectRepairA(strDepartment, strstaff, strRepairstate, strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
                    }
                }
                else
                {
                    dsinfo = repairDAO.selectRepairAD(strDepartment, strstaff, strRepairstate, dtDateStar, dtDateEnd.AddDays(1));
                }
            }
 
            // The enrichment after the dated query matches the other list methods.
            if (dsinfo.strException != null) return dsinfo;

            DataTable dt = dsinfo.ds.Tables[0].Copy();
            dt.Columns.Add("最后更新");
            dt.Columns.Add("更新时间");
            dt.Columns.Add("upstaffid");
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dsinfo = wx_repairdetailsDAO.selectRepairdetailsTop1(Convert.ToInt32(dt.Rows[i]["id"].ToString(), mg.cu()));
                    if (dsinfo.strException != null) return dsinfo;
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Rows[i]["最后更新"] = dsinfo.ds.Tables[0].Rows[0]["staffname"].ToString();
                        dt.Rows[i]["更新时间"] = dsinfo.ds.Tables[0].Rows[0]["repairdate"].ToString();
                        dt.Rows[i]["upstaffid"] = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                    }
                }
            }
            dsinfo.ds.Tables.Clear();
            dsinfo.ds.Tables.Add(dt);

            return dsinfo;
        }

        /// <summary>
        /// 查询报修(staffid,repairman，日期)
        /// </summary>
        /// <param name="strstaff"></param>
        /// <param name="strRepairmanid"></param>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <returns></returns>
        public datasetinfo selectRepair(string strstaff, string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // "所有" means every repairman; any other value is passed to the DAO as a repairman id,
            // together with the end date moved one day on.
            if (strRepairmanid == "所有")
            {
                dsinfo = repairDAO.selectRepair(strstaff, dtDateStar, dtDateEnd.AddDays(1));
            }
            else
            {
                dsinfo = repairDAO.selectRepair(strstaff, strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
            }

            // Enrichment identical to the other list queries.
            if (dsinfo.strException != null) return dsinfo;

            DataTable dt = dsinfo.ds.Tables[0].Copy();
            dt.Columns.Add("最后更新");
            dt.Columns.Add("更新时间");
            dt.Columns.Add("upstaffid");
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dsinfo = wx_repairdetailsDAO.selectRepairdetailsTop1(Convert.ToInt32(dt.Rows[i]["id"].ToString(), mg.cu()));
                    if (dsinfo.strException != null) return dsinfo;
                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        dt.Rows[i]["最后更新"] = dsinfo.ds.Tables[0].Rows[0]["staffname"].ToString();
                        dt.Rows[i]["更新时间"] = dsinfo.ds.Tables[0].Rows[0]["repairdate"].ToString();
                        dt.Rows[i]["upstaffid"] = dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString();
                    }
                }
            }
            dsinfo.ds.Tables.Clear();
            dsinfo.ds.Tables.Add(dt);

            return dsinfo;
        }

        /// <summary>
        /// Uses the same query choice as the dated selectRepair but skips the per-row detail
        /// lookups. It reshapes the table for display: evaluate and staffid are kept and renamed,
        /// unlike in selectRepairList_out.
        /// </summary>
        public datasetinfo selectRepair_out(string strDepartment, string strstaff, string strRepairstate, string strRepairmanid, DateTime dtDateStar, DateTime dtDateEnd)
        {
            if (strDepartment == "所有")
            {
                if (strRepairstate == "完成" || strRepairstate == "维修中" || strRepairstate == "维修完成")
                {
                    if (strRepairmanid == "所有")
                    {
                        dsinfo = repairDAO.selectRepairA(strstaff, strRepairstate, dtDateStar, dtDateEnd.AddDays(1));
                    }
                    else
                    {
                        dsinfo = repairDAO.selectRepairAR(strstaff, strRepairstate, strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
                    }
                }
                else
                {
                    dsinfo = repairDAO.selectRepairA(strstaff, strRepairstate, dtDateStar, dtDateEnd.AddDays(1));
                }
            }
            else
            {
                if (strRepairstate == "完成" || strRepairstate == "维修中" || strRepairstate == "维修完成")
                {
                    if (strRepairmanid == "所有")
                    {
                        dsinfo = repairDAO.selectRepairAD(strDepartment, strstaff, strRepairstate, dtDateStar, dtDateEnd.AddDays(1));
                    }
                    else
                    {
                        dsinfo = repairDAO.selectRepairA(strDepartment, strstaff, strRepairstate, strRepairmanid, dtDateStar, dtDateEnd.AddDays(1));
                    }
                }
                else
                {
                    dsinfo = repairDAO.selectRepairAD(strDepartment, strstaff, strRepairstate, dtDateStar, dtDateEnd.AddDays(1));
                }
            }

            // The column removals and renames below act on the DAO's table in place. They throw if
            // a named column is absent.
            if (dsinfo.strException != null) return dsinfo;

            dsinfo.ds.Tables[0].Columns.Remove("A1");
            dsinfo.ds.Tables[0].Columns.Remove("A2");
            dsinfo.ds.Tables[0].Columns.Remove("A3");
            dsinfo.ds.Tables[0].Columns.Remove("folder");
            dsinfo.ds.Tables[0].Columns.Remove("attachment");
            dsinfo.ds.Tables[0].Columns.Remove("repairmanid");
            dsinfo.ds.Tables[0].Columns.Remove("managerid");
            dsinfo.ds.Tables[0].Columns.Remove("repairdateend");
            dsinfo.ds.Tables[0].Columns["id"].ColumnName = "报修编号";
            dsinfo.ds.Tables[0].Columns["trouble"].ColumnName = "问题";
            dsinfo.ds.Tables[0].Columns["staffid"].ColumnName = "报修人编号";
            dsinfo.ds.Tables[0].Columns["staff"].ColumnName = "报修人姓名";
            dsinfo.ds.Tables[0].Columns["department"].ColumnName = "所属机构";
            dsinfo.ds.Tables[0].Columns["reportdate"].ColumnName = "报修时间";
            dsinfo.ds.Tables[0].Columns["repairstate"].ColumnName = "状态";
            dsinfo.ds.Tables[0].Columns["repairman"].ColumnName = "维修人";
            dsinfo.ds.Tables[0].Columns["managername"].ColumnName = "业务办理人";
            dsinfo.ds.Tables[0].Columns["evaluate"].ColumnName = "评价";           

            return dsinfo;
        }

        /// <summary>
        /// Passes the id through unchanged.
        /// </summary>
        public transitinfo delid(string strid)
        {
            trinfo = repairDAO.delid(strid);
            return trinfo;
        }

        /// <summary>
        /// 状态(update)
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public transitinfo updateRepair_state(string strId, string strState)
        {
            // Passes the id and the new state through unchanged.
            trinfo = repairDAO.updateRepair_state(strId, strState);
            return trinfo;
        }

        /// <summary>
        /// 维修人(update)
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strRepairmanid"></param>
        /// <param name="strRepairman"></param>
        /// <returns></returns>
        public transitinfo updateRepairman(string strId, string strRepairmanid, string strRepairman)
        {
            // Passes the id, repairman id and repairman name through unchanged.
            trinfo = repairDAO.updateRepairman(strId, strRepairmanid, strRepairman);
            return trinfo;
        }

        /// <summary>
        /// 业务办理人(update)
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strRepairmanagerid"></param>
        /// <param name="strRepairmanagername"></param>
        /// <returns></returns>
        public transitinfo updateRepair_manage(string strId, string strRepairmanagerid, string strRepairmanagername)
        {
            // Passes the id, manager id and manager name through unchanged.
            trinfo = repairDAO.updateRepair_manage(strId, strRepairmanagerid, strRepairmanagername);
            return trinfo;
        }

        /// <summary>
        /// 评价(update)
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strEvaluate"></param>
        /// <returns></returns>
        public transitinfo updateRepair(string strId, string strEvaluate)
        {
            // Sets the evaluation of one repair; the details table is not updated here.
            trinfo = repairDAO.updateRepair(strId, strEvaluate);
            return trinfo;
        }
        
#region 分页
        /// <summary>
        /// 员工报修，总数
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public int selectconn(string strStaffid)
        {
            // -1 signals a query error and 0 means the staff member has no repair. Otherwise the
            // count comes from selectconn_id, keyed by the id of the single row selectRepair_Top1
            // returned.
            int nrowsnum = -1;
            dsinfo = repairDAO.selectRepair_Top1(strStaffid);
            if (dsinfo.strException != null) return nrowsnum;
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                nrowsnum = repairDAO.selectconn_id(dsinfo.ds.Tables[0].Rows[0]["id"].ToString());
            }
            else
                { nrowsnum = 0; }
            return nrowsnum;
        }

        /// <summary>
        /// 报修(Straff,Date,page)
        /// </summary>
        /// <param name="PageRows"></param>
        /// <param name="nPage"></param>
        /// <param name="strStaff"></param>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <returns></returns>
        public datasetinfo selectRepair(int PageRows,int nPage, string strStaff, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // The total is counted first because GetStarRows needs it, together with the page size
            // and page number, to compute the first row to fetch. Both queries use the same range,
            // with the end date moved one day on.
            int nconn = repairDAO.StaffConn(strStaff, dtDateStar, dtDateEnd.AddDays(1));
            int nStartRow = Allowpages.GetStarRows(nconn, PageRows, nPage);

            dsinfo = repairDAO.selectRepair(nStartRow, PageRows, strStaff, dtDateStar, dtDateEnd.AddDays(1));
            // dsrowscount carries the total across all pages, not the row count of this page, so
            // callers can work out the number of pages. It is set even when the page query
            // reported an error.
            dsinfo.dsrowscount = nconn;

            return dsinfo;
        }
#endregion 分页

        /// <summary>
        /// Days自动评价(updat)
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public transitinfo updateRepair(string strStaffid, int nDays)
        {
            // "所有" selects the not-yet-evaluated repairs of all staff; otherwise only this staff
            // member's. nDays is passed to the DAO to restrict the selection.
            if (strStaffid == "所有")
            {
                dsinfo = repairDAO.selectRepair_notevaluate(nDays);
            }
            else
            {
                dsinfo = repairDAO.selectRepair_notevaluate(strStaffid, nDays);
            }

            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }

            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                // Each repair is marked "好评" first in the repair table and then in its details. A
                // failure stops the loop, so the rows already processed stay updated and a failure
                // between the two calls leaves one repair updated only in the repair table.
                trinfo = repairDAO.updateRepair(dsinfo.ds.Tables[0].Rows[i]["id"].ToString(), "好评");
                if (trinfo.strException != null) return trinfo;
                trinfo = wx_repairdetailsDAO.updateRepairdetails(dsinfo.ds.Tables[0].Rows[i]["id"].ToString(), "好评");
                if (trinfo.strException != null) return trinfo;
            }

            return trinfo;
        }

        public transitinfo updateRepair(string strStaffid, int nDays, string strEvaluate)
        {
            // One DAO call does the whole update with the given evaluation. Unlike the
            // two-argument overload, the details are not updated through wx_repairdetailsDAO.
            if (strStaffid == "所有")
            {
                trinfo = repairDAO.updateRepair(nDays, strEvaluate);
            }
            else
            {
                trinfo = repairDAO.updateRepair(strStaffid, nDays, strEvaluate);
            }
            return trinfo;
        }

        /// <summary>
        /// 绩效考核结果
        /// </summary>
        /// <param name="strRepairman">维修人ID或者所有</param>
        /// <param name="dtDateStar">开始日期</param>
        /// <param name="dtDateEnd">结束日期</param>
        /// <returns></returns>
        public datasetinfo selectEvaluate(string strRepairman, DateTime dtDateStar, DateTime dtDateEnd)
        {
            // Moving the end on by one day applies to all three count queries below. The summary
            // table has the name as a string, four int count columns and the rate as text.
            dtDateEnd = dtDateEnd.AddDays(1);
            DataTable dt = new DataTable();
            dt.Columns.Add("维修人姓名");
            dt.Columns.Add("好评", typeof(int));
            dt.Columns.Add("中评", typeof(int));
            dt.Columns.Add("差评", typeof(int));
            dt.Columns.Add("总计", typeof(int));
            dt.Columns.Add("好评率");
            if (strRepairman=="所有")
            {
                // "所有" lists the repairmen from selectRepairman_category; any other value fetches
                // that one repairman.
                dsinfo = wx_repairmanDAO.selectRepairman_category();
            }
            else
            {
                dsinfo=wx_repairmanDAO.selectRepairman(strRepairman);
            }
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            int rowscount,rowscount1,rowscount2;
            int rowscountall = 0,rowscount1all=0,rowscount2all=0;
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    DataRow drow = dt.NewRow();
                    drow[0] = dsinfo.ds.Tables[0].Rows[i]["staff"].ToString();
                    // Three count queries per repairman (good, average, poor), each keyed by the
                    // staffid column and bounded by the shifted dates. Each count is also added to
                    // the running totals for the summary row.
                    rowscount = repairDAO.rowscount("好评", dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString(), dtDateStar, dtDateEnd);
                    rowscountall += rowscount;
                    rowscount1 = repairDAO.rowscount("中评", dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString(), dtDateStar, dtDateEnd);
                    rowscount1all += rowscount1;
                    rowscount2 = repairDAO.rowscount("差评", dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString(), dtDateStar, dtDateEnd);
                    rowscount2all += rowscount2;
                    drow[1] = rowscount;
                    drow[2] = rowscount1;
                    drow[3] = rowscount2;
                    drow[4] = rowscount + rowscount1 + rowscount2;
                    // The rate is good over all three counts, rounded to 4 decimals and multiplied
                    // by 100. For example, 3 good, 1 average and 0 poor gives 3/4 = 0.75, shown as
                    // "75%". With no evaluations, the cell holds 0 with no percent sign.
                    if (rowscount + rowscount1 + rowscount2 > 0)
                        drow[5] = (Math.Round((double)rowscount / (rowscount + rowscount1 + rowscount2), 4) * 100).ToString(mg.cu()) + "%";
                    else
                        drow[5] = 0;
                    dt.Rows.Add(drow);
                }
                // The 总计 row is added only when there are at least two repairmen. Its rate is
                // computed the same way from the summed counts.
                if (dt.Rows.Count > 1)
                {
                    DataRow drow = dt.NewRow();
                    drow[0] = "总计";
                    drow[1] = rowscountall;
                    drow[2] = rowscount1all;
                    drow[3] = rowscount2all;
                    drow[4] = rowscountall + rowscount1all + rowscount2all;
                    if (rowscountall + rowscount1all + rowscount2all > 0)
                        drow[5] = (Math.Round((double)rowscountall / (rowscountall + rowscount1all + rowscount2all), 4) * 100).ToString(mg.cu()) + "%";
                    else
                        drow[5] = 0;
                    dt.Rows.Add(drow);
                }
                // The summary replaces dsinfo.ds only when repairmen were found. If the query
                // returned no rows, the caller gets that empty repairman result instead of the
                // summary columns.
                DataSet ds = new DataSet();
                ds.Tables.Add(dt);
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
    }
}
