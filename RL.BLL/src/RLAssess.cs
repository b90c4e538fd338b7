/*
 * Business logic for yearly staff assessment grades, which are stored as dictionary ids and shown
 * as dictionary text. Submissions go into the edit-assess review table. UpdateChecked records a
 * reviewer's decision and, on approval, calls InsAssess, which either updates that year's grade or
 * inserts a new one using the name and department read from the archival record. SelectListA1 and
 * DsFormat turn stored ids back into text through rl_fielddictDAO. UpdateAll imports a whole table
 * of grades row by row through the same InsAssess path.
 */
using System.Data;

namespace RL.BLL
{
    public class RLAssess
    {
        RL.DAL_SQL.RLFieldDictDAO rl_fielddictDAO = new RL.DAL_SQL.RLFieldDictDAO();
        RL.DAL_SQL.RlAssessDAO assessDAO = new RL.DAL_SQL.RlAssessDAO();
        RL.DAL_SQL.RLEditAssessDAO editassessDAO = new RL.DAL_SQL.RLEditAssessDAO();
        RL.DAL_SQL.RlArchivalDataDAO archivaldataDAO = new DAL_SQL.RlArchivalDataDAO();
        /// <summary>
        /// Shared result holders reassigned by nearly every method. DsFormat also uses dsinfo as
        /// scratch space for its lookups, so after a call its value is not the query result.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        public GARTATRO.Model.DataSetInfo SelectListA1(string strA1)
        {
            dsinfo = assessDAO.SelectListA1(strA1);
            // Each non-blank "assess" cell holds a dictionary id. It is replaced in place by the
            // first matching row's fielditems text, or by an empty string when the id has no
            // entry; blank cells are left untouched.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[i]["assess"].ToString()))
                    {
                        GARTATRO.Model.DataSetInfo dsinfo_ = rl_fielddictDAO.SelectDictFieldItems(dsinfo.Ds.Tables[0].Rows[i]["assess"].ToString().Trim());
                        if (dsinfo_.Ds.Tables[0].Rows.Count > 0)
                        {
                            dsinfo.Ds.Tables[0].Rows[i]["assess"] = dsinfo_.Ds.Tables[0].Rows[0]["fielditems"].ToString();
                        }
                        else
                        {
                            dsinfo.Ds.Tables[0].Rows[i]["assess"] = "";
                        }
                    }
                }

            }
            return dsinfo;
        }
        public GARTATRO.Model.TransitInfo DelAssess(string strA1, string strYears)
        {
            trinfo = assessDAO.DelAssess(strA1, strYears);
            return trinfo;
        }
        public GARTATRO.Model.TransitInfo InsAssess(string strA1, string strYears, string strAssess)
        {
            // The grade text is converted to its dictionary id before storage, and that id is used
            // on both the update path and the insert path.
            string  str = rl_fielddictDAO.GetDictId("assess", strAssess, "0");
            trinfo = assessDAO.SelectRows(strA1, strYears);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // SuccessRows from SelectRows counts existing rows for this staff number and year. A
            // positive count means the year already has a grade, so it is updated rather than
            // duplicated.
            if (trinfo.SuccessRows > 0)
            {
                trinfo = assessDAO.UpdateAssess(strA1, strYears, str);
            }
            else
            {
                // A new row needs the name (A2) and department (A4) from the first archival row
                // for this staff number. If no archival row is found, nothing is inserted and the
                // SelectRows result is returned.
                dsinfo = archivaldataDAO.SelectListA1(strA1);
                if (dsinfo.StrException != null)
                {
                    trinfo.StrException = ""; return trinfo;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string strA2;
                    strA2 = dsinfo.Ds.Tables[0].Rows[0]["A2"].ToString().Trim();//A2
                    string strA4;
                    strA4 = dsinfo.Ds.Tables[0].Rows[0]["A4"].ToString().Trim();//A4
                    // In the field-name table seeded by RLInstall, A2 is the name and A4 the
                    // department. A blank in either stops the insert with a message asking the
                    // user to complete the basic-info form first.
                    if (string.IsNullOrWhiteSpace(strA2) || string.IsNullOrWhiteSpace(strA4))
                    {
                        trinfo.StrException = "先填好基本信息表的姓名和所属机构，再提交。";
                        return trinfo;
                    }
                    trinfo = assessDAO.InsAssess(strA1, strA2, strA4, strYears, str);
                } 
            } 
            return trinfo;
        }
        public GARTATRO.Model.DataSetInfo SelectEditAssessStaff(string staffnumber, string strChecked)
        {
            // Same state dispatch as the archival-data review list: the failed and
            // not-yet-reviewed states use dedicated queries, and any other state is passed as a
            // filter.
            switch (strChecked)
            {

                case "审核未通过":
                    dsinfo = editassessDAO.SelectEditAssessStaffA(staffnumber);
                    break;
                case "未审核":
                    dsinfo = editassessDAO.SelectEditAssessStaffB(staffnumber);
                    break;
                default:
                    dsinfo = editassessDAO.SelectEditAssessStaff(staffnumber, strChecked);
                    break;
            }
            return dsinfo;
        }
        public GARTATRO.Model.TransitInfo InsEditAssess(string staffnumber, string staffname, string department, string strYears,string strAssess,string strchecked)
        {
            trinfo = editassessDAO.InsEditAssess(staffnumber, staffname, department,strYears,strAssess, strchecked);
            return trinfo;
        }
        public GARTATRO.Model.DataSetInfo SelectEditAssessId(string strid)
        {
            dsinfo = editassessDAO.SelectEditAssessId(strid);
            return dsinfo;
        }
        public GARTATRO.Model.TransitInfo DelEditAssess(string strid)
        {
            trinfo = editassessDAO.DelEditAssess(strid);
            return trinfo;
        }
        public GARTATRO.Model.DataSetInfo SelectList(string strStaff, string strDepartment, string strYears, string strChecked)
        {
            // "所有" disables the year or department filter. Example: year "2014" with department
            // "所有" fails the first two tests and reaches SelectListY, or SelectListCY when the
            // state is anything other than failed review.
            if (string.Equals(strChecked, "审核未通过"))
            {
                if (!string.Equals(strYears, "所有") && !string.Equals(strDepartment, "所有"))
                {
                    dsinfo = editassessDAO.SelectList(strStaff, strDepartment, strYears);
                }
                else if (string.Equals(strYears, "所有") && string.Equals(strDepartment, "所有"))
                {
                    dsinfo = editassessDAO.SelectList(strStaff);
                }
                else if(!string.Equals(strYears, "所有"))
                {
                    dsinfo = editassessDAO.SelectListY(strStaff, strYears);
                }
                else
                {
                    dsinfo = editassessDAO.SelectListD(strStaff, strDepartment);
                }
            }
            else
            {
                if (!string.Equals(strYears, "所有") && !string.Equals(strDepartment, "所有"))
                {
                    dsinfo = editassessDAO.SelectListC(strStaff, strDepartment, strYears, strChecked);
                }
                else if (string.Equals(strYears, "所有") && string.Equals(strDepartment, "所有"))
                {
                    dsinfo = editassessDAO.SelectListC(strStaff, strChecked);
                }
                else if (!string.Equals(strYears, "所有"))
                {
                    dsinfo = editassessDAO.SelectListCY(strStaff, strYears,strChecked);
                }
                else
                {
                    dsinfo = editassessDAO.SelectListCD(strStaff, strDepartment,strChecked);
                }
            }
            return dsinfo;
        }

        public GARTATRO.Model.TransitInfo UpdateChecked(string strId, string strManager, string strChecked, string strStaffnumber,string strYears,string strAssess)
        {
            // The decision is saved first; if that fails, the master grade table is left
            // unchanged.
            trinfo = editassessDAO.UpdateChecked(strId, strManager, strChecked);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // Approval reuses InsAssess, so an approved grade either overwrites that year's grade
            // or inserts a new row, subject to the same A2/A4 check.
            if (strChecked == "审核通过")
            {
                trinfo = InsAssess(strStaffnumber, strYears, strAssess);
            } 
            return trinfo;
        }
        #region 查询
        public GARTATRO.Model.DataSetInfo SelectListTiaojian(string strStaff, string strDepartment, string strYears,string strZaizhiId)
        {
            // Three nested filters: year and department use "所有" for no filter, and strZaizhiId
            // uses "0". Department text is turned into its A4 dictionary id before querying.
            if (string.Equals(strYears, "所有"))
            {
                if (string.Equals(strDepartment, "所有"))
                {
                    if (string.Equals(strZaizhiId, "0"))
                    {
                        dsinfo = assessDAO.SelectList(strStaff);
                    }
                    else
                    {
                        dsinfo = assessDAO.SelectListZ(strStaff,strZaizhiId);
                    }
                }
                else
                {
                    if (string.Equals(strZaizhiId, "0"))
                    {
                        dsinfo = assessDAO.SelectListD(strStaff,rl_fielddictDAO.GetDictId("A4", strDepartment, "0"));
                    }
                    else
                    {
                        dsinfo = assessDAO.SelectListDZ(strStaff, rl_fielddictDAO.GetDictId("A4", strDepartment, "0"),strZaizhiId);
                    }
                }
            }
            else
            {
                if (string.Equals(strDepartment, "所有"))
                {
                    if (string.Equals(strZaizhiId, "0"))
                    {
                        dsinfo = assessDAO.SelectList(strStaff, strYears);
                    }
                    else
                    {
                        dsinfo = assessDAO.SelectListYZ(strStaff, strYears,strZaizhiId);
                    }
                }
                else
                {
                    if (string.Equals(strZaizhiId, "0"))
                    {
                        dsinfo = assessDAO.SelectListYD(strStaff, rl_fielddictDAO.GetDictId("A4", strDepartment, "0"), strYears);
                    }
                    else
                    {
                        dsinfo = assessDAO.SelectList(strStaff,rl_fielddictDAO.GetDictId("A4",strDepartment,"0"),strYears, strZaizhiId);
                    }
                }
            }
            // On a query error the raw result is returned without formatting or column removal.
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // Formatting runs before B1, B2 and B3 are dropped. Columns.Remove throws if any of
            // those columns is missing from the query result.
            dsinfo = DsFormat(dsinfo);
            dsinfo.Ds.Tables[0].Columns.Remove("B1");
            dsinfo.Ds.Tables[0].Columns.Remove("B2");
            dsinfo.Ds.Tables[0].Columns.Remove("B3");
            return dsinfo;
        }


        /// <summary>
        /// Replaces each row's "A4" and "assess" ids with dictionary text, or empty when unmatched,
        /// then renames the first six columns for display. The lookups find columns by name, so
        /// they must finish before the renames. The result needs at least six columns, and each row
        /// costs two dictionary queries.
        /// </summary>
        private GARTATRO.Model.DataSetInfo DsFormat(GARTATRO.Model.DataSetInfo dsinfo_)
        {
            for (int i = 0; i < dsinfo_.Ds.Tables[0].Rows.Count; i++)
            {
                dsinfo = rl_fielddictDAO.SelectDictFieldItems(dsinfo_.Ds.Tables[0].Rows[i]["A4"].ToString());
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo_.Ds.Tables[0].Rows[i]["A4"] = dsinfo.Ds.Tables[0].Rows[0]["fielditems"].ToString();
                }
                else
                {
                    dsinfo_.Ds.Tables[0].Rows[i]["A4"] = "";
                }
                dsinfo = rl_fielddictDAO.SelectDictFieldItems(dsinfo_.Ds.Tables[0].Rows[i]["assess"].ToString());
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo_.Ds.Tables[0].Rows[i]["assess"] = dsinfo.Ds.Tables[0].Rows[0]["fielditems"].ToString();
                }
                else
                {
                    dsinfo_.Ds.Tables[0].Rows[i]["assess"] = "";
                }
            }
            dsinfo_.Ds.Tables[0].Columns[0].ColumnName = "序号";
            dsinfo_.Ds.Tables[0].Columns[1].ColumnName = "人员编号";
            dsinfo_.Ds.Tables[0].Columns[2].ColumnName = "姓名";
            dsinfo_.Ds.Tables[0].Columns[3].ColumnName = "所属机构";
            dsinfo_.Ds.Tables[0].Columns[4].ColumnName = "年度";
            dsinfo_.Ds.Tables[0].Columns[5].ColumnName = "等第";
            return dsinfo_;
        }

        /// <summary>
        /// Imports grades from the table named "all", using its "人员编号" and "考核等第" columns. A grade
        /// text missing from the dictionary is added first so that InsAssess can resolve its id;
        /// the result of that insert is overwritten and not checked. A failing row does not stop
        /// the loop. The returned object is the last row's result, with SuccessRows replaced by the
        /// sum over all rows. An empty table returns the current trinfo with SuccessRows 0.
        /// </summary>
        public GARTATRO.Model.TransitInfo UpdateAll(DataSet ds,string strYear)
        {
            int successrows = 0;
            for (int i = 0; i < ds.Tables["all"].Rows.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(rl_fielddictDAO.GetDictId("assess", ds.Tables["all"].Rows[i]["考核等第"].ToString(), "0")))
                {
                    trinfo = rl_fielddictDAO.Ins("assess", ds.Tables["all"].Rows[i]["考核等第"].ToString(), "0");
                }
                trinfo = InsAssess(ds.Tables["all"].Rows[i]["人员编号"].ToString(), strYear, ds.Tables["all"].Rows[i]["考核等第"].ToString());
                successrows += trinfo.SuccessRows;
            }
            trinfo.SuccessRows = successrows;
            return trinfo;
        }
        #endregion


    }
}
