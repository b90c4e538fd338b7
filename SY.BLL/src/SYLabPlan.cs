/*
 * Manages lab bookings through SYLabPlanDAO. Ins checks the lab, date and lesson slot with Rows
 * and inserts only when that check reports no StrException. The four-filter SelectDetails widens
 * its query when grade or class is "所有", then reshapes the table for display. It renames columns
 * to Chinese headers, drops coursecode and replaces labdate with a formatted 授课日期 column.
 */
using System;
using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using SY.DAL_SQL;

namespace SY.BLL {
    public class SYLabPlan {
        private readonly GARTATRO.Model.Mg mg=new GARTATRO.Model.Mg();
        private GARTATRO.Model.DataSetInfo dsinfo=new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo=new GARTATRO.Model.TransitInfo();
        private readonly SY.DAL_SQL.SYLabPlanDAO sy_labplanDAO=new SYLabPlanDAO();
        public GARTATRO.Model.TransitInfo Ins(string strLabname,DateTime dtLabdate,string strClassid,string strPlanid){
//该实验室该日该节课是否有预约:strLabname,dtLabdate,strClassid
trinfo=sy_labplanDAO.Rows(strLabname,dtLabdate,strClassid);
// A StrException from the slot check blocks the insert and is returned as the result.
if(trinfo.StrException!=null)return trinfo;
trinfo=sy_labplanDAO.Ins(strLabname,dtLabdate,strClassid,strPlanid);
return trinfo;
        }
        //查询某实验室某天的预约情况
        public GARTATRO.Model.DataSetInfo Select(string strlab,DateTime dt){
dsinfo=sy_labplanDAO.SelectLab(strlab,dt);
return dsinfo;
        }
        //查询预约信息，但state用于判断过去和将来
        public GARTATRO.Model.DataSetInfo SelectDetails(string strlab,DateTime dt,string strState){
// A null, empty or whitespace-only state selects the two-argument query, which applies no state
// filter.
if(string.IsNullOrWhiteSpace(strState)){
dsinfo=sy_labplanDAO.SelectLabDetails(strlab,dt);
}
else{
dsinfo=sy_labplanDAO.SelectLabDetails(strlab,dt,strState);
}
return dsinfo;
        }
        //查询预约信息
        public GARTATRO.Model.DataSetInfo SelectDetails(string strlab,string strSemester,string strGrade,string strClass){
//结果是标准的时间字符串yyyy-MM-DD
if (string.Equals(strGrade, "所有", StringComparison.Ordinal))
{
    // With grade "所有" (ordinal match), the class value decides: "所有" again queries by lab and
    // semester alone, otherwise the C query adds the class filter. The else branch mirrors this
    // with the grade filter, and uses both filters when neither value is "所有".
    if (string.Equals(strClass, "所有", StringComparison.Ordinal))
    {
        dsinfo = sy_labplanDAO.SelectLabDetails(strlab, strSemester);
    }
    else
    {
        dsinfo = sy_labplanDAO.SelectLabDetailsC(strlab, strSemester, strClass);
    }
}
else
{
    if (string.Equals(strClass, "所有", StringComparison.Ordinal))
    {
        dsinfo = sy_labplanDAO.SelectLabDetailsG(strlab, strSemester, strGrade);
    }
    else
    {
        dsinfo = sy_labplanDAO.SelectLabDetails(strlab, strSemester, strGrade, strClass);
    }
}
// On a query error the result is returned before any column is touched.
if(dsinfo.StrException!=null)return dsinfo;
// Each renamed column must exist in the query result: the Columns indexer gives null for a missing
// name, and the rename then throws.
dsinfo.Ds.Tables[0].Columns["labname"].ColumnName="专用教室";
dsinfo.Ds.Tables[0].Columns["classid"].ColumnName="节次";
dsinfo.Ds.Tables[0].Columns["coursename"].ColumnName="学科或社团类别";
dsinfo.Ds.Tables[0].Columns["grade"].ColumnName="年级或社团";
dsinfo.Ds.Tables[0].Columns["classname"].ColumnName="班级";
dsinfo.Ds.Tables[0].Columns["planname"].ColumnName="课题";
dsinfo.Ds.Tables[0].Columns["syzhunbei"].ColumnName="实验准备";
dsinfo.Ds.Tables[0].Columns["state"].ColumnName="完成情况";
dsinfo.Ds.Tables[0].Columns["teacherid"].ColumnName="教师编号";
dsinfo.Ds.Tables[0].Columns["teachername"].ColumnName="教师姓名";
dsinfo.Ds.Tables[0].Columns["pingjia_zhu"].ColumnName="准时实验";
dsinfo.Ds.Tables[0].Columns["pingjia_bei"].ColumnName="准备充分";
dsinfo.Ds.Tables[0].Columns["pingjia_hao"].ColumnName="仪器完好";
dsinfo.Ds.Tables[0].Columns["pingjiadate"].ColumnName="评价时间";
dsinfo.Ds.Tables[0].Columns.Remove("coursecode");
dsinfo.Ds.Tables[0].Columns.Add("授课日期");
for(int i=0;i<dsinfo.Ds.Tables[0].Rows.Count;i++){
try{
// labdate is parsed and formatted as yyyy-MM-dd with the culture from mg.Cu(). A value that fails
// to parse is skipped by the empty catch, which leaves that row's 授课日期 cell unset.
dsinfo.Ds.Tables[0].Rows[i]["授课日期"]=Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[i]["labdate"].ToString(),mg.Cu()).ToString("yyyy-MM-dd",mg.Cu());
}
catch{
}
}
dsinfo.Ds.Tables[0].Columns.Remove("labdate");
// Ordinal 3 is counted after labdate and coursecode are removed, which places the date fourth.
dsinfo.Ds.Tables[0].Columns["授课日期"].SetOrdinal(3);
return dsinfo;
        }
        public GARTATRO.Model.DataSetInfo Select(string strPlanid){
dsinfo=sy_labplanDAO.Select(strPlanid);
return dsinfo;
        }
        public GARTATRO.Model.DataSetInfo SelectC(string strPlanid){
dsinfo=sy_labplanDAO.SelectC(strPlanid);
return dsinfo;
        }
        public GARTATRO.Model.TransitInfo UpdatePingjia(string strid,string strZhun,string strBei,string strHao){
trinfo=sy_labplanDAO.UpdatePingjia(strid,strZhun,strBei,strHao);
return trinfo;
        }
        //取消一个预约
        public GARTATRO.Model.TransitInfo Del(string strPlanid){
trinfo=sy_labplanDAO.Del(strPlanid);
return trinfo;
        }
    }
}
