/*
 * Manages gz_postanddepartment as a grid: each row is a department named in [部门], and each further
 * column is a position whose cell is set per department. Department rows are added and removed
 * with parameterized INSERT and DELETE. Position columns are added and dropped through
 * ls_publicclass, and updataPrivileges writes single cell values. Position names can't be sent as
 * SQL parameters, so every method here that puts one into SQL text passes it through QuoteColumn
 * first. Failures are logged through ls_exception and reported as nException 1 on the shared
 * result objects.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace GARTATRO.DAL_SQL
{
    public class gz_privilegesDAO
    {
        /// <summary>
        /// Shared helper; the position methods return its insField, delField and selectIsnullfield
        /// results directly.
        /// </summary>
        private ls_publicclass publicclassDAO = new ls_publicclass(); // 新建操作资源库对象
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private ls_exception exlog = new ls_exception();
        /// <summary>
        /// 读取所有部门
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectDepartment()
        {
            dsinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                DataSet ds = new DataSet();

                // Only the department column is read, so the first table of the DataSet has one
                // column and one row per department row, duplicates included.
                string readsql = "select [部门] from [gz_postanddepartment] ";
                // 创建数据连接器  
                SqlDataAdapter adp_bind = new SqlDataAdapter(readsql, conn);
                try
                {
                    adp_bind.Fill(ds); // 填充数据集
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
        /// 插入部门
        /// </summary>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insDepartment(string strDepartment)
        {
            // rowsnum starts at -1 so a failed insert returns -1 rather than a count left from an
            // earlier call on this object.
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (conn)
            {
                SqlCommand inscmd = conn.CreateCommand();
                inscmd.CommandType = CommandType.Text; // 命令类型语法
                inscmd.CommandText = "INSERT INTO gz_postanddepartment([部门]) VALUES (@strDepartment)";
                inscmd.Parameters.AddWithValue("@strDepartment", strDepartment);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = inscmd.ExecuteNonQuery();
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
        ///删除部门
        /// </summary>
        /// <param name="strDepartment">部门名称</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delDepartment(string strDepartment)
        {
            trinfo.rowsnum = -1;
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (conn)
            {
                SqlCommand delcmd = conn.CreateCommand();
                delcmd.CommandType = CommandType.Text; // 命令类型语法
                // Removes every row carrying this department name, with all of its position cells;
                // rowsnum is 0 when the name is not found.
                delcmd.CommandText = "DELETE gz_postanddepartment where [部门]=@strDepartment";
                delcmd.Parameters.AddWithValue("@strDepartment", strDepartment);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = delcmd.ExecuteNonQuery();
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
        /// 读取部门职位函数表的所有数据
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectXiangmu()
        {
            dsinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                DataSet ds = new DataSet();

                // Unlike selectDepartment this reads every column, so the result includes id, [部门]
                // and each position column.
                string readsql = "select * from [gz_postanddepartment] ";
                // 创建数据连接器  
                SqlDataAdapter adp_bind = new SqlDataAdapter(readsql, conn);
                try
                {
                    adp_bind.Fill(ds); // 填充数据集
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

        public GARTATRO.Model.datasetinfo selectXiangmu(string strPost)
        {
            dsinfo.nException = -1;
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))
            {
                DataSet ds = new DataSet();

                // Returns the department rows whose cell for this position equals 是; for example,
                // strPost Sales gives where [Sales] = '是'. A position with no such column makes
                // SQL Server raise an error, which is caught below.
                string readsql = "select * from [gz_postanddepartment] where " + QuoteColumn(strPost) + " = '是' ";
                // 创建数据连接器  
                SqlDataAdapter adp_bind = new SqlDataAdapter(readsql, conn);
                try
                {
                    adp_bind.Fill(ds); // 填充数据集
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
        /// 读取所有职位字段
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPost()
        {
            // Replaces the shared dsinfo with the helper's result, so later selectDepartment and
            // selectXiangmu calls reset and fill that instance.
            dsinfo = publicclassDAO.selectIsnullfield("gz_postanddepartment");
            return dsinfo;
        }
        /// <summary>
        /// 插入权限函数表字段
        /// </summary>
        /// <param name="strPost">职位名称</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insPost(string strPost)
        {
            // The new position column is varchar(2); for example, strPost Sales gives the
            // definition [Sales] varchar(2).
            string sfield = QuoteColumn(strPost) + " " +  "varchar(2)";
            trinfo = publicclassDAO.insField("[gz_postanddepartment]", sfield);
            return trinfo;
        }
        /// <summary>
        /// 删除权限函数表字段
        /// </summary>
        /// <param name="strPost">职位名称</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delPost(string strPost)
        {
            string sfield = QuoteColumn(strPost);
            // delField receives the bracketed name; dropping a position column removes that
            // position's cells for every department at once.
            trinfo = publicclassDAO.delField("[gz_postanddepartment]", sfield);
            return trinfo;
        }
        /// <summary>
        /// 更新权限操作
        /// </summary>
        /// <param name="strPost">职位名称</param>
        /// <param name="strDepartment">部门名称</param>
        /// <param name="strPrivileges">权限值（是、否）</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updataPrivileges(string strPost, string strDepartment,string strPrivileges)
        {
            trinfo.nException = -1;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (conn)
            {
                SqlCommand upcmd = conn.CreateCommand();
                // Only the column name is built into the text, while both values are parameters
                // and nulls are sent as empty strings. Every row with that department name is
                // updated, and rowsnum gives that count.
                upcmd.CommandText = "UPDATE [gz_postanddepartment] SET " + QuoteColumn(strPost) + " = @strPrivileges WHERE [部门] = @strDepartment";
                upcmd.Parameters.AddWithValue("@strPrivileges", strPrivileges ?? string.Empty);
                upcmd.Parameters.AddWithValue("@strDepartment", strDepartment ?? string.Empty);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = upcmd.ExecuteNonQuery();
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
        /// Builds a bracketed SQL Server identifier from a position name. A name that is already
        /// bracketed is unwrapped and its doubled ]] turned back into ], so quoting twice gives the
        /// same result. Each ] is then doubled and the whole is wrapped. For example, Sales gives
        /// [Sales], a]b gives [a]]b], [a]]b] gives [a]]b] again, and null gives [].
        /// </summary>
        private static string QuoteColumn(string name)
        {
            string s = name ?? string.Empty;
            if (s.Length >= 2 && s[0] == '[' && s[s.Length - 1] == ']')
            {
                s = s.Substring(1, s.Length - 2).Replace("]]", "]");
            }
            return "[" + s.Replace("]", "]]") + "]";
        }
    }
}
