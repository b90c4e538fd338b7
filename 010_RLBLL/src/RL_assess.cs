using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using RL.DAL_SQL;
namespace RL.BLL
{
    public class RL_Assess
    {
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();  
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private RL.DAL_SQL.rl_fielddictDAO rl_fielddictDAO = new RL.DAL_SQL.rl_fielddictDAO();
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        private RL.DAL_SQL.rl_assessDAO assessDAO = new RL.DAL_SQL.rl_assessDAO();
        private RL.DAL_SQL.rl_editassessDAO editassessDAO = new RL.DAL_SQL.rl_editassessDAO();
        private GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();          //分页
        private GARTATRO.DAL_SQL.ls_staffDAO staffDAO = new GARTATRO.DAL_SQL.ls_staffDAO();
        /// <summary>
        /// 查一个申请人的考核记录
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectListA1(string strA1)
        {
            dsinfo = assessDAO.selectListA1(strA1);
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    if (dsinfo.ds.Tables[0].Rows[i]["assess"] != null && dsinfo.ds.Tables[0].Rows[i]["assess"].ToString().Trim() != "")
                    {
                        GARTATRO.Model.datasetinfo dsinfo_ = rl_fielddictDAO.select_dictfielditems(dsinfo.ds.Tables[0].Rows[i]["assess"].ToString().Trim());
                        if (dsinfo_.ds.Tables[0].Rows.Count > 0)
                        {
                            dsinfo.ds.Tables[0].Rows[i]["assess"] = dsinfo_.ds.Tables[0].Rows[0]["fielditems"].ToString();
                        }
                        else
                        {
                            dsinfo.ds.Tables[0].Rows[i]["assess"] = "";
                        }
                    }
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="strA1"></param>
        /// <param name="strYears"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delassess(string strA1,string strYears)
        {
            trinfo = assessDAO.delassess(strA1,strYears);
            return trinfo;
        }
        public GARTATRO.Model.transitinfo ins_assess(string strA1, string strYears,string strAssess)
        {
            dsinfo = rl_fielddictDAO.select_dictid("asse", strAssess,"0");
            if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException; return trinfo; }
            string strAssessid = dsinfo.ds.Tables[0].Rows[0][0].ToString();
            trinfo = assessDAO.selectrows(strA1,strYears);
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowscount > 0) trinfo = assessDAO.updateAssess(strA1,strYears,strAssessid);
            else
            {
                dsinfo = staffDAO.selectstaff_zhengjian(strA1);
                if (dsinfo.strException != null) { trinfo.strException = ""; return trinfo; }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string strStaffname = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                    dsinfo = rl_fielddictDAO.select_dictid("A4", dsinfo.ds.Tables[0].Rows[0]["部门"].ToString(), "0");
                    if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException; return trinfo; }
                    trinfo = assessDAO.ins_assess(strA1, strStaffname, dsinfo.ds.Tables[0].Rows[0][0].ToString(), strYears, strAssessid);
                }
            }
            return trinfo;
        }

        public GARTATRO.Model.datasetinfo selecteditassess_staff(string staffnumber, string strChecked)
        {
            dsinfo = editassessDAO.selecteditassess_staff(staffnumber,strChecked);
            return dsinfo;
        }

        public GARTATRO.Model.transitinfo inseditassess(string staffnumber, string staffname, string department, string strYears, string strAssess, string strchecked)
        {
            trinfo = editassessDAO.inseditassess(staffnumber, staffname, department, strYears, strAssess, strchecked);
            return trinfo;
        }
        public GARTATRO.Model.datasetinfo selecteditassess_id(string strid)
        {
            dsinfo = editassessDAO.selecteditassess_id(strid);
            return dsinfo;
        }
        public GARTATRO.Model.transitinfo deleditassess(string strid)
        {
            trinfo = editassessDAO.deleditassess(strid);
            return trinfo;
        }

        public GARTATRO.Model.datasetinfo select_assesslist(int Record_Per_Page, int nPage, string strStaff, string strDepartment, string strYears)
        {
            trinfo = assessDAO.selectconn(strStaff,strDepartment, strYears);
            if (trinfo.strException != null)
            {
                dsinfo.strException = trinfo.strException;
                return dsinfo;
            }
            GARTATRO.Model.allowpaging Allowpage = Allowpages.Allowpage(trinfo.rowscount, Record_Per_Page, nPage);
            if (Allowpage.nException > 0)
            {
                dsinfo.strException = "分页异常。";
                return dsinfo;
            }
            dsinfo = assessDAO.selectList(Allowpage.nPageStart, Record_Per_Page, strStaff, strDepartment,strYears);
            dsinfo = dsformat(dsinfo);
            dsinfo.dsrowscount = trinfo.rowscount;
            return dsinfo;
        }

        public GARTATRO.Model.datasetinfo select_editassesslist(int Record_Per_Page, int nPage, string strStaff, string strDepartment, string strYears,string strChecked)
        {
            trinfo = editassessDAO.selectconn(strStaff, strDepartment, strYears,strChecked);
            if (trinfo.strException != null)
            {
                dsinfo.strException = trinfo.strException;
                return dsinfo;
            }
            GARTATRO.Model.allowpaging Allowpage = Allowpages.Allowpage(trinfo.rowscount, Record_Per_Page, nPage);
            if (Allowpage.nException > 0)
            {
                dsinfo.strException = "分页异常。";
                return dsinfo;
            }
            dsinfo = editassessDAO.selectList(Allowpage.nPageStart, Record_Per_Page, strStaff, strDepartment, strYears,strChecked);
            dsinfo.dsrowscount = trinfo.rowscount;
            return dsinfo;
        }

        public GARTATRO.Model.transitinfo update_Checked(string strId, string strManager, string strChecked, string strStaffnumber, string strYears, string strAssess)
        {
            trinfo = editassessDAO.update_Checked(strId, strManager, strChecked);
            if (trinfo.strException != null) return trinfo;
            if (strChecked == "审核通过") trinfo = ins_assess(strStaffnumber, strYears, strAssess);
            return trinfo;
        }
        public GARTATRO.Model.datasetinfo selectList_tiaojian(string strStaff, string strDepartment, string strYear)
        {
            dsinfo = assessDAO.selectList_tiaojian(strStaff, strDepartment, strYear);
            dsinfo = dsformat(dsinfo);
            dsinfo.ds.Tables[0].Columns.Remove("序号");
            dsinfo.ds.Tables[0].Columns.Remove("B1");
            dsinfo.ds.Tables[0].Columns.Remove("B2");
            dsinfo.ds.Tables[0].Columns.Remove("B3");
            return dsinfo;
        }
        private GARTATRO.Model.datasetinfo dsformat(GARTATRO.Model.datasetinfo dsinfo_)
        {
            for (int i = 0; i < dsinfo_.ds.Tables[0].Rows.Count; i++)
            {
                dsinfo = rl_fielddictDAO.select_dictfielditems(dsinfo_.ds.Tables[0].Rows[i]["A4"].ToString());
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    dsinfo_.ds.Tables[0].Rows[i]["A4"] = dsinfo.ds.Tables[0].Rows[0]["fielditems"].ToString();
                else
                    dsinfo_.ds.Tables[0].Rows[i]["A4"] = "";

                dsinfo = rl_fielddictDAO.select_dictfielditems(dsinfo_.ds.Tables[0].Rows[i]["assess"].ToString());
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    dsinfo_.ds.Tables[0].Rows[i]["assess"] = dsinfo.ds.Tables[0].Rows[0]["fielditems"].ToString();
                else
                    dsinfo_.ds.Tables[0].Rows[i]["assess"] = "";
            }
            dsinfo_.ds.Tables[0].Columns[0].ColumnName = "序号";
            dsinfo_.ds.Tables[0].Columns[1].ColumnName = "人员编号";
            dsinfo_.ds.Tables[0].Columns[2].ColumnName = "姓名";
            dsinfo_.ds.Tables[0].Columns[3].ColumnName = "部门";
            dsinfo_.ds.Tables[0].Columns[4].ColumnName = "年度";
            dsinfo_.ds.Tables[0].Columns[5].ColumnName = "等第";
            return dsinfo_;
        }
    }
}
