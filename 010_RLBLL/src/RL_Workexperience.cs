using System.Collections.Generic;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using RL.DAL_SQL;
namespace RL.BLL
{
    public class RL_Workexperience
    {
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();  
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private RL.DAL_SQL.rl_fielddictDAO rl_fielddictDAO = new RL.DAL_SQL.rl_fielddictDAO();
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        private RL.DAL_SQL.rl_workexperienceDAO rl_workexperienceDAO = new RL.DAL_SQL.rl_workexperienceDAO();
        private RL.DAL_SQL.rl_editworkexperienceDAO editworkexperienceDAO = new RL.DAL_SQL.rl_editworkexperienceDAO();
        private GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();          //分页
        private GARTATRO.DAL_SQL.ls_staffDAO staffDAO = new GARTATRO.DAL_SQL.ls_staffDAO();
        /// <summary>
        /// 查一个申请人的工作经历记录
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectListA1(string strA1)
        {
            dsinfo = rl_workexperienceDAO.selectListA1(strA1);
            return dsinfo;
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="strA1"></param>
        /// <param name="strDatestar"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delworkexperience(string strA1,string strDatestar)
        {
            trinfo = rl_workexperienceDAO.delworkexperience(strA1,strDatestar);
            return trinfo;
        }
        public GARTATRO.Model.transitinfo delworkexperience_staff(string strStaffnumber)
        {
            trinfo = rl_workexperienceDAO.delworkexperience_staff(strStaffnumber);
            return trinfo;
        }
        public GARTATRO.Model.transitinfo updateWorkexperience(string strA1, string strDatestar,string strDateend,string strWorkplace,string strPost,string strRemark)
        {
            trinfo = rl_workexperienceDAO.selectrows(strA1,strDatestar);
            if (trinfo.strException != null) return trinfo;
            if (trinfo.rowscount > 0) trinfo = rl_workexperienceDAO.updateWorkexperience(strA1, strDatestar, strDateend, strWorkplace, strPost, strRemark);
            else
            {
                dsinfo = staffDAO.selectstaff_zhengjian(strA1);
                if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException;  return trinfo; }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string strStaffname = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                    dsinfo = rl_fielddictDAO.select_dictid("A4", dsinfo.ds.Tables[0].Rows[0]["部门"].ToString(),"0");
                    if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException; return trinfo; }
                    trinfo = rl_workexperienceDAO.ins_workexperience(strA1, strStaffname, dsinfo.ds.Tables[0].Rows[0][0].ToString(), strDatestar, strDateend, strWorkplace, strPost, strRemark);
                }
            } 
            return trinfo;
        }
        public GARTATRO.Model.datasetinfo selecteditworkexperience_id(string strid)
        {
            dsinfo = editworkexperienceDAO.selecteditworkexperience_id(strid);
            return dsinfo;
        }
        public GARTATRO.Model.transitinfo deleditworkexperience(string strid)
        {
            trinfo = editworkexperienceDAO.deleditworkexperience(strid);
            return trinfo;
        }
        public GARTATRO.Model.transitinfo deleditworkexperience_staff(string strStaffnumber, string strChecked)
        {
            trinfo = editworkexperienceDAO.deleditworkexperience_staff( strStaffnumber,strChecked);
            return trinfo;
        }
        public GARTATRO.Model.transitinfo deleditworkexperience_id(string strid, string strStaffnumber)
        {
            trinfo = editworkexperienceDAO.deleditworkexperience(strid);
            if (trinfo.strException != null) return trinfo;

            dsinfo = editworkexperienceDAO.selectediteditworkexperience_mark(strStaffnumber, "未审核", "T");
            if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException; return trinfo; }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                dsinfo = editworkexperienceDAO.selectediteditworkexperience_mark(strStaffnumber, "未审核", "F");
                if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException; return trinfo; }
                if(dsinfo.ds.Tables[0].Rows.Count > 0) trinfo = editworkexperienceDAO.update_Checkedmark(dsinfo.ds.Tables[0].Rows[0]["id"].ToString(),"T");
            }
            return trinfo;
        }
        public GARTATRO.Model.datasetinfo selecteditworkexperience_staff(string staffnumber, string strChecked)
        {
            dsinfo = editworkexperienceDAO.selectediteditworkexperience_staff(staffnumber, strChecked);
            return dsinfo;
        }
        public GARTATRO.Model.transitinfo inseditworkexperience(string staffnumber, string staffname, string department, string datestar, string dateend, string workplace
            ,string post,string remark, string strchecked)
        {
            string strCheckedmark = "F";
            dsinfo = editworkexperienceDAO.selectediteditworkexperience_mark(staffnumber, "未审核", "T");
            if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException;  return trinfo; }
            if (dsinfo.ds.Tables[0].Rows.Count == 0) strCheckedmark = "T";
            trinfo = editworkexperienceDAO.inseditworkexperience(staffnumber, staffname, department, datestar, dateend, workplace, post, remark, strchecked, strCheckedmark);
            return trinfo;
        }
        public GARTATRO.Model.datasetinfo select_editworkexperiencelist(int Record_Per_Page, int nPage, string strStaff, string strDepartment,string strChecked)
        {
            trinfo = editworkexperienceDAO.selectconn(strStaff, strDepartment, strChecked,"T");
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
            dsinfo = editworkexperienceDAO.selectList(Allowpage.nPageStart, Record_Per_Page, strStaff, strDepartment, strChecked,"T");
            dsinfo.dsrowscount = trinfo.rowscount;
            return dsinfo;
        }
        public GARTATRO.Model.datasetinfo selectediteditworkexperience_mark(string staffnumber, string strChecked, string strCheckedmark)
        {
            dsinfo = editworkexperienceDAO.selectediteditworkexperience_mark(staffnumber, strChecked,strCheckedmark);
            return dsinfo;
        }
        public GARTATRO.Model.transitinfo update_Checked(string strManager, string strChecked,string strStaffnumber)
        {
            if (strChecked == "审核通过")
            {
                trinfo = rl_workexperienceDAO.delworkexperience_staff(strStaffnumber);
                dsinfo = staffDAO.selectstaff_zhengjian(strStaffnumber);
                if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException; return trinfo; }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string strStaffname = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                    dsinfo = rl_fielddictDAO.select_dictid("A4", dsinfo.ds.Tables[0].Rows[0]["部门"].ToString(), "0");
                    if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException; return trinfo; }
                    string strDepartment = dsinfo.ds.Tables[0].Rows[0][0].ToString();

                    dsinfo = editworkexperienceDAO.selectediteditworkexperience_mark(strStaffnumber, "未审核","所有");
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        trinfo = rl_workexperienceDAO.ins_workexperience(strStaffnumber,strStaffname,strDepartment
                            ,dsinfo.ds.Tables[0].Rows[i]["datestar"].ToString(),dsinfo.ds.Tables[0].Rows[i]["dateend"].ToString(),dsinfo.ds.Tables[0].Rows[i]["workplace"].ToString()
                            ,dsinfo.ds.Tables[0].Rows[i]["post"].ToString(),dsinfo.ds.Tables[0].Rows[i]["remark"].ToString() );
                        if (trinfo.strException != null) return trinfo;
                    }
                }

            }
            trinfo = editworkexperienceDAO.update_Checked(strManager, strChecked,strStaffnumber);
            return trinfo;
        }
        public GARTATRO.Model.datasetinfo select_list(int Record_Per_Page, int nPage, string strStaff, string strDepartment)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            trinfo = rl_workexperienceDAO.selectconn(strStaff, strDepartment);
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
            dsinfo = rl_workexperienceDAO.selectList(Allowpage.nPageStart, Record_Per_Page, strStaff, strDepartment);
            dsinfo = dsformat(dsinfo);
            dsinfo.dsrowscount = trinfo.rowscount;
            return dsinfo;
        }
        public GARTATRO.Model.datasetinfo selectList_tiaojian(string strStaff, string strDepartment)
        {
            dsinfo = rl_workexperienceDAO.selectList_tiaojian(strStaff,strDepartment);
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
            }
            dsinfo_.ds.Tables[0].Columns[0].ColumnName = "序号";
            dsinfo_.ds.Tables[0].Columns[1].ColumnName = "人员编号";
            dsinfo_.ds.Tables[0].Columns[2].ColumnName = "姓名";
            dsinfo_.ds.Tables[0].Columns[3].ColumnName = "部门";
            dsinfo_.ds.Tables[0].Columns[4].ColumnName = "起始时间";
            dsinfo_.ds.Tables[0].Columns[5].ColumnName = "终止时间";
            dsinfo_.ds.Tables[0].Columns[6].ColumnName = "工作单位";
            dsinfo_.ds.Tables[0].Columns[7].ColumnName = "职务";
            dsinfo_.ds.Tables[0].Columns[8].ColumnName = "备注";
            return dsinfo_;
        }
    }
}
