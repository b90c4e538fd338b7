/*
 * Sits between callers and the data-access objects for the archival staff records. Query methods
 * fetch a DataSetInfo, then DsFormat swaps the dictionary ids stored in coded columns for their
 * item text, and SelectListTiaojian also renames the columns through DsColumnsName. Write methods
 * mostly pass values to the DAO. UpdateA1 and UpdateAll instead reconcile or import rows, adding
 * missing dictionary entries first so their ids can be looked up. Results come back through the
 * shared trinfo and dsinfo fields, which the methods overwrite, so an instance holds the result of
 * its last call.
 */
using System;
using System.Data;
using System.Linq;
using GARTATRO.Model;
using RL.DAL_SQL;
using GARTATRO.DAL_SQL;

namespace RL.BLL
{
    public class RLList
    {
        /// <summary>
        /// Result of the last write. In UpdateA1 a read failure's StrException is written onto this
        /// existing object, which is then returned.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Scratch for the last query. DsFormat and DsColumnsName also overwrite it with their own
        /// lookup results, so callers rely on the returned object, not this field, for the
        /// formatted data.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();

        private readonly RLFieldDictDAO rl_fielddictDAO = new RLFieldDictDAO();
        private readonly RlArchivalDataDAO rl_archivaldataDAO = new RlArchivalDataDAO();
        private readonly RLFieldNameDAO rl_fieldnameDAO = new RLFieldNameDAO();
        private readonly LSStaffDAO staffDAO = new LSStaffDAO();

        #region DsFormat 数据集格式转换
        /// <summary>
        /// 数据集格式转换
        /// </summary>
        /// <param name="dsinfo_"></param>
        /// <returns></returns>
        private DataSetInfo DsFormat(DataSetInfo dsinfo_)
        {
            // Columns whose cells hold a dictionary id rather than text. UpdateAll converts the
            // same list of columns in the other direction when importing, so the two lists must
            // change together.
            string[] str = { "A4", "A5", "A6", "A9", "A10", "A11", "A12", "A13", "A14", "A20", "A25", "A32", "A33", "A34", "A35", "A39", "A42", "A44", "A47", "A48", "A50", "A52", "A53", "A54", "A56" };
            for (int i = 0; i < dsinfo_.Ds.Tables[0].Rows.Count; i++)
            {
                for (int j = 0; j < dsinfo_.Ds.Tables[0].Columns.Count; j++)
                {
                    // A cell is looked up only when its column is in the coded list and its text
                    // is not blank; blank cells stay as they are.
                    if (str.Contains(dsinfo_.Ds.Tables[0].Columns[j].ToString()) && !string.IsNullOrWhiteSpace(dsinfo_.Ds.Tables[0].Rows[i][j].ToString()))
                    {
                        // Runs one dictionary query per non-blank coded cell, so the cost grows
                        // with rows times coded columns.
                        dsinfo = rl_fielddictDAO.SelectDictFieldItems(dsinfo_.Ds.Tables[0].Rows[i][j].ToString().Trim());
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            // The first matching row's fielditems text replaces the id in place,
                            // which changes the caller's DataSet.
                            dsinfo_.Ds.Tables[0].Rows[i][j] = dsinfo.Ds.Tables[0].Rows[0]["fielditems"].ToString();
                        }
                        else
                        {
                            // An id with no dictionary row is blanked rather than left showing the
                            // raw id.
                            dsinfo_.Ds.Tables[0].Rows[i][j] = "";
                        }
                    }
                }
            }
            // Returns the same object it was given, now modified.
            return dsinfo_;
        }
        #endregion

