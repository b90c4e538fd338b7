/*
 * Serves yearly assessment grades in two tables: confirmed grades through rl_assessDAO and
 * staff-submitted change requests through rl_editassessDAO, with inserts, filtered lists and
 * imports handed to the newer RLAssess and passed through OlderInfo.Old. Stored assess values and
 * A4 values are dictionary codes, turned into their fielditems text through rl_fielddictDAO before
 * display. update_Checked first records the review on the request and then, only for "审核通过", calls
 * ins_assess with the request's staff number, year and grade.
 */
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
                    // DataRow gives DBNull.Value rather than null for empty cells, and its
                    // ToString is "", so the blank test is what skips empty grades; those rows
                    // keep their value.
                    if (dsinfo.ds.Tables[0].Rows[i]["assess"] != null && dsinfo.ds.Tables[0].Rows[i]["assess"].ToString().Trim() != "")
                    {
                        // The code is trimmed before the lookup, so padded codes find the same
                        // entry.
                        GARTATRO.Model.datasetinfo dsinfo_ = rl_fielddictDAO.select_dictfielditems(dsinfo.ds.Tables[0].Rows[i]["assess"].ToString().Trim());
                        if (dsinfo_.ds.Tables[0].Rows.Count > 0)
                        {
                            dsinfo.ds.Tables[0].Rows[i]["assess"] = dsinfo_.ds.Tables[0].Rows[0]["fielditems"].ToString();
                        }
                        else
                        {
                            // A code with no dictionary entry is blanked rather than shown raw.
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
            // The same job as the newer RLAssess.InsAssess (rl_fielddictDAO gives dictionary ids through GetDictId).
            return OlderInfo.Old(new RLAssess().InsAssess(strA1, strYears, strAssess));
        }

        public GARTATRO.Model.datasetinfo selecteditassess_staff(string staffnumber, string strChecked)
        {
            dsinfo = editassessDAO.selecteditassessStaff(staffnumber,strChecked);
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
            // The older DAO has no count or paged query: all matching rows are returned.
            dsinfo = assessDAO.selectListYD(strStaff, strDepartment, strYears);
            // A failed query returns before dsformat, which reads ds.Tables[0]; the count is taken
            // after formatting, which keeps every row.
            if (dsinfo.strException != null) return dsinfo;
            dsinfo = dsformat(dsinfo);
            dsinfo.dsrowscount = dsinfo.ds.Tables[0].Rows.Count;
            return dsinfo;
        }

        public GARTATRO.Model.datasetinfo select_editassesslist(int Record_Per_Page, int nPage, string strStaff, string strDepartment, string strYears,string strChecked)
        {
            // The older DAO has no count or paged query: all matching rows are returned.
            dsinfo = editassessDAO.selectListC(strStaff, strDepartment, strYears,strChecked);
            // Requests are returned as read, without dsformat, and the count is set only on
            // success.
            if (dsinfo.strException == null) dsinfo.dsrowscount = dsinfo.ds.Tables[0].Rows.Count;
            return dsinfo;
        }

        public GARTATRO.Model.transitinfo update_Checked(string strId, string strManager, string strChecked, string strStaffnumber, string strYears, string strAssess)
        {
            // The review is saved on the request first; a failure there returns at once and no
            // grade is written. Only the exact text "审核通过" goes on to ins_assess, whose result is
            // then returned.
            trinfo = editassessDAO.update_Checked(strId, strManager, strChecked);
            if (trinfo.strException != null) return trinfo;
            if (strChecked == "审核通过") trinfo = ins_assess(strStaffnumber, strYears, strAssess);
            return trinfo;
        }
        public GARTATRO.Model.datasetinfo selectList_tiaojian(string strStaff, string strDepartment, string strYear, string strZaizhiId)
        {
            // rl_assessDAO has no selectList_tiaojian; the newer RLAssess picks the query by the filters given.
            dsinfo = OlderInfo.Old(new RLAssess().SelectListTiaojian(strStaff, strDepartment, strYear, strZaizhiId));
            return dsinfo;
        }
        /// <summary>
        /// Makes two dictionary queries per row, one for A4 and one for assess, replacing each code
        /// with its fielditems text or with "" when none matches; both are found by name before the
        /// first six columns are renamed by position.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsformat(GARTATRO.Model.datasetinfo dsinfo_)
        {
            for (int i = 0; i < dsinfo_.ds.Tables[0].Rows.Count; i++)
            {
                dsinfo = rl_fielddictDAO.select_dictfielditems(dsinfo_.ds.Tables[0].Rows[i]["A4"].ToString());
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    dsinfo_.ds.Tables[0].Rows[i]["A4"] = dsinfo.ds.Tables[0].Rows[0]["fielditems"].ToString();
                else
                    dsinfo_.ds.Tables[0].Rows[i]["A4"] = "";

                // Unlike selectListA1, blank assess values still go to the lookup here and end up
                // as "" when nothing matches.
                dsinfo = rl_fielddictDAO.select_dictfielditems(dsinfo_.ds.Tables[0].Rows[i]["assess"].ToString());
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    dsinfo_.ds.Tables[0].Rows[i]["assess"] = dsinfo.ds.Tables[0].Rows[0]["fielditems"].ToString();
                else
                    dsinfo_.ds.Tables[0].Rows[i]["assess"] = "";
            }
            // These positional names need at least six columns in a fixed order; fewer columns
            // throw.
            dsinfo_.ds.Tables[0].Columns[0].ColumnName = "序号";
            dsinfo_.ds.Tables[0].Columns[1].ColumnName = "人员编号";
            dsinfo_.ds.Tables[0].Columns[2].ColumnName = "姓名";
            dsinfo_.ds.Tables[0].Columns[3].ColumnName = "部门";
            dsinfo_.ds.Tables[0].Columns[4].ColumnName = "年度";
            dsinfo_.ds.Tables[0].Columns[5].ColumnName = "等第";
            return dsinfo_;
        }

        /// <summary>
        /// 待审核的考核记录（同新版 RLAssess.SelectList）
        /// </summary>
        public GARTATRO.Model.datasetinfo selectList(string strStaff, string strDepartment, string strYears, string strChecked)
        {
            return OlderInfo.Old(new RLAssess().SelectList(strStaff, strDepartment, strYears, strChecked));
        }

        /// <summary>
        /// 导入考核等第（同新版 RLAssess.UpdateAll）
        /// </summary>
        public GARTATRO.Model.transitinfo update_all(System.Data.DataSet ds, string strYear)
        {
            return OlderInfo.Old(new RLAssess().UpdateAll(ds, strYear));
        }
    }
}
