/*
 * Records and lists cancelled lab sessions through sy_labplanchangeDAO. Insertion forwards all
 * fourteen values unchanged. The listing picks one of four DAO queries from the grade and class
 * filters, then prepares the table for display: it gives Chinese headings, drops internal columns
 * and turns labdate into a text date column placed second.
 */
using System;
using System.Collections.Generic;

using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL
{
    public class SY_Labplanchange
    {
        mg mg = new mg();
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();

        sy_labplanchangeDAO labplanchangeDAO = new sy_labplanchangeDAO();

        /// <summary>
        /// 添加备课室计划取消信息
        /// </summary>
        /// <param name="strLabname"></param>
        /// <param name="strLabdate"></param>
        /// <param name="nClassid"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClassname"></param>
        /// <param name="strTitle"></param>
        /// <param name="strChecked"></param>
        /// <param name="strChecknote"></param>
        /// <param name="strManagerid"></param>
        /// <param name="strManagername"></param>
        /// <returns></returns>
        public transitinfo insLabplanchange(string strLabname, string strLabdate, int nClassid, string strCategories, string strCoursecode, string strGrade, string strClassname, string strTeacher, string strPlanid, string strTitle, string strChecked, string strChecknote, string strManagerid, string strManagername)
        {
            // The lab date arrives here as a string and the class period as an int; neither is
            // parsed or range-checked before the DAO call.
            trinfo = labplanchangeDAO.insLabplanchange(strLabname, strLabdate, nClassid, strCategories, strCoursecode, strGrade, strClassname, strTeacher, strPlanid, strTitle, strChecked, strChecknote, strManagerid, strManagername);

            return trinfo;
        }

        /// <summary>
        /// 获取实验室取消计划表
        /// </summary>
        /// <param name="strSemester"></param>
        /// <param name="strGrade"></param>
        /// <param name="strClass"></param>
        /// <returns></returns>
        public datasetinfo selectlab_Labplanchange_cn(string strlab, string strSemester, string strGrade, string strClass)
        {
            // 所有 in either filter is matched by exact ordinal comparison and means no filter on
            // that field. selectlab_LabplanchangeC receives the class and selectlab_LabplanchangeG
            // receives the grade, mirroring SY_Labplan.selectlab_lab_details.
            if (string.Equals(strGrade, "所有", StringComparison.Ordinal))
            {
                if (string.Equals(strClass, "所有", StringComparison.Ordinal))
                {
                    dsinfo = labplanchangeDAO.selectlab_Labplanchange(strlab, strSemester);
                }
                else
                {
                    dsinfo = labplanchangeDAO.selectlab_LabplanchangeC(strlab, strSemester, strClass);
                }
            }
            else
            {
                if (string.Equals(strClass, "所有", StringComparison.Ordinal))
                {
                    dsinfo = labplanchangeDAO.selectlab_LabplanchangeG(strlab, strSemester, strGrade);
                }
                else
                {
                    dsinfo = labplanchangeDAO.selectlab_Labplanchange(strlab, strSemester, strGrade, strClass);
                }
            }

            // A failed query is returned untouched, so no column changes run on it.
            if (dsinfo.strException != null) //执行失败
            {
                return dsinfo;
            }
            //修改列名
            dsinfo.ds.Tables[0].Columns["labname"].ColumnName = "专用教室";
            // Every renamed and removed column, including A1, A2 and A3 below, must exist in the
            // result; otherwise the rename meets a null column or Remove throws.
            dsinfo.ds.Tables[0].Columns["classid"].ColumnName = "节次";
            dsinfo.ds.Tables[0].Columns["coursename"].ColumnName = "学科或社团类别";
            dsinfo.ds.Tables[0].Columns["grade"].ColumnName = "年级或社团";
            dsinfo.ds.Tables[0].Columns["classname"].ColumnName = "班级";
            dsinfo.ds.Tables[0].Columns["title"].ColumnName = "课题";
            dsinfo.ds.Tables[0].Columns["teacher"].ColumnName = "指导教师";
            dsinfo.ds.Tables[0].Columns["checked"].ColumnName = "取消原因";
            dsinfo.ds.Tables[0].Columns["checknote"].ColumnName = "补充说明";
            dsinfo.ds.Tables[0].Columns["managername"].ColumnName = "操作人";
            dsinfo.ds.Tables[0].Columns["checkdate"].ColumnName = "取消时间";
            //删除列
            dsinfo.ds.Tables[0].Columns.Remove("A1");
            // After these removals the table the caller receives holds no ids, category, manager
            // id, A1 to A3 or course code.
            dsinfo.ds.Tables[0].Columns.Remove("A2");
            dsinfo.ds.Tables[0].Columns.Remove("A3");
            dsinfo.ds.Tables[0].Columns.Remove("categories");
            dsinfo.ds.Tables[0].Columns.Remove("planid");
            dsinfo.ds.Tables[0].Columns.Remove("managerid");
            dsinfo.ds.Tables[0].Columns.Remove("id");
            dsinfo.ds.Tables[0].Columns.Remove("coursecode");//课程编号不外显
            //转换datetime
            dsinfo.ds.Tables[0].Columns.Add("授课日期");
            // Parsing uses mg.cu(), but printing uses the thread's current culture because no
            // provider is passed to ToString, unlike in SY_Labplan; rows that fail to parse keep
            // an empty date.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                try
                {
                    dsinfo.ds.Tables[0].Rows[i]["授课日期"] = Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[i]["labdate"].ToString(), mg.cu()).ToString("yyyy-MM-dd");
                }
                catch
                {
                }
            }
            // labdate is removed only after all rows are copied, and the new date column is then
            // moved to index 1, the second position.
            dsinfo.ds.Tables[0].Columns.Remove("labdate");
            //列名位置变动
            dsinfo.ds.Tables[0].Columns["授课日期"].SetOrdinal(1);        

            return dsinfo;
        }
    }
}
