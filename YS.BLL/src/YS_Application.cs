/*
 * Business layer for print applications that forwards requests to the application and operation
 * data-access objects. For writes, it chains a second call that adds an entry to the operation
 * log. Every method stores the DAO result in the shared trinfo or dsinfo field and returns it, so
 * each call replaces the result the instance held before. Write paths check strException after
 * each step and return early, so a failed first call writes no log entry. Searches map the '所有'
 * (all) sentinel onto one of four DAO query variants, and the external search relabels and trims
 * the returned columns.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace YS.BLL
{
    public class YS_Application
    {
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Shared result holders: write methods reassign trinfo, and queries reassign dsinfo,
        /// before returning it.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Two DAOs are used together: one for application rows and one for the operation log tied
        /// to an application id.
        /// </summary>
        private YS.DAL_SQL.ys_applicationDAO ys_applicationDAO = new YS.DAL_SQL.ys_applicationDAO();
        private YS.DAL_SQL.ys_operationDAO ys_operationDAO = new YS.DAL_SQL.ys_operationDAO();
        /// <summary>
        /// 插入印刷申请
        /// </summary>
        /// <param name="staffid"></param>
        /// <param name="categories"></param>
        /// <param name="name"></param>
        /// <param name="pagetype"></param>
        /// <param name="pagedouble"></param>
        /// <param name="folder"></param>
        /// <param name="filename"></param>
        /// <param name="eachnumber"></param>
        /// <param name="copyiesnumber"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insapplication(string staffid, string staffname, string department, string categories, string name, string pagetype, string pagedouble, int eachnumber, int copyiesnumber, string folder, string filename,string state,string remarks)
        {
            // The paper count is derived here, not taken from the caller: 5 pages per copy and 20
            // copies stores 100. remarks is not written to the application row; it only goes into
            // the log entry below.
            trinfo = ys_applicationDAO.insapplication(staffid, staffname, department, categories, name, pagetype, pagedouble, eachnumber, copyiesnumber, eachnumber * copyiesnumber, folder, filename, state);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // A successful insert with a blank strTable ends here without a log entry; otherwise
            // strTable is used as the id to read the new row back.
            if (string.IsNullOrWhiteSpace(trinfo.strTable))
            {
                return trinfo;
            }
            // The stored row is read back so that the log entry uses the saved staff, state and
            // application time.
            dsinfo = ys_applicationDAO.selectapplication_id(trinfo.strTable);
            if (dsinfo.strException != null)
            {
                // The lookup error is copied onto trinfo because this method returns transitinfo,
                // not datasetinfo.
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // Row 0 of the first table is read directly, so the lookup must return at least one
            // row. The log time is the stored applicationtime, parsed with mg.cu() as the format
            // provider. The log insert's result replaces the insert's trinfo as the return value.
            trinfo = ys_operationDAO.insoperation(dsinfo.ds.Tables[0].Rows[0]["id"].ToString(), dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString(), dsinfo.ds.Tables[0].Rows[0]["staffname"].ToString(),dsinfo.ds.Tables[0].Rows[0]["state"].ToString(), remarks, Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["applicationtime"].ToString(), mg.cu()));
            return trinfo;
        }
        /// <summary>
        /// 更新申请状态
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate(string strId, string strState,string strRemarks,string strStaffid,string strStaffname,string strPlace)
        {
           // The log entry is written only if this update touched a row; an unmatched id returns
           // the update result with rowsnum 0 and no log.
           trinfo= ys_applicationDAO.updatestate(strId,strState,strPlace);
           if (trinfo.strException != null)
           {
               return trinfo;
           }
           if (trinfo.rowsnum > 0)
            {
                // The place is appended to the logged remark. Remarks 'done' with place 'B2' gives
                // 'done 存放位置：B2', and empty or null remarks give '存放位置：B2' after Trim. A blank
                // place leaves remarks unchanged.
                if (!string.IsNullOrWhiteSpace(strPlace))
                {
                    strRemarks = ( strRemarks+ " 存放位置：" + strPlace).Trim();
                }
                // This entry is stamped with the local clock, whereas insapplication reuses the
                // stored application time.
                trinfo=ys_operationDAO.insoperation(strId,strStaffid,strStaffname,strState,strRemarks,DateTime.Now);

            }
            return trinfo;
        }
        /// <summary>
        /// 更新纸张规格数量
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strStaffid"></param>
        /// <param name="strStaffname"></param>
        /// <param name="pagetype"></param>
        /// <param name="pagedouble"></param>
        /// <param name="eachnumber"></param>
        /// <param name="copyiesnumber"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatepaper(string strId,string strStaffid,string strStaffname,string pagetype, string pagedouble, int eachnumber, int copyiesnumber)
        {
            // Only the paper type, duplex flag and counts are sent for this id.
            trinfo = ys_applicationDAO.updatepaper(strId, pagetype, pagedouble, eachnumber, copyiesnumber);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            if (trinfo.rowsnum > 0)
            {                
                // The log records the fixed text '更新纸张规格数量' (paper spec and quantity updated) in
                // the state slot and empty remarks.
                trinfo = ys_operationDAO.insoperation(strId, strStaffid, strStaffname, "更新纸张规格数量", "", DateTime.Now);

            }
            return trinfo;
        }
        
        /// <summary>
        /// 更新评价
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="evaluate"></param>
        /// <param name="strStaffid"></param>
        /// <param name="strStaffname"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updateevaluate(string strId, string evaluate, string strStaffid, string strStaffname)
        {
            // Only the evaluation is written; no operation log entry is made for it.
            trinfo = ys_applicationDAO.updateevaluate(strId, evaluate);
            return trinfo;
        }

        /// <summary>
        /// 查询印刷申请,给外部系统提供数据
        /// </summary>
        /// <param name="staffid"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication_out(string staffid, string state)
        {
            // Plain pass-through; unlike the six-argument overload below, the columns keep their
            // database names.
            dsinfo = ys_applicationDAO.selectapplication_out(staffid, state);
            return dsinfo;
        }

        /// <summary>
        /// 查询印刷申请
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication(string strStaffid, string strState)
        {
            dsinfo = ys_applicationDAO.selectapplication(strStaffid,strState);
            return dsinfo;
        }
        /// <summary>
        /// 查询印刷申请,状态为数组
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <param name="arrState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication(string strStaffid, string[] arrState)
        {
            // Overload for several states at once; the array is passed to the DAO as given.
            dsinfo = ys_applicationDAO.selectapplication(strStaffid, arrState);
            return dsinfo;
        }

        /// <summary>
        /// 查询印刷申请,只挑选状态
        /// </summary>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication_state(string strState)
        {
            dsinfo = ys_applicationDAO.selectapplication_state(strState);
            return dsinfo;
        }
        /// <summary>
        /// 查询申请单，管理员才使用
        /// </summary>
        /// <param name="arrDepartment"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication_depart(string[] arrDepartment, string strState)
        {
            // Takes an array of departments; the DAO result is returned as is, errors included.
            dsinfo = ys_applicationDAO.selectapplication_depart(arrDepartment, strState);
            return dsinfo;
        }

        /// <summary>
        /// 查询印刷申请
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strCategories"></param>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication(string strStaff, string strDepartment, string strCategories, DateTime dtDateStar, DateTime dtDateEnd, string strState)
        {
            // '所有' (all) means no filter on that field. Both all calls the date and state query; a
            // set category calls selectapplicationC; a set department calls selectapplicationD;
            // both set calls the full overload. string.Equals is an ordinal, case-sensitive match,
            // so null or any other text is treated as a real filter value.
            if (string.Equals(strDepartment, "所有"))
            {
                if (string.Equals(strCategories, "所有"))
                {
                    dsinfo = ys_applicationDAO.selectapplication(strStaff, dtDateStar, dtDateEnd, strState);
                }
                else
                {
                    dsinfo = ys_applicationDAO.selectapplicationC(strStaff, strCategories, dtDateStar, dtDateEnd, strState);
                }
            }
            else
            {
                if (string.Equals(strCategories, "所有"))
                {
                    dsinfo = ys_applicationDAO.selectapplicationD(strStaff, strDepartment, dtDateStar, dtDateEnd, strState);
                }
                else
                {
                    dsinfo = ys_applicationDAO.selectapplication(strStaff, strDepartment, strCategories, dtDateStar, dtDateEnd, strState);

                }
            }
              
            return dsinfo;
        }
        /// <summary>
        /// 查询印刷申请,给外部系统提供数据
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strCategories"></param>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication_out(string strStaff, string strDepartment, string strCategories, DateTime dtDateStar, DateTime dtDateEnd, string strState)
        {
            // The dispatch is the same as in selectapplication with these arguments; only the
            // post-processing below differs.
            if (string.Equals(strDepartment, "所有"))
            {
                if (string.Equals(strCategories, "所有"))
                {
                    dsinfo = ys_applicationDAO.selectapplication(strStaff, dtDateStar, dtDateEnd, strState);
                }
                else
                {
                    dsinfo = ys_applicationDAO.selectapplicationC(strStaff, strCategories, dtDateStar, dtDateEnd, strState);
                }
            }
            else
            {
                if (string.Equals(strCategories, "所有"))
                {
                    dsinfo = ys_applicationDAO.selectapplicationD(strStaff, strDepartment, dtDateStar, dtDateEnd, strState);
                }
                else
                {
                    dsinfo = ys_applicationDAO.selectapplication(strStaff, strDepartment, strCategories, dtDateStar, dtDateEnd, strState);

                }
            }
            // On error the result is returned untouched, because the renaming below needs a table
            // in ds.
            if (dsinfo.strException != null)
            {
                return dsinfo;
            }
            // Columns are renamed to Chinese headers for the external consumer. The Columns
            // indexer yields null for a missing name, so each listed column must be in the query
            // result or the rename throws.
            dsinfo.ds.Tables[0].Columns["id"].ColumnName = "申请单号";
            dsinfo.ds.Tables[0].Columns["applicationtime"].ColumnName = "申请时间";
            dsinfo.ds.Tables[0].Columns["staffid"].ColumnName = "申请人编号";
            dsinfo.ds.Tables[0].Columns["staffname"].ColumnName = "申请人姓名";
            dsinfo.ds.Tables[0].Columns["department"].ColumnName = "所属机构";
            dsinfo.ds.Tables[0].Columns["categories"].ColumnName = "类别";
            dsinfo.ds.Tables[0].Columns["name"].ColumnName = "项目名称";
            dsinfo.ds.Tables[0].Columns["pagetype"].ColumnName = "纸张规格";
            dsinfo.ds.Tables[0].Columns["pagedouble"].ColumnName = "是否双面";
            dsinfo.ds.Tables[0].Columns["eachnumber"].ColumnName = "每份页数";
            dsinfo.ds.Tables[0].Columns["copyiesnumber"].ColumnName = "份数";
            dsinfo.ds.Tables[0].Columns["pagenumber"].ColumnName = "用纸张数";
            dsinfo.ds.Tables[0].Columns["state"].ColumnName = "处理状态";
            dsinfo.ds.Tables[0].Columns["remarks"].ColumnName = "备注";
            dsinfo.ds.Tables[0].Columns["place"].ColumnName = "存放位置";
            dsinfo.ds.Tables[0].Columns["evaluate"].ColumnName = "评价";
            // Drops folder, filename and A1 to A3 from the output; DataColumnCollection.Remove
            // throws if a named column is absent.
            dsinfo.ds.Tables[0].Columns.Remove("folder");
            dsinfo.ds.Tables[0].Columns.Remove("filename");
            dsinfo.ds.Tables[0].Columns.Remove("A1");
            dsinfo.ds.Tables[0].Columns.Remove("A2");
            dsinfo.ds.Tables[0].Columns.Remove("A3");
            return dsinfo;
        }

        /// <summary>
        /// 按照申请单号查询申请单
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication(string strId)
        {
            // Single application by id, with database column names.
            dsinfo = ys_applicationDAO.selectapplication_id(strId);
            return dsinfo;
        }
        /// <summary>
        /// 查询操作记录
        /// </summary>
        /// <param name="appid"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectoperation(string appid)
        {
            // Operation log rows recorded for one application id.
            dsinfo = ys_operationDAO.selectoperation(appid);
            return dsinfo;
        }
        /// <summary>
        /// 删除申请单
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delid(string strId)
        {
            // The application is deleted first and then its log entries. If the first delete
            // fails, the log is kept and that error is returned. On success the caller sees the
            // log delete's result.
            trinfo = ys_applicationDAO.delid(strId);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = ys_operationDAO.delappid(strId);
            return trinfo;
        }

    }

}
