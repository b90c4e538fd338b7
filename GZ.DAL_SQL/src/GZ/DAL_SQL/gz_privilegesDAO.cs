/*
 * Manages the gz_postanddepartment table. Its rows are keyed by the [部门] column, and it has one
 * varchar(2) column per post whose cells hold the privilege value for that department and post.
 * Departments are added and removed as rows with parameterized SQL. Posts are added and removed as
 * columns through ls_publicclass, and the post name is bracket-quoted here first. Because post
 * names select columns, selectXiangmu and updataPrivileges splice them in through QuoteName.
 * Methods that run SQL here report nException -1 on success and 1 after a logged exception.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using GARTATRO.Model;

namespace GZ.DAL_SQL
{
    /// <summary>
    /// 工资部门和项目的字段操作权限
    /// </summary>
    public class gz_privilegesDAO
    {
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();

        /// <summary>
        /// These result objects are reused by every call on this instance. selectPost, insPost and
        /// delPost replace them with the objects ls_publicclass returns, and later calls then set
        /// fields on those objects.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();

        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// 查询工资字段操作权限
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectDepartment()
        {
            dsinfo.nException = -1;

            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Only the department column is read, so the DataSet has a single column with one
                // entry per row, including repeats if the same department was inserted twice.
                string strselect = "select [部门] from [gz_postanddepartment] ";
                SqlDataAdapter sqladapter = new SqlDataAdapter(strselect, sqlconn);
                DataSet ds = new DataSet();

                try
                {
                    sqladapter.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_privilegesDAO.cs selectDepartment", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }

            }
            return dsinfo;
        }

        /// <summary>
        /// 工资字段操作添加一部门
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insDepartment(string strDepartment)
        {
            // rowsnum starts at -1, so a failure before ExecuteNonQuery leaves -1 rather than a
            // count from an earlier call.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();
                try
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = "INSERT INTO gz_postanddepartment([部门]) VALUES (@strDepartment)";
                    command.Parameters.AddWithValue("@strDepartment", strDepartment);
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // A successful insert gives rowsnum 1. Only [部门] is supplied, so the new row's
                    // post columns are not set by this statement.
                    trinfo.rowsnum = command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_privilegesDAO.cs insDepartment", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

              
            }
            return trinfo;
        }

        /// <summary>
        /// 删除工资字段操作一部门
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delDepartment(string strDepartment)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();
                try
                {
                    command.CommandType = CommandType.Text;
                    // Removes every row whose department matches, so rowsnum can exceed 1, and it
                    // is 0 when the name is not present.
                    command.CommandText = "DELETE gz_postanddepartment where [部门]=@strDepartment";
                    command.Parameters.AddWithValue("@strDepartment", strDepartment);
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_privilegesDAO.cs delDepartment", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

             
            }
            return trinfo;
        }

        /// <summary>
        /// 查询工资项目
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectXiangmu()
        {
            dsinfo.nException = -1;
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Unlike selectDepartment, this returns every column, so each row carries the
                // department plus its value under every post column.
                string strselect = "select * from [gz_postanddepartment] ";
                SqlDataAdapter sqladapter = new SqlDataAdapter(strselect, sqlconn);
                DataSet ds = new DataSet();

                try
                {
                    sqladapter.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_privilegesDAO.cs selectXiangmu", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }

            }
            return dsinfo;
        }

        /// <summary>
        /// 按岗位查询工资项目
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectXiangmu(string strPost)
        {
            dsinfo.nException = -1;
            using (SqlConnection sqlconn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // The post name selects a column, so it is bracket-quoted rather than
                // parameterized. A name with no matching column makes Fill throw, which is logged
                // and returned as nException 1. Only rows whose cell under that post holds '是' are
                // returned.
                string strselect = "select * from [gz_postanddepartment] where " + QuoteName(strPost) + " = '是' ";
                SqlDataAdapter sqladapter = new SqlDataAdapter(strselect, sqlconn);
                DataSet ds = new DataSet();

                try
                {
                    sqladapter.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_privilegesDAO.cs selectXiangmu", ex.Message);
                    dsinfo.nException = 1;
                    return dsinfo;
                }

            }
            return dsinfo;
        }

        /// <summary>
        /// 工资字段操作权限查询岗位
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPost()
        {
            // Delegates to ls_publicclass and replaces the shared dsinfo with its result, so what
            // it contains is decided by selectIsnullfield.
            dsinfo = publicclassDAO.selectIsnullfield("gz_postanddepartment");
            return dsinfo;
        }
        /// <summary>
        /// 工资字段操作权限插入一岗位
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insPost(string strPost)
        {
            // Builds a column definition from the post name, doubling any ']' so the name stays
            // one bracketed identifier. For example, a post named A]B becomes [A]]B] varchar(2),
            // and a null post becomes the empty name [].
            string strField = "[" + (strPost ?? string.Empty).Replace("]", "]]") + "] varchar(2)";
            trinfo = publicclassDAO.insField("[gz_postanddepartment]", strField);
            return trinfo;
        }
        /// <summary>
        /// 工资字段操作权限删除一岗位
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delPost(string strPost)
        {

            // Uses the same quoting as insPost but without a type, since only the column name is
            // needed to remove it.
            string strField = "[" + (strPost ?? string.Empty).Replace("]", "]]") + "]";
            trinfo = publicclassDAO.delField("[gz_postanddepartment]", strField);
            return trinfo;
        }

        /// <summary>
        /// 更新岗位对应部门操作权限
        /// </summary>
        /// <param name="strPost"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strPrivileges"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updataPrivileges(string strPost, string strDepartment, string strPrivileges)
        {
            trinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand command = conn.CreateCommand();
                // strPost names the column to set and cannot be a parameter, so it goes through
                // QuoteName, while the value and department stay parameterized.
                command.CommandText = "UPDATE [gz_postanddepartment] SET " + QuoteName(strPost) + " = @strPrivileges WHERE [部门] = @strDepartment";
                command.Parameters.AddWithValue("@strPrivileges", (object)strPrivileges ?? DBNull.Value);
                // A null department becomes DBNull, and under default NULL comparison = NULL
                // matches no row, so rowsnum is then 0.
                command.Parameters.AddWithValue("@strDepartment", (object)strDepartment ?? DBNull.Value);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = command.ExecuteNonQuery();
                    // The explicit Close runs only on success; if an exception is thrown, the
                    // using block still disposes the connection.
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.insexception("gz_privilegesDAO.cs updataPrivileges", ex.Message);
                    trinfo.nException = 1;
                    return trinfo;
                }

              
            }
            return trinfo;
        }

        /// <summary>
        /// Brackets an identifier for splicing into SQL. A name that starts with '[' and whose
        /// first ']' is its last character is returned unchanged, so [Post] stays [Post]. Anything
        /// else is wrapped with each ']' doubled, so Post becomes [Post] and a]b becomes [a]]b].
        /// Null becomes [].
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
