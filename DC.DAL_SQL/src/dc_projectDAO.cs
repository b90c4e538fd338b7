/*
 * Maintains dc_project rows: it inserts a name and returns the new id, renames a row by id, and
 * deletes a row by id. Each method opens its own connection from the "lsstring" string passed
 * through configstringDAO.Decryplssting, runs one parameterized statement, and logs any exception
 * to exlog.insexception. The insert reports its result as an id string; the update and delete
 * return a transitinfo with rowsnum or strException.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Configuration;

namespace DC.DAL_SQL {
    public class dc_projectDAO {
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception(); //声明异常日志类

        // 功能：插入一行数据
        public string AddProjectname(string projectname) {
            string id = "";

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Both statements run in one batch, so SCOPE_IDENTITY returns the identity created
                // by this INSERT rather than one created in another scope such as a trigger.
                // ExecuteScalar reads that value from the SELECT.
                cmd.CommandText = "INSERT INTO [dc_project] (projectname)VALUES (@projectname); SELECT SCOPE_IDENTITY()";

                cmd.Parameters.AddWithValue("@projectname", projectname);

                try {
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }

                    Object obj = cmd.ExecuteScalar();
                    if (obj != null) {
                        // SCOPE_IDENTITY yields a decimal, so a new id 42 becomes the string "42".
                        // An empty string means the insert threw.
                        id = obj.ToString();
                    }

                }
                catch (Exception ex) {
                    exlog.insexception("dc_projectDAO.cs AddProjectname", ex.Message);//错误位置；异常信息
                    id = "";
                    return id;
                }
            }
            return id;
        }

        // 功能：修改一行数据
        public GARTATRO.Model.transitinfo updateField(string id, string projectname) {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandText = "UPDATE dc_project SET [projectname]=@projectname WHERE [id]= @id ";

                cmd.Parameters.AddWithValue("@id", id);
                cmd.Parameters.AddWithValue("@projectname", projectname);

                try {
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }
                    // rowsnum is 0 when no row has the given id, and that case is not treated as
                    // an error.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.insexception("dc_projectDAO.cs updateField", ex.Message);//错误位置；异常信息
                    trinfo.strException = "修改一个问题异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        // 功能：删除一行数据
        public GARTATRO.Model.transitinfo delProject(string id) {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Only dc_project is touched by this delete.
                cmd.CommandText = "DELETE  dc_project  WHERE id=@id";

                cmd.Parameters.AddWithValue("@id", id);

                try {
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.insexception("dc_projectDAO.cs delProject", ex.Message);//错误位置；异常信息
                    trinfo.strException = "删除一行异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
