/*
 * Reads and maintains the per-staff custom-field rows. It fetches them by staff number or by
 * search conditions, renaming the result columns to project display names. It also adds and
 * removes rows to match the staff roster, copies approved edits into the rows and bulk-imports
 * rows from a DataSet table named "all". Each public method sets trinfo or dsinfo from its DAO
 * calls and returns that same object. Two of them, SelectListTiaojian and UpdateChecked, chain a
 * second step onto the first result.
 */
using System.Data;
using GARTATRO.Model;
using RL.DAL_SQL;
using GARTATRO.DAL_SQL;

namespace RL.BLL
{
    /// <summary>
    /// Business logic over the custom-field table rl_otherinfo, keyed by staff number A1. It shares
    /// the non-thread-safe trinfo/dsinfo pattern with RLList.
    /// </summary>
    public class RLOtherInfo
    {
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly RlOtherInfoDAO rl_otherinfoDAO = new RlOtherInfoDAO(); //9-19
        private readonly RLProjectBDAO rl_projectBDAO = new RLProjectBDAO(); //9-19
        private readonly LSStaffDAO staffDAO = new LSStaffDAO();
        /// <summary>
        /// Only UpdateChecked uses this DAO, to record the review state before any staff data is
        /// changed.
        /// </summary>
        private readonly RLEditArchivalDataDAO editarchivaldataDAO = new RLEditArchivalDataDAO();

        #region SelectListA1 自定义信息表 -> A1
        /// <summary>
        /// 自定义信息表 -> A1
        /// </summary>
        /// <param name="strA1"></param>
        /// <returns></returns>
        public DataSetInfo SelectListA1(string strA1)
        {
            dsinfo = rl_otherinfoDAO.SelectListA1(strA1);
            return dsinfo;
        }
        #endregion

        #region EditOtherInfo 修改自定义信息
        /// <summary>
        /// 修改自定义信息
        /// </summary>
        /// <param name="strA1"></param>
        /// <param name="strColumnsName"></param>
        /// <param name="strColumns"></param>
        /// <returns></returns>
        public TransitInfo EditOtherInfo(string strA1, string strColumnsName, string[] strColumns)
        {
            trinfo = rl_otherinfoDAO.EditOtherInfo(strA1,strColumnsName,strColumns);
            return trinfo;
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
            // The mapping rows come from the project field list. A result column whose name equals
            // a row's columnname takes that row's project text, and the break makes the first
            // matching row win.
            dsinfo = rl_projectBDAO.SelectFieldList();
            for (int j = 0; j < dsinfo_.Ds.Tables[0].Columns.Count; j++)
            {
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    if (dsinfo_.Ds.Tables[0].Columns[j].ColumnName == dsinfo.Ds.Tables[0].Rows[i]["columnname"].ToString())
                    {
                        dsinfo_.Ds.Tables[0].Columns[j].ColumnName = dsinfo.Ds.Tables[0].Rows[i]["project"].ToString();
                        break;
                    }
                }
            }
            //替换基础表的人员编号
            dsinfo_.Ds.Tables[0].Columns["A1"].ColumnName = "人员编号";
            //替换基础表的姓名
            dsinfo_.Ds.Tables[0].Columns["A2"].ColumnName = "姓名";
            //替换基础表的身份证号码
            dsinfo_.Ds.Tables[0].Columns["A3"].ColumnName = "身份证号";
            // The three fixed renames expect the result to still contain columns named A1, A2 and
            // A3 after the mapping loop. Columns[name] gives null for a missing name, so the
            // assignment would throw.
            return dsinfo_;
        }
        #endregion

        #region SelectListTiaojian 查询自定义表(查询条件)
        /// <summary>
        /// 查询自定义表(查询条件)
        /// </summary>
        /// <param name="strTiaojian"></param>
        /// <returns></returns>
        public DataSetInfo SelectListTiaojian(string strTiaojian, string strXiangmu, string strZaizhiId)
        {
            // A status id of "0" means no filter on employment status.
            if (string.Equals(strZaizhiId, "0", System.StringComparison.Ordinal))
            {
                dsinfo = rl_otherinfoDAO.SelectListTiaojian(strTiaojian, strXiangmu);
            }
            else
            {
                dsinfo = rl_otherinfoDAO.SelectListTiaojian(strTiaojian, strXiangmu, strZaizhiId);
            }
            // Renaming happens after either query branch, so both filtered and unfiltered results
            // get display names.
            dsinfo = DsColumnsName(dsinfo);
            return dsinfo;
        }
        #endregion

