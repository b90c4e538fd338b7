using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;

namespace GARTATRO.DAL_SQL
{
    /// <summary>
    /// 公共数据方法：表、字段是否存在，记录数，字段的增删改，分页语句。
    /// 表名、字段名是标识符，不能作参数，统一用 QuoteName 加方括号（调用方已加方括号的原样使用）；值一律用参数。
    /// 表与字段的查询用 syscolumns / OBJECT_ID。
    /// </summary>
    public class LSPublicClassDAO
    {
        private readonly Mg mg = new Mg();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 标识符加方括号；已是 [xxx] 形式的原样返回。
        /// </summary>
        public static string QuoteName(string strName)
        {
            string name = (strName ?? string.Empty).Trim();
            if (name.Length > 1 && name[0] == '[' && name[name.Length - 1] == ']')
            {
                return name;
            }
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 去掉标识符外层的方括号，得到对象名（用于 OBJECT_ID 与 syscolumns.name 的比较）。
        /// </summary>
        internal static string UnquoteName(string strName)
        {
            string name = (strName ?? string.Empty).Trim();
            if (name.Length > 1 && name[0] == '[' && name[name.Length - 1] == ']')
            {
                return name.Substring(1, name.Length - 2).Replace("]]", "]");
            }
            return name;
        }

        #region 表

        /// <summary>
        /// 表是否存在
        /// </summary>
        /// <param name="strTableName">表名</param>
        public bool ExistTable(string strTableName)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT COUNT(*) FROM syscolumns WHERE id = OBJECT_ID(@tablename)";
                    cmd.Parameters.AddWithValue("@tablename", UnquoteName(strTableName));
                    conn.Open();
                    return Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu()) > 0;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPublicClassDAO.cs ExistTable", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 删除表
        /// </summary>
        /// <param name="strTableName">表名</param>
        public TransitInfo DelTable(string strTableName)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "DROP TABLE " + QuoteName(strTableName);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    trinfo.SuccessRows = 1;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPublicClassDAO.cs DelTable", ex.Message);
                trinfo.StrException = "删除数据表异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 表的最后一行（按 id 倒序的第一行）
        /// </summary>
        /// <param name="strTableName">表名</param>
        public DataSetInfo LastRow(string strTableName)
        {
            dsinfo = new DataSetInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT TOP 1 * FROM " + QuoteName(strTableName) + " ORDER BY [id] DESC";
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    dsinfo.DsRowsCount = ds.Tables[0].Rows.Count;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPublicClassDAO.cs LastRow", ex.Message);
                dsinfo.StrException = "查询最后一行数据异常。";
            }
            return dsinfo;
        }

        #endregion

        #region 记录

        /// <summary>
        /// 表的记录数
        /// </summary>
        /// <param name="strTableName">表名</param>
        public int Rows(string strTableName)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT COUNT(*) FROM " + QuoteName(strTableName);
                    conn.Open();
                    return Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPublicClassDAO.cs Rows", ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 某字段等于某值的记录数
        /// </summary>
        /// <param name="strTableName">表名</param>
        /// <param name="strField">字段名</param>
        /// <param name="strValue">值</param>
        public int Rows(string strTableName, string strField, string strValue)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT COUNT(*) FROM " + QuoteName(strTableName) + " WHERE " + QuoteName(strField) + "=@value";
                    cmd.Parameters.AddWithValue("@value", strValue ?? string.Empty);
                    conn.Open();
                    return Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPublicClassDAO.cs Rows", ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 某字段是否存在某值
        /// </summary>
        /// <param name="strTableName">表名</param>
        /// <param name="strField">字段名</param>
        /// <param name="strValue">值</param>
        public bool ExistValue(string strTableName, string strField, string strValue)
        {
            return Rows(strTableName, strField, strValue) > 0;
        }

        /// <summary>
        /// 字段的最大值，表中无记录时为 0
        /// </summary>
        /// <param name="strField">字段名（整数字段）</param>
        /// <param name="strTableName">表名</param>
        public int GetMaxField(string strField, string strTableName)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT ISNULL(MAX(" + QuoteName(strField) + "), 0) FROM " + QuoteName(strTableName);
                    conn.Open();
                    object obj = cmd.ExecuteScalar();
                    return obj == null || obj == DBNull.Value ? 0 : Convert.ToInt32(obj, mg.Cu());
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPublicClassDAO.cs GetMaxField", ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 分页语句，接在 ORDER BY 之后；PageRows 小于 1 时不分页（返回空串）。
        /// </summary>
        /// <param name="PageNum">页码，从 1 开始</param>
        /// <param name="PageRows">每页行数</param>
        public string Paging(int PageNum, int PageRows)
        {
            if (PageRows < 1)
            {
                return string.Empty;
            }
            if (PageNum < 1)
            {
                PageNum = 1;
            }
            return " OFFSET " + ((PageNum - 1) * PageRows).ToString(mg.Cu()) + " ROWS FETCH NEXT " + PageRows.ToString(mg.Cu()) + " ROWS ONLY";
        }

        #endregion

        #region 字段

