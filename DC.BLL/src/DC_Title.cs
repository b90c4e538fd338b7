/*
 * Business-layer wrapper that passes title requests to the SQL data-access objects and returns
 * their result objects, in which a non-null strException marks failure. Most methods forward one
 * call and store the result in the shared trinfo or dsinfo field before returning it, so each call
 * overwrites what the previous one left there. delTitle is the one multi-step operation: it
 * removes dependent records, each project of the title, and then the title and its runtime, range
 * and project links, stopping at the first failure. selectTitle_year adds a joined "range" text to
 * each title row.
 */
using System;
using System.Linq;
using DC.DAL_SQL;
using System.Text;
using GARTATRO.Model;
using System.Data;
namespace DC.BLL
{
    public class DC_Title
    {
        DC.DAL_SQL.dcrangeDAO rangeDAO = new DC.DAL_SQL.dcrangeDAO();
        DC.DAL_SQL.dc_titleDAO titleDAO = new DC.DAL_SQL.dc_titleDAO();
        /// <summary>
        /// Shared holder for the latest write result; every method that sets it returns the same
        /// object it just stored.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Shared holder for the latest query result; selectTitle_year reassigns it several times
        /// within one call.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        DC.DAL_SQL.dc_listDAO listDAO = new DC.DAL_SQL.dc_listDAO();
        DC.DAL_SQL.dc_runtimeDAO runtimeDAO = new DC.DAL_SQL.dc_runtimeDAO();
        DC.DAL_SQL.dcdcprojectDAO dcdcprojectDAO = new DC.DAL_SQL.dcdcprojectDAO();
        /// <summary>
        /// Used by delTitle to delete each project of a title through the project business layer
        /// rather than a DAO.
        /// </summary>
        DC_Project projectBLL = new DC_Project();

        /// <summary>
        /// 添加课题
        /// </summary>
        /// <param name="strTitle">课题名称</param>
        /// <param name="strRemarks">备注</param>
        /// <param name="dStart">开始时间</param>
        /// <param name="dEnd">结束时间</param>
        /// <returns></returns>
        public transitinfo Addtitle(string strTitle, string strRemarks, DateTime dStart, DateTime dEnd,string manager)
        {
            trinfo = titleDAO.Addtitle(strTitle, strRemarks, dStart, dEnd, manager);
            return trinfo;
        }

        /// <summary>
        /// 删除课题
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public transitinfo delTitle(string strId)
        {

            // List records go first; if this fails, nothing else has been deleted yet.
            trinfo = listDAO.delTitleid(strId);
            if (trinfo.strException != null)
            {
                //删除列表失败
                return trinfo;
            }

            dsinfo = dcdcprojectDAO.selectProject(strId);
            if (dsinfo.strException != null)
            {
                // The query failure is copied into trinfo because this method reports through
                // transitinfo, not datasetinfo.
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // Assumes the query returns at least one table; each row's "projectid" names one
            // project to remove.
            DataTable dt = dsinfo.ds.Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string strProid = dt.Rows[i]["projectid"].ToString();
                // Stops at the first project that fails, so earlier projects stay deleted and the
                // title itself is left in place.
                trinfo = projectBLL.delProject(strId,strProid);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }
            // Runs only after every project of the title is gone; each later step runs only if the
            // one before it succeeded.
            trinfo = titleDAO.delTitle(strId);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = runtimeDAO.del_dc(strId);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = rangeDAO.delRange(strId);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = dcdcprojectDAO.delTitleid(strId);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // On success this is the result of the last step, the removal of the title's project
            // links.
            return trinfo;
        }

        /// <summary>
        /// 修改课题信息
        /// </summary>
        /// <param name="strTitle">课题名称</param>
        /// <param name="strRemarks">备注</param>
        /// <param name="dStart">课题开始时间</param>
        /// <param name="dEnd">课题结束时间</param>
        /// <param name="strState">课题结果</param>
        /// <param name="strId">课题编号</param>
        /// <returns></returns>
        public transitinfo EditTitle(string strTitle, string strRemarks, DateTime dStart, DateTime dEnd, string strState, string strId)
        {
            return titleDAO.EditTitle(strTitle, strRemarks, dStart, dEnd, strState, strId);
        }

        /// <summary>
        /// 用于修改课题状态
        /// </summary>
        /// <param name="strState">课题状态</param>
        /// <param name="strId">课题编号</param>
        /// <returns></returns>
        public transitinfo EditTitle(string strState,string strId)
        {
            trinfo = titleDAO.EditTitle(strState, strId);
            return trinfo;
        }

