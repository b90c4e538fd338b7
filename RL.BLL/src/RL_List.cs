/*
 * Serves the staff archive pages: it reads archive rows through the DAOs, replaces coded cells
 * with their dictionary text in dsformat, and in ds_columnsname renames code columns to display
 * names from rl_fieldname. It also forwards edits, imports and approvals to the DAOs. The fields
 * trinfo and dsinfo hold each call's result and are overwritten by the next call; dsformat and
 * ds_columnsname also use dsinfo as scratch space. update_all converts Excel text to dictionary
 * ids and adds missing dictionary entries before it writes each row. update_Checked stores an
 * approval decision and changes the staff record only when the decision is 审核通过.
 */
using System.Linq;
using GARTATRO.BLL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using RL.DAL_SQL;

namespace RL.BLL
{
    public class RL_List
    {
        /// <summary>
        /// Shared result holder: each public method reassigns it and returns it, so a caller should
        /// keep the returned reference rather than read this field after another call.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Shared scratch and result holder: dsformat and ds_columnsname replace it with lookup
        /// tables while they run. The data set being processed therefore travels through their
        /// dsinfo_ parameter, not through this field.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private LS_Allowpaging Allowpages = new LS_Allowpaging();
        private rl_fielddictDAO rl_fielddictDAO = new rl_fielddictDAO();
        private rl_archivaldataDAO rl_archivaldataDAO = new rl_archivaldataDAO();
        private rl_fieldnameDAO rl_fieldnameDAO = new rl_fieldnameDAO();
        private ls_exception exlog = new ls_exception();
        private ls_staffDAO staffDAO = new ls_staffDAO();
        private rl_editarchivaldataDAO editarchivaldataDAO = new rl_editarchivaldataDAO();

        /// <summary>
        /// 字典转换
        /// </summary>
        /// <param name="dsinfo_"></param>
        /// <returns></returns>
        private datasetinfo dsformat(datasetinfo dsinfo_)
        {
            // Codes of the columns whose cells hold dictionary ids. update_all keeps its own copy
            // of this list, so when a coded column is added, change both lists together.
            string[] arr = { "A4", "A5", "A6", "A9", "A10", "A11", "A12", "A13", "A14", "A20", "A25", "A32", "A33", "A34", "A35", "A39", "A42", "A44", "A47", "A48", "A50", "A52", "A53", "A54", "A56" };
            // Visits every cell of the first table and runs one dictionary query for each
            // non-blank coded cell. For example, 100 rows with all 25 coded columns filled cause
            // 2500 lookups.
            for (int nrow = 0; nrow < dsinfo_.ds.Tables[0].Rows.Count; nrow++)
            {
                for (int ncol = 0; ncol < dsinfo_.ds.Tables[0].Columns.Count; ncol++)
                {
                    // Matching uses the column's code name. If ds_columnsname renamed the columns
                    // first, nothing would match, which is why dsformat is called before it.
                    if (arr.Contains(dsinfo_.ds.Tables[0].Columns[ncol].ToString()))
                    {
                        // Blank and whitespace-only cells are left as they are; a database null
                        // converts to "" and is skipped in the same way.
                        if (dsinfo_.ds.Tables[0].Rows[nrow][ncol] != null && dsinfo_.ds.Tables[0].Rows[nrow][ncol].ToString().Trim() != "")
                        {
                            // The trimmed cell value is looked up as a dictionary key, and the
                            // result overwrites the shared dsinfo field.
                            dsinfo = rl_fielddictDAO.select_dictfielditems(dsinfo_.ds.Tables[0].Rows[nrow][ncol].ToString().Trim());
                            // With a match, the first row's fielditems text replaces the id in
                            // place. With no match, the cell is cleared to "", so an unknown id
                            // shows as blank rather than as the raw code.
                            if (dsinfo.ds.Tables[0].Rows.Count > 0)
                                dsinfo_.ds.Tables[0].Rows[nrow][ncol] = dsinfo.ds.Tables[0].Rows[0]["fielditems"].ToString();
                            else
                                dsinfo_.ds.Tables[0].Rows[nrow][ncol] = "";
                        }
                    }
                }
            }
            return dsinfo_;
        }

