/*
 * Reads and writes the sy_lab table: inserting, deleting and updating labs, listing them with
 * optional filters on categories and manager id, counting matches and checking whether a lab name
 * is taken. Each method builds its own SqlConnection from the string returned by
 * configstringDAO.DecryptLsString(), and the using block disposes it on return, so no connection
 * lives between calls. All caller values reach SQL as parameters. Failures are not thrown: each
 * catch logs the message through exlog.InsException with a text tag and puts a message in
 * StrException of the returned TransitInfo or DataSetInfo, except RowsLab, which returns 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace SY.DAL_SQL
{
    public class SYLabDAO
    {
        /// <summary>
        /// Only Rows uses this field, passing mg.Cu() as the format provider of its count
        /// conversion.
        /// </summary>
        readonly Mg mg = new Mg();
        /// <summary>
        /// Result holder for Ins, Del, Rows and Up; each replaces it with a new TransitInfo on
        /// entry, so a call never returns a message or row count left over from an earlier call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Result holder for the query methods, replaced with a new DataSetInfo at the start of
        /// each call for the same reason as trinfo.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Receives a text tag and the exception message from every catch block; the tags, such as
        /// "sy_labDAO.cs inslab", differ from the method names and two queries share the tag
        /// "selectlab".
        /// </summary>
        readonly LSExceptionDAO exlog = new LSExceptionDAO();
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        #region 增
        /// <summary>
        /// 插入实验室。
        /// </summary>
        public TransitInfo Ins(string strLabname, string strLabmanagerid, string strLabmanagername, string strDays, string strLabclassnum, string strCategories)
        {
            trinfo = new TransitInfo();
            // The using block closes the connection on every exit, including the early return
            // inside catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Ins does not check for an existing lab of the same name; that check is the
                // separate Rows method.
                cmd.CommandText = "INSERT INTO sy_lab (labname,labmanagerid,labmanagername,days,labclassnum,categories) VALUES (@labname,@labmanagerid,@labmanagername,@days,@labclassnum,@categories)";
                cmd.Parameters.AddWithValue("@labname", strLabname);
                cmd.Parameters.AddWithValue("@labmanagerid", strLabmanagerid);
                cmd.Parameters.AddWithValue("@labmanagername", strLabmanagername);
                cmd.Parameters.AddWithValue("@days", strDays);
                cmd.Parameters.AddWithValue("@labclassnum", strLabclassnum);
                cmd.Parameters.AddWithValue("@categories", strCategories);
                try
                {
                    // A freshly built connection is always closed here, so this just opens it
                    // before the command runs.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows is assigned only when the statement runs; for one inserted row
                    // it is 1.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // On failure SuccessRows is left unassigned on this fresh object and only
                    // StrException tells the caller the insert failed.
                    exlog.InsException("sy_labDAO.cs inslab", ex.Message);
                    trinfo.StrException = "插入实验室异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 删
        /// <summary>
        /// 删除实验室。
        /// </summary>
        public TransitInfo Del(string strid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // T-SQL accepts DELETE without FROM. An id that matches no row deletes nothing and
                // raises no error, so SuccessRows is 0 with StrException unset.
                cmd.CommandText = "DELETE sy_lab where id=@id";
                cmd.Parameters.AddWithValue("@id", strid);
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
                    exlog.InsException("sy_labDAO.cs dellab", ex.Message);
                    trinfo.StrException = "删除实验室异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 查
        /// <summary>
        /// 查询所有实验室。
        /// </summary>
        public DataSetInfo SelectLab()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // Unfiltered list sorted by labname. SqlDataAdapter.Fill opens a closed connection
                // itself and closes it again, which is why the query methods never call Open.
                SqlDataAdapter sda = new SqlDataAdapter("select * from [sy_lab] order by labname", conn);
                DataSet ds = new DataSet();
                try
                {
                    // On success Ds holds one table with every sy_lab column; when no labs exist
                    // that table is empty rather than missing.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labDAO.cs selectlab", ex.Message);
                    dsinfo.StrException = "查询所有实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询实验室。
        /// </summary>
        public DataSetInfo SelectLab(string strCategories)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Filters on categories only; a category with no labs yields an empty table, not
                // an error.
                cmd.CommandText = "select * from [sy_lab] where categories=@categories order by labname";
                cmd.Parameters.AddWithValue("@categories", strCategories);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labDAO.cs selectlab", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询实验室。
        /// </summary>
        public DataSetInfo SelectLab(string strManagerid,string strCategories)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same filter as RowsLab, so for the same arguments its count equals the number of
                // rows this query returns, unless the table changes between the two calls.
                cmd.CommandText = "select * from [sy_lab] where labmanagerid=@labmanagerid AND categories=@categories order by labname";
                cmd.Parameters.AddWithValue("@labmanagerid", strManagerid);
                cmd.Parameters.AddWithValue("@categories", strCategories);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labDAO.cs selectlab", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询记录数。
        /// </summary>
        public int RowsLab(string strManagerid, string strCategories)
        {
            // record stays 0 when the query fails, so a failure looks the same to the caller as no
            // matching labs.
            int record = 0;
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select COUNT(*) from [sy_lab] where labmanagerid=@labmanagerid AND categories=@categories";
                cmd.Parameters.AddWithValue("@labmanagerid", strManagerid);
                cmd.Parameters.AddWithValue("@categories", strCategories);
                
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // COUNT(*) always yields one row, with 0 when nothing matches, so obj is
                    // normally non-null.
                    object obj= cmd.ExecuteScalar();
                    if(obj!=null)
                        record =Convert.ToInt16(obj);
                }
                catch (Exception e)
                {
                    exlog.InsException("sy_labDAO.cs RowsLab", e.Message);
                    return record;
                }
            }
            return record;
        }

        /// <summary>
        /// 查询实验室。
        /// </summary>
        public DataSetInfo SelectLabA(string strlab)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Exact match on labname; every row with that name is returned, as nothing here
                // enforces unique names.
                cmd.CommandText = "select * from [sy_lab] where labname=@labname order by labname";
                cmd.Parameters.AddWithValue("@labname", strlab);
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sda.SelectCommand = cmd;
                try
                {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labDAO.cs selectlab_lab", ex.Message);
                    dsinfo.StrException = "查询实验室异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 检查实验室名称是否有重复。
        /// </summary>
        public TransitInfo Rows(string strLabname)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Counts labs whose name equals strLabname exactly under the database's collation.
                cmd.CommandText = "select count(*) from sy_lab where labname=@labname";
                cmd.Parameters.AddWithValue("@labname", strLabname);
                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    int intCnt = Convert.ToInt32(cmd.ExecuteScalar(), mg.Cu());
                    // Any count above 0 marks a duplicate even though nothing failed: one existing
                    // lab with the name gives intCnt 1 and sets StrException, while 0 leaves
                    // StrException unset, which is the "name is free" result.
                    if (intCnt > 0)
                    {
                        trinfo.StrException = "实验室名称有重复。";
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labDAO.cs selectconn", ex.Message);
                    // A failed query also sets StrException, so a caller that only tests whether
                    // StrException is set treats a failed check like a duplicate name.
                    trinfo.StrException = "实验室名称查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 改
        /// <summary>
        /// 修改实验室信息。
        /// </summary>
        public TransitInfo Up(string strLabmanagerid, string strLabmanagername,string strDays,string strLabclassnum, string strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Only manager, days and labclassnum change; labname and categories keep the
                // values set by Ins, so no duplicate-name check is needed here.
                cmd.CommandText = "UPDATE sy_lab SET labmanagerid=@labmanagerid,labmanagername=@labmanagername,days=@days,labclassnum=@labclassnum where id=@id";
                cmd.Parameters.AddWithValue("@labmanagerid", strLabmanagerid);
                cmd.Parameters.AddWithValue("@labmanagername", strLabmanagername);
                cmd.Parameters.AddWithValue("@days", strDays);
                cmd.Parameters.AddWithValue("@labclassnum", strLabclassnum);
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // An id matching no row gives SuccessRows 0 with no StrException.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("sy_labDAO.cs updatelab", ex.Message);
                    trinfo.StrException = "修改实验室异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion
    }
}
