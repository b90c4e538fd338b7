/*
 * Maintains a tree of projects in dev_project. Each row stores its parent's id as text in
 * parentid, its depth in grade, and its position among siblings in xuhao. The root row seeded by
 * DevInstallDAO has an empty parentid and grade 0. Ins does not return the new key, so GetId maps
 * a name back to its id. GetGrade and DuplicateName give the parent's depth and the same-name
 * check that an insert or rename relies on. SelectProject and SelectlManager read the whole tree
 * or one level of it. Each method uses its own connection, and errors are logged through
 * LSExceptionDAO with a method tag.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace DEV.DAL_SQL
{
    public class DevProjectDAO
    {
        /// <summary>
        /// Provides the decrypted connection string for each new connection.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Reset at the start of every write method, so each returned TransitInfo describes only
        /// that call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Reset at the start of every query method for the same reason.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        #region 基本功能


        /// <summary>
        /// 插入方法
        /// </summary>
        /// <param name="ProjectName"></param>
        /// <param name="ParentId"></param>
        /// <param name="Grade"></param>
        /// <param name="Xuhao"></param>
        /// <returns></returns>
        public TransitInfo Ins(string ProjectName, string ParentId, int Grade, int Xuhao)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Inserts the four values as given; no depth or uniqueness check is done here, so
                // the caller supplies grade and decides on name clashes.
                cmd.CommandText = @"INSERT INTO dev_project (projectname,parentid,grade,xuhao) VALUES (@projectname,@parentid,@grade,@xuhao)";

                cmd.Parameters.AddWithValue("@projectname", ProjectName);
                cmd.Parameters.AddWithValue("@parentid", ParentId);
                cmd.Parameters.AddWithValue("@grade", Grade);
                cmd.Parameters.AddWithValue("@xuhao", Xuhao);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is 1 after a successful insert; the new id is not returned, so
                    // callers needing it look it up with GetId.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) { exlog.InsException("DevProjectDAO.ds Ins", ex.Message); trinfo.StrException = "添加项目异常。"; return trinfo; }
            }
            return trinfo;
        }
        /// <summary>
        /// 根据Name获取Id
        /// </summary>
        /// <param name="ProjectName"></param>
        /// <returns></returns>
        public string GetId(string ProjectName)
        {
            string id = string.Empty;

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Names are only checked for uniqueness within one parent, so several rows can
                // match. ExecuteScalar then returns the first column of the first row, and without
                // ORDER BY which row that is, is not defined.
                cmd.CommandText = "select id from [dev_project] where projectname =@projectname";
                cmd.Parameters.AddWithValue("@projectname", ProjectName);
                if (conn.State == ConnectionState.Closed) { conn.Open(); }
                try
                {
                    object obj = cmd.ExecuteScalar();
                    // ExecuteScalar gives null when no row matches, leaving id empty; the empty
                    // string is also the result after a logged failure.
                    if (obj != null)
                    {
                        id = obj.ToString();
                    }
                }
                catch (Exception ex) { exlog.InsException("DevProjectDAO.cs GetId", ex.Message); }
                conn.Close();
            }
            return id;
        }
        /// <summary>
        /// 查询所有项目
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectProject()
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Sorting by grade then xuhao puts the grade-0 root first, then each level in
                // sibling order, for example grade 1 rows with xuhao 1, 2, 3 before any grade 2
                // row.
                cmd.CommandText = "select * from [dev_project]  Order by grade, xuhao";
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex) { exlog.InsException("DevProjectDAO.ds SelectProject", ex.Message); dsinfo.StrException = "查询所有项目。"; return dsinfo; }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询下级目录
        /// </summary>
        /// <param name="ParentId"></param>
        /// <returns></returns>
        public DataSetInfo SelectlManager(string ParentId)
        {
            dsinfo = new DataSetInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Returns one level of the tree. Because parentid is text, pass the parent's id in
                // string form, such as "1" for a root whose id is 1, to list its direct children.
                cmd.CommandText = "select * from [dev_project] where parentid =@parentid Order by xuhao";
                cmd.Parameters.AddWithValue("@parentid", ParentId);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex) { exlog.InsException("DevProjectDAO.ds SelectlManager", ex.Message); dsinfo.StrException = "查询下级异常。"; return dsinfo; }
            }
            return dsinfo;
        }

        #endregion


        #region 目录管理

        /// <summary>
        /// 修改项目的排序

        /// </summary>
        /// <param name="nXuhao"></param>
        /// <param name="nid"></param>
        public TransitInfo Up(int nXuhao, int nid)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Changes only the sibling position; parent and grade stay as they are.
                cmd.CommandText = "UPDATE dev_project SET xuhao=@xuhao WHERE id=@id ";
                cmd.Parameters.AddWithValue("@xuhao", nXuhao);
                cmd.Parameters.AddWithValue("@id", nid);
                // A failure to open happens before the try and is thrown to the caller rather than
                // reported in StrException.
                if (conn.State == ConnectionState.Closed) { conn.Open(); }
                try
                {
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) { exlog.InsException("DevProjectDAO.cs UpdateChannelXuhao", ex.Message); trinfo.StrException = "修改栏目排序异常。"; return trinfo; }

            }

            return trinfo;
        }
        /// <summary>
        /// 重命名
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="ProjectName"></param>
        /// <returns></returns>
        public TransitInfo Up(string Id, string ProjectName)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Renames in place; DuplicateName with this Id is the check that keeps the name
                // unique under its parent.
                cmd.CommandText = "UPDATE dev_project SET projectname=@projectname WHERE id=@id ";
                cmd.Parameters.AddWithValue("@projectname", ProjectName);
                cmd.Parameters.AddWithValue("@id", Id);
                if (conn.State == ConnectionState.Closed) { conn.Open(); }
                try
                {
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) { exlog.InsException("DevProjectDAO.cs Up", ex.Message); trinfo.StrException = "修改项目异常。"; return trinfo; }

            }

            return trinfo;
        }
        /// <summary>
        /// 删
        /// </summary>
        /// <param name="Id"></param>
        public TransitInfo DelId(string Id)
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Only this row is removed; this statement does not change rows whose parentid, or
                // dev_class rows whose projectid, refer to it.
                cmd.CommandText = "DELETE dev_project WHERE id=@id";
                cmd.Parameters.AddWithValue("id", Id);
                if (conn.State == ConnectionState.Closed) { conn.Open(); }
                try
                {
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) { exlog.InsException("DevProjectDAO.ds DelId", ex.Message); trinfo.StrException = "删除栏目异常。"; return trinfo; }

            }
            return trinfo;
        }
        /// <summary>
        /// 根据项目编码取得项目级别
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public int GetGrade(string Id)
        {
            // -1 is returned when no row matches or the query fails, which keeps it apart from the
            // root's grade of 0.
            int nGrade = -1;

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select grade from [dev_project] where id =@id";
                cmd.Parameters.AddWithValue("@id", Id);
                if (conn.State == ConnectionState.Closed) { conn.Open(); }
                try
                {
                    object obj = cmd.ExecuteScalar();
                    if (obj != null)
                    {
                        // grade is NOT NULL in the table definition, so a found row always
                        // converts to an int.
                        nGrade = Convert.ToInt32(obj);
                    }
                }
                catch (Exception ex) { exlog.InsException("DevProjectDAO.cs GetGrade", ex.Message); }
                conn.Close();
            }
            return nGrade;
        }
        /// <summary>
        /// 检查目录是否统一父级中是否有同名
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="ParentId"></param>
        /// <param name="ProjectName"></param>
        public bool DuplicateName(string Id, string ParentId, string ProjectName)
        {
            string strSql = string.Empty;
            // When editing an existing project, its own row is excluded. For example, Id "5"
            // renamed to its current name under the same parent counts 0 other rows and is not a
            // duplicate.
            if (!string.IsNullOrWhiteSpace(Id))
            {
                strSql = " AND id != @id ";
            }
            // Starts as true, so a failed or empty query reports a duplicate and the name is
            // treated as taken.
            bool blReturn = true;

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from [dev_project] where parentid=@parentid AND projectname=@projectname" + strSql;
                cmd.Parameters.AddWithValue("@id", Id);
                cmd.Parameters.AddWithValue("@parentid", ParentId);
                cmd.Parameters.AddWithValue("@projectname", ProjectName);
                if (conn.State == ConnectionState.Closed) { conn.Open(); }
                try
                {
                    object obj = cmd.ExecuteScalar();
                    // count(*) always returns one row; the result turns false only for a count of
                    // 0, so a count of 1 or more keeps it true.
                    if (obj != null && Convert.ToInt32(obj) == 0)
                    {
                        blReturn = false;
                    }
                }
                catch (Exception ex) { exlog.InsException("DevProjectDAO.cs DuplicateName", ex.Message); }
                conn.Close();
            }
            return blReturn;
        }
        #endregion
    }
}