        /// <summary>
        /// 中文列名转换,从rl_fieldname中取值作为数据列名
        /// </summary>
        /// <param name="dsinfo_"></param>
        /// <returns></returns>
        private datasetinfo ds_columnsname(datasetinfo dsinfo_)
        {
            // Loads the whole fieldid-to-fieldname table once into the shared field. dsinfo_ still
            // refers to the data set passed in, so reassigning the field does not lose it.
            dsinfo = rl_fieldnameDAO.select_FieldName();
            // For each column the mapping rows are scanned. A column with no matching fieldid
            // keeps its code name.
            for (int ncol = 0; ncol < dsinfo_.ds.Tables[0].Columns.Count; ncol++)
            {
                for (int nrow = 0; nrow < dsinfo.ds.Tables[0].Rows.Count; nrow++)
                {
                    // Compares the column's current name with fieldid. A column renamed earlier in
                    // this loop no longer carries its code, so it is not renamed twice.
                    if (dsinfo_.ds.Tables[0].Columns[ncol].ColumnName == dsinfo.ds.Tables[0].Rows[nrow]["fieldid"].ToString())
                    {
                        // DataColumn rejects a name that another column of the table already uses,
                        // so two fieldids with the same fieldname in one result would throw here.
                        dsinfo_.ds.Tables[0].Columns[ncol].ColumnName = dsinfo.ds.Tables[0].Rows[nrow]["fieldname"].ToString();
                        // Only the first matching mapping row is used.
                        break;
                    }
                }
            }

            return dsinfo_;
        }

        /// <summary>
        /// 取得fielddict表的列名和中文描述
        /// </summary>
        /// <param name="strFieldid"></param>
        /// <param name="strHeigherlevelid"></param>
        /// <returns></returns>
        public datasetinfo select_FieldName(string strFieldid, string strHeigherlevelid)
        {
            dsinfo = rl_fielddictDAO.select_FieldName(strFieldid, strHeigherlevelid);
            return dsinfo;
        }

        /// <summary>
        /// 显示RL_List.aspx页面的列表
        /// </summary>
        /// <param name="Record_Per_Page"></param>
        /// <param name="nPage"></param>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public datasetinfo select_list(int Record_Per_Page, int nPage, string strStaff, string strDepartment)
        {
            // "所有" means no department filter. Any other value is department text, which is turned
            // into its A4 dictionary id under higher level "0" before the query.
            if (strDepartment != "所有")
            {
                // When the name has no dictionary entry, GetDictId gives "", and that empty id is
                // what selectListDepart receives.
                strDepartment = rl_fielddictDAO.GetDictId("A4", strDepartment, "0");
            }

            // rl_archivaldataDAO has no count or paged query: all matching rows are returned.
            dsinfo = strDepartment == "所有" ? rl_archivaldataDAO.selectList(strStaff) : rl_archivaldataDAO.selectListDepart(strStaff, strDepartment);
            // On a DAO error the result is returned before dsformat touches the tables, and
            // dsrowscount is left unset.
            if (dsinfo.strException != null) return dsinfo;
            dsinfo = dsformat(dsinfo);
            // The count covers every fetched row, so paging of the list relies on this total.
            dsinfo.dsrowscount = dsinfo.ds.Tables[0].Rows.Count;
            return dsinfo;
        }

        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <param name="Record_Per_Page"></param>
        /// <param name="nPage"></param>
        /// <param name="strTiaojian"></param>
        /// <param name="strXiangmu">gridView中显示的列字符串:列1,列2,...</param>
        /// <returns></returns>
        public datasetinfo selectList_tiaojian(int Record_Per_Page, int nPage, string strTiaojian, string strXiangmu)
        {
            // rl_archivaldataDAO has no count or paged query: all matching rows are returned.
            dsinfo = selectList_tiaojian(strTiaojian, strXiangmu);
            // The row count is set only when there was no error. The two-argument overload has
            // already applied its dictionary and column-name conversions to the rows.
            if (dsinfo.strException == null) dsinfo.dsrowscount = dsinfo.ds.Tables[0].Rows.Count;
            return dsinfo;
        }

        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <param name="strTiaojian">查询条件</param>
        /// <param name="strXiangmu">查询数据项</param>
        /// <returns></returns>
        public datasetinfo selectList_tiaojian(string strTiaojian,string strXiangmu)
        {
            // strXiangmu picks the columns to return, so only the listed coded columns are
            // converted below.
            dsinfo = rl_archivaldataDAO.selectList_tiaojian(strTiaojian, strXiangmu);
            // The dictionary conversion must run while the columns still carry codes such as A4;
            // the renaming on the next line would stop dsformat from finding them.
            dsinfo = dsformat(dsinfo);
            dsinfo = ds_columnsname(dsinfo);
            return dsinfo;
        }

        /// <summary>
        /// 根据条件查询A1
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
        public datasetinfo selectListA1(string strA1)
        {
            // Unlike selectList_tiaojian, the columns keep their code names here; only the coded
            // cells are turned into text.
            dsinfo = rl_archivaldataDAO.selectListA1(strA1);
            dsinfo = dsformat(dsinfo);
            return dsinfo;
        }

