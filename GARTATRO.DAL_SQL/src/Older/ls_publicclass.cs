using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 旧版名称：表、字段的公共方法，交给 LSPublicClassDAO，结果为旧版 transitinfo / datasetinfo。
    /// </summary>
    public class ls_publicclass : LSPublicClassDAO
    {
        /// <summary>
        /// 表是否存在：存在时 rowsnum 为 1
        /// </summary>
        public transitinfo selectTable(string strTableName)
        {
            transitinfo trinfo = new transitinfo();
            trinfo.rowsnum = ExistTable(strTableName) ? 1 : 0;
            return trinfo;
        }

        /// <summary>
        /// 字段是否存在：存在时 columnscount 为 1
        /// </summary>
        public transitinfo selectproject(string strTableName, string strField)
        {
            transitinfo trinfo = new transitinfo();
            trinfo.columnscount = ExistProject(strTableName, strField) ? 1 : 0;
            return trinfo;
        }

        /// <summary>
        /// 字段是否存在：存在时为 1
        /// </summary>
        public int SelectProject(string strTableName, string strField)
        {
            return ExistProject(strTableName, strField) ? 1 : 0;
        }

        /// <summary>
        /// 可为空的字段（自定义字段），ds.Tables[0] 一列 name
        /// </summary>
        public datasetinfo selectIsnullfield(string strTableName)
        {
            datasetinfo dsinfo = new datasetinfo();
            DataTable dt = new DataTable();
            dt.Columns.Add("name");
            foreach (string field in SelectIsNullField(strTableName))
            {
                dt.Rows.Add(field);
            }
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            dsinfo.ds = ds;
            dsinfo.dsrowscount = dt.Rows.Count;
            return dsinfo;
        }

        /// <summary>
        /// 字段最大值，放在 rowscount
        /// </summary>
        public transitinfo selectMaxId(string strField, string strTableName)
        {
            transitinfo trinfo = new transitinfo();
            trinfo.rowscount = GetMaxField(strField, strTableName);
            return trinfo;
        }

        /// <summary>
        /// 添加字段
        /// </summary>
        public transitinfo insField(string strTableName, string strFieldDefinition)
        {
            return OlderInfo.Old(InsField(strTableName, strFieldDefinition));
        }

        /// <summary>
        /// 删除字段
        /// </summary>
        public transitinfo delField(string strTableName, string strField)
        {
            return OlderInfo.Old(DelField(strTableName, strField));
        }

        /// <summary>
        /// 设置字段默认值（已有空值填上该值）
        /// </summary>
        public transitinfo editAdddefault(string strTableName, string strField, string strDefault)
        {
            return OlderInfo.Old(SetFieldDefault(strTableName, strField, strDefault));
        }

        /// <summary>
        /// 表的记录数，放在 rowscount
        /// </summary>
        public transitinfo rowscount(string strTableName)
        {
            transitinfo trinfo = new transitinfo();
            trinfo.rowscount = Rows(strTableName);
            return trinfo;
        }

        /// <summary>
        /// 符合条件的记录数，放在 rowscount；strConditions 为调用方拼好的条件（值已转义，可为空、可以 AND 开头）
        /// </summary>
        public transitinfo rowscount(string strConditions, string strTableName)
        {
            transitinfo trinfo = new transitinfo();
            string cond = (strConditions ?? string.Empty).Trim();
            if (cond.StartsWith("AND ", StringComparison.OrdinalIgnoreCase)) cond = cond.Substring(4);
            try
            {
                using (SqlConnection conn = new SqlConnection(new LSConfigStringDAO().DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT COUNT(*) FROM " + QuoteName(strTableName) + (cond.Length == 0 ? string.Empty : " WHERE " + cond);
                    conn.Open();
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                new LSExceptionDAO().InsException("ls_publicclass.cs rowscount", ex.Message);
                trinfo.strException = "查询记录数异常。";
                trinfo.nException = 1;
            }
            return trinfo;
        }

        /// <summary>
        /// 分页查询：strConditions 为调用方拼好的条件（值已转义，可为空、可以 AND 开头），按 strOrder 倒序取第 nPage 页；dsrowscount 为总条数
        /// </summary>
        public datasetinfo selectData_Page(int nPage, int nRows, string strConditions, string strTableName, string strOrder, string strFields)
        {
            datasetinfo dsinfo = new datasetinfo();
            string cond = (strConditions ?? string.Empty).Trim();
            if (cond.StartsWith("AND ", StringComparison.OrdinalIgnoreCase)) cond = cond.Substring(4);
            string where = cond.Length == 0 ? string.Empty : " WHERE " + cond;
            try
            {
                using (SqlConnection conn = new SqlConnection(new LSConfigStringDAO().DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT " + strFields + " FROM " + QuoteName(strTableName) + where + " ORDER BY " + QuoteName(strOrder) + " DESC" + Paging(nPage, nRows);
                    SqlCommand cmdCount = conn.CreateCommand();
                    cmdCount.CommandText = "SELECT COUNT(*) FROM " + QuoteName(strTableName) + where;
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    conn.Open();
                    dsinfo.dsrowscount = Convert.ToInt32(cmdCount.ExecuteScalar());
                    dsinfo.ds = ds;
                }
            }
            catch (Exception ex)
            {
                new LSExceptionDAO().InsException("ls_publicclass.cs selectData_Page", ex.Message);
                dsinfo.strException = "查询数据异常。";
                dsinfo.nException = 1;
            }
            return dsinfo;
        }
    }
}
