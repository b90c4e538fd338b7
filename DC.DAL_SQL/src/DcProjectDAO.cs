/*
 * Adds, renames and deletes rows of the dc_project table, each call opening its own connection
 * from the decrypted config string and running one parameterized statement. Errors inside the try
 * blocks are logged through LSExceptionDAO and reported as an empty id string or through
 * StrException on the returned TransitInfo.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;

namespace DC.DAL_SQL
{
    public class DcProjectDAO
    {
        //数据连接字符串
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Replaced by a new TransitInfo at the start of UpdateField and DelProject; AddProjectname
        /// does not use it.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// 增加项目名称，返回新增记录的ID，异常时返回空字符串
        /// </summary>
        public string AddProjectname(string projectname)
        {
            // Ends up as the new row's id in text form, or empty when the insert fails.
            string str = "";
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // The batch inserts and then selects SCOPE_IDENTITY(), which returns the identity
                // created by this insert in this scope and ignores any created by triggers;
                // ExecuteScalar reads that value as a decimal, so an id of 42 becomes "42".
                sqlcmd.CommandText = "INSERT INTO [dc_project] (projectname)VALUES (@projectname); SELECT SCOPE_IDENTITY()";
                sqlcmd.Parameters.AddWithValue("@projectname", projectname);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    object obj = sqlcmd.ExecuteScalar();
                    if (obj != null)
                    {
                        str = obj.ToString();
                    }
                }
                catch (Exception e)
                {
                    exlog.InsException("dc_projectDAO.cs AddProjectname", e.Message);
                    str = "";
                    return str;
                }
            }
            return str;
        }
        //更新项目名称
        public TransitInfo UpdateField(string id, string projectname)
        {
            trinfo = new TransitInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Matches by id only; SuccessRows of 0 means no row had that id, which is not
                // reported as an error.
                sqlcmd.CommandText = "UPDATE dc_project SET [projectname]=@projectname WHERE [id]= @id ";
                sqlcmd.Parameters.AddWithValue("@id", id);
                sqlcmd.Parameters.AddWithValue("@projectname", projectname);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception e)   //语句块可能显示例外
                {
                    exlog.InsException("dc_projectDAO.cs updateField", e.Message);
                    trinfo.StrException = "修改一个问题异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //删除项目
        public TransitInfo DelProject(string id)
        {
            trinfo = new TransitInfo();
            //封装数据库连接语句和参数
            using (SqlConnection pConn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlcmd = pConn.CreateCommand();
                // Removes only the dc_project row; dc_list rows are not touched by this statement.
                sqlcmd.CommandText = "DELETE  dc_project  WHERE id=@id";
                sqlcmd.Parameters.AddWithValue("@id", id);
                try
                {
                    if (pConn.State == ConnectionState.Closed)
                    {
                        pConn.Open();
                    }
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.InsException("dc_projectDAO.cs delProject", e.Message);
                    trinfo.StrException = "删除一行异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