        /// <summary>
        /// 往fiedldict表中插入一条数据
        /// </summary>
        /// <param name="strFieldid"></param>
        /// <param name="strFielditems"></param>
        /// <param name="strHeigherlevelid"></param>
        /// <returns></returns>
        public transitinfo ins_fielddict(string strFieldid, string strFielditems, string strHeigherlevelid)
        {
            // Looks for an existing entry with the same field, text and higher level before
            // inserting, so importing the same value twice adds only one dictionary row.
            trinfo = rl_fielddictDAO.selectFieldrows(strFieldid, strFielditems, strHeigherlevelid);
            // A failed lookup is returned as it is, and no insert is attempted.
            if (trinfo.strException != null) return trinfo;
            // When the entry already exists, rowsnum is set to 1, so the caller sees the same
            // success signal as after a one-row insert.
            if (trinfo.rowscount == 0)
                trinfo = rl_fielddictDAO.ins_fielddict(strFieldid, strFielditems, strHeigherlevelid);
            else
                trinfo.rowsnum = 1;
            return trinfo;
        }

        /// <summary>
        /// 根据项目类别，项目对应该数据库记录主键id
        /// </summary>
        /// <param name="strFieldid"></param>
        /// <param name="strFielditems"></param>
        /// <param name="strHeigherlevelid"></param>
        /// <returns></returns>
        public datasetinfo select_dictid(string strFieldid, string strFielditems, string strHeigherlevelid)
        {
            // rl_fielddictDAO gives the id as a string ("" when none): one row with it, or no row.
            System.Data.DataTable dt = new System.Data.DataTable();
            // The table has a single string column named "id".
            dt.Columns.Add("id");
            string strId = rl_fielddictDAO.GetDictId(strFieldid, strFielditems, strHeigherlevelid);
            // An empty id gives a table with no rows, so callers test Rows.Count instead of
            // comparing the value with "".
            if (strId != "") dt.Rows.Add(strId);
            dsinfo = OlderInfo.Old(dt);
            return dsinfo;
        }

        /// <summary>
        /// 修改基本信息项目
        /// </summary>
        public transitinfo update_jiben(string A1, string A2, string A3, string A4, string A5, string A6, string A7, string A8,
        string A9, string A10, string A11, string A12, string A13, string A14, string A15, string A16, string A17,
        string A18, string A19, string pic, string pica3a, string pica3b
        )
        {
            trinfo = rl_archivaldataDAO.update_jiben(A1, A2, A3, A4, A5, A6, A7, A8,
            A9, A10, A11, A12, A13, A14, A15, A16, A17,
            A18, A19, pic, pica3a, pica3b);
            return trinfo;
        }

        /// <summary>
        /// 修改学历相关项目
        /// </summary>
        public transitinfo update_xueli(string A1, string A20, string A21, string A22, string A23, string A24, string A25, string A26, string A27,
        string A28, string pica20, string pica25)
        {
            trinfo = rl_archivaldataDAO.update_xueli(A1, A20, A21, A22, A23, A24,
            A25, A26, A27, A28, pica20, pica25);
            return trinfo;
        }

        /// <summary>
        /// 修改工作相关项目
        /// </summary>
        public transitinfo update_gongzuo(string A1, string A29, string A30, string A31, string A32, string A33, string A34, string A35,
        string A36, string A37, string A38, string A39, string A40, string A41, string A42, string A43, string A44,
        string A45, string A46, string pica35)
        {
            trinfo = rl_archivaldataDAO.update_gongzuo(A1, A29, A30, A31, A32, A33, A34, A35,
            A36, A37, A38, A39, A40, A41, A42, A43, A44,
            A45, A46, pica35);
            return trinfo;
        }

        /// <summary>
        /// 修改职称相关项目
        /// </summary>
        public transitinfo update_zhicheng(string A1, string A47, string A48, string A49, string A50, string A51, string A52, string A53, string A54,
        string A55, string A56, string A57, string pica47, string pica52, string pica54)
        {
            trinfo = rl_archivaldataDAO.update_zhicheng(A1, A47, A48, A49, A50, A51, A52, A53, A54,
            A55, A56, A57, pica47, pica52, pica54);
            return trinfo;
        }

        /// <summary>
        /// 修改照片数据项
        /// </summary>
        /// <param name="A1"></param>
        /// <param name="strPicurl"></param>
        /// <returns></returns>
        public transitinfo update_picurl(string A1, string strPicurl)
        {
            // Writes only the pic column, through the same single-column update that approved
            // edits use.
            trinfo = rl_archivaldataDAO.update_Staff(A1, "pic", strPicurl);
            return trinfo;
        }

