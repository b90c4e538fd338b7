/*
 * Maintains salary projects. gz_project_a holds a record per project with its id, name, table
 * name, view0 and managers, and each project's rows live in a separate table that AddTable
 * creates. Record and table operations are separate calls, such as AddProjectA and AddTable or
 * delProject and delTable. Nothing here runs them together, so each one succeeds or fails on its
 * own. Table names are spliced into DDL through QuoteName, while values go in as parameters.
 * Methods with a try block return nException -1 for success and 1 after a logged exception.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using GARTATRO.Model;

namespace GZ.DAL_SQL
{
    /// <summary>
    /// 工资项目
    /// </summary>
    public class gz_projectDAO
    {
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();

        /// <summary>
        /// These result objects are reused across all calls on the instance, and selectProjectMaxId
        /// replaces trinfo with the object ls_publicclass returns. rowsnum, rowscount and strTable
        /// are written only by the methods that compute them, so a value from an earlier call can
        /// remain.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();

        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// 加入新项目记录
        /// </summary>
        /// <param name="strProject"></param>
        /// <param name="strTableName"></param>
        /// <returns></returns>
        public transitinfo AddProjectA(int nId,
             string strProject, string strTableName, string strView0, string strManagers)
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();

                // nId is written as given, so the caller chooses it. Nothing in this method checks
                // the id or the project name against existing rows; selectProjectRows can report
                // whether a name is already used.
                command.CommandText = "INSERT INTO gz_project_a (id,project,tablename,view0,managers)" +
                     "VALUES (@nId,@strProject,@strTableName,@view0,@managers)";
                command.Parameters.AddWithValue("@nId", nId);
                command.Parameters.AddWithValue("@strProject", strProject);
                command.Parameters.AddWithValue("@strTableName", strTableName);
                command.Parameters.AddWithValue("@view0", strView0);
                command.Parameters.AddWithValue("@managers", strManagers);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();

                    }
                    trinfo.rowsnum = command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectDAO.cs AddProjectA", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
                            
            }
            return trinfo;
        }
        /// <summary>
        /// 创建项目表
        /// </summary>
        /// <param name="strTableName"></param>
        /// <returns></returns>
        public transitinfo AddTable(string strTableName)
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand command1 = conn.CreateCommand();
                // Every project table gets the same six columns. They are an identity [序号]
                // starting at 1, then the not-null [证件号], [姓名], [部门], [日期] and [摘要], the last
                // defaulting to 'no'. selectTableRows on a freshly created table therefore counts
                // 6.
                command1.CommandText = "CREATE TABLE " + QuoteName(strTableName) + " ([序号] [int] IDENTITY (1,1) not null , " +
                    "[证件号] [varchar] (52) not null,[姓名] [varchar] (22) not null,[部门] [varchar] (30) not null," +
                    "[日期] [int] not null, [摘要] [varchar] (102) default 'no' not null ) ";
                //聚集索引 证件号

                string strix = "ix_" + strTableName;

                SqlCommand command = conn.CreateCommand();
                // The index name is 'ix_' plus the raw table name, quoted as a whole. Table T
                // gives [ix_T], while an already bracketed [T] gives ix_[T], which quotes to
                // [ix_[T]]].
                command.CommandText = "CREATE CLUSTERED INDEX " + QuoteName(strix) + " ON " + QuoteName(strTableName) + " ([证件号]) ";

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    // The table must exist before its clustered index on [证件号] can be built, so
                    // the order matters. The two statements run without a transaction, so if the
                    // index fails the new table remains while nException is 1.
                    command1.ExecuteNonQuery();
                    command.ExecuteNonQuery();
                    // rowsnum serves as a success flag here rather than a count, since DDL does
                    // not report affected rows.
                    trinfo.rowsnum = 1;
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectDAO.cs AddTable", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }


            }
            return trinfo;
        }

        /// <summary>
        /// 查询数据集有多少字段
        /// </summary>
        /// <param name="strTableName"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo selectTableRows(string strTableName)
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();
                // Counts the syscolumns entries for the object, which is the table's column count,
                // and stores it in rowscount. An unknown name makes OBJECT_ID return NULL, which
                // matches nothing and yields 0.
                command.CommandText = "select count(*) from syscolumns where id = OBJECT_ID(@strTableName)";
                command.Parameters.AddWithValue("@strTableName", (object)strTableName ?? DBNull.Value);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = Convert.ToInt32(command.ExecuteScalar().ToString());
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectDAO.cs selectTableRows", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询项目是否存在
        /// </summary>
        /// <param name="strProject"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo selectProjectRows(string strProject)
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();
                // rowscount is the number of project records with exactly that name, so 0 means
                // the project does not exist and a value above 1 means the name is repeated.
                command.CommandText = "select count(*) from gz_project_a where project=@strProject";
                command.Parameters.AddWithValue("@strProject", strProject);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = Convert.ToInt32(command.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectDAO.cs selectProject", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询项目表id最大值
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo selectProjectMaxId()
        {
            // Delegates to ls_publicclass for the largest id in gz_project_a and replaces the
            // shared trinfo with its result.
            trinfo = publicclassDAO.selectMaxId("id", "gz_project_a");
            return trinfo;
        }

        /// <summary>
        /// 查询项目主题信息
        /// </summary>
        public GARTATRO.Model.datasetinfo selectProject()
        {
            dsinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqladapter = new SqlDataAdapter("select * from gz_project_a", conn);
                DataSet ds = new DataSet();
                // Fill is not inside a try block, so a database error reaches the caller as an
                // exception instead of being logged and returned as nException 1.
                sqladapter.Fill(ds); 
                dsinfo.ds = ds;

            }
            return dsinfo;
        }

        /// <summary>
        /// 查询项目
        /// </summary>
        /// <param name="strProject">project</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectProjectAll(string strProject)
        {
            dsinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();

                // Returns every record with this project name. As in selectProject, exceptions
                // from Fill reach the caller.
                command.CommandText = "select * from gz_project_a where project =@project";
                command.Parameters.AddWithValue("@project", strProject);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = command;
                DataSet ds = new DataSet();

                da.Fill(ds);

                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询项目表名
        /// </summary>
        /// <param name="strProject">工资项目名</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo selectTableName(string strProject)
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();
                command.CommandText = "select tablename from gz_project_a where project = @strProject ";
                command.Parameters.AddWithValue("@strProject", strProject);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // ExecuteScalar gives the first matching row's tablename. When no project
                    // matches it returns null and ToString throws; the caught exception is
                    // returned as nException 1 with strTable unchanged.
                    trinfo.strTable = command.ExecuteScalar().ToString();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectDAO.cs selectTableName", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除项目主题表
        /// </summary>
        /// <param name="strTableName"></param>
        /// <returns></returns>
        public transitinfo delTable(string strTableName)
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();
                // Table names cannot be parameters, so the name is bracket-quoted. The project
                // record in gz_project_a is not touched; delProject removes it.
                command.CommandText = "DROP TABLE " + QuoteName(strTableName);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    command.ExecuteNonQuery();
                    trinfo.rowsnum = 1;
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectDAO.cs delTable", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

                
            }
            return trinfo;
        }

        /// <summary>
        ///  删除项目主题信息
        /// </summary>
        /// <param name="strProject"></param>
        /// <returns></returns>
        public transitinfo delProject(string strProject)
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();
                // Removes every record with this name and reports their count in rowsnum, leaving
                // the project's data table in place.
                command.CommandText = "DELETE gz_project_a where project=@project";
                command.Parameters.AddWithValue("@project", strProject);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectDAO.cs delProject", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

               
            }
            return trinfo;
        }

        /// <summary>
        /// 修改工资项目
        /// </summary>
        /// <param name="oldProject"></param>
        /// <param name="newProject"></param>
        /// <returns></returns>
        public transitinfo EditProject(string oldProject, string newProject,
            string strView0, string strManagers)
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();

                // Matching is by the old name, so all records with that name are renamed together
                // and rowsnum counts them. tablename is not changed, so the data table keeps its
                // name after a rename.
                command.CommandText = "UPDATE gz_project_a SET project=@newProject,view0=@view0,managers=@managers WhERE project=@oldProject";
                command.Parameters.AddWithValue("@oldProject", oldProject);
                command.Parameters.AddWithValue("@newProject", newProject);
                command.Parameters.AddWithValue("@view0", strView0);
                command.Parameters.AddWithValue("@managers", strManagers);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();

                    }
                    trinfo.rowsnum = command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_projectDAO.cs EditProject", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

                
            }
            return trinfo;
        }

        /// <summary>
        /// 选择工资管理员
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectManagers()
        {
            dsinfo.nException = -1;
           
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Returns the login names of ls_managers rows whose rank is '工资管理员'. Exceptions
                // from Fill are not caught here and reach the caller.
                SqlDataAdapter sqladapter = new SqlDataAdapter("select managersloginname from ls_managers WHERE rank ='工资管理员'", sqlconn);
                DataSet newds = new DataSet();
                sqladapter.Fill(newds);
                dsinfo.ds = newds;

            }

            return dsinfo;
        }

        /// <summary>
        /// Follows the same rule as the QuoteName in gz_privilegesDAO. A name already in brackets
        /// with its first ']' at the end is kept, and anything else is wrapped with ']' doubled, so
        /// T1 becomes [T1] and a]b becomes [a]]b].
        /// </summary>
        private static string QuoteName(string name)
        {
            name = name ?? string.Empty;
            if (name.Length > 1 && name.StartsWith("[") && name.IndexOf(']') == name.Length - 1)
            {
                return name;
            }
            return "[" + name.Replace("]", "]]") + "]";
        }
    }
}
