/*
 * Reads and writes rows of the rl_editworkexperience table, which holds staff requests to change
 * work-experience entries together with a review status in the checked column and a checkedmark
 * flag. Each public method builds its own connection from the decrypted "lsstring" connection
 * string, runs one parameterized statement, and releases the connection when its using block ends.
 * Queries return a datasetinfo and writes return a transitinfo; on any exception the method logs a
 * label and the message through exlog and returns a fixed text in strException instead of
 * throwing. Status '未审核' marks a pending request and '审核通过' an approved one. Only selectList and
 * selectListA filter on checkedmark 'T', which update_Checkedmark sets.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;


namespace RL.DAL_SQL
{
    public class rl_editworkexperienceDAO
    {
        /// <summary>
        /// Both result holders are replaced with a new object at the start of every method that
        /// uses them, so an object already handed to a caller isn't changed by a later call on the
        /// same instance.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();

        /// <summary>
        /// exlog records the label string given in each catch block plus the exception message;
        /// callers only see the fixed text in strException, so the log is where the real cause
        /// appears, under that label.
        /// </summary>
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// Every method passes the configured "lsstring" value through Decryplssting, and only the
        /// result is given to SqlConnection.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// Returns this staff number's pending ('未审核') requests, highest id first, with no row cap,
        /// unlike selectediteditworkexperienceStaff. On failure ds is not assigned and strException
        /// holds the message.
        /// </summary>
        public datasetinfo selectediteditworkexperienceStaffA(string staffnumber)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from rl_editworkexperience where staffnumber=@staffnumber AND checked='未审核' order by [id] desc";
                cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                da.SelectCommand = cmd;
                try
                {
                    // Fill opens the closed connection itself and closes it again afterwards,
                    // which is why the query methods never call Open. The rows land in
                    // ds.Tables[0]; with no match that table still exists with zero rows.
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs selectediteditworkexperience_staff", err.Message);
                    dsinfo.strException = "查询记录异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Returns at most 100 of the staff number's requests whose status is neither pending nor
        /// approved, highest id first. A NULL checked value fails both != tests, so such rows never
        /// appear here.
        /// </summary>
        public datasetinfo selectediteditworkexperienceStaff(string staffnumber)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select TOP 100 * from rl_editworkexperience  where staffnumber=@staffnumber AND checked!='未审核' AND checked!='审核通过' order by [id] desc";
                cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs selectediteditworkexperienceStaff", err.Message);
                    dsinfo.strException = "查询记录异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Pending requests of one staff number that also carry the given checkedmark. For example,
        /// ("1002", "T") returns only the 1002 rows still '未审核' and already marked 'T'. There is no
        /// ORDER BY, so row order is left to the server.
        /// </summary>
        public datasetinfo selectediteditworkexperienceMark(string staffnumber, string strCheckedmark)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from rl_editworkexperience where checked='未审核' AND checkedmark=@checkedmark AND staffnumber=@staffnumber";
                cmd.Parameters.AddWithValue("@checkedmark", strCheckedmark);
                cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs selectediteditworkexperienceMark", err.Message);
                    dsinfo.strException = "查询记录异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Same as the two-argument overload but without the checkedmark filter: every pending
        /// request of the staff number, in no set order.
        /// </summary>
        public datasetinfo selectediteditworkexperienceMark(string staffnumber)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from rl_editworkexperience where checked='未审核' AND staffnumber=@staffnumber";
                cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs selectediteditworkexperienceMark", err.Message);
                    dsinfo.strException = "查询记录异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Adds one request row with all values as passed; the caller chooses strchecked and
        /// strCheckedmark, and only edittime is filled here. On success the affected-row count goes
        /// to rowsnum, not rowscount, which the update methods use, so callers must read the
        /// matching field.
        /// </summary>
        public transitinfo inseditworkexperience(string staffnumber, string staffname, string department, string datestar, string dateend ,string workplace, string post, string remark, string strchecked, string strCheckedmark)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO rl_editworkexperience (staffnumber,staffname,department,datestar,dateend,workplace,post,remark,edittime,checked,checkedmark) VALUES(@staffnumber,@staffname,@department,@datestar,@dateend,@workplace,@post,@remark,@edittime,@checked,@checkedmark)";
                cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                cmd.Parameters.AddWithValue("@staffname", staffname);
                cmd.Parameters.AddWithValue("@department", department);
                // datestar and dateend are passed to AddWithValue as strings, so they reach the
                // server as nvarchar, and any conversion to the column type happens there.
                cmd.Parameters.AddWithValue("@datestar", datestar);
                cmd.Parameters.AddWithValue("@dateend", dateend);
                cmd.Parameters.AddWithValue("@workplace", workplace);
                cmd.Parameters.AddWithValue("@post", post);
                cmd.Parameters.AddWithValue("@remark", remark);
                // edittime is the application server's local clock at insert time, not a value
                // from the caller or from the database.
                cmd.Parameters.AddWithValue("@edittime", DateTime.Now);   
                cmd.Parameters.AddWithValue("@checked", strchecked);
                cmd.Parameters.AddWithValue("@checkedmark", strCheckedmark);

                try
                {
                    // conn was just created in the using statement, so it is Closed here and Open
                    // always runs.
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // On failure rowsnum isn't set and strException carries the message, so
                    // callers should check strException before trusting rowsnum.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs insediteditworkexperience", err.Message);
                    trinfo.strException = "添加记录异常。";
                }
            }
            return trinfo;

        }

        /// <summary>
        /// Looks up requests by id whatever their status; an unknown id gives a table with zero
        /// rows.
        /// </summary>
        public datasetinfo selecteditworkexperience_id(string strid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from rl_editworkexperience where id=@id";
                cmd.Parameters.AddWithValue("@id", strid);
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs selecteditworkexperience_id", err.Message);
                    dsinfo.strException = "查询记录异常。";
                }
            }            
            return dsinfo;
        }

        /// <summary>
        /// Deletes by id whatever the request's status, approved ones included; rowsnum is the
        /// number of rows removed, 0 when no id matches.
        /// </summary>
        public transitinfo deleditworkexperience(string strid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE rl_editworkexperience WHERE id=@id";
                cmd.Parameters.AddWithValue("@id", strid);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs deleditworkexperience", err.Message);
                    trinfo.strException = "删除记录异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Deletes only the staff number's pending requests, so reviewed ones stay; rowsnum reports
        /// how many were removed.
        /// </summary>
        public transitinfo deleditworkexperience_staff(string strStaffnumber)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE rl_editworkexperience WHERE checked='未审核' AND staffnumber=@staffnumber";
                cmd.Parameters.AddWithValue("@staffnumber", strStaffnumber);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                    // The using block would also close the connection. This call only ends it
                    // sooner and is skipped when ExecuteNonQuery throws.
                    conn.Close();
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs deleditworkexperience_staff", err.Message);
                    trinfo.strException = "删除记录异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Review list for one department and one status, limited to rows whose checkedmark is 'T',
        /// lowest id first. strStaff matches either an exact staffnumber or any staffname
        /// containing it: with "Li", a row with staffnumber "Li" and a row with staffname "Lin"
        /// both qualify.
        /// </summary>
        public datasetinfo selectList(string strStaff, string strDepartment, string strChecked)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from rl_editworkexperience where [department]=@department AND checked=@checked AND checkedmark='T' AND ([staffnumber]=@staffid OR [staffname] LIKE @staff) order by [id]";
                cmd.Parameters.AddWithValue("@department", strDepartment);
                cmd.Parameters.AddWithValue("@checked", strChecked);
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                // The wildcards are added here, so an empty strStaff becomes "%%" and matches
                // every row with a non-NULL staffname. Any % or _ in strStaff also acts as a
                // wildcard.
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs selectList", err.Message);
                    dsinfo.strException = "查询记录异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Same search as the three-argument overload but across all departments.
        /// </summary>
        public datasetinfo selectList(string strStaff, string strChecked)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from rl_editworkexperience where checked=@checked AND checkedmark='T' AND ([staffnumber]=@staffid OR [staffname] LIKE @staff) order by [id]";
                cmd.Parameters.AddWithValue("@checked", strChecked);
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs selectList", err.Message);
                    dsinfo.strException = "查询记录异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Lists rows marked 'T' whose status is neither pending nor approved, with strStaff
        /// matched as in selectList. Rows with a NULL status are excluded by the != tests.
        /// </summary>
        public datasetinfo selectListA(string strStaff)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from rl_editworkexperience where checked!='未审核' AND checked!='审核通过' AND  checkedmark='T' AND ([staffnumber]=@staffid OR [staffname] LIKE @staff) order by [id]";
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs selectListA", err.Message);
                    dsinfo.strException = "查询记录异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// The one-argument selectListA limited to one department; strStaff keeps the
        /// exact-number-or-name-substring match.
        /// </summary>
        public datasetinfo selectListA(string strStaff, string strDepartment)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from rl_editworkexperience where [department]=@department AND checked!='未审核' AND checked!='审核通过' AND checkedmark='T' AND ([staffnumber]=@staffid OR [staffname] LIKE @staff) order by [id]";
                cmd.Parameters.AddWithValue("@department", strDepartment);
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs selectListA", err.Message);
                    dsinfo.strException = "查询记录异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Sets checkedmark on one request by id. This mark decides whether a row can appear in
        /// selectList and selectListA, which only return checkedmark 'T'. The count goes to
        /// rowscount and is 0 when the id doesn't exist.
        /// </summary>
        public transitinfo update_Checkedmark(string strId, string strCheckedmark)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE rl_editworkexperience SET checkedmark=@checkedmark WHERE id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                cmd.Parameters.AddWithValue("@checkedmark", strCheckedmark);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs update_Checkedmark", err.Message);
                    trinfo.strException = "更新数据异常。";
                }
            }
            return trinfo;
        }


        /// <summary>
        /// Updates only the pending ('未审核') rows of this staff number, so requests reviewed
        /// earlier keep their review. All of them get the same manager, status and managetime.
        /// rowscount is the number of rows touched, 0 when the staff number has none.
        /// </summary>
        public transitinfo update_Checked(string strManager, string strChecked, string strStaffnumber)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE rl_editworkexperience SET manager=@manager,checked=@checked,managetime=@managetime WHERE staffnumber=@staffnumber AND checked='未审核'";
                cmd.Parameters.AddWithValue("@staffnumber", strStaffnumber);
                cmd.Parameters.AddWithValue("@manager", strManager);
                cmd.Parameters.AddWithValue("@checked", strChecked);
                // A single DateTime.Now is taken from the application server's clock, so every row
                // this call updates gets the same managetime.
                cmd.Parameters.AddWithValue("@managetime", DateTime.Now);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_editworkexperienceDAO.cs update_Checked", err.Message);
                    trinfo.strException = "更新数据异常。";
                }
            }
            return trinfo;
        }

    }
}
