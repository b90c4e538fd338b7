/*
 * Reads and changes rows of the rl_project_b table, opening a new SQL Server connection on each
 * call from the string that configstringDAO.DecryptLsString returns. The three query methods fill
 * a DataSet and wrap it in a DataSetInfo. The four write methods each run one parameterized
 * statement and put the affected row count in a TransitInfo. On a database error no method throws:
 * it logs the message through exlog and returns the result object with StrException set.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
namespace RL.DAL_SQL
{
    public class RLProjectBDAO
    {
        /// <summary>
        /// Holds the latest query result and is replaced at the start of every query method, so one
        /// call's data or error text does not carry into the next.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Every catch block passes a location label and the exception message here; the labels
        /// differ from the C# method names, so search logs by those label strings.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        /// <summary>
        /// 查询字段带中文
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectFieldList()
        {
            // A fresh object clears any StrException left by an earlier failed call on this
            // instance.
            dsinfo = new DataSetInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                cmd.CommandText = "select * from rl_project_b ORDER BY [id]";
                // Fill opens the closed connection itself and closes it afterwards, which is why
                // this method never calls Open.
                var da = new SqlDataAdapter {SelectCommand = cmd};

                var ds = new DataSet();
                try
                {
                    // On success the DataSet holds one table with every column of rl_project_b,
                    // ordered by id.
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    // On failure Ds stays unset, so callers must check StrException before reading
                    // Ds.
                    exlog.InsException("rl_projectB_DAO.cs selectFieldList", ex.Message);
                    dsinfo.StrException = "查询字段列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询字段带中文
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        public DataSetInfo SelectFieldList(string strField)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Every row whose project equals strField is returned; with no ORDER BY the row
                // order is not fixed.
                cmd.CommandText = "select * from rl_project_b where  [project]=@strField";
                cmd.Parameters.AddWithValue("@strField", strField);
               
                var da = new SqlDataAdapter {SelectCommand = cmd};

                var ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    // Uses the same log label as the parameterless overload, so log entries from
                    // the two overloads look alike.
                    exlog.InsException("rl_projectB_DAO.cs selectFieldList", ex.Message);
                    dsinfo.StrException = "查询字段列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询字段带列ID
        /// </summary>
        /// <param name="strFieldid"></param>
        /// <returns></returns>
        public DataSetInfo SelectFieldListFieldId(string strFieldid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The argument is compared with the columnname column, not with id, despite the
                // parameter name.
                cmd.CommandText = "select * from rl_project_b where  [columnname]=@columnname";
                cmd.Parameters.AddWithValue("@columnname", strFieldid);
                // When no row matches, Fill still succeeds and the DataSet holds an empty table,
                // which is not reported as an error.
                var da = new SqlDataAdapter {SelectCommand = cmd};

                var ds = new DataSet();
                try
                {
                    da.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_projectB_DAO.cs selectFieldListFieldid", ex.Message);
                    dsinfo.StrException = "查询字段列表异常。";
                    return dsinfo;
                }
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// 添加字段 
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        public TransitInfo Ins(string strField)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Only the project column is supplied; the other columns take whatever values the
                // table itself provides.
                cmd.CommandText = "INSERT INTO rl_project_b ([project]) VALUES (@strField)";
                cmd.Parameters.AddWithValue("@strField", strField);
                try
                {
                    // The connection was just created and is closed, so this branch always opens
                    // it.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // For this single-row insert, SuccessRows is 1 on success; on failure it keeps
                    // its default and StrException carries the message.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_projectB_DAO.cs insField", ex.Message);
                    trinfo.StrException = "添加字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 更新字段中文名
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strColumnname"></param>
        /// <returns></returns>
        public TransitInfo UpdateColumnName(string strId, string strColumnname)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Matches by id; if no row has that id, ExecuteNonQuery returns 0 and this is not
                // treated as an error.
                cmd.CommandText = "UPDATE rl_project_b SET columnname=@columnname WHERE  id = @id ";
                cmd.Parameters.AddWithValue("@id", strId);
                // Parameter names are matched by name, so adding @id before @columnname does not
                // affect the statement.
                cmd.Parameters.AddWithValue("@columnname", strColumnname);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_projectB_DAO.cs updateColumnname", ex.Message);
                    trinfo.StrException = "修改字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strField"></param>
        /// <returns></returns>
        public TransitInfo Up(string strId, string strField)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                SqlCommand cmd = conn.CreateCommand();
                // Renames the project of the one row with this id; SuccessRows of 0 means the id
                // was not found.
                cmd.CommandText = "UPDATE rl_project_b SET [project]=@project WHERE [id] = @id ";
                cmd.Parameters.AddWithValue("@id", strId);
                cmd.Parameters.AddWithValue("@project", strField);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_projectB_DAO.cs updateField", ex.Message);
                    // Shares its user-facing message with UpdateColumnName, but the log label
                    // tells the two apart.
                    trinfo.StrException = "修改字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        public TransitInfo Del(string strField)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Deletes by project value rather than by id, so every row with that project goes:
                // three rows named alike give SuccessRows 3.
                cmd.CommandText = "DELETE  rl_project_b  WHERE  project = @project ";
                cmd.Parameters.AddWithValue("@project", strField);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // ExecuteNonQuery returns the number of deleted rows; 0 means nothing matched,
                    // which still counts as success here.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("rl_projectB_DAO.cs delField", ex.Message);
                    trinfo.StrException = "删除字段异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
