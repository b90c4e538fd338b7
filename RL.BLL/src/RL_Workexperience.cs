/*
 * Serves work-experience data in two tables: confirmed entries through rl_workexperienceDAO and
 * staff-submitted change requests through rl_editworkexperienceDAO, with several calls handed to
 * the newer RLWorkExperience and passed through OlderInfo.Old. Requests carry a mark of "T" or
 * "F": inseditworkexperience gives a staff member's request "T" only when none of theirs holds "T"
 * yet, and when a request is removed through deleditworkexperience_id the first "F" row found
 * takes "T" over if no "T" row is left. dsformat turns the dictionary code in column A4 into its
 * text and renames the first nine columns for display.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using RL.DAL_SQL;
namespace RL.BLL
{
    public class RL_Workexperience
    {
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();  
        /// <summary>
        /// Besides query results, dsinfo also receives each dictionary lookup inside dsformat;
        /// callers that pass dsinfo into dsformat get their data back only because dsformat returns
        /// its parameter.
        /// </summary>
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
        /// <summary>
        /// Removes confirmed entries by staff number alone, whereas delworkexperience also takes
        /// strDatestar.
        /// </summary>
        public GARTATRO.Model.transitinfo delworkexperience_staff(string strStaffnumber)
        {
            trinfo = rl_workexperienceDAO.delworkexperience_staff(strStaffnumber);
            return trinfo;
        }
        public GARTATRO.Model.transitinfo updateWorkexperience(string strA1, string strDatestar,string strDateend,string strWorkplace,string strPost,string strRemark)
        {
            // The same job as the newer RLWorkExperience.UpdateWorkExperience (rl_fielddictDAO gives dictionary ids through GetDictId).
            return OlderInfo.Old(new RLWorkExperience().UpdateWorkExperience(strA1, strDatestar, strDateend, strWorkplace, strPost, strRemark));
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
        public GARTATRO.Model.transitinfo deleditworkexperience_staff(string strStaffnumber)
        {
            trinfo = editworkexperienceDAO.deleditworkexperience_staff(strStaffnumber);
            return trinfo;
        }
        /// <summary>
        /// Deletes one request by id, then checks whether the staff member still has a request
        /// marked "T"; if not, the first "F" row the DAO returns is marked "T". For example, with
        /// request 5 marked "T" and requests 7 and 9 marked "F", deleting 5 leaves no "T", so the
        /// first returned of 7 and 9 becomes "T"; deleting 7 instead changes no marks.
        /// </summary>
        public GARTATRO.Model.transitinfo deleditworkexperience_id(string strid, string strStaffnumber)
        {
            trinfo = editworkexperienceDAO.deleditworkexperience(strid);
            if (trinfo.strException != null) return trinfo;

            dsinfo = editworkexperienceDAO.selectediteditworkexperienceMark(strStaffnumber, "T");
            if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException; return trinfo; }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                dsinfo = editworkexperienceDAO.selectediteditworkexperienceMark(strStaffnumber, "F");
                if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException; return trinfo; }
                // With no "F" rows either, nothing is promoted and the delete's result is
                // returned.
                if(dsinfo.ds.Tables[0].Rows.Count > 0) trinfo = editworkexperienceDAO.update_Checkedmark(dsinfo.ds.Tables[0].Rows[0]["id"].ToString(),"T");
            }
            return trinfo;
        }
        public GARTATRO.Model.datasetinfo selecteditworkexperience_staff(string staffnumber, string strChecked)
        {
            dsinfo = OlderInfo.Old(new RLWorkExperience().SelectEditWorkExperienceStaff(staffnumber, strChecked));
            return dsinfo;
        }
        public GARTATRO.Model.transitinfo inseditworkexperience(string staffnumber, string staffname, string department, string datestar, string dateend, string workplace
            ,string post,string remark, string strchecked)
        {
            // A new request starts as "F" and becomes "T" only when the staff member has no "T"
            // request yet, so their first request gets "T". A failed mark lookup returns before
            // anything is inserted.
            string strCheckedmark = "F";
            dsinfo = editworkexperienceDAO.selectediteditworkexperienceMark(staffnumber, "T");
            if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException;  return trinfo; }
            if (dsinfo.ds.Tables[0].Rows.Count == 0) strCheckedmark = "T";
            trinfo = editworkexperienceDAO.inseditworkexperience(staffnumber, staffname, department, datestar, dateend, workplace, post, remark, strchecked, strCheckedmark);
            return trinfo;
        }
        public GARTATRO.Model.datasetinfo select_editworkexperiencelist(int Record_Per_Page, int nPage, string strStaff, string strDepartment,string strChecked)
        {
            // The older DAO has no count or paged query: all matching rows are returned.
            dsinfo = editworkexperienceDAO.selectList(strStaff, strDepartment, strChecked);
            // The count is set only on success; a failed result keeps its exception and is
            // returned as is.
            if (dsinfo.strException == null) dsinfo.dsrowscount = dsinfo.ds.Tables[0].Rows.Count;
            return dsinfo;
        }
        public GARTATRO.Model.datasetinfo selectediteditworkexperience_mark(string staffnumber, string strChecked, string strCheckedmark)
        {
            // The DAO reads only '未审核' rows; "所有" means any mark.
            dsinfo = strCheckedmark == "所有" ? editworkexperienceDAO.selectediteditworkexperienceMark(staffnumber) : editworkexperienceDAO.selectediteditworkexperienceMark(staffnumber, strCheckedmark);
            return dsinfo;
        }
        public GARTATRO.Model.transitinfo update_Checked(string strManager, string strChecked,string strStaffnumber)
        {
            // The same job as the newer RLWorkExperience.UpdateChecked (rl_fielddictDAO gives dictionary ids through GetDictId).
            return OlderInfo.Old(new RLWorkExperience().UpdateChecked(strManager, strChecked, strStaffnumber));
        }
        public GARTATRO.Model.datasetinfo select_list(int Record_Per_Page, int nPage, string strStaff, string strDepartment)
        {
            // The older DAO has no count or paged query: all matching rows are returned.
            dsinfo = rl_workexperienceDAO.selectList_tiaojian(strStaff, strDepartment);
            // A failed query returns before dsformat, which reads ds.Tables[0]; the count is then
            // taken from the formatted table, which keeps every row.
            if (dsinfo.strException != null) return dsinfo;
            dsinfo = dsformat(dsinfo);
            dsinfo.dsrowscount = dsinfo.ds.Tables[0].Rows.Count;
            return dsinfo;
        }
        public GARTATRO.Model.datasetinfo selectList_tiaojian(string strStaff, string strDepartment)
        {
            dsinfo = rl_workexperienceDAO.selectList_tiaojian(strStaff,strDepartment);
            dsinfo = dsformat(dsinfo);
            // These removals come after dsformat because "序号" exists only once dsformat has
            // renamed column 0; B1, B2 and B3 must be present by those names, as
            // DataColumnCollection.Remove throws for a missing column.
            dsinfo.ds.Tables[0].Columns.Remove("序号");
            dsinfo.ds.Tables[0].Columns.Remove("B1");
            dsinfo.ds.Tables[0].Columns.Remove("B2");
            dsinfo.ds.Tables[0].Columns.Remove("B3");
            return dsinfo;
        }
        /// <summary>
        /// Replaces each row's A4 code with the fielditems text of its dictionary entry, or with an
        /// empty string when no entry matches, then renames columns 0 to 8 by position. The lookups
        /// must come first: they find A4 by name, and the positional renames may replace that name.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsformat(GARTATRO.Model.datasetinfo dsinfo_)
        {
            for (int i = 0; i < dsinfo_.ds.Tables[0].Rows.Count; i++)
            {
                // One dictionary query runs per row, so 200 rows make 200 lookups; the dsinfo
                // field holds each lookup while dsinfo_ holds the data.
                dsinfo = rl_fielddictDAO.select_dictfielditems(dsinfo_.ds.Tables[0].Rows[i]["A4"].ToString());
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    dsinfo_.ds.Tables[0].Rows[i]["A4"] = dsinfo.ds.Tables[0].Rows[0]["fielditems"].ToString();
                else
                    dsinfo_.ds.Tables[0].Rows[i]["A4"] = "";
            }
            // The renames assume at least nine columns in a fixed order; fewer columns throw, and
            // a different order would mislabel them.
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

        /// <summary>
        /// 工作经历申请列表（同新版 RLWorkExperience.SelectList）
        /// </summary>
        public GARTATRO.Model.datasetinfo selectList(string strStaff, string strDepartment, string strChecked)
        {
            return OlderInfo.Old(new RLWorkExperience().SelectList(strStaff, strDepartment, strChecked));
        }

        /// <summary>
        /// 某人全部未审核的工作经历申请
        /// </summary>
        public GARTATRO.Model.datasetinfo selectediteditworkexperienceMark(string staffnumber)
        {
            return editworkexperienceDAO.selectediteditworkexperienceMark(staffnumber);
        }

        /// <summary>
        /// 按条件和在职状态查询（同新版 RLWorkExperience.SelectListTiaojian）
        /// </summary>
        public GARTATRO.Model.datasetinfo selectList_tiaojian(string strStaff, string strDepartment, string strZaizhiId)
        {
            return OlderInfo.Old(new RLWorkExperience().SelectListTiaojian(strStaff, strDepartment, strZaizhiId));
        }
    }
}
