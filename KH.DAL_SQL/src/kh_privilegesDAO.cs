/*
 * Keeps a permission grid in the kh_postanddepartment table, where each row is a department named
 * in the [部门] column and every other column is a post that is added or dropped at runtime.
 * Department methods insert, delete or list rows with parameterized SQL, and post methods add or
 * drop varchar(2) columns through the shared ls_publicclass helper. updataPrivileges writes one
 * department/post cell, and selectXiangmu(strPost) returns the rows whose cell in that column
 * equals '是'. Methods that query directly open their own connection from the decrypted "lsstring"
 * connection string, log exceptions through ls_exception, and report failure by setting
 * strException on the returned object instead of throwing.
 */
using System;
using System.Linq;
using System.Data;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using System.Data.SqlClient;
using System.Configuration;

namespace KH.DAL_SQL
{
    public class kh_privilegesDAO
    {
        /// <summary>
        /// Shared helper that performs the column-level operations and the field listing for this
        /// table.
        /// </summary>
        ls_publicclass publicclassDAO = new ls_publicclass();
        /// <summary>
        /// Every public method replaces trinfo or dsinfo before returning it, so each call hands
        /// back its own object; the fields only keep the most recent result.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Receives the method name and exception message whenever a database call fails.
        /// </summary>
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// Decrypts the stored "lsstring" connection string before each connection is built.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 从kh_postanddepartment中查询数据并返回datataset（部门）
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectDepartment()
        {
            dsinfo = new datasetinfo();
            // The using block disposes the connection on every path, including the early return in
            // catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                string strselect = "select [部门] from [kh_postanddepartment] ";

                // SqlDataAdapter.Fill opens and closes the closed connection itself, so no
                // explicit Open is needed here.
                SqlDataAdapter sda = new SqlDataAdapter(strselect, conn);
                DataSet ds = new DataSet();

                try
                {
                    // On success the DataSet holds one table with only the [部门] column; on failure
                    // ds is not assigned and the caller must check strException.
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception er)
                {
                    exlog.insexception("kh_privilegesDAO.cs selectDepartment", er.Message);
                    dsinfo.strException = "查询部门名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 添加部门
        /// </summary>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public transitinfo insDepartment(string strDepartment)
        {
            trinfo = new transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcomm = conn.CreateCommand();
                sqlcomm.CommandType = System.Data.CommandType.Text;

                sqlcomm.CommandText = "INSERT INTO kh_postanddepartment([部门]) VALUES (@strDepartment)";

                // The name is bound as a parameter, so any text is stored as data; nothing here
                // checks whether the department already exists.
                sqlcomm.Parameters.AddWithValue("@strDepartment", strDepartment);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    { conn.Open(); }
                    // rowsnum is 1 after a single-row insert.
                    trinfo.rowsnum = sqlcomm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.insexception("kh_privilegesDAO.cs insDepartment", er.Message);
                    trinfo.strException = "添加部门异常。";
                    return trinfo;
                }

            }
            return trinfo;
        }
        /// <summary>
        /// 删除部门
        /// </summary>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public transitinfo delDepartment(string strDepartment)
        {
            trinfo = new transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcomm = conn.CreateCommand();
                sqlcomm.CommandType = System.Data.CommandType.Text;

                // Removes every row whose [部门] matches, so rowsnum is 0 when no row matches and
                // can be more than 1 when names repeat.
                sqlcomm.CommandText = "DELETE kh_postanddepartment where [部门]=@strDepartment";

                sqlcomm.Parameters.AddWithValue("@strDepartment", strDepartment);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    { conn.Open(); }
                    trinfo.rowsnum = sqlcomm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.insexception("kh_privilegesDAO.cs delDepartment", er.Message);
                    trinfo.strException = "删除部门异常。";
                    return trinfo;
                }

            }
            return trinfo;
        }
        /// <summary>
        /// 从kh_postanddepartment中查询数据并返回datataset（项目）
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectXiangmu()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Returns the department column plus every post column, giving the whole grid in
                // one table.
                string strselect = "select * from [kh_postanddepartment] ";

                SqlDataAdapter sda = new SqlDataAdapter(strselect, conn);
                DataSet ds = new DataSet();

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception er)
                {
                    exlog.insexception("kh_privilegesDAO.cs selectXiangmu", er.Message);
                    dsinfo.strException = "查询权限表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 从kh_postanddepartment中查询数据并返回datataset（项目，是）
        /// </summary>
        /// <param name="strPost"></param>
        /// <returns></returns>
        public datasetinfo selectXiangmu(string strPost)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // The post is a column name and cannot be a parameter, so it is bracket-quoted and
                // spliced in; for strPost "Sales" the filter becomes where [Sales] = '是'.
                string strselect = "select * from [kh_postanddepartment] where " + QuoteIdentifier(strPost) + " = '是' ";

                SqlDataAdapter sda = new SqlDataAdapter(strselect, conn);
                DataSet ds = new DataSet();

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception er)
                {
                    exlog.insexception("kh_privilegesDAO.cs selectXiangmu", er.Message);
                    dsinfo.strException = "查询权限表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询kh_postanddepartment中的字段返回datataset
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectPost()
        {
            // Passes the table name without brackets, unlike insPost and delPost, which pass
            // "[kh_postanddepartment]".
            dsinfo = publicclassDAO.selectIsnullfield("kh_postanddepartment");
            return dsinfo;
        }
        /// <summary>
        /// 添加字段
        /// </summary>
        /// <param name="strPost"></param>
        /// <returns></returns>
        public transitinfo insPost(string strPost)
        {
            // Each new post column is varchar(2), enough for a short flag such as '是'; for "A]B"
            // the definition becomes "[A]]B] varchar(2)".
            string tableField = QuoteIdentifier(strPost) + " varchar(2)";
            trinfo = publicclassDAO.insField("[kh_postanddepartment]", tableField);


            return trinfo;
        }
        /// <summary>
        /// 删除字段
        /// </summary>
        /// <param name="strPost"></param>
        /// <returns></returns>
        public transitinfo delPost(string strPost)
        {
            string tableField = QuoteIdentifier(strPost);

            // Dropping the column discards that post's privilege value for every department at
            // once.
            trinfo = publicclassDAO.delField("[kh_postanddepartment]", tableField);

            return trinfo;
        }
        /// <summary>
        /// 更新权限
        /// </summary>
        /// <param name="strPost">项目</param>
        /// <param name="strDepartment">部门</param>
        /// <param name="strPrivileges">权限</param>
        /// <returns></returns>
        public transitinfo updataPrivileges(string strPost, string strDepartment, string strPrivileges)
        {
            trinfo = new transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcomm = conn.CreateCommand();

                // Only the column name is spliced into the SQL; both values are parameters, and a
                // null privilege is sent as DBNull so the cell is cleared.
                sqlcomm.CommandText = "UPDATE [kh_postanddepartment] SET " + QuoteIdentifier(strPost) + " = @strPrivileges WHERE [部门] = @strDepartment";

                sqlcomm.Parameters.AddWithValue("@strPrivileges", (object)strPrivileges ?? DBNull.Value);
                sqlcomm.Parameters.AddWithValue("@strDepartment", (object)strDepartment ?? DBNull.Value);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    { conn.Open(); }
                    // rowsnum is 0 when no row has the given department, so the caller can tell a
                    // missing department from a write.
                    trinfo.rowsnum = sqlcomm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.insexception("kh_privilegesDAO.cs updataPrivileges", er.Message);
                    trinfo.strException = "写入数据异常。";
                    return trinfo;
                }

            }
            return trinfo;
        }

        private static string QuoteIdentifier(string name)
        {
            // Wraps the name in brackets and doubles any closing bracket so it cannot end the
            // identifier early: "A]B" becomes "[A]]B]", and null becomes "[]".
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }
    }
}
