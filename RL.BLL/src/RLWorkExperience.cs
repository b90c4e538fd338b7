/*
 * Business logic for staff work-experience records, kept in two places: an archive table keyed by
 * staff number and start date, and a staging table of submitted edits that wait for review. An
 * archive update falls back to an insert, which takes the staff name and organisation from the
 * archival basic-information table. Approving a review replaces the staff member's archive rows
 * with the staged ones. Staged rows carry a "T" or "F" mark that insert and delete keep up to
 * date. Statistics queries filter by staff, organisation and an in-service id, then translate
 * organisation codes and rename columns for display.
 */
using GARTATRO.Model;
using RL.DAL_SQL;

namespace RL.BLL
{
    public class RLWorkExperience
    {
        /// <summary>
        /// trinfo and dsinfo are shared by all methods: nearly every call overwrites them with the
        /// latest DAO result and then returns them.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Converts organisation text to its A4 dictionary code, and in DsFormat turns codes back
        /// into item text.
        /// </summary>
        private readonly RLFieldDictDAO rl_fielddictDAO = new RLFieldDictDAO();

        private readonly RLWorkExperienceDAO rl_workexperienceDAO = new RLWorkExperienceDAO();
        private readonly RLEditWorkExperienceDAO editworkexperienceDAO = new RLEditWorkExperienceDAO();
        private readonly GARTATRO.DAL_SQL.LSStaffDAO staffDAO = new GARTATRO.DAL_SQL.LSStaffDAO();
        private readonly RlArchivalDataDAO archivaldataDAO = new RlArchivalDataDAO();

        #region 职员档案表中的工作经历的增删改查

        public DataSetInfo SelectListA1(string strA1)
        {
            dsinfo = rl_workexperienceDAO.SelectListA1(strA1);
            return dsinfo;
        }

        public TransitInfo DelWorkExperience(string strA1, string strDatestar)
        {
            trinfo = rl_workexperienceDAO.Del(strA1, strDatestar);
            return trinfo;
        }

        /// <summary>
        /// Upsert keyed by staff number and start date: it updates the matching archive row, or
        /// inserts a new one when none exists.
        /// </summary>
        public TransitInfo UpdateWorkExperience(string strA1, string strDatestar, string strDateend,
            string strWorkplace, string strPost, string strRemark)
        {
            // Counting existing rows for this staff number and start date decides between update
            // and insert.
            trinfo = rl_workexperienceDAO.Selectrows(strA1, strDatestar);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            if (trinfo.RowsCount > 0)
            {
                trinfo = rl_workexperienceDAO.Up(strA1, strDatestar, strDateend, strWorkplace, strPost, strRemark);
            }
            else
            {
                // The insert path needs the name (A2) and organisation (A4), which it reads from
                // the basic-information record.
                dsinfo = archivaldataDAO.SelectListA1(strA1);//获取A1,A2,A4
                if (dsinfo.StrException != null)
                {
                    trinfo.StrException = dsinfo.StrException;
                    return trinfo;
                }

                // With no basic-information row nothing is inserted, and the zero-count result
                // from Selectrows is returned as is, with no exception set.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string a = dsinfo.Ds.Tables[0].Rows[0]["A2"].ToString().Trim();
                    string b = dsinfo.Ds.Tables[0].Rows[0]["A4"].ToString().Trim();

                    // A blank name or organisation blocks the insert and returns a message asking
                    // the user to fill in the basic information first.
                    if (string.IsNullOrWhiteSpace(a) || string.IsNullOrWhiteSpace(b))
                    {
                        trinfo.StrException = "先填好基本信息表的姓名和所属机构，再提交。";
                        return trinfo;
                    }

                    trinfo = rl_workexperienceDAO.Ins(strA1, a, b, strDatestar, strDateend, strWorkplace, strPost,
                        strRemark);
                }
            }

            return trinfo;
        }

        #endregion

        #region 质量控制中数据接收表中的工作经历的增删改查

        public DataSetInfo SelectEditWorkExperienceId(string strid)
        {
            dsinfo = editworkexperienceDAO.SelectId(strid);
            return dsinfo;
        }

        public TransitInfo DelEditWorkExperienceStaff(string strStaffnumber)
        {
            trinfo = editworkexperienceDAO.DelStaff(strStaffnumber);
            return trinfo;
        }

        /// <summary>
        /// Deletes one staged row by id, then makes sure the staff member still has a "T" row. For
        /// example, with rows 5(T), 6(F) and 7(F), deleting 5 leaves no T, so the first F row
        /// SelectMark returns, such as 6, is re-marked T.
        /// </summary>
        public TransitInfo DelEditWorkExperienceId(string strid, string strStaffnumber)
        {
            trinfo = editworkexperienceDAO.Del(strid);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            dsinfo = editworkexperienceDAO.SelectMark(strStaffnumber, "T");
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }

