/*
 * Stores attendance privileges in kq_postanddepartment, a table with one row per department, named
 * in its [部门] column, and one further column per post. Posts are added and dropped as columns
 * through ls_publicclass, each new column typed varchar(2). A department is granted a post by
 * writing a value into that post's column on its row, and selectXiangmu(post) returns the
 * departments whose value there is '是'. Post names become part of the SQL text and go through
 * bracket quoting; department names and values are passed as parameters.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;


namespace KQ.DAL_SQL
{
    /// <summary>
    /// 考勤权限
    /// </summary>
    public class kq_privilegesDAO
    {
        private ls_publicclass publicclassDAO = new ls_publicclass();
        private ls_exception exlog = new ls_exception();
        private transitinfo trinfo = new transitinfo();
        private datasetinfo dsinfo = new datasetinfo();
        private ls_configstring configstringDAO = new ls_configstring();
        /// <summary>
        /// 查询部门
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectDepartment()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Only the department column is read, so post columns never appear in this result.
                string cmdStr = "select [部门] from [kq_postanddepartment] ";
                SqlDataAdapter da = new SqlDataAdapter(cmdStr, cn);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_privilegesDAO.cs selectDepartment", er.Message);
                    dsinfo.strException = "查询部门异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        public transitinfo insDepartment(string strDepartment)
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                cm.CommandText = "INSERT INTO kq_postanddepartment([部门]) VALUES (@strDepartment)";
                cm.Parameters.AddWithValue("@strDepartment", strDepartment);
                try
                {
                    if (cn.State == ConnectionState.Closed) cn.Open();
                    trinfo.rowsnum = cm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_privilegesDAO.cs insDepartment", er.Message);
                    trinfo.strException = "添加部门异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        public transitinfo delDepartment(string strDepartment)
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                // Deletes every row with that department name, together with its values for all
                // posts; rowsnum tells how many rows went.
                cm.CommandText = "DELETE kq_postanddepartment where [部门]=@strDepartment";
                cm.Parameters.AddWithValue("@strDepartment", strDepartment);
                try
                {
                    if (cn.State == ConnectionState.Closed) cn.Open();
                    trinfo.rowsnum = cm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_privilegesDAO.cs delDepartment", er.Message);
                    trinfo.strException = "删除部门异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Returns the full table, one row per department with every post column.
        /// </summary>
        public datasetinfo selectXiangmu()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                string cmdStr = "select * from [kq_postanddepartment] ";
                SqlDataAdapter da = new SqlDataAdapter(cmdStr, cn);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_privilegesDAO.cs selectXiangmu", er.Message);
                    dsinfo.strException = "查询权限表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        public datasetinfo selectXiangmu(string strPost)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Only a value of exactly '是' counts as granted; rows where the post column is
                // null or holds anything else are left out. A post name that isn't a column makes
                // the query fail and comes back as strException.
                string cmdStr = "select * from [kq_postanddepartment] where " + QuoteColumn(strPost) + " = '是' ";
                SqlDataAdapter da = new SqlDataAdapter(cmdStr, cn);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_privilegesDAO.cs selectXiangmu", er.Message);
                    dsinfo.strException = "查询权限表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        public datasetinfo selectPost()
        {
            dsinfo = publicclassDAO.selectIsnullfield("kq_postanddepartment");
            return dsinfo;
        }

        public transitinfo insPost(string strPost)
        {
            // The name is escaped by doubling each ] and is then wrapped in brackets, so "A]B"
            // becomes "[A]]B] varchar(2)". Unlike QuoteColumn, an outer pair of brackets isn't
            // stripped first, so "[A]" becomes "[[A]]]".
            string strField = "[" + (strPost ?? "").Replace("]", "]]") + "] varchar(2)";
            trinfo = publicclassDAO.insField("[kq_postanddepartment]", strField);
            return trinfo;
        }

        public transitinfo delPost(string strPost)
        {
            // Uses the same quoting as insPost, without the type, so the name must match what
            // insPost was given.
            string strField = "[" + (strPost ?? "").Replace("]", "]]") + "]";
            trinfo = publicclassDAO.delField("[kq_postanddepartment]", strField);
            return trinfo;
        }
        public transitinfo updataPrivileges(string strPost, string strDepartment, string strPrivileges)
        {
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cm = cn.CreateCommand();
                // The post name is quoted into the SQL as a column name; the value and the
                // department are parameters. rowsnum is 0 when no row has that department, and a
                // post that isn't a column makes the command fail.
                cm.CommandText = "UPDATE [kq_postanddepartment] SET " + QuoteColumn(strPost) + " = @privileges WHERE [部门] =@department";
                cm.Parameters.AddWithValue("@privileges", strPrivileges ?? "");
                cm.Parameters.AddWithValue("@department", strDepartment ?? "");
                try
                {
                    if (cn.State == ConnectionState.Closed) cn.Open();
                    trinfo.rowsnum = cm.ExecuteNonQuery();
                }
                catch (Exception er)
                {
                    exlog.insexception("kq_privilegesDAO.cs updataPrivileges", er.Message);
                    trinfo.strException = "写入数据异常。";
                    return trinfo;
                }
            }
            return trinfo;  
        }

        /// <summary>
        /// Turns a post name into a bracketed SQL Server identifier. An input already wrapped in
        /// brackets is unwrapped and its doubled ]] undone first, so "[A]]B]" and "A]B" both give
        /// "[A]]B]", and quoting twice doesn't add a second layer. Null or empty input gives "[]".
        /// </summary>
        private static string QuoteColumn(string strName)
        {
            string name = strName ?? "";
            if (name.Length >= 2 && name.StartsWith("[") && name.EndsWith("]"))
            {
                name = name.Substring(1, name.Length - 2).Replace("]]", "]");
            }
            return "[" + name.Replace("]", "]]") + "]";
        }
    }
}