        /// <summary>
        /// 查询年度
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectTitleyear()
        {
            dsinfo = titleDAO.selectTitleyear();
            return dsinfo;
        }
        public datasetinfo selectTitleyear(string manager)
        {
            // Blank or whitespace-only managers fall back to the year list without a manager
            // filter.
            if (string.IsNullOrWhiteSpace(manager))
            {
                dsinfo = titleDAO.selectTitleyear();
            }
            else
            {
                dsinfo = titleDAO.selectTitleyear(manager);
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询课题名称
        /// </summary>
        /// <param name="strTitle">要查询的课题名称</param>
        /// <param name="dtDatestart">开始时间</param>
        /// <param name="dtDateend">结束时间</param>
        /// <returns></returns>
        public datasetinfo selectTitle(string strTitle, DateTime dtDatestart, DateTime dtDateend)
        {
            dsinfo = titleDAO.selectTitle(strTitle, dtDatestart, dtDateend);
            return dsinfo;
        }

        /// <summary>
        /// 获取课题信息
        /// </summary>
        /// <param name="strState">课题状态</param>
        /// <returns></returns>
        public datasetinfo selectTitle(string strState,string strRange)
        {
            dsinfo = titleDAO.selectTitle(strState,strRange);
            return dsinfo;
        }
        /// <summary>
        /// Single-state query, forwarded to the DAO without touching the shared dsinfo field.
        /// </summary>
        public datasetinfo selectTitle(string strState)
        {
            return titleDAO.selectTitle(strState);
        }
        /// <summary>
        /// 根据课题编号查询课题信息
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public datasetinfo selectTitle_id(string strId)
        {
            dsinfo = titleDAO.selectTitle_id(strId);
            return dsinfo;
        }

        /// <summary>
        /// 根据年份查询
        /// </summary>
        /// <param name="strYear"></param>
        /// <returns></returns>
        public datasetinfo selectTitle_year(string strYear,string manager)
        {
            // A null, empty or whitespace manager lists the titles of all managers.
            if (string.IsNullOrWhiteSpace(manager))
            {
                dsinfo = titleDAO.selectTitle_yearA(strYear);
            }
            else
            {
                dsinfo = titleDAO.selectTitle_year(strYear,manager);
            }
            // A failed title query is returned as it is, before any range column is added.
            if (dsinfo.strException!=null)
            {
                return dsinfo;
            }

            DataSet ds = dsinfo.ds;
            // Rows start with a null "range" value, which is left unchanged for titles that have
            // no ranges or whose range lookup fails.
            ds.Tables[0].Columns.Add("range");
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                StringBuilder rangestr = new StringBuilder();
                DC.DAL_SQL.dcrangeDAO range = new DAL_SQL.dcrangeDAO();
                // dsinfo is reused for each row's range lookup, so after the loop it no longer
                // holds the title query.
                dsinfo = range.selectRange(ds.Tables[0].Rows[i]["id"].ToString());
                if (dsinfo.strException==null)
                {
                    for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                    {
                        // Each range is followed by "、"; for ranges "A" and "B" this builds
                        // "A、B、".
                        rangestr.Append(dsinfo.ds.Tables[0].Rows[j]["range"].ToString() + "、");
                    }
                }
                if (rangestr.Length>0)
                {
                    // Trimming the trailing "、" turns "A、B、" into "A、B".
                    ds.Tables[0].Rows[i]["range"] = rangestr.ToString().TrimEnd('、');
                }
            }
            // The title DataSet is put back into dsinfo because the loop replaced dsinfo with
            // range-lookup results. When there are no rows, dsinfo is still the title query's
            // result.
            dsinfo.ds = ds;
            return dsinfo;
        }

        /// <summary>
        /// 根据课题结果和课题年份查询
        /// </summary>
        /// <param name="strState"></param>
        /// <param name="strYear"></param>
        /// <returns></returns>
        public datasetinfo selectTitle01(string strState, string strYear)
        {
            dsinfo = titleDAO.selectTitle01(strState, strYear);
            return dsinfo;
        }
        public datasetinfo selectTitle(string strState, string strYear,string manager)
        {
            // A blank manager selects the DAO's "A" variant, which takes no manager argument.
            if (string.IsNullOrWhiteSpace(manager))
            {
                dsinfo = titleDAO.selectTitleA(strState, strYear);
            }
            else
            {
                dsinfo = titleDAO.selectTitle(strState, strYear,manager);
            }
            return dsinfo;
        }
    }
}