        /// <summary>
        /// 字段是否存在
        /// </summary>
        /// <param name="strTableName">表名</param>
        /// <param name="strField">字段名</param>
        public bool ExistProject(string strTableName, string strField)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT COUNT(*) FROM syscolumns WHERE id = OBJECT_ID(@tablename) AND name = @field";
                    cmd.Parameters.AddWithValue("@tablename", UnquoteName(strTableName));
                    cmd.Parameters.AddWithValue("@field", UnquoteName(strField));
                    conn.Open();
                    return Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu()) > 0;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPublicClassDAO.cs ExistProject", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 表中可为空的字段名（即建表后添加的自定义字段），按字段顺序
        /// </summary>
        /// <param name="strTableName">表名</param>
        public string[] SelectIsNullField(string strTableName)
        {
            List<string> fields = new List<string>();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT name FROM syscolumns WHERE id = OBJECT_ID(@tablename) AND isnullable = 1 ORDER BY colid";
                    cmd.Parameters.AddWithValue("@tablename", UnquoteName(strTableName));
                    conn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            fields.Add(dr[0].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPublicClassDAO.cs SelectIsNullField", ex.Message);
            }
            return fields.ToArray();
        }

        /// <summary>
        /// 表中可为空的字段名，同 SelectIsNullField
        /// </summary>
        /// <param name="strTableName">表名</param>
        public string[] GetIsNullField(string strTableName)
        {
            return SelectIsNullField(strTableName);
        }

        /// <summary>
        /// 添加字段
        /// </summary>
        /// <param name="strTableName">表名</param>
        /// <param name="strFieldDefinition">字段定义，如 "[名称] nvarchar(50)"</param>
        public TransitInfo InsField(string strTableName, string strFieldDefinition)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "ALTER TABLE " + QuoteName(strTableName) + " ADD " + strFieldDefinition;
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    trinfo.SuccessRows = 1;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPublicClassDAO.cs InsField", ex.Message);
                trinfo.StrException = "添加字段异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 删除字段；字段上的默认值约束先删除。
        /// </summary>
        /// <param name="strTableName">表名</param>
        /// <param name="strField">字段名</param>
        public TransitInfo DelField(string strTableName, string strField)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    conn.Open();
                    DropDefault(conn, strTableName, strField);
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "ALTER TABLE " + QuoteName(strTableName) + " DROP COLUMN " + QuoteName(strField);
                    cmd.ExecuteNonQuery();
                    trinfo.SuccessRows = 1;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPublicClassDAO.cs DelField", ex.Message);
                trinfo.StrException = "删除字段异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 设置字段默认值：已有记录中为空的填上该值，新记录默认取该值。
        /// </summary>
        /// <param name="strTableName">表名</param>
        /// <param name="strField">字段名</param>
        /// <param name="strDefault">默认值</param>
        public TransitInfo SetFieldDefault(string strTableName, string strField, string strDefault)
        {
            trinfo = new TransitInfo();
            string table = UnquoteName(strTableName);
            string field = UnquoteName(strField);
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    conn.Open();
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "UPDATE " + QuoteName(table) + " SET " + QuoteName(field) + "=@value WHERE " + QuoteName(field) + " IS NULL";
                    cmd.Parameters.AddWithValue("@value", strDefault ?? string.Empty);
                    cmd.ExecuteNonQuery();

                    DropDefault(conn, table, field);
                    cmd = conn.CreateCommand();
                    // 约束中的默认值是 DDL 的一部分，不能用参数，单引号按 T-SQL 规则加倍。
                    cmd.CommandText = "ALTER TABLE " + QuoteName(table) + " ADD CONSTRAINT " + QuoteName("DF_" + table + "_" + field)
                        + " DEFAULT N'" + (strDefault ?? string.Empty).Replace("'", "''") + "' FOR " + QuoteName(field);
                    cmd.ExecuteNonQuery();
                    trinfo.SuccessRows = 1;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPublicClassDAO.cs SetFieldDefault", ex.Message);
                trinfo.StrException = "设置字段默认值异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 字段改名
        /// </summary>
        /// <param name="strTableName">表名</param>
        /// <param name="strOldField">原字段名</param>
        /// <param name="strNewField">新字段名</param>
        public TransitInfo RenameField(string strTableName, string strOldField, string strNewField)
        {
            trinfo = new TransitInfo();
            try
            {
                using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.CommandText = "EXEC sp_rename @objname, @newname, 'COLUMN'";
                    cmd.Parameters.AddWithValue("@objname", UnquoteName(strTableName) + "." + UnquoteName(strOldField));
                    cmd.Parameters.AddWithValue("@newname", UnquoteName(strNewField));
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    trinfo.SuccessRows = 1;
                }
            }
            catch (Exception ex)
            {
                exlog.InsException("LSPublicClassDAO.cs RenameField", ex.Message);
                trinfo.StrException = "字段改名异常。";
            }
            return trinfo;
        }

        /// <summary>
        /// 删除字段上的默认值约束（没有则不做）。查不到约束时（如数据库不支持该查询）按没有处理。
        /// </summary>
        private void DropDefault(SqlConnection conn, string strTableName, string strField)
        {
            string constraint = null;
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT OBJECT_NAME(cdefault) FROM syscolumns WHERE id = OBJECT_ID(@tablename) AND name = @field AND cdefault <> 0";
                cmd.Parameters.AddWithValue("@tablename", UnquoteName(strTableName));
                cmd.Parameters.AddWithValue("@field", UnquoteName(strField));
                object obj = cmd.ExecuteScalar();
                if (obj != null && obj != DBNull.Value)
                {
                    constraint = obj.ToString();
                }
            }
            catch (SqlException)
            {
                constraint = null;
            }
            if (!string.IsNullOrEmpty(constraint))
            {
                SqlCommand drop = conn.CreateCommand();
                drop.CommandText = "ALTER TABLE " + QuoteName(strTableName) + " DROP CONSTRAINT " + QuoteName(constraint);
                drop.ExecuteNonQuery();
            }
        }

        #endregion
    }
}