        /// <summary>
        /// 未进行个人模块维护前,员工信息从archivaldata提取插入staff表中
        /// </summary>
        /// <returns></returns>
        public transitinfo updateA1()
        {
            // The same job as the newer RLList.UpdateA1: the staff rows carry 所属机构 and 在职状态, which insstaff needs.
            return OlderInfo.Old(new RLList().UpdateA1());
        }

        /// <summary>
        /// 导入EXCEL中多条数据
        /// </summary>
        /// <param name="arrA"></param>
        /// <param name="arrEXCEL"></param>
        /// <param name="ds"></param>
        public transitinfo update_all(string[] arrA, string[] arrEXCEL, System.Data.DataSet ds)
        {
            // Reused for every row. Slot j holds the value of Excel column arrEXCEL[j], which is
            // the field arrA[j] that update_all writes.
            string[] arr = new string[arrEXCEL.Length];
            // When the arrays are empty or differ in length, nothing is imported and the current
            // value of the trinfo field is returned as it stands.
            if (arrA.Length > 0 && arrA.Length == arrEXCEL.Length)
            {
                string[] arrField = { "A4", "A5", "A6", "A9", "A10", "A11", "A12", "A13", "A14", "A20", "A25", "A32", "A33", "A34", "A35", "A39", "A42", "A44", "A47", "A48", "A50", "A52", "A53", "A54", "A56" };
                for (int i = 0; i < arrA.Length; i++)
                {
                    // Only coded fields are converted. All other columns are written as the text
                    // found in the sheet.
                    if (arrField.Contains(arrA[i]))
                    {
                        // The caller's data set is changed in place: after this loop each coded
                        // cell holds a dictionary id instead of text.
                        for (int j = 0; j < ds.Tables["all"].Rows.Count; j++)
                        {
                            // Looks up the cell text as an entry of this field under higher level
                            // "0". When no entry is found, one is inserted so that the text gets
                            // an id.
                            dsinfo = select_dictid(arrA[i], ds.Tables["all"].Rows[j][arrEXCEL[i]].ToString(), "0");
                            if (dsinfo.ds.Tables[0].Rows.Count < 1) trinfo = ins_fielddict(arrA[i], ds.Tables["all"].Rows[j][arrEXCEL[i]].ToString(), "0");
                            // The second lookup fetches the id of the entry that was found or just
                            // inserted. For example, new text for A5 is inserted, found again, and
                            // its id replaces the text in the cell.
                            dsinfo = select_dictid(arrA[i], ds.Tables["all"].Rows[j][arrEXCEL[i]].ToString(), "0");
                            ds.Tables["all"].Rows[j][arrEXCEL[i]] = dsinfo.ds.Tables[0].Rows[0][0].ToString();
                        }
                    }
                }
                // Each sheet row becomes one update_all call that uses the converted values.
                for (int i = 0; i < ds.Tables["all"].Rows.Count; i++)
                {
                    for (int j = 0; j < arrEXCEL.Length; j++)
                    {
                        arr[j] = ds.Tables["all"].Rows[i][arrEXCEL[j]].ToString();
                    }
                    trinfo = rl_archivaldataDAO.update_all(arrA, arr);
                    // Stops at the first failing row. Rows already written stay written, and the
                    // remaining rows are not sent.
                    if (trinfo.strException != null) return trinfo;
                }
            }
            // Returns the result of the last row written.
            return trinfo;
        }

        /// <summary>
        /// 删除fielddict表一条记录
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public transitinfo delField_id(string strId)
        {
            // Deletes one dictionary entry by its key.
            trinfo = rl_fielddictDAO.delField_id(strId);
            return trinfo;
        }

        /// <summary>
        /// 修改fielddict表一条记录
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strFieldName"></param>
        /// <returns></returns>
        public transitinfo updateField(string strId, string strFieldName)
        {
            // Changes the text of one dictionary entry by its key.
            trinfo = rl_fielddictDAO.updateField(strId, strFieldName);
            return trinfo;
        }

        /// <summary>
        /// 根据人员编号查询照片信息
        /// </summary>
        /// <param name="strA1">人员编号</param>
        /// <returns></returns>
        public datasetinfo selecPhotoA1(string strA1)
        {
            // Looks up photo data by staff number.
            dsinfo = rl_archivaldataDAO.selecPhotoA1(strA1);
            return dsinfo;
        }

        //修改个人档案