        #region UpdateA1 更新自定义信息中的A1
        /// <summary>
        /// 更新自定义信息中的A1
        /// </summary>
        /// <returns></returns>
        public TransitInfo UpdateA1()
        {
            DataTable dt_from = new DataTable();
            DataTable dt_to = new DataTable();
            // The roster is read first. If it fails, its exception is copied into trinfo and the
            // method returns before rl_otherinfo is touched.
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

            // Existing custom-field keys are read from column 0 of this result, which is compared
            // against the roster's 人员编号 column.
            dsinfo = rl_otherinfoDAO.SelectListA1();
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

            // Insertion pass. Each roster number with no trimmed match in rl_otherinfo gets a new
            // row, so " 001" and "001" count as the same staff member.
            for (int i = 0; i < dt_from.Rows.Count; i++)       //新增
            {
                intIsExist = 0;
                for (int j = 0; j < dt_to.Rows.Count; j++)
                {
                    if (dt_from.Rows[i]["人员编号"].ToString().Trim() == dt_to.Rows[j][0].ToString().Trim())
                    {
                        intIsExist = 1;
                        break;
                    }
                }
                if (0 == intIsExist)
                {
                    // Only the staff number is inserted. Unlike the base-table sync, no dictionary
                    // entries are registered.
                    trinfo = rl_otherinfoDAO.InsStaff(dt_from.Rows[i]["人员编号"].ToString().Trim());
                    if (null != trinfo.StrException) { return trinfo; }
                }
            }
            // Deletion pass, the mirror of the first. A key absent from the roster is deleted, so
            // an empty roster removes every row.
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
                    trinfo = rl_otherinfoDAO.DelStaff(dt_to.Rows[j][0].ToString().Trim());
                    if (null != trinfo.StrException) { return trinfo; }
                }
            }
            // If nothing was inserted or deleted, this returns whatever trinfo held from an
            // earlier call.
            return trinfo;
        }
        #endregion

        #region UpdateChecked 提交审核
        /// <summary>
        /// 提交审核
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strManager"></param>
        /// <param name="strChecked"></param>
        /// <returns></returns>
        public TransitInfo UpdateChecked(string strId, string strManager, string strChecked, string strStaffnumber, string strProjetid, string strProjectcontentid)
        {
            // The review state is written first. The approved content is copied into rl_otherinfo
            // only when the state is exactly "审核通过". Any other state, such as a rejection, leaves
            // the staff data untouched.
            trinfo = editarchivaldataDAO.Up(strId, strManager, strChecked);
            if (null != trinfo.StrException)
            {
                return trinfo;
            }
            if (strChecked == "审核通过")
            {
                // This result replaces the review result, so the caller sees whether the copy into
                // rl_otherinfo worked.
                trinfo = rl_otherinfoDAO.UpdateStaff(strStaffnumber, strProjetid, strProjectcontentid);
            }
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
            string[] arrAll = new string[arrEXCEL.Length];
            // If the two name arrays are empty or differ in length, ds is not read and the
            // existing trinfo is returned unchanged.
            if (arrA.Length != 0 && arrA.Length == arrEXCEL.Length)
            {
                int int_RowCount = 0;
                for (int i = 0; i < ds.Tables["all"].Rows.Count; i++)
                {
                    for (int j = 0; j < arrEXCEL.Length; j++)
                    {
                        // Cells are read by the spreadsheet column name in arrEXCEL[j] and passed
                        // as raw text, with no dictionary translation. Every slot is refilled for
                        // each row.
                        arrAll[j] = ds.Tables["all"].Rows[i][arrEXCEL[j]].ToString();
                    }
                    // StrException is not checked here, so every row is sent and each row's
                    // SuccessRows is added. For example, three rows returning 1, 1 and 0 give a
                    // total of 2.
                    trinfo = rl_otherinfoDAO.UpdateAll(arrA, arrAll);
                    int_RowCount = int_RowCount + trinfo.SuccessRows;
                }
                // Both counters are set on the last row's trinfo, so any exception text from that
                // row remains in the returned object.
                trinfo.RowsCount = trinfo.SuccessRows = int_RowCount;
            }
            return trinfo;
        }
        #endregion
    }
}
