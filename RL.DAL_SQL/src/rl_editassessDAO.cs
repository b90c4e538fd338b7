/*
 * Reads, inserts, deletes and updates rows of the rl_editassess table, which holds staff
 * assessment entries with a years value, an assessment text, an edit time, a checked status and
 * manager fields. Every method opens its own SqlConnection from the decrypted "lsstring"
 * connection string and runs one parameterised command. Each returns either a datasetinfo holding
 * a filled DataSet or a transitinfo holding an affected-row count. Errors are not thrown to the
 * caller: the catch blocks pass the message to ls_exception.insexception and put a Chinese text
 * into strException, so callers must check that field. The checked column drives the lifecycle:
 * inseditassess writes an entry with a caller-given status, the Staff queries list it by status,
 * and update_Checked later stamps the manager, the new status and managetime.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;


using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace RL.DAL_SQL
{

    public class rl_editassessDAO
    {
        /// <summary>
        /// Shared result holders. Each query method replaces dsinfo with a fresh object and each
        /// write method replaces trinfo, so a result the caller already holds is never changed by a
        /// later call.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();

        /// <summary>
        /// exlog records failures and configstringDAO decrypts the stored connection string before
        /// every connection is built.
        /// </summary>
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary> 查询员工考核信息 staff </summary>
        public datasetinfo selecteditassessStaff(string staffnumber,string strChecked)
        {
            // A fresh holder is needed here because a failed Fill leaves ds unassigned. Reusing
            // the previous object could hand back an earlier query's rows together with the new
            // error text.
            dsinfo = new datasetinfo();
            // The using block disposes the connection on both the normal path and the early return
            // in the catch.
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqldap = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                // Returns at most 100 rows for one staff number with an exact status match,
                // ordered by descending id. Because of the ordering, the 100 rows kept are the
                // ones with the highest ids.
                sqlcomm.CommandText = "select TOP 100 * from rl_editassess where staffnumber=@staffnumber AND checked=@checked order by [id] desc";
                sqlcomm.Parameters.AddWithValue("@staffnumber", staffnumber);
                sqlcomm.Parameters.AddWithValue("@checked", strChecked);

                sqldap.SelectCommand = sqlcomm;
                try
                {
                    // Fill opens the closed connection itself and closes it again, so no explicit
                    // Open is needed on the read paths, unlike the write methods below.
                    sqldap.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exstr)
                {
                    // Only the exception message is logged, not the stack trace. The label passed
                    // here also appears in selecteditassessStaffB and selecteditassessStaffA, so
                    // log entries from the three methods share one label.
                    exlog.insexception("rl_editassessDAO.cs selecteditarchivaldata_staff", exstr.Message);
                    // On failure dsinfo.ds is not set by this method, so strException is the
                    // signal the caller should test before reading ds.
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary> 查询员工考核信息 staff </summary>
        public datasetinfo selecteditassessStaffB(string staffnumber)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqldap = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                // The status is fixed to 未审核 instead of passed in, and there is no TOP limit.
                // Every pending row for the staff number is returned, newest id first.
                sqlcomm.CommandText = "select * from rl_editassess  where staffnumber=@staffnumber AND checked='未审核' order by [id] desc";
                sqlcomm.Parameters.AddWithValue("@staffnumber", staffnumber);

                sqldap.SelectCommand = sqlcomm;
                try
                {
                    sqldap.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exstr)
                {
                    exlog.insexception("rl_editassessDAO.cs selecteditarchivaldata_staff", exstr.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        public datasetinfo selecteditassessStaffA(string staffnumber)
        {
            // Same pattern as selecteditassessStaff, with the status rule built into the SQL
            // instead of taken from a parameter.
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqldap = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                // Keeps rows whose status is neither 未审核 nor 审核通过, capped at 100 by descending id.
                // Under standard SQL comparison, rows whose checked is NULL fail both != tests and
                // are also left out.
                sqlcomm.CommandText = "select TOP 100 * from rl_editassess where staffnumber=@staffnumber AND checked!='未审核' AND checked!='审核通过' order by [id] desc";
                sqlcomm.Parameters.AddWithValue("@staffnumber", staffnumber);

                sqldap.SelectCommand = sqlcomm;
                try
                {
                    sqldap.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exstr)
                {
                    exlog.insexception("rl_editassessDAO.cs selecteditarchivaldata_staff", exstr.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Inserts one entry and reports the affected count in trinfo.rowsnum, which is 1 on
        /// success. The caller supplies the initial checked value; nothing here forces a particular
        /// status.
        /// </summary>
        public transitinfo inseditassess(string staffnumber, string staffname, string department, string strYears, string strAssess, string strchecked)
        {
            trinfo = new transitinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                sqlcomm.CommandType = CommandType.Text;
                sqlcomm.CommandText = "INSERT INTO  rl_editassess " +
                                      "(staffnumber,staffname,department,years,assess,edittime,checked) " +
                                      "VALUES(@staffnumber,@staffname,@department,@years,@assess,@edittime,@checked)";
                sqlcomm.Parameters.AddWithValue("@staffnumber", staffnumber);
                sqlcomm.Parameters.AddWithValue("@staffname", staffname);
                sqlcomm.Parameters.AddWithValue("@department", department);
                sqlcomm.Parameters.AddWithValue("@years", strYears);
                sqlcomm.Parameters.AddWithValue("@assess", strAssess);
                // The edit time comes from the application machine's local clock at the moment the
                // parameters are built, not from the database server.
                sqlcomm.Parameters.AddWithValue("@edittime", System.DateTime.Now);
                sqlcomm.Parameters.AddWithValue("@checked", strchecked);
                try
                {
                    // ExecuteNonQuery, unlike Fill, needs an open connection. The connection is
                    // freshly created and therefore always Closed at this point, so Open always
                    // runs.
                    if (sqlconnect.State == ConnectionState.Closed)
                    {
                        sqlconnect.Open();
                    }
                    // If Open or the insert throws, rowsnum is never assigned by this method.
                    // Callers should test strException rather than rely on the count alone.
                    trinfo.rowsnum = sqlcomm.ExecuteNonQuery();
                }
                catch (Exception exstr)
                {
                    exlog.insexception("rl_editassessDAO.cs inseditassess", exstr.Message);
                    trinfo.strException = "添加记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Looks up a single entry by id. The id is passed as a string and left for SQL Server to
        /// compare with the id column, so a value that cannot be compared fails in Fill and takes
        /// the catch path.
        /// </summary>
        public datasetinfo selecteditassess_id(string strid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqldap = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                // An unknown id is not an error: the DataSet comes back with an empty table and
                // strException unset.
                sqlcomm.CommandText = "select  * from rl_editassess  where id=@id";
                sqlcomm.Parameters.AddWithValue("@id", strid);

                sqldap.SelectCommand = sqlcomm;
                try
                {
                    sqldap.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exstr)
                {
                    exlog.insexception("rl_editassessDAO.cs selecteditassess_id", exstr.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Deletes one entry by id. rowsnum reports how many rows were removed, so 0 means no row
        /// had that id and no error is raised for it.
        /// </summary>
        public transitinfo deleditassess(string strid)
        {
            trinfo = new transitinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                sqlcomm.CommandType = CommandType.Text;
                sqlcomm.CommandText = "DELETE rl_editassess WHERE id=@id";
                sqlcomm.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (sqlconnect.State == ConnectionState.Closed)
                    {
                        sqlconnect.Open();
                    }
                    // Like the insert, this relies on the Open above, because ExecuteNonQuery does
                    // not open the connection itself.
                    trinfo.rowsnum = sqlcomm.ExecuteNonQuery();
                }
                catch (Exception exstr)
                {
                    exlog.insexception("rl_editassessDAO.cs deleditassess", exstr.Message);
                    trinfo.strException = "删除记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Search across staff entries that are neither 未审核 nor 审核通过, filtered by year and
        /// department. This overload and the following selectList variants share one pattern; each
        /// drops or adds one exact-match filter.
        /// </summary>
        public datasetinfo selectList(string strStaff, string strDepartment, string strYears)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqldap = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                // The staff term matches either an exact staff number or any staff name containing
                // it. Year and department must match exactly. The result has no TOP limit.
                sqlcomm.CommandText = "select * from rl_editassess where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND [years]=@years AND [department]=@department order by [id] desc";
                sqlcomm.Parameters.AddWithValue("@staffnumber", strStaff);
                // The wildcards are added around the term. For example, "Li" becomes "%Li%" and
                // matches any name containing Li. An empty term becomes "%%", which matches every
                // non-NULL name, so only the other filters remain in effect.
                sqlcomm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcomm.Parameters.AddWithValue("@years", strYears);
                sqlcomm.Parameters.AddWithValue("@department", strDepartment);

                sqldap.SelectCommand = sqlcomm;
                try
                {
                    sqldap.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exstr)
                {
                    exlog.insexception("rl_editassessDAO.cs selectList", exstr.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Same search as selectList(staff, department, years) but without the year filter.
        /// </summary>
        public datasetinfo selectListD(string strStaff, string strDepartment)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqldap = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                sqlcomm.CommandText = "select * from rl_editassess where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND [department]=@department order by [id] desc";
                sqlcomm.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcomm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcomm.Parameters.AddWithValue("@department", strDepartment);

                sqldap.SelectCommand = sqlcomm;
                try
                {
                    sqldap.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exstr)
                {
                    // The log label is shared with every selectList variant, so log entries do not
                    // say which variant failed.
                    exlog.insexception("rl_editassessDAO.cs selectList", exstr.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Same search as the three-argument selectList but without the department filter.
        /// </summary>
        public datasetinfo selectListY(string strStaff, string strYears)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqldap = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                // The staff term is still matched both as an exact number and as a name fragment,
                // and only the year is constrained as an exact match.
                sqlcomm.CommandText = "select * from rl_editassess  where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND [years]=@years order by [id] desc";
                sqlcomm.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcomm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcomm.Parameters.AddWithValue("@years", strYears);

                sqldap.SelectCommand = sqlcomm;
                try
                {
                    sqldap.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exstr)
                {
                    exlog.insexception("rl_editassessDAO.cs selectList", exstr.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Broadest variant: only the staff term and the two excluded statuses apply, with no year
        /// or department filter.
        /// </summary>
        public datasetinfo selectList(string strStaff)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqldap = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                sqlcomm.CommandText = "select * from rl_editassess  where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' order by [id] desc";
                sqlcomm.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcomm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");

                sqldap.SelectCommand = sqlcomm;
                try
                {
                    sqldap.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exstr)
                {
                    exlog.insexception("rl_editassessDAO.cs selectList", exstr.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Adds an exact status filter to the full year and department search.
        /// </summary>
        public datasetinfo selectListC(string strStaff, string strDepartment, string strYears, string strChecked)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqldap = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                // The status must also pass the two != tests. A @checked value of 未审核 or 审核通过 can
                // therefore never match, and the result is empty for those two inputs.
                sqlcomm.CommandText = "select * from rl_editassess where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND [years]=@years AND [department]=@department AND checked=@checked order by [id] desc";
                sqlcomm.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcomm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcomm.Parameters.AddWithValue("@years", strYears);
                sqlcomm.Parameters.AddWithValue("@department", strDepartment);
                sqlcomm.Parameters.AddWithValue("@checked", strChecked);

                sqldap.SelectCommand = sqlcomm;
                try
                {
                    sqldap.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exstr)
                {
                    exlog.insexception("rl_editassessDAO.cs selectList", exstr.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Status and department variant, without the year filter. The same status rule applies:
        /// passing either excluded status returns no rows.
        /// </summary>
        public datasetinfo selectListCD(string strStaff, string strDepartment, string strChecked)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqldap = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                sqlcomm.CommandText = "select * from rl_editassess where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND [department]=@department AND checked=@checked order by [id] desc";
                sqlcomm.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcomm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcomm.Parameters.AddWithValue("@department", strDepartment);
                sqlcomm.Parameters.AddWithValue("@checked", strChecked);

                sqldap.SelectCommand = sqlcomm;
                try
                {
                    sqldap.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exstr)
                {
                    exlog.insexception("rl_editassessDAO.cs selectList", exstr.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Status and year variant, without the department filter. As in selectListC, a status
        /// equal to one of the two excluded values returns no rows.
        /// </summary>
        public datasetinfo selectListCY(string strStaff, string strYears,string strChecked)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqldap = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                sqlcomm.CommandText = "select * from rl_editassess where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND [years]=@years AND checked=@checked order by [id] desc";
                sqlcomm.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcomm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcomm.Parameters.AddWithValue("@years", strYears);
                sqlcomm.Parameters.AddWithValue("@checked", strChecked);

                sqldap.SelectCommand = sqlcomm;
                try
                {
                    sqldap.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exstr)
                {
                    exlog.insexception("rl_editassessDAO.cs selectList", exstr.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Status-only variant of the staff search, without year or department filters. Of all the
        /// variants it applies the fewest filters besides the staff term.
        /// </summary>
        public datasetinfo selectListC(string strStaff, string strChecked)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqldap = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                sqlcomm.CommandText = "select * from rl_editassess where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND checked=@checked order by [id] desc";
                sqlcomm.Parameters.AddWithValue("@staffnumber", strStaff);
                sqlcomm.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sqlcomm.Parameters.AddWithValue("@checked", strChecked);

                sqldap.SelectCommand = sqlcomm;
                try
                {
                    sqldap.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception exstr)
                {
                    exlog.insexception("rl_editassessDAO.cs selectList", exstr.Message);
                    dsinfo.strException = "查询记录异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Records a review decision on one entry. It sets the manager, the new status, and
        /// managetime from the application clock, all in a single UPDATE keyed by id.
        /// </summary>
        public transitinfo update_Checked(string strId, string strManager, string strChecked)
        {
            trinfo = new transitinfo();
            using (SqlConnection sqlconnect = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcomm = sqlconnect.CreateCommand();
                sqlcomm.CommandType = CommandType.Text;
                // No status guard is applied in the WHERE clause, so an entry with any current
                // status can be overwritten. A missing id updates 0 rows without raising an error.
                sqlcomm.CommandText = "UPDATE rl_editassess SET manager=@manager,checked=@checked,managetime=@managetime WHERE id=@id";
                sqlcomm.Parameters.AddWithValue("@id", strId);
                sqlcomm.Parameters.AddWithValue("@manager", strManager);
                sqlcomm.Parameters.AddWithValue("@checked", strChecked);
                sqlcomm.Parameters.AddWithValue("@managetime", System.DateTime.Now);
                try
                {
                    if (sqlconnect.State == ConnectionState.Closed)
                    {
                        sqlconnect.Open();
                    }
                    // The count is stored in rowscount, not rowsnum as in inseditassess and
                    // deleditassess, so callers of this method must read that field instead.
                    trinfo.rowscount = sqlcomm.ExecuteNonQuery();
                }
                catch (Exception exstr)
                {
                    exlog.insexception("rl_editassessDAO.cs update_Checked", exstr.Message);
                    // As in the other write methods, rowscount stays at whatever the fresh
                    // transitinfo held when the update fails, and strException carries the
                    // failure.
                    trinfo.strException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