            // This only acts when no T row remains. Deleting an F row leaves the marks alone and
            // returns the delete result.
            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                dsinfo = editworkexperienceDAO.SelectMark(strStaffnumber, "F");
                if (dsinfo.StrException != null)
                {
                    trinfo.StrException = dsinfo.StrException;
                    return trinfo;
                }

                // If no F rows remain either, the staff member has no staged rows left, and the
                // delete result is returned.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    trinfo = editworkexperienceDAO.Up(dsinfo.Ds.Tables[0].Rows[0]["id"].ToString(), "T");
                }
            }

            return trinfo;
        }


        /// <summary>
        /// Chooses the query by review status: "审核未通过" uses SelectStaff and "未审核" uses
        /// SelectStaffA. Any other status runs no query and returns whatever dsinfo already holds.
        /// </summary>
        public DataSetInfo SelectEditWorkExperienceStaff(string staffnumber, string strChecked)
        {
            switch (strChecked)
            {
                case "审核未通过":
                    dsinfo = editworkexperienceDAO.SelectStaff(staffnumber);
                    break;
                case "未审核":
                    dsinfo = editworkexperienceDAO.SelectStaffA(staffnumber);
                    break;
            }

            return dsinfo;
        }

        public TransitInfo InsEditWorkExperience(string staffnumber, string staffname, string department,
            string datestar, string dateend, string workplace, string post, string remark, string strchecked)
        {
            // The new staged row is marked "F" unless the staff member has no "T" row yet. So the
            // first submission for a staff number gets T and later ones get F.
            string strmark = "F";
            dsinfo = editworkexperienceDAO.SelectMark(staffnumber, "T");
            if (dsinfo.StrException != null)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }

            if (dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                strmark = "T";
            }

            trinfo = editworkexperienceDAO.Ins(staffnumber, staffname, department, datestar, dateend, workplace, post,
                remark, strchecked, strmark);
            return trinfo;
        }

        /// <summary>
        /// There are four query variants. "所有" as the department drops the department filter.
        /// "审核未通过" goes to the SelectListA overloads, which take no status argument, while other
        /// statuses are passed on to SelectList.
        /// </summary>
        public DataSetInfo SelectList(string strStaff, string strDepartment, string strChecked)
        {
            if (string.Equals(strDepartment, "所有", System.StringComparison.Ordinal))
            {
                if (string.Equals(strChecked, "审核未通过", System.StringComparison.Ordinal))
                {
                    dsinfo = editworkexperienceDAO.SelectListA(strStaff);
                }
                else
                {
                    dsinfo = editworkexperienceDAO.SelectList(strStaff, strChecked);
                }
            }
            else
            {
                if (string.Equals(strChecked, "审核未通过", System.StringComparison.Ordinal))
                {
                    dsinfo = editworkexperienceDAO.SelectListA(strStaff, strDepartment);
                }
                else
                {
                    dsinfo = editworkexperienceDAO.SelectList(strStaff, strDepartment, strChecked);
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Records a reviewer's decision for a staff number. Only for "审核通过" are the staged rows
        /// first copied into the archive; other decisions just update the status.
        /// </summary>
        public TransitInfo UpdateChecked(string strManager, string strChecked, string strStaffnumber)
        {
            if (strChecked == "审核通过")
            {
                dsinfo = staffDAO.GetStaffStaffId(strStaffnumber);
                if (dsinfo.StrException != null)
                {
                    trinfo.StrException = dsinfo.StrException;
                    return trinfo;
                }

                // If the staff number has no staff record, the copy is skipped, but the status
                // update below still runs.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string strstaffname = dsinfo.Ds.Tables[0].Rows[0]["姓名"].ToString();
                    // The archive stores the organisation as its A4 dictionary code, so the staff
                    // record's organisation text is converted here.
                    string strdepartment =
                        rl_fielddictDAO.GetDictId("A4", dsinfo.Ds.Tables[0].Rows[0]["所属机构"].ToString(), "0");

                    // SelectMark without a mark argument supplies the rows to copy; each row
                    // provides datestar, dateend, workplace, post and remark.
                    dsinfo = editworkexperienceDAO.SelectMark(strStaffnumber);
                    if (dsinfo.StrException != null)
                    {
                        trinfo.StrException = dsinfo.StrException;
                        return trinfo;
                    }

                    // Replaces rather than merges: the staff member's existing archive rows are
                    // deleted before the staged rows are inserted.
                    rl_workexperienceDAO.DelStaff(strStaffnumber);

                    for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        trinfo = rl_workexperienceDAO.Ins(strStaffnumber, strstaffname, strdepartment,
                            dsinfo.Ds.Tables[0].Rows[i]["datestar"].ToString(),
                            dsinfo.Ds.Tables[0].Rows[i]["dateend"].ToString(),
                            dsinfo.Ds.Tables[0].Rows[i]["workplace"].ToString(),
                            dsinfo.Ds.Tables[0].Rows[i]["post"].ToString(),
                            dsinfo.Ds.Tables[0].Rows[i]["remark"].ToString());

                        // Stops at the first failed insert and returns its error. Rows already
                        // inserted stay in the archive, and the review status is not updated.
                        if (trinfo.StrException != null)
                        {
                            return trinfo;
                        }
                    }
                }
            }

            // Runs for every decision unless an earlier step failed, so the reviewer and status
            // are written last.
            trinfo = editworkexperienceDAO.Up(strManager, strChecked, strStaffnumber);
            return trinfo;
        }

        public DataSetInfo SelectEditEditWorkExperienceMark(string staffnumber)
        {
            return editworkexperienceDAO.SelectMark(staffnumber);
        }

        public TransitInfo DelEditWorkExperience(string strid)
        {
            return editworkexperienceDAO.Del(strid);
        }

        #endregion


        #region 查询统计中的统计条件

        /// <summary>
        /// An in-service id of "0" selects the overloads without that filter, and "所有" selects
        /// those without an organisation filter, giving four queries. A named organisation is first
        /// converted to its A4 dictionary code.
        /// </summary>
        public DataSetInfo SelectListTiaojian(string strStaff, string strDepartment, string strZaizhiId)
        {
            if (string.Equals(strZaizhiId, "0", System.StringComparison.Ordinal))
            {
                if (string.Equals(strDepartment, "所有", System.StringComparison.Ordinal))
                {
                    dsinfo = rl_workexperienceDAO.SelectListTiaojianA(strStaff);
                }
                else
                {
                    dsinfo = rl_workexperienceDAO.SelectListTiaojian(strStaff,
                        rl_fielddictDAO.GetDictId("A4", strDepartment, "0"));
                }
            }
            else
            {
                if (string.Equals(strDepartment, "所有", System.StringComparison.Ordinal))
                {
                    dsinfo = rl_workexperienceDAO.SelectListTiaojianA(strStaff, strZaizhiId);
                }
                else
                {
                    dsinfo = rl_workexperienceDAO.SelectListTiaojian(strStaff,
                        rl_fielddictDAO.GetDictId("A4", strDepartment, "0"), strZaizhiId);
                }
            }

            // DsFormat translates codes and renames columns but leaves B1 to B3 in place, so they
            // are dropped here. Columns.Remove throws if any of them is missing from the query
            // result.
            dsinfo = DsFormat(dsinfo);

            dsinfo.Ds.Tables[0].Columns.Remove("B1");
            dsinfo.Ds.Tables[0].Columns.Remove("B2");
            dsinfo.Ds.Tables[0].Columns.Remove("B3");

            return dsinfo;
        }

        /// <summary>
        /// Replaces each row's A4 organisation code with its dictionary text, or with an empty
        /// string when the code has no entry. It then renames the first nine columns by position,
        /// so the query must return them in this order: sequence, staff number, name, organisation,
        /// start, end, workplace, post, remark.
        /// </summary>
        private DataSetInfo DsFormat(DataSetInfo dsinfo_)
        {
            for (int i = 0; i < dsinfo_.Ds.Tables[0].Rows.Count; i++)
            {
                // One dictionary lookup per row. The lookup result goes into the shared dsinfo
                // field, not dsinfo_, which is why the method returns dsinfo_.
                dsinfo = rl_fielddictDAO.SelectDictFieldItems(dsinfo_.Ds.Tables[0].Rows[i]["A4"].ToString());
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo_.Ds.Tables[0].Rows[i]["A4"] = dsinfo.Ds.Tables[0].Rows[0]["fielditems"].ToString();
                }
                else
                {
                    dsinfo_.Ds.Tables[0].Rows[i]["A4"] = "";
                }
            }

            // Renaming is by index, so a change in the query's column order would put the wrong
            // headers on the data without any error.
            dsinfo_.Ds.Tables[0].Columns[0].ColumnName = "序号";
            dsinfo_.Ds.Tables[0].Columns[1].ColumnName = "人员编号";
            dsinfo_.Ds.Tables[0].Columns[2].ColumnName = "姓名";
            dsinfo_.Ds.Tables[0].Columns[3].ColumnName = "所属机构";
            dsinfo_.Ds.Tables[0].Columns[4].ColumnName = "起始时间";
            dsinfo_.Ds.Tables[0].Columns[5].ColumnName = "终止时间";
            dsinfo_.Ds.Tables[0].Columns[6].ColumnName = "工作单位";
            dsinfo_.Ds.Tables[0].Columns[7].ColumnName = "职务";
            dsinfo_.Ds.Tables[0].Columns[8].ColumnName = "备注";

            return dsinfo_;
        }

        #endregion
    }
}
