/*
 * Serves each applicant's other-information records: reads and edits them through rl_otherinfoDAO,
 * relabels query columns for display and keeps the record list in step with the staff table. Query
 * results get raw column names replaced by the project names from rl_projectB_DAO.selectFieldList,
 * and A1 to A3 get fixed labels. updateA1 compares staff numbers in both tables, inserting missing
 * staff and deleting records that have no staff row. update_Checked stores a review outcome and,
 * only on "审核通过", calls update_Staff.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using RL.DAL_SQL;
namespace RL.BLL
{
    public class RL_Otherinfo
    {
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();  
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private RL.DAL_SQL.rl_otherinfoDAO rl_otherinfoDAO = new RL.DAL_SQL.rl_otherinfoDAO();
        private RL.DAL_SQL.rl_projectB_DAO rl_projectBDAO = new RL.DAL_SQL.rl_projectB_DAO();
        private GARTATRO.BLL.LS_Allowpaging Allowpages = new GARTATRO.BLL.LS_Allowpaging();          //分页
        private GARTATRO.DAL_SQL.ls_staffDAO staffDAO = new GARTATRO.DAL_SQL.ls_staffDAO();
        private RL.DAL_SQL.rl_editarchivaldataDAO editarchivaldataDAO = new RL.DAL_SQL.rl_editarchivaldataDAO();
        /// <summary>
        /// 查一个申请人的其他信息记录
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectListA1(string strA1)
        {
            dsinfo = rl_otherinfoDAO.selectListA1(strA1);
            return dsinfo;
        }
        /// <summary>
        /// 修改其他信息
        /// </summary>
        /// <param name="strA1"></param>
        /// <param name="strColumnsName"></param>
        /// <param name="strColumns"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo editOtherinfo(string strA1,string strColumnsName, string[] strColumns)
        {
            trinfo = rl_otherinfoDAO.editOtherinfo(strA1, strColumnsName,strColumns);
            return trinfo;
        }
        public GARTATRO.Model.datasetinfo selectList_tiaojian(int Record_Per_Page, int nPage, string strTiaojian,string strXiangmu)
        {
            // The older DAO has no count or paged query: all matching rows are returned.
            dsinfo = rl_otherinfoDAO.selectList_tiaojian(strTiaojian,strXiangmu);
            // The relabelling reads ds.Tables[0], so it only runs on a successful result; a failed
            // one goes back with its exception and original columns.
            if (dsinfo.strException != null) return dsinfo;
            dsinfo = ds_columnsname(dsinfo);
            dsinfo.dsrowscount = dsinfo.ds.Tables[0].Rows.Count;
            return dsinfo;
        }
        /// <summary>
        /// Each result column is compared with the columnname value of every field-list row, and
        /// the first match replaces the column name with that row's project value; unmatched
        /// columns keep their names. For example, a column named X takes the project text of the
        /// first field-list row whose columnname is X.
        /// </summary>
        private GARTATRO.Model.datasetinfo ds_columnsname(GARTATRO.Model.datasetinfo dsinfo_)
        {
            // This overwrites the dsinfo field with the field list; callers that pass dsinfo in
            // still get their data back because dsinfo_ keeps the original reference and is what
            // this method returns.
            dsinfo = rl_projectBDAO.selectFieldList();
            for (int i = 0; i < dsinfo_.ds.Tables[0].Columns.Count; i++)
            {
                for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                {
                    if (dsinfo_.ds.Tables[0].Columns[i].ColumnName == dsinfo.ds.Tables[0].Rows[j]["columnname"].ToString())
                    {
                        dsinfo_.ds.Tables[0].Columns[i].ColumnName = dsinfo.ds.Tables[0].Rows[j]["project"].ToString();
                        break;
                    }
                }
            }
            // These renames find the columns by name, so A1, A2 and A3 must be present and
            // untouched by the loop above; otherwise Columns[...] yields null and the assignment
            // throws.
            dsinfo_.ds.Tables[0].Columns["A1"].ColumnName = "职工号";
            dsinfo_.ds.Tables[0].Columns["A2"].ColumnName = "姓名";
            dsinfo_.ds.Tables[0].Columns["A3"].ColumnName = "身份证号";
            return dsinfo_;
        }
        public GARTATRO.Model.datasetinfo selectList_tiaojian(string strTiaojian, string strXiangmu)
        {
            dsinfo = rl_otherinfoDAO.selectList_tiaojian(strTiaojian,strXiangmu);
            dsinfo = ds_columnsname(dsinfo);
            return dsinfo;
        }

        /// <summary>
        /// Matches staff numbers both ways: every staff row (read with the condition "1=1") whose
        /// trimmed number matches no first-column value in the record list gets a record inserted,
        /// and every record whose first column matches no staff number is deleted. For example,
        /// staff 1001 and 1002 against records 1002 and 1003 inserts 1001 and deletes 1003. The
        /// first failed insert or delete ends the method with its result; calls already made are
        /// not undone here.
        /// </summary>
        public GARTATRO.Model.transitinfo updateA1()
        {
            DataTable sA = new DataTable();
            DataTable sB = new DataTable();
            dsinfo = staffDAO.select_staff_conditions("1=1");
            if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException; return trinfo; }
            if (dsinfo.ds.Tables != null) sA = dsinfo.ds.Tables[0];
            dsinfo = rl_otherinfoDAO.selectListA1();
            if (dsinfo.strException != null) { trinfo.strException = dsinfo.strException; return trinfo; }
            if (dsinfo.ds.Tables != null) sB = dsinfo.ds.Tables[0];

            int statusint = 0;
            for (int i = 0; i < sA.Rows.Count; i++)
            {
                statusint = 0;
                for (int j = 0; j < sB.Rows.Count; j++)
                {
                    // Both sides are trimmed, so "1001 " matches "1001"; statusint marks a match
                    // and the inner loop stops at the first one.
                    if (sA.Rows[i]["人员编号"].ToString().Trim() == sB.Rows[j][0].ToString().Trim())
                    {
                        statusint = 1;
                        break;
                    }
                }

                if (statusint == 0)
                {
                    trinfo = rl_otherinfoDAO.insstaff(sA.Rows[i]["人员编号"].ToString().Trim());
                    if (trinfo.strException != null) return trinfo;
                }

            }

            for (int j = 0; j < sB.Rows.Count; j++)
            {
                statusint = 0;
                for (int i = 0; i < sA.Rows.Count; i++)
                {
                    if (sB.Rows[j][0].ToString().Trim() == sA.Rows[i]["人员编号"].ToString().Trim())
                    {
                        statusint = 1;
                        break;
                    }
                }

                if (statusint == 0)
                {
                    trinfo = rl_otherinfoDAO.delstaff(sB.Rows[j][0].ToString().Trim());
                    if (trinfo.strException != null) return trinfo;
                }

            }

            return trinfo;
        }

        public GARTATRO.Model.transitinfo update_Checked(string strId, string strManager, string strChecked, string strStaffnumber, string strProjetid, string strProjectcontentid)
        {
            // The review outcome is saved on the editarchivaldata record first; if that fails, the
            // staff record is not touched. Only the exact text "审核通过" goes on to update_Staff,
            // whose result is then returned.
            trinfo = editarchivaldataDAO.update_Checked(strId, strManager, strChecked);
            if (trinfo.strException != null) return trinfo;
            if (strChecked == "审核通过") trinfo = rl_otherinfoDAO.update_Staff(strStaffnumber, strProjetid, strProjectcontentid);
            return trinfo;
        }

        /// <summary>
        /// 按条件和在职状态查询（同新版 RLOtherInfo.SelectListTiaojian）
        /// </summary>
        public GARTATRO.Model.datasetinfo selectList_tiaojian(string strTiaojian, string strXiangmu, string strZaizhiId)
        {
            return OlderInfo.Old(new RLOtherInfo().SelectListTiaojian(strTiaojian, strXiangmu, strZaizhiId));
        }

        /// <summary>
        /// 导入其他信息（同新版 RLOtherInfo.UpdateAll）
        /// </summary>
        public GARTATRO.Model.transitinfo update_all(string[] arrA, string[] arrEXCEL, DataSet ds)
        {
            return OlderInfo.Old(new RLOtherInfo().UpdateAll(arrA, arrEXCEL, ds));
        }
    }
}