        /// <summary>
        /// 插入到保存修改档案信息的表中
        /// </summary>
        /// <param name="staffnumber">人员编号</param>
        /// <param name="staffname">姓名</param>
        /// <param name="department">部门</param>
        /// <param name="project">修改项目</param>
        /// <param name="projetid">修改项目编号</param>
        /// <param name="projectcontent">修改内容</param>
        /// <param name="projectcontentid">修改内容编号</param>
        /// <returns></returns>
        public transitinfo inseditarchivaldata(string staffnumber, string staffname, string department, string project, string projetid,
            string projectcontent, string projectcontentid, string picname,string strchecked)
        {
            // Stores a requested archive change as its own record. strchecked gives its starting
            // status, and the staff record itself is not touched here.
            trinfo = editarchivaldataDAO.inseditarchivaldata(staffnumber, staffname, department, project, projetid, projectcontent, projectcontentid, picname, strchecked);
            return trinfo;
        }

        /// <summary>
        /// 查询修改档案信息的表
        /// </summary>
        /// <param name="staffnumber">人员编号</param>
        /// <returns></returns>
        public datasetinfo selecteditarchivaldata_staff(string staffnumber,string strChecked)
        {
            // Filters the change requests by staff number and by check status.
            dsinfo = editarchivaldataDAO.selecteditarchivaldata_staff(staffnumber,strChecked);
            return dsinfo;
        }

        /// <summary>
        /// 根据修改档案信息表中的id查询记录
        /// </summary>
        /// <param name="strid"></param>
        /// <returns></returns>
        public datasetinfo selecteditarchivaldata_id(string strid)
        {
            dsinfo = editarchivaldataDAO.selecteditarchivaldata_id(strid);
            return dsinfo;
        }

        public transitinfo deleditarchivaldata(string strid)
        {
            // Removes one change request by its key.
            trinfo = editarchivaldataDAO.deleditarchivaldata(strid);
            return trinfo;
        }

        /// <summary>
        /// 查询出修改档案表中的LIST数据
        /// </summary>
        /// <param name="Record_Per_Page"></param>
        /// <param name="nPage"></param>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strProject"></param>
        /// <returns></returns>
        public datasetinfo select_editarchivaldatalist(int Record_Per_Page, int nPage, string strStaff, string strDepartment, string strProject,string strChecked)
        {
            // rl_editarchivaldataDAO has no count or paged query: all matching rows are returned.
            dsinfo = editarchivaldataDAO.selectList(strStaff, strDepartment, strProject, strChecked);
            // Follows the same steps as select_list: a DAO error is returned unconverted, and only
            // columns named with the codes in dsformat's list are converted.
            if (dsinfo.strException != null) return dsinfo;
            dsinfo = dsformat(dsinfo);
            // Counts every fetched row to give the list total.
            dsinfo.dsrowscount = dsinfo.ds.Tables[0].Rows.Count;
            return dsinfo;
        }

        public transitinfo update_Checked(string strId, string strManager, string strChecked, string strStaffnumber, string strProjetid, string strProjectcontentid)
        {
            // The decision is saved first. If that fails, the method returns, so the staff record
            // is never changed without a stored decision.
            trinfo = editarchivaldataDAO.update_Checked(strId, strManager, strChecked);
            if (trinfo.strException != null) return trinfo;
            // Only the exact text 审核通过 applies the change: strProjetid names the column and
            // strProjectcontentid is the value written into it. Any other status only records the
            // decision.
            if (strChecked == "审核通过") trinfo = rl_archivaldataDAO.update_Staff(strStaffnumber, strProjetid, strProjectcontentid);
            return trinfo;
        }

        public transitinfo update_Staff(string strStaffnumber, string strProjetid, string strProjectcontentid)
        {
            // Writes one column of a staff record directly, with no change request and no
            // approval.
            trinfo = rl_archivaldataDAO.update_Staff(strStaffnumber, strProjetid, strProjectcontentid);
            return trinfo;
        }

        /// <summary>
        /// 数据字典 id（旧版页面所用，无匹配时为 ""）
        /// </summary>
        public string GetDictId(string strFieldid, string strFielditems, string strHeigherlevelid)
        {
            // Gives the raw id string of a dictionary entry, which select_list also uses to turn a
            // department name into its id.
            return rl_fielddictDAO.GetDictId(strFieldid, strFielditems, strHeigherlevelid);
        }

        /// <summary>
        /// 查询基础信息表（同新版 RLList.SelectList）
        /// </summary>
        public datasetinfo selectList(string strStaff, string strDepartment, string strZaizhi)
        {
            // Hands the query to RLList.SelectList and converts its result into the older
            // datasetinfo form.
            return OlderInfo.Old(new RLList().SelectList(strStaff, strDepartment, strZaizhi));
        }
    }
}
