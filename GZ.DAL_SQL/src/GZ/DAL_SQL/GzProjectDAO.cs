/*
 * Maintains gz_project_a, one row per module holding its id, name, the name of its data table, a
 * view0 value and a managers value, and creates that data table. Each method builds its own
 * connection, runs its statements and reports failure through exlog plus an empty string, an empty
 * array or StrException, except AddTable, which opens the connection before its try block. Modules
 * are matched by the project name, which gz_project_b stores in 所属模块. Renaming or deleting a
 * module here therefore leaves the matching gz_project_b rows to be handled through GzProjectBDAO.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace GZ.DAL_SQL
{
    /// <summary>
    /// The trinfo and dsinfo fields are rebuilt at the start of each method that returns them, so
    /// results handed out earlier keep their own values.
    /// </summary>
    public class GzProjectDAO
    {
        //连接字符串对象
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        //事物信息变量
        private TransitInfo trinfo = new TransitInfo();
        //数据集信息变量
        private DataSetInfo dsinfo = new DataSetInfo();
        //异常对象
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// 将名称包装为SQL标识符
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>返回带方括号的名称</returns>
        private static string QuoteName(string name)
        {
            // Same bracket quoting as in GzProjectBDAO: "]" is doubled, so "t]1" becomes "[t]]1]",
            // and null becomes "[]".
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 增加一模块
        /// </summary>
        /// <param name="Id">序号</param>
        /// <param name="Project">模块名称</param>
        /// <param name="TableName">表名称</param>
        /// <param name="View0">只读用户</param>
        /// <returns>返回成功行数</returns>
        public TransitInfo AddProjectA(int Id, string Project, string TableName, string View0, string Managers)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // The id is supplied by the caller rather than generated here; a rejected insert
                // is logged and reported through StrException.
                cmd.CommandText = "INSERT INTO gz_project_a (id,project,tablename,view0,managers)VALUES (@nId,@strProject,@strTableName,@view0,@managers)";
                cmd.Parameters.AddWithValue("@nId", Id);
                cmd.Parameters.AddWithValue("@strProject", Project);
                cmd.Parameters.AddWithValue("@strTableName", TableName);
                cmd.Parameters.AddWithValue("@view0", View0);
                cmd.Parameters.AddWithValue("@managers", Managers);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectDAO.cs AddProjectA", ex.Message);
                    trinfo.StrException = "添加模块异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 按名称创建工资表
        /// </summary>
        /// <param name="TableName">表名称</param>
        /// <returns>返回成功行数</returns>
        public TransitInfo AddTable(string TableName)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // A new table starts with an identity 序号 counting from 1, person code, name and
                // 所属机构 as non-null nvarchar(50), and a non-null int 日期.
                cmd.CommandText = "CREATE TABLE " + QuoteName(TableName) + " ([序号] [int] IDENTITY (1,1) not null , [人员编号] [nvarchar] (50) not null,[姓名] [nvarchar] (50) not null,[所属机构] [nvarchar] (50) not null,[日期] [int] not null ) ";
                // The index name is "ix_" plus the raw table name, quoted separately, so table
                // "t1" gets index "[ix_t1]" on "[t1]".
                string sNames = "ix_" + TableName;
                SqlCommand cmd2 = sqlCon.CreateCommand();
                // The index runs as a second command because it needs the table to exist; being
                // clustered on 人员编号, it stores the table's rows in person-code order.
                cmd2.CommandText = "CREATE CLUSTERED INDEX " + QuoteName(sNames) + " ON " + QuoteName(TableName) + " ([人员编号]) ";
                // Opened outside the try, so a connection failure is thrown to the caller rather
                // than logged.
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                }

                // No transaction wraps the two statements, so if the index step fails the new
                // table stays in place while StrException is still set.
                try
                {
                    cmd.ExecuteNonQuery();
                    cmd2.ExecuteNonQuery();
                    // DDL statements return -1 from ExecuteNonQuery; reaching here means both succeeded.
                    trinfo.SuccessRows = 1;
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectDAO.cs AddTable", ex.Message);
                    trinfo.StrException = "创建工资表异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询gz_project_a表的所有数据
        /// </summary>
        /// <returns>返回数据集信息变量</returns>
        public DataSetInfo SelectProject()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                cmd.CommandText = "select * from gz_project_a";
                SqlDataAdapter ad = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    ad.Fill(ds);
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectDAO.cs SelectProject", ex.Message);
                    dsinfo.StrException = "查询模块列表异常。";
                    return dsinfo;
                }
                // Ds is assigned only when the fill succeeds; on failure only StrException is set.
                dsinfo.Ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询指定的模块中View0值
        /// </summary>
        /// <param name="Project">模块名称</param>
        /// <returns>返回只读身份</returns>
        public string SelectView0(string Project)
        {
            string stView0 = "";
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                cmd.CommandText = "select view0 from gz_project_a where project=@project";
                cmd.Parameters.AddWithValue("@project", Project);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    // ExecuteScalar returns null when no module has that name, and a NULL view0
                    // becomes "" through ToString, so an empty result covers a missing module, a
                    // NULL value and a failed query alike.
                    object objView0 = cmd.ExecuteScalar();
                    if (objView0 != null)
                    {
                        stView0 = objView0.ToString().Trim();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectDAO.cs SelectView0", ex.Message);
                }
            }
            return stView0;
        }

        /// <summary>
        /// 查询模块中工资表名称
        /// </summary>
        /// <param name="Project">模块名称</param>
        /// <returns>返回工资表名称</returns>
        public string GetTableName(string Project)
        {
            string strName = string.Empty;
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                cmd.CommandText = "select tablename from gz_project_a where project = @strProject ";
                cmd.Parameters.AddWithValue("@strProject", Project);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    object obj = cmd.ExecuteScalar();
                    // A missing row, a blank or whitespace-only name and a failed query all leave
                    // string.Empty.
                    if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
                    {
                        strName = obj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectDAO.cs GetTableName", ex.Message);
                }
            }
            return strName;
        }

        /// <summary>
        /// 删除指定的模块
        /// </summary>
        /// <param name="Project">模块名称</param>
        /// <returns>返回成功行数变量</returns>
        public TransitInfo DelProject(string Project)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // Deletes only the gz_project_a row; the module's data table and its gz_project_b
                // rows remain unless removed through other calls.
                cmd.CommandText = "DELETE gz_project_a where project=@project";
                cmd.Parameters.AddWithValue("@project", Project);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectDAO.cs DelProject", ex.Message);
                    trinfo.StrException = "删除模块异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改模块
        /// </summary>
        /// <param name="OldProject">老模块名称</param>
        /// <param name="NewProject">新模块名称</param>
        /// <param name="View0">只读用户</param>
        /// <returns>返回成功行数变量</returns>
        public TransitInfo EditProject(string OldProject, string NewProject, string View0, string Managers)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // The name, view0 and managers change in one statement; gz_project_b keeps the old
                // name in 所属模块 until GzProjectBDAO.UpdateProjectA is called with the same pair of
                // names.
                cmd.CommandText = "UPDATE gz_project_a SET project=@newProject,view0=@view0,managers=@managers WhERE project=@oldProject";
                cmd.Parameters.AddWithValue("@oldProject", OldProject);
                cmd.Parameters.AddWithValue("@newProject", NewProject);
                cmd.Parameters.AddWithValue("@view0", View0);
                cmd.Parameters.AddWithValue("@managers", Managers);
                try
                {
                    if (sqlCon.State == ConnectionState.Closed)
                    {
                        sqlCon.Open();
                    }

                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectDAO.cs EditProject", ex.Message);
                    trinfo.StrException = "修改模块异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 取出所有模块列表
        /// </summary>
        /// <returns>返回模块名称数组</returns>
        public string[] GetProject()
        {
            string[] listStr = null;
            using (SqlConnection sqlCon = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = sqlCon.CreateCommand();
                // Unlike GzProjectBDAO.GetProject, this reads gz_project_a without DISTINCT, so it
                // lists one entry per module row, including modules that have no fields in
                // gz_project_b.
                cmd.CommandText = "select project from gz_project_a";
                SqlDataAdapter ad = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    ad.Fill(ds);
                    listStr = ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("project")).ToArray();
                }
                catch (Exception ex)
                {
                    exlog.InsException("GzProjectDAO.cs GetProject", ex.Message);
                }
            }
            // A failed fill leaves null, which is replaced with an empty array so callers never
            // receive null.
            if (listStr == null)
            {
                listStr = new string[0];
            }
            return listStr;
        }
    }
}