        #region DsColumnsName 数据集字段替换
        /// <summary>
        /// 数据集字段替换
        /// </summary>
        /// <param name="dsinfo_"></param>
        /// <returns></returns>
        private DataSetInfo DsColumnsName(DataSetInfo dsinfo_)
        {
            // Loads the whole fieldid-to-fieldname mapping once per call.
            dsinfo = rl_fieldnameDAO.Select();
            for (int j = 0; j < dsinfo_.Ds.Tables[0].Columns.Count; j++)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    // Exact, case-sensitive match on the column's current name. The first matching
                    // mapping row wins, and columns with no match keep their name.
                    if (dsinfo_.Ds.Tables[0].Columns[j].ColumnName == dsinfo.Ds.Tables[0].Rows[i]["fieldid"].ToString())
                    {
                        dsinfo_.Ds.Tables[0].Columns[j].ColumnName = dsinfo.Ds.Tables[0].Rows[i]["fieldname"].ToString();
                        break;
                    }
                }
            }
            return dsinfo_;
        }
        #endregion

        #region SelectFieldName 查询字段名称
        /// <summary>
        /// 查询字段名称
        /// </summary>
        /// <param name="strFieldid"></param>
        /// <param name="strHeigherlevelid"></param>
        /// <returns></returns>
        public DataSetInfo SelectFieldName(string strFieldid, string strHeigherlevelid)
        {
            dsinfo = rl_fielddictDAO.SelectFieldName(strFieldid, strHeigherlevelid);
            return dsinfo;
        }
        #endregion

        #region SelectList 查询基础信息表 -9-8
        /// <summary>
        /// 查询基础信息表
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectList(string strStaff, string strDepartment, string strZaizhi)
        {
            // A department of "所有" and a status of "0" mean no filter on that value. Both filters
            // set uses the three-argument query, neither set uses staff only, and department only
            // uses SelectListDepart.
            if ((!string.Equals(strDepartment, "所有", StringComparison.Ordinal)) && (!string.Equals(strZaizhi, "0", StringComparison.Ordinal)))
            {
                dsinfo = rl_archivaldataDAO.SelectList(strStaff, strDepartment, strZaizhi);
            }
            else if ((string.Equals(strDepartment, "所有", StringComparison.Ordinal)) && (string.Equals(strZaizhi, "0", StringComparison.Ordinal)))
            {
                dsinfo = rl_archivaldataDAO.SelectList(strStaff);
            }
            else if (!string.Equals(strDepartment, "所有", StringComparison.Ordinal))
            {
                dsinfo = rl_archivaldataDAO.SelectListDepart(strStaff, strDepartment);
            }
            else
            {
                // Reached when the department is "所有" but the status is not "0", so only the
                // status filter applies.
                dsinfo = rl_archivaldataDAO.SelectListZaizhi(strStaff, strZaizhi);
            }
            // Coded ids become display text here, but the columns keep their A-code names.
            dsinfo = DsFormat(dsinfo);
            return dsinfo;
        }
        #endregion

        #region SelectListTiaojian 查询基础信息表(查询条件)
        /// <summary>
        /// 查询基础信息表(查询条件)
        /// </summary>
        /// <param name="strTiaojian"></param>
        /// <returns></returns>
        public DataSetInfo SelectListTiaojian(string strTiaojian, string strXiangmu)
        {
            dsinfo = rl_archivaldataDAO.SelectListTiaojian(strTiaojian, strXiangmu);
            dsinfo = DsFormat(dsinfo);
            // Renaming must come after DsFormat, because DsFormat finds coded columns by their raw
            // names such as "A4" and would match none of them after renaming.
            dsinfo = DsColumnsName(dsinfo);
            return dsinfo;
        }
        #endregion

        #region SelectListA1 基础信息表 -> A1
        /// <summary>
        /// 基础信息表 -> A1
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
        public DataSetInfo SelectListA1(string strA1)
        {
            // Same formatting as SelectList with no column renaming, so callers still see A-code
            // columns.
            dsinfo = rl_archivaldataDAO.SelectListA1(strA1);
            dsinfo = DsFormat(dsinfo);
            return dsinfo;
        }
        #endregion

        #region InsFielddict 新增数据字典
        /// <summary>
        /// 新增数据字典
        /// </summary>
        /// <returns></returns>
        public TransitInfo InsFielddict(string strFieldid, string strFielditems, string strHeigherlevelid)
        {
            // Counts existing entries for this field, item and parent first, so the same triple is
            // not inserted twice.
            trinfo = rl_fielddictDAO.SelectFieldrows(strFieldid, strFielditems, strHeigherlevelid);
            // A failed lookup is returned before any insert is attempted.
            if (null != trinfo.StrException) { return trinfo; }
            if (0 == trinfo.RowsCount)
            {
                trinfo = rl_fielddictDAO.Ins(strFieldid, strFielditems, strHeigherlevelid);
            }
            else
            {
                // An entry that already exists reports one success row without inserting anything.
                trinfo.SuccessRows = 1;
            }
            return trinfo;
        }
        /// <summary>
        /// 获取数据字典id
        /// </summary>
        /// <param name="strFieldid"></param>
        /// <param name="strFielditems"></param>
        /// <param name="strHeigherlevelid"></param>
        /// <returns></returns>
        public string GetDictId(string strFieldid, string strFielditems, string strHeigherlevelid)
        {
            // Used after InsFielddict to fetch the id of the entry it made sure exists.
            return rl_fielddictDAO.GetDictId(strFieldid, strFielditems, strHeigherlevelid);
        }
       #endregion

        #region UpdateJiben 更新基本信息
        /// <summary>
        /// 更新基本信息
        /// </summary>
        /// <returns></returns>
        public TransitInfo UpdateJiben(string A1, string A2, string A3, string A4, string A5, string A6, string A7, string A8, string A9, string A10, string A11, string A12, string A13, string A14, string A15, string A16, string A17, string A18, string A19, string pic, string pica3a, string pica3b)
        {
            trinfo = rl_archivaldataDAO.UpdateJiben(A1, A2, A3, A4, A5, A6, A7, A8, A9, A10, A11, A12, A13, A14, A15, A16, A17, A18, A19, pic, pica3a, pica3b);
            return trinfo;
        }
        #endregion

        #region UpdateXueli 更新学历信息
        /// <summary>
        /// 更新学历信息
        /// </summary>
        /// <param name="A1"></param>
        /// <param name="A20"></param>
        /// <param name="A21"></param>
        /// <param name="A22"></param>
        /// <param name="A23"></param>
        /// <param name="A24"></param>
        /// <param name="A25"></param>
        /// <param name="A26"></param>
        /// <param name="A27"></param>
        /// <param name="A28"></param>
        /// <param name="pica20"></param>
        /// <param name="pica25"></param>
        /// <returns></returns>
        public TransitInfo UpdateXueli(string A1, string A20, string A21, string A22, string A23, string A24, string A25, string A26, string A27, string A28, string pica20, string pica25)
        {
            trinfo = rl_archivaldataDAO.UpdatXueli(A1, A20, A21, A22, A23, A24, A25, A26, A27, A28, pica20, pica25);
            return trinfo;
        }
        #endregion

        #region UpdateGongzuo 更新工作信息
        /// <summary>
        /// 更新工作信息
        /// </summary>
        /// <param name="A1"></param>
        /// <param name="A29"></param>
        /// <param name="A30"></param>
        /// <param name="A31"></param>
        /// <param name="A32"></param>
        /// <param name="A33"></param>
        /// <param name="A34"></param>
        /// <param name="A35"></param>
        /// <param name="A36"></param>
        /// <param name="A37"></param>
        /// <param name="A38"></param>
        /// <param name="A39"></param>
        /// <param name="A40"></param>
        /// <param name="A41"></param>
        /// <param name="A42"></param>
        /// <param name="A43"></param>
        /// <param name="A44"></param>
        /// <param name="A45"></param>
        /// <param name="A46"></param>
        /// <param name="pica35"></param>
        /// <returns></returns>
        public TransitInfo UpdateGongzuo(string A1, string A29, string A30, string A31, string A32, string A33, string A34, string A35, string A36, string A37, string A38, string A39, string A40, string A41, string A42, string A43, string A44, string A45, string A46, string pica35)
        {
            trinfo = rl_archivaldataDAO.UpdateGongzuo(A1, A29, A30, A31, A32, A33, A34, A35, A36, A37, A38, A39, A40, A41, A42, A43, A44, A45, A46, pica35);
            return trinfo;
        }
        #endregion

        #region UpdateZhicheng 更新职称信息
        /// <summary>
        /// 更新职称信息
        /// </summary>
        /// <returns></returns>
        public TransitInfo UpdateZhicheng(string A1,string A47,string A48,string A49,string A50,string A51,string A52,string A53,string A54,string A55,string A56,string A57,string pica47,string pica52, string pica54)
        {
            // Unlike the other update methods, returns the DAO result directly and leaves trinfo
            // unchanged.
            return rl_archivaldataDAO.UpdateZhicheng(A1, A47, A48, A49, A50, A51, A52, A53, A54, A55, A56, A57, pica47, pica52, pica54);
        }
        #endregion

        #region UpdateA1 更新基本信息中的A1
        /// <summary>
        /// 更新基本信息中的A1
        /// </summary>
        /// <returns></returns>
        public TransitInfo UpdateA1()
        {
            // Both tables start empty, so if a query gives no table the matching loop below simply
            // does nothing.
            DataTable dt_from = new DataTable();
            DataTable dt_to = new DataTable();
            // The source staff list. Its rows are read by the columns 人员编号, 姓名, 所属机构 and 在职状态.
            dsinfo = staffDAO.GetStaff();
            if (null != dsinfo.StrException)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (null != dsinfo.Ds.Tables)
            {
                dt_from = dsinfo.Ds.Tables[0];
            }

            // The target archive rows, matched on their first column against 人员编号.
            dsinfo = rl_archivaldataDAO.SelectListA1();
            if (null != dsinfo.StrException)
            {
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }
            if (null != dsinfo.Ds.Tables)
            {
                dt_to = dsinfo.Ds.Tables[0];
            }

            int intIsExist;

            // First pass adds each staff number missing from the archive. The nested scan costs
            // source rows times archive rows.
            for (int i = 0; i < dt_from.Rows.Count; i++)       //新增
            {
                intIsExist = 0;
                for (int j = 0; j < dt_to.Rows.Count; j++)
                {
                    // Both sides are trimmed, so " 001" and "001" count as the same number.
                    if (dt_from.Rows[i]["人员编号"].ToString().Trim() == dt_to.Rows[j][0].ToString().Trim())
                    {
                        intIsExist = 1;
                        break;
                    }
                }
                if (0 == intIsExist)
                {
                    // Makes sure the department text exists under A4 with parent "0", so the
                    // GetDictId call below finds an id for it.
                    trinfo = InsFielddict("A4", dt_from.Rows[i]["所属机构"].ToString().Trim(), "0");
                    if (null != trinfo.StrException) { return trinfo; }
                    // The status text is only looked up under A34; unlike the department, it is
                    // not inserted beforehand.
                    trinfo = rl_archivaldataDAO.InsStaff(dt_from.Rows[i]["人员编号"].ToString().Trim(), dt_from.Rows[i]["姓名"].ToString().Trim(), GetDictId("A4", dt_from.Rows[i]["所属机构"].ToString().Trim(), "0"), GetDictId("A34", dt_from.Rows[i]["在职状态"].ToString().Trim(), "0"));
                    if (null != trinfo.StrException) { return trinfo; }
                }
            }
            // Second pass deletes archive rows whose number no longer appears in the staff list.
            // Additions run first, so a failure there returns before any deletion.
            for (int j = 0; j < dt_to.Rows.Count; j++) //删除
            {
                intIsExist = 0;
                for (int i = 0; i < dt_from.Rows.Count; i++)
                {
                    if (dt_to.Rows[j][0].ToString().Trim() == dt_from.Rows[i]["人员编号"].ToString().Trim())
                    {
                        intIsExist = 1;
                        break;
                    }
                }
                if (0 == intIsExist)
                {
                    trinfo = rl_archivaldataDAO.DelStaff(dt_to.Rows[j][0].ToString().Trim());
                    if (null != trinfo.StrException) { return trinfo; }
                }
            }
            // If nothing was added or deleted, this returns whatever trinfo already held before
            // the call.
            return trinfo;
        }
        #endregion

        #region UpdateAll 更新人员资料
        /// <summary>
        /// 更新人员资料
        /// </summary>
        /// <returns></returns>
        public TransitInfo UpdateAll(string[] arrA, string[] arrEXCEL, DataSet ds)
        {
            // One buffer reused for every row, with positions matching arrEXCEL.
            string[] arrAll = new string[arrEXCEL.Length];
            // arrA holds the target A-codes and arrEXCEL the matching column names of the "all"
            // table, paired by index. If arrA is empty or the lengths differ, nothing is written
            // and the current trinfo is returned.
            if (arrA.Length != 0 && arrA.Length == arrEXCEL.Length)
            {
                string[] str_fielddict = { "A4", "A5", "A6", "A9", "A10", "A11", "A12", "A13", "A14", "A20", "A25", "A32", "A33", "A34", "A35", "A39", "A42", "A44", "A47", "A48", "A50", "A52", "A53", "A54", "A56" };
                for (int j = 0; j < arrA.Length; j++)
                {
                    // Coded target columns are converted from text to dictionary ids before
                    // writing, the reverse of DsFormat.
                    if (str_fielddict.Contains(arrA[j]))
                    {
                        for (int i = 0; i < ds.Tables["all"].Rows.Count; i++)
                        {
                            // For example, if arrA[j] is "A4", each row's text in column
                            // arrEXCEL[j] is looked up under A4 with parent "0".
                            string Id = rl_fielddictDAO.GetDictId(arrA[j], ds.Tables["all"].Rows[i][arrEXCEL[j]].ToString(), "0");
                            if (string.IsNullOrWhiteSpace(Id))
                            {
                                // Text with no entry is inserted as a new entry with parent "0",
                                // and its id is then read back.
                                trinfo = rl_fielddictDAO.Ins(arrA[j], ds.Tables["all"].Rows[i][arrEXCEL[j]].ToString(), "0");
                                Id = rl_fielddictDAO.GetDictId(arrA[j], ds.Tables["all"].Rows[i][arrEXCEL[j]].ToString(), "0");
                            }
                            // The id overwrites the text in the caller's DataSet, so ds stays
                            // changed even if a later update fails.
                            ds.Tables["all"].Rows[i][arrEXCEL[j]] = Id;
                        }
                    }
                }
                int int_SuccessRows = 0;
                for (int i = 0; i < ds.Tables["all"].Rows.Count; i++)
                {
                    for (int j = 0; j < arrEXCEL.Length; j++)
                    {
                        // A row's values are read as strings in arrEXCEL order, which lines them
                        // up with arrA.
                        arrAll[j] = ds.Tables["all"].Rows[i][arrEXCEL[j]].ToString();
                    }
                    trinfo = rl_archivaldataDAO.UpdateAll(arrA, arrAll);
                    // The first failed row stops the import and its result is returned. Otherwise
                    // success is the sum of DAO SuccessRows over all rows.
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }
                    int_SuccessRows += trinfo.SuccessRows;
                }
                // For example, three rows that each report one success give a total of 3.
                trinfo.SuccessRows = int_SuccessRows;
            }
            return trinfo;
        }
        #endregion

        #region DelFieldId 删除字段数据
        /// <summary>
        /// 删除字段数据
        /// </summary>
        /// <returns></returns>
        public TransitInfo DelFieldId(string strId)
        {
            trinfo = rl_fielddictDAO.Del(strId);
            return trinfo;
        }
        #endregion

        #region UpdateField 修改字段名称
        /// <summary>
        /// 修改字段名称
        /// </summary>
        /// <returns></returns>
        public TransitInfo UpdateField(string strId, string strFieldName)
        {
            trinfo = rl_fielddictDAO.Up(strId, strFieldName);
            return trinfo;
        }
        #endregion

        #region SelecPhotoA1 查询照片
        /// <summary>
        /// 查询照片
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
        public DataSetInfo SelecPhotoA1(string strA1)
        {
            // Returned without DsFormat, so no dictionary lookups are applied.
            dsinfo = rl_archivaldataDAO.SelecPhotoA1(strA1);
            return dsinfo;
        }
        #endregion
    }
}
