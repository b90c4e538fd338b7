/*
 * Reads and writes rows of the sb_permission table, which pairs a category number with a staff id
 * and staff name, using plain ADO.NET. Each method opens a new SqlConnection built from
 * configstringDAO.DecryptLsString() and runs one parameterized statement. On failure it logs the
 * exception message through exlog, then either sets a Chinese StrException on the returned
 * TransitInfo or DataSetInfo or, for the counting methods, returns 0. The three SelectCategories
 * overloads and TypeRows join sb_categories on its number column, either to add the category
 * display name or to filter by category type. Each method is self-contained, so no call order is
 * required.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace SB.DAL_SQL
{
    /// <summary>
    /// 类别权限数据库操作
    /// </summary>
    public class SBPermissionDAO
    {
        /// <summary>
        /// Only Rows uses this, as the format provider passed to Convert.ToInt32.
        /// </summary>
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Result holder for the insert and delete methods; each of those calls assigns a new
        /// TransitInfo before use, so nothing from an earlier call carries over.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// The select overloads follow the same pattern: each assigns a new DataSetInfo before
        /// running its query.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Receives a location label and the exception message whenever a database call fails;
        /// callers see only the generic StrException text or a zero count.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Supplies the connection string for every SqlConnection in this class.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 插入类别权限
        /// </summary>
        public TransitInfo InsCategories(string strCategories, string strStaffid, string strStaff)
        {
            trinfo = new TransitInfo();
            // The using block disposes the connection both on the normal path and on the early
            // return from the catch block.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // No duplicate check happens here; Rows counts existing rows for the same
                // categories and staffid pair, so callers who need uniqueness must check with it
                // first.
                cmd.CommandText = "INSERT INTO sb_permission (categories,staffid,staffname) VALUES (@categories,@staffid,@staff)";
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@staff", strStaff);
                try
                {
                    // A newly constructed connection is Closed, so this check always leads to Open
                    // here.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Holds the number of inserted rows, 1 on success; when an exception occurs
                    // SuccessRows is not assigned and StrException is set instead.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only ex.Message goes to the log; the stack trace is not recorded.
                    exlog.InsException("SBPermissionDAO.cs InsCategories", ex.Message);
                    trinfo.StrException = "添加类别权限异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除类别权限
        /// </summary>
        public TransitInfo DelCategories(string Id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // If no row has this id, ExecuteNonQuery returns 0, so SuccessRows is 0 with no
                // StrException; callers must check the count to tell a missed delete from a real
                // one.
                cmd.CommandText = "DELETE sb_permission where id=@id ";
                cmd.Parameters.AddWithValue("@id", Id);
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
                    exlog.InsException("SBPermissionDAO.cs DelCategories", ex.Message);
                    trinfo.StrException = "删除类别权限异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 判断是否有类别权限对象
        /// </summary>
        public int Rows(string strCategories, string strStaffid)
        {
            int count = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from sb_permission  where categories=@categories AND staffid=@staffid";
                cmd.Parameters.AddWithValue("@categories", strCategories);
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // count(*) always yields one row, so the null check only guards the
                    // conversion; for example, an existing pair gives 1 and no match gives 0.
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        count = Convert.ToInt32(o, mg.Cu());
                    }
                }
                catch (Exception ex)
                {
                    // A failure also returns 0, so a caller cannot tell a database error from an
                    // absent permission by this value alone.
                    exlog.InsException("SBPermissionDAO.cs Rows", ex.Message);
                    return count;
                }
            }
            return count;
        }

        /// <summary>
        /// 查询全部类别权限
        /// </summary>
        public DataSetInfo SelectCategories()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The LEFT JOIN keeps permission rows whose category number has no match in
                // sb_categories; for those rows categoriesname is DBNull.
                SqlDataAdapter da = new SqlDataAdapter("select sb_permission.*,sb_categories.categories AS categoriesname from [sb_permission] LEFT JOIN sb_categories ON sb_permission.categories=sb_categories.number Order by sb_permission.categories",conn);
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it again afterwards, so
                    // no explicit Open is needed here.
                    da.Fill(ds);
                    // Ds is assigned only on success; on failure the returned DataSetInfo has
                    // StrException set instead.
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBPermissionDAO.cs SelectCategories", ex.Message);
                    dsinfo.StrException = "查询类别权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询用户的类别权限
        /// </summary>
        public DataSetInfo SelectCategories(string strStaffid)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Returns the same columns in the same order as the parameterless overload,
                // narrowed to one staff id.
                cmd.CommandText = "select sb_permission.*,sb_categories.categories AS categoriesname  from [sb_permission] LEFT JOIN sb_categories ON sb_permission.categories=sb_categories.number WHERE sb_permission.staffid=@staffid Order by sb_permission.categories";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                // The adapter runs the command on conn, which Fill opens and closes just as in the
                // overload above.
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBPermissionDAO.cs SelectCategories", ex.Message);
                    dsinfo.StrException = "查询类别权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 判断用户有几个类别同一种类型的类别
        /// </summary>
        public int TypeRows(string strStaffid,string Type)
        {
            int rows = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Although this is a LEFT JOIN, the condition on sb_categories.type drops
                // permission rows without a matching category, because their type is NULL. For
                // example, three rows for a staff id, two in categories of type A and one with no
                // category, give 2 for type A.
                cmd.CommandText = "select Count(*) from [sb_permission] LEFT JOIN sb_categories ON sb_permission.categories=sb_categories.number WHERE sb_permission.staffid=@staffid AND sb_categories.type=@type";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@type", Type);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    object o = cmd.ExecuteScalar();
                    if (o != null)
                    {
                        rows = Convert.ToInt32(o);
                    }
                    conn.Close();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBPermissionDAO.cs TypeRows", ex.Message);
                    // A failure returns 0, following the same convention as Rows.
                    return rows;
                }
            }
            return rows;
        }

        /// <summary>
        /// 查询用户的类别权限下同类型的所有类别
        /// </summary>
        public DataSetInfo SelectCategories(string strStaffid, string strType)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Uses the same type filter as TypeRows, so for the same arguments the row count
                // here matches what TypeRows returns, provided the data does not change between
                // the two calls.
                cmd.CommandText = "select sb_permission.*,sb_categories.categories AS categoriesname from [sb_permission] LEFT JOIN [sb_categories] ON sb_permission.categories =sb_categories.number  WHERE sb_permission.staffid=@staffid AND sb_categories.type=@type Order by sb_permission.categories";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@type", strType);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // All three SelectCategories overloads use this same log label, so the log
                    // alone does not show which overload failed.
                    exlog.InsException("SBPermissionDAO.cs SelectCategories", ex.Message);
                    dsinfo.StrException = "查询类别权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
