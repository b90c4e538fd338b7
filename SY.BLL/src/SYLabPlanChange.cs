/*
 * Records and lists booking change records through SYLabPlanChangeDAO; Ins forwards all fourteen
 * values with no prior check. Select picks one of four queries from the "所有" grade and class
 * values, as SYLabPlan.SelectDetails does. It then renames columns to Chinese headers, drops
 * internal columns and replaces labdate with a formatted 授课日期 column placed second.
 */
using System;
using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL {
    public class SYLabPlanChange {
        private readonly GARTATRO.Model.Mg mg=new GARTATRO.Model.Mg();
        private GARTATRO.Model.DataSetInfo dsinfo=new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo=new GARTATRO.Model.TransitInfo();
        private readonly SY.DAL_SQL.SYLabPlanChangeDAO labplanchangeDAO=new SYLabPlanChangeDAO();
        public GARTATRO.Model.TransitInfo Ins(string strLabname,string strLabdate,int nClassid,string strCategories,string strCoursecode,
string strGrade,string strClassname,string strTeacher,string strPlanid,string strTitle,string strChecked,
string strChecknote,string strManagerid,string strManagername){
trinfo=labplanchangeDAO.Ins(strLabname,strLabdate,nClassid,strCategories,strCoursecode,strGrade,strClassname,strTeacher,strPlanid,
strTitle,strChecked,strChecknote,strManagerid,strManagername);
return trinfo;
        }
        //查询更改信息
        public GARTATRO.Model.DataSetInfo Select(string strlab,string strSemester,string strGrade,string strClass){
//结果是标准的时间字符串yyyy-MM-DD
if (string.Equals(strGrade, "所有", StringComparison.Ordinal))
{
    // An ordinal match on "所有" removes that filter. Both "所有" queries by lab and semester only,
    // grade alone "所有" uses SelectC with the class, class alone "所有" uses SelectG with the grade,
    // and neither applies both filters.
    if (string.Equals(strClass, "所有", StringComparison.Ordinal))
    {
        dsinfo = labplanchangeDAO.Select(strlab, strSemester);
    }
    else
    {
        dsinfo = labplanchangeDAO.SelectC(strlab, strSemester, strClass);
    }
}
else
{
    if (string.Equals(strClass, "所有", StringComparison.Ordinal))
    {
        dsinfo = labplanchangeDAO.SelectG(strlab, strSemester, strGrade);
    }
    else
    {
        dsinfo = labplanchangeDAO.Select(strlab, strSemester, strGrade, strClass);
    }
}
// A failed query comes back before any column work.
if(dsinfo.StrException!=null)return dsinfo;
// Every column renamed or removed below must be present: the indexer gives null for a missing name
// and Remove throws, so a change in the query's columns breaks this method.
dsinfo.Ds.Tables[0].Columns["labname"].ColumnName="专用教室";
dsinfo.Ds.Tables[0].Columns["classid"].ColumnName="节次";
dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName="学科或社团类别";
dsinfo.Ds.Tables[0].Columns["grade"].ColumnName="年级或社团";
dsinfo.Ds.Tables[0].Columns["classname"].ColumnName="班级";
dsinfo.Ds.Tables[0].Columns["title"].ColumnName="课题";
dsinfo.Ds.Tables[0].Columns["teacher"].ColumnName="指导教师";
dsinfo.Ds.Tables[0].Columns["checked"].ColumnName="取消原因";
dsinfo.Ds.Tables[0].Columns["checknote"].ColumnName="补充说明";
dsinfo.Ds.Tables[0].Columns["managername"].ColumnName="操作人";
dsinfo.Ds.Tables[0].Columns["checkdate"].ColumnName="取消时间";
dsinfo.Ds.Tables[0].Columns.Remove("A1");
dsinfo.Ds.Tables[0].Columns.Remove("A2");
dsinfo.Ds.Tables[0].Columns.Remove("A3");
dsinfo.Ds.Tables[0].Columns.Remove("categories");
dsinfo.Ds.Tables[0].Columns.Remove("planid");
dsinfo.Ds.Tables[0].Columns.Remove("managerid");
dsinfo.Ds.Tables[0].Columns.Remove("id");
dsinfo.Ds.Tables[0].Columns.Remove("coursecode");
dsinfo.Ds.Tables[0].Columns.Add("授课日期");
for(int i=0;i<dsinfo.Ds.Tables[0].Rows.Count;i++){
try{
// The empty catch swallows labdate values that fail to parse, which leaves that row's 授课日期 cell
// empty.
dsinfo.Ds.Tables[0].Rows[i]["授课日期"]=Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[i]["labdate"].ToString(),mg.Cu()).ToString("yyyy-MM-dd",mg.Cu());
}
catch{
}
}
dsinfo.Ds.Tables[0].Columns.Remove("labdate");
// Ordinal 1 puts the date straight after the first remaining column.
dsinfo.Ds.Tables[0].Columns["授课日期"].SetOrdinal(1);
return dsinfo;
        }
    }
}
