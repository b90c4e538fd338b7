/*
 * Business logic for budget units and for the staff who prepare or check their documents, passing
 * most calls straight to ZBAgencyDAO and ZBAgencyCheckerDAO. Inserts and updates first ask the DAO
 * about duplicates and report a clash in TransitInfo.StrException instead of writing. Spreadsheet
 * import has two steps: CheckDs validates the table named "all" and returns an error text, then
 * Upload inserts each row of data that passed through InsAgency. The trinfo field is shared by
 * these methods and holds the last result, so a later call on the same instance can overwrite an
 * earlier one's result.
 */
using GARTATRO.Model;
using System.Text;
using System.Collections.Generic;
using ZB.DAL_SQL;
using RENRERA.DAL_SQL;


namespace ZB.BLL
{
    /// <summary>
    /// 预算单位
    /// </summary>
    public class ZBAgency
    {
        /// <summary>
        /// Upload fills and returns this same instance on every call rather than a new one.
        /// </summary>
        private readonly DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();

        private readonly ZBAgencyDAO ZBAgencyDAO = new ZBAgencyDAO();
        private readonly ZBAgencyCheckerDAO ZBAgencyCheckerDAO = new ZBAgencyCheckerDAO();

        #region 预算单位

        /// <summary>
        /// 插入
        /// </summary>
        public TransitInfo InsAgency(string Code, string Name)
        {
            // A fresh TransitInfo keeps a duplicate report from carrying values left by an earlier
            // call.
            trinfo = new TransitInfo();

            // Exist is given both code and name; when it returns true nothing is inserted and the
            // caller reads StrException.
            if (ZBAgencyDAO.Exist(Code, Name))
            {
                trinfo.StrException = "预算代码或预算单位名称重复";
                return trinfo;
            }
            return ZBAgencyDAO.Ins(Code, Name);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="Code">预算单位代码</param>
        /// <returns></returns>
        public TransitInfo DelAgency(string Code)
        {
            return ZBAgencyDAO.Del(Code);
        }

        /// <summary>
        /// 修改预算单位
        /// </summary>
        public TransitInfo UpdateAgency(string Code, string Name)
        {

            // A positive count blocks the update; trinfo is not reset here, so the returned object
            // is whatever the last call left, with StrException set.
            if (ZBAgencyDAO.RowsNOCode(Code, Name) > 0)
            {
                trinfo.StrException = "预算单位名称重复";
                return trinfo;
            }
            return ZBAgencyDAO.Update(Code, Name);
        }

        /// <summary>
        /// 查询单位信息
        /// </summary>
        public DataSetInfo SelectAgency()
        {
            return ZBAgencyDAO.Select();
        }
        #endregion

        #region 制单人和审核人
        /// <summary>
        /// 插入审核人或制单人信息
        /// </summary>
        public TransitInfo InsAgencyChecker(string StaffId, string StaffName, string AgencyCode, string Role)
        {
            trinfo = new TransitInfo();

            // If the staff member already holds this role for the agency, no insert runs and the
            // new, empty TransitInfo is returned without StrException.
            if (!ZBAgencyCheckerDAO.ExistStaff(StaffId, AgencyCode, Role))
            {
                trinfo = ZBAgencyCheckerDAO.Ins(StaffId, StaffName, AgencyCode, Role);
            }



            return trinfo;
        }
        /// <summary>
        /// 查询领导信息
        /// </summary>
        public DataSetInfo SelectRole(string Role, string Agency, string StaffId)
        {
            return ZBAgencyCheckerDAO.SelectRole(Role, Agency, StaffId);
        }
        /// <summary>
        /// 查询人员信息
        /// </summary>
        public DataSetInfo SelectDisStaff(string Role)
        {
            return ZBAgencyCheckerDAO.SelectDisStaff(Role);
        }

        /// <summary>
        /// 删除制单人或审核人
        /// </summary>
        public TransitInfo DelAgencyChecker(string Id)
        {
            return ZBAgencyCheckerDAO.Del(Id);
        }
        /// <summary>
        /// 判断审核人或制单人是否存在
        /// </summary>
        public bool ExistStaff(string StaffId, string Role)
        {
            return ZBAgencyCheckerDAO.ExistStaff(StaffId, Role);
        }
        /// <summary>
        /// 查询领导信息

        /// </summary>
        public DataSetInfo SelectRole(string Role, string StaffId)
        {
            return ZBAgencyCheckerDAO.SelectRole(Role, StaffId);
        }
        #endregion

        #region 导入
        /// <summary>
        /// 检测DataSet里的数据格式是否正确
        /// </summary>
        /// <param name="Ds">根据EXCEL读取出来的数据集</param>
        /// <returns>若为空字符串表示DataSet里的数据都正确，若不为空则显示出错误</returns>
        public string CheckDs(System.Data.DataSet ds)
        {
            StringBuilder error = new StringBuilder();
            // The sheet must be named "all"; if it is absent, table is null and reading its
            // columns throws.
            System.Data.DataTable table = ds.Tables["all"];
            string[] columnsName = { "预算单位代码", "预算单位" };
            List<string> nameList = new System.Collections.Generic.List<string>();

            foreach (System.Data.DataColumn item in table.Columns)
            {
                nameList.Add(item.ColumnName);
            }

            // Headers are checked before any row so rows are never read by a missing column name;
            // e.g. with both missing the result is "EXCEL文件不存在以下数据列：预算单位代码、预算单位。" after the
            // trailing "、" is trimmed.
            for (int z = 0; z < columnsName.Length; z++)
            {
                if (!nameList.Contains(columnsName[z]))
                {
                    error.Append(columnsName[z] + "、");
                }
            }
            if (error.Length > 0)
            {
                return "EXCEL文件不存在以下数据列：" + error.ToString().TrimEnd('、') + "。";
            }

            // Row numbers are 1-based over data rows: i = 2 is reported as 第3行; a row with both
            // fields blank gives both messages joined by "，", the last one trimmed, ending in
            // "</br>" for HTML display.
            for (int i = 0; i < table.Rows.Count; i++)
            {
                StringBuilder erroritem = new StringBuilder();

                if (string.IsNullOrWhiteSpace(table.Rows[i]["预算单位代码"].ToString()))
                {
                    erroritem.Append("预算单位代码不能为空，");
                }
                if (string.IsNullOrWhiteSpace(table.Rows[i]["预算单位"].ToString()))
                {
                    erroritem.Append("预算单位不能为空，");
                }


                if (erroritem.Length > 0)
                {
                    error.Append("第" + (i + 1).ToString() + "行，" + erroritem.ToString().TrimEnd('，') + "。</br>");
                }
            }
            if (error.Length > 0)
            {
                return "EXCEL文件，数据存在以下错误：</br>" + error.ToString();
            }
            // An empty string is the signal that every row passed.
            return string.Empty;
        }
        /// <summary>
        /// 将检测合格的DataSet里的数据添加到数据库
        /// </summary>
        /// <param name="Ds">DataSet，数据集，表名必须只是"all"</param>
        /// <returns>返回一个DataSet，Ds为导入完后仍存在错误的数据</returns>
        public DataSetInfo Upload(System.Data.DataSet Ds)
        {
            // Despite its name, this counts rows that were inserted, and the count ends up in
            // DsRowsCount.
            int ErrorCount = 0;
            for (int i = 0; i < Ds.Tables[0].Rows.Count; i++)
            {
                // Values are read from Tables["all"] while the bounds and removal use Tables[0],
                // so the two must be the same table.
                string code = Ds.Tables["all"].Rows[i]["预算单位代码"].ToString();
                string name = Ds.Tables["all"].Rows[i]["预算单位"].ToString();

                trinfo = InsAgency(code, name);
                // Success means no StrException and at least one affected row; removing those rows
                // leaves Ds holding only rows that were duplicates or failed to insert.
                if (trinfo.StrException == null && trinfo.SuccessRows > 0)
                {
                    ErrorCount++;
                    Ds.Tables[0].Rows.RemoveAt(i);
                    // Stepping the index back keeps the next row from being skipped, since the
                    // removed row is taken out of the collection.
                    i--;
                }
            }
            dsinfo.Ds = Ds;
            dsinfo.DsRowsCount = ErrorCount;
            return dsinfo;
        }
        #endregion
    }
}
