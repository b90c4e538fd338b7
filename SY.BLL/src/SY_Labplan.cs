/*
 * Business-layer access to lab schedule entries through sy_labplanDAO. inslabplan runs a slot
 * check before inserting. The four-argument selectlab_lab_details picks one of four DAO queries
 * from the grade and class filters, then reshapes the result for display: it renames columns to
 * Chinese headings, drops coursecode and replaces labdate with a text date column. The other
 * methods forward to the DAO unchanged.
 */
using System;
using System.Collections.Generic;

using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL
{
    public class SY_Labplan
    {
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// The value from mg.cu() is passed as the format provider for both parsing and printing
        /// dates below.
        /// </summary>
        mg mg = new mg();
        sy_labplanDAO sy_labplanDAO = new sy_labplanDAO();

        /// <summary>
        /// 添加备课室计划
        /// </summary>
        /// <param name="strLabname"></param>
        /// <param name="dtLabdate"></param>
        /// <param name="strClassid"></param>
        /// <param name="strPlanid"></param>
        /// <returns></returns>
        public transitinfo inslabplan(string strLabname, DateTime dtLabdate, string strClassid , string strPlanid)
        {
            // The insert runs only when this check for the lab, date and class period returns no
            // strException.
            trinfo =  sy_labplanDAO.selectconn(strLabname, dtLabdate, strClassid);//查询实验室在同一日期的同一节次有无使用过
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = sy_labplanDAO.inslabplan(strLabname, dtLabdate, strClassid, strPlanid);

            return trinfo;
        }

        /// <summary>
        /// 查询实验室计划
        /// </summary>
        /// <param name="strlab"></param>
        /// <returns></returns>
        public datasetinfo selectlab_lab(string strlab, DateTime dt)//获取实验室授课情况，查询某天的节次有无安排课程使用实验室
        {
            dsinfo = sy_labplanDAO.selectlab_lab(strlab, dt);

            return dsinfo;
        }

        /// <summary>
        /// 获取备课室计划列表
        /// </summary>
        /// <param name="strlab"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public datasetinfo selectlab_lab_details(string strlab, DateTime dt, string strState)
        {
            // A null, empty or whitespace-only state selects the DAO overload without a state
            // filter; any other value is passed on as the filter.
            if (string.IsNullOrWhiteSpace(strState))
            {
                dsinfo = sy_labplanDAO.selectlab_lab_details(strlab, dt);
            }
            else
            {
                dsinfo = sy_labplanDAO.selectlab_lab_details(strlab, dt,strState);
            }
            
            return dsinfo;
        }

        /// <summary>
        /// 根据学期以及年级查询所有实验室
        /// </summary>
        /// <param name="strlab"></param>
        /// <param name="strSemester"></param>
        /// <param name="strGrade"></param>
        /// <returns></returns>
        public datasetinfo selectlab_lab_details(string strlab, string strSemester, string strGrade,string strClass)
        {
            // The text 所有 works as a wildcard for grade and class and is compared ordinally, so
            // only that exact string matches. With both wildcards the query is by lab and
            // semester. A grade wildcard with a real class goes to selectlab_lab_detailsC, a class
            // wildcard with a real grade goes to selectlab_lab_detailsG, and with neither wildcard
            // both filters are passed.
            if (string.Equals(strGrade, "所有", StringComparison.Ordinal))
            {
                if (string.Equals(strClass, "所有", StringComparison.Ordinal))
                {
                    dsinfo = sy_labplanDAO.selectlab_lab_details(strlab, strSemester);
                }
                else
                {
                    dsinfo = sy_labplanDAO.selectlab_lab_detailsC(strlab, strSemester, strClass);
                }
            }
            else
            {
                if (string.Equals(strClass, "所有", StringComparison.Ordinal))
                {
                    dsinfo = sy_labplanDAO.selectlab_lab_detailsG(strlab, strSemester, strGrade);
                }
                else
                {
                    dsinfo = sy_labplanDAO.selectlab_lab_details(strlab, strSemester, strGrade, strClass);
                }
            }

            // A failed query is returned as the DAO produced it, with no column changes attempted.
            if (dsinfo.strException != null) //执行失败
            {
                return dsinfo;
            }
            //修改列名
            dsinfo.ds.Tables[0].Columns["labname"].ColumnName = "专用教室";
            // Renaming changes only headings, not data. Every column named here, and coursecode
            // and labdate below, must be in the query result: a missing name makes the Columns
            // indexer return null, and Remove throws.
            dsinfo.ds.Tables[0].Columns["classid"].ColumnName = "节次";
            dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科或社团类别";
            dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级或社团";
            dsinfo.ds.Tables[0].Columns["classname"].ColumnName = "班级";
            dsinfo.ds.Tables[0].Columns["planname"].ColumnName = "课题";
            dsinfo.ds.Tables[0].Columns["syzhunbei"].ColumnName = "实验准备";
            dsinfo.ds.Tables[0].Columns["state"].ColumnName = "完成情况";
            dsinfo.ds.Tables[0].Columns["teacherid"].ColumnName = "教师编号";
            dsinfo.ds.Tables[0].Columns["teachername"].ColumnName = "教师姓名";
            dsinfo.ds.Tables[0].Columns["pingjia_zhu"].ColumnName = "准时实验";
            dsinfo.ds.Tables[0].Columns["pingjia_bei"].ColumnName = "准备充分";
            dsinfo.ds.Tables[0].Columns["pingjia_hao"].ColumnName = "仪器完好";
            dsinfo.ds.Tables[0].Columns["pingjiadate"].ColumnName = "评价时间";
            //转换datetime
            dsinfo.ds.Tables[0].Columns.Remove("coursecode");
            // The new column is added without a type, so it holds strings; rows whose labdate
            // cannot be parsed keep it empty because the catch ignores the error.
            dsinfo.ds.Tables[0].Columns.Add("授课日期");
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                try
                {
                    // labdate is read as text, parsed, and printed as year-month-day, so a value
                    // holding both a date and a time becomes just the ten-character date.
                    dsinfo.ds.Tables[0].Rows[i]["授课日期"] = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[i]["labdate"].ToString(), mg.cu()).ToString("yyyy-MM-dd", mg.cu());
                }
                catch
                {
                }
            }
            // labdate is removed only after every row is copied. The new column is then moved to
            // index 3, the fourth position, so it appears near the front instead of last.
            dsinfo.ds.Tables[0].Columns.Remove("labdate");
            //列名位置变动
            dsinfo.ds.Tables[0].Columns["授课日期"].SetOrdinal(3);
            return dsinfo;
        }

        /// <summary>
        /// 获取备课室信息
        /// </summary>
        /// <param name="strPlanid"></param>
        /// <returns></returns>
        public datasetinfo selectlabplan(string strPlanid)
        {
            dsinfo = sy_labplanDAO.selectlabplan(strPlanid);

            return dsinfo;
        }

        public datasetinfo selectlabplan_c(string strPlanid)
        {
            dsinfo = sy_labplanDAO.selectlabplan_c(strPlanid);

            return dsinfo;
        }

        /// <summary>
        /// 实验课完成情况评价
        /// </summary>
        /// <param name="strid"></param>
        /// <param name="strZhun"></param>
        /// <param name="strBei"></param>
        /// <param name="strHao"></param>
        /// <returns></returns>
        public transitinfo updatepingjia(string strid, string strZhun, string strBei, string strHao)
        {
            trinfo = sy_labplanDAO.updatepingjia(strid, strZhun, strBei, strHao);

            return trinfo;
        }

        /// <summary>
        /// 取消实验课
        /// </summary>
        /// <param name="strPlanid"></param>
        /// <returns></returns>
        public transitinfo dellanplan(string strPlanid)
        {
            // Removal is keyed by the plan id, not by a row id; which rows it touches is decided
            // by sy_labplanDAO.dellanplan.
            trinfo = sy_labplanDAO.dellanplan(strPlanid);

            return trinfo;
        }
    }
}
