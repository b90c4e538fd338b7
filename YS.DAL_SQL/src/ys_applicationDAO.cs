/*
 * Reads and writes rows of the ys_application table, plus one lookup joined with ys_operation, and
 * returns results wrapped in transitinfo (writes) or datasetinfo (reads) instead of throwing.
 * Every method follows the same path: it resets the matching result field, builds a SqlConnection
 * from the "lsstring" configuration entry passed through configstringDAO.Decryplssting, binds all
 * caller values as parameters, and runs the command inside try. Writes report either the new
 * identity value in strTable or an affected-row count in rowsnum, and reads put the filled DataSet
 * in ds. Any database exception is logged through exlog.insexception with a "file method" tag and
 * the message, and the caller sees only a fixed text in strException, so callers must test that
 * field rather than catch. The methods do not depend on one another and need no call order; each
 * opens and disposes its own connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Text;

namespace YS.DAL_SQL
{
    public class ys_applicationDAO
    {
        /// <summary>
        /// Result holder for the write methods; it is replaced with a new object at the start of
        /// each call, so an object returned earlier is not changed by a later call on the same
        /// instance.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Result holder for the read methods, replaced per call in the same way as trinfo.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Shared logger; every catch block passes it a "ys_applicationDAO.cs method" tag and the
        /// exception message, and nothing else about the exception is kept.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Used only to turn the "lsstring" connection string from configuration into the text
        /// handed to SqlConnection through Decryplssting; every method builds a new connection this
        /// way.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();


        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insapplication(string staffid, string staffname, string department, string categories,
            string name, string pagetype, string pagedouble, Int32 eachnumber, Int32 copyiesnumber, Int32 pagenumber, string folder, string filename, string state)
        {
            // A fresh holder per call means a strException set by an earlier failed call cannot
            // carry over into this result.
            trinfo = new GARTATRO.Model.transitinfo();
            // The configuration lookup and Decryplssting run before the try block, so a failure
            // there reaches the caller instead of being logged; the using block disposes the
            // connection on every exit, including the early return in catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Two statements in one batch: the INSERT produces no result set, so ExecuteScalar
                // receives the value of SELECT SCOPE_IDENTITY(), the identity generated by this
                // insert in this scope rather than by triggers or other sessions.
                cmd.CommandText = "INSERT INTO ys_application (applicationtime,staffid,staffname,department,categories,name,pagetype,pagedouble,eachnumber,copyiesnumber,pagenumber,folder,filename,state) VALUES " +
                    "(@applicationtime,@staffid,@staffname,@department,@categories,@name,@pagetype,@pagedouble,@eachnumber,@copyiesnumber,@pagenumber,@folder,@filename,@state); SELECT SCOPE_IDENTITY()";

                // The submission time comes from the clock of the machine running this code, not
                // from the caller, and is sent as text produced by DateTime.ToString() under the
                // current culture; the date-range queries below compare this column against
                // DateTime parameters.
                cmd.Parameters.AddWithValue("@applicationtime", DateTime.Now.ToString());
                cmd.Parameters.AddWithValue("@staffid", staffid);
                cmd.Parameters.AddWithValue("@staffname", staffname);
                cmd.Parameters.AddWithValue("@department", department);
                cmd.Parameters.AddWithValue("@categories", categories);
                cmd.Parameters.AddWithValue("@name", name);
                cmd.Parameters.AddWithValue("@pagetype", pagetype);
                cmd.Parameters.AddWithValue("@pagedouble", pagedouble);
                cmd.Parameters.AddWithValue("@eachnumber", eachnumber);
                cmd.Parameters.AddWithValue("@copyiesnumber", copyiesnumber);
                // pagenumber is stored exactly as passed; updatepaper, by contrast, recomputes it
                // as eachnumber times copyiesnumber.
                cmd.Parameters.AddWithValue("@pagenumber", pagenumber);
                cmd.Parameters.AddWithValue("@folder", folder);
                cmd.Parameters.AddWithValue("@filename", filename);
                cmd.Parameters.AddWithValue("@state", state);
                try
                {
                    // A connection created just above is always Closed, so this branch always
                    // opens it here.
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // strTable receives the new id as text, for example "57" when the generated
                    // identity is 57; rowsnum is not set by this method.
                    trinfo.strTable = cmd.ExecuteScalar().ToString();
                }
                catch (Exception ex)
                {
                    // Only ex.Message reaches the log; the exception type and stack trace are
                    // dropped.
                    exlog.insexception("ys_applicationDAO.cs insapplication", ex.Message);
                    trinfo.strException = "添加申请异常。";
                    // Returning here still disposes the connection through the using block; the
                    // caller tells failure apart only by strException being set, since strTable is
                    // never assigned on this path.
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询全部
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication()
        {
            // Read methods reset dsinfo the same way the write methods reset trinfo.
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // All rows in ascending id order, with no filter and no paging, so the result
                // grows with the table.
                cmd.CommandText = "select * from [ys_application] Order by id";
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    // SqlDataAdapter.Fill opens the closed connection itself and closes it again
                    // when done, which is why the read methods never call Open; the rows land in
                    // the first table of ds, named "Table" by default.
                    sda.Fill(ds);
                    // ds is assigned only after Fill succeeds, so on failure dsinfo.ds keeps
                    // whatever a new datasetinfo starts with.
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs selectapplication", ex.Message);
                    dsinfo.strException = "查询申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 根据用户查询记录
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication(string strStaffid,string strState)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Both filters are exact matches on ys_application columns; rows whose state is
                // NULL never match.
                cmd.CommandText = "select * from [ys_application] where staffid=@staffid AND state=@state Order by id";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@state", strState);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs selectapplication", ex.Message);
                    dsinfo.strException = "查询申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 根据用户查询记录(去掉重复)
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <param name="arrState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication(string strStaffid, string[] arrState)
        {
            // Builds one placeholder per state so each value can be bound as its own parameter
            // inside IN (...); for arrState {"A","B","C"} the loop yields
            // "@operation0,@operation1,@operation2,".
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < arrState.Length; i++)
            {
                sb.Append("@operation" + i + ",");
            }
            string str = sb.ToString();
            // Strips the trailing comma left by the loop, giving
            // "@operation0,@operation1,@operation2" in the example above; when the array has at
            // least one element the last character is always a comma, so the strip always happens.
            if (string.Equals(str.Substring(str.Length - 1, 1), ","))
            {
                //去掉,
                str = str.Substring(0, sb.ToString().Length - 1);
            }

            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Joins each application to its ys_operation rows through appid and filters on
                // ys_operation.staffid, not on the applicant columns of ys_application; an
                // application with several matching operation rows would otherwise appear once per
                // row, so DISTINCT collapses them. Unlike the other queries, results are ordered
                // by id descending.
                cmd.CommandText = "select distinct ys_application.* from ys_application ,ys_operation where ys_application.id = ys_operation.appid and ys_operation.staffid = @staffid and ys_operation.operation in ("+str+") order by ys_application.id desc";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                // Values are bound with the same index used for the placeholders, so @operationN
                // always holds arrState[N].
                for (int i = 0; i < arrState.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@operation" + i, arrState[i]);
                }
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs selectapplication", ex.Message);
                    dsinfo.strException = "查询申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 打印文印人查询
        /// </summary>
        /// <param name="arrDepartment"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication_depart(string[] arrDepartment,string strState)
        {
            // Builds an OR group with one placeholder per department. For two departments the loop
            // runs once and the final append closes the group as "( department=@department0 OR
            // department=@department1)"; for one department the loop does not run and the result
            // is "( department=@department0)".
            StringBuilder sb = new StringBuilder();
            if (arrDepartment.Length != 0)
            {
                sb.Append("(");
                for (int i = 0; i < arrDepartment.Length - 1; i++)
                {
                    sb.Append(" department=@department" + i + " OR");
                }
                sb.Append(" department=@department" + (arrDepartment.Length - 1) + ")");
            }
            string str = "";
            // With an empty array sb stays empty, str stays "", and the WHERE clause reduces to
            // the state test alone, so every department is returned; otherwise " AND " joins the
            // group to the state test.
            if (sb.ToString().Length > 0)
            {
               str = sb.ToString() +" AND ";
            }

            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The parentheses around the OR group matter because AND binds tighter than OR in
                // SQL; without them only the last department would be tied to the state filter.
                cmd.CommandText = "select * from [ys_application] where "+ str + " state=@state Order by id";
                cmd.Parameters.AddWithValue("@state", strState);
                // Values are bound under the same indexes used when the text was built, so
                // @departmentN holds arrDepartment[N].
                for (int i = 0; i < arrDepartment.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@department" + i, arrDepartment[i]);
                }
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs selectapplication_depart", ex.Message);
                    dsinfo.strException = "查询申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询状态
        /// </summary>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication_state(string strState)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // A single exact filter on state across all staff and departments.
                cmd.CommandText = "select * from [ys_application] where state=@state Order by id";
                cmd.Parameters.AddWithValue("@state", strState);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs selectapplication_state", ex.Message);
                    dsinfo.strException = "查询申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 根据用户查询去掉未提交记录
        /// </summary>
        /// <param name="staffid"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication_out(string staffid,string state)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Returns every state except the given one; because a comparison with NULL is
                // unknown in SQL, rows with a NULL state are left out as well.
                cmd.CommandText = "select * from [ys_application] where staffid=@staffid AND state!=@state Order by id";
                cmd.Parameters.AddWithValue("@staffid", staffid);
                cmd.Parameters.AddWithValue("@state", state);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs selectapplication_out", ex.Message);
                    dsinfo.strException = "查询申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 根据编号查询记录
        /// </summary>
        /// <param name="strId"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication_id(string strId)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // An unknown strId yields an empty table, not a strException.
                cmd.CommandText = "select * from [ys_application] where id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    // The log tag reads "selectApplication", so entries from this method are filed
                    // under that text rather than under selectapplication_id.
                    exlog.insexception("ys_applicationDAO.cs selectApplication", ex.Message);
                    dsinfo.strException = "查询申请异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询用户+部门+类别
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strCategories"></param>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication(string strStaff, string strDepartment, string strCategories, DateTime dtDateStar, DateTime dtDateEnd, string strState)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // All filters are combined with AND; the staff test accepts either an exact
                // staffid or a staffname containing the same text.
                cmd.CommandText = "select * from ys_application where state =@state AND [applicationtime]>=@dtDateStar AND [applicationtime]<@dtDateEnd AND ([staffid]=@staffid OR [staffname] LIKE @staff) AND [department]=@department AND [categories]=@categories order by [id]";
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                // The end date is moved one day forward and compared with <, which makes the end
                // day inclusive: an end value at midnight of day D becomes midnight of D+1, so a
                // row stamped late on D still passes. An end value that carries a time of day is
                // also shifted by a full day.
                cmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd.AddDays(1));
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                // Wrapping the text in % lets LIKE match it anywhere in staffname; for strStaff
                // "an", a staffid equal to "an" and any name containing "an" both qualify. With an
                // empty strStaff the pattern is "%", which matches every non-NULL staffname.
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@department", strDepartment);
                cmd.Parameters.AddWithValue("@categories", strCategories);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs selectapplication", ex.Message);
                    // The date-range queries report "查询明细异常。" rather than the "查询申请异常。" text used
                    // by the other reads.
                    dsinfo.strException = "查询明细异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询用户+类别
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strCategories"></param>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplicationC(string strStaff,string strCategories, DateTime dtDateStar, DateTime dtDateEnd, string strState)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Same date window and staff test as the overload above, with the department
                // filter dropped and only categories kept.
                cmd.CommandText = "select * from ys_application where state =@state AND [applicationtime]>=@dtDateStar AND [applicationtime]<@dtDateEnd AND ([staffid]=@staffid OR [staffname] LIKE @staff) AND [categories]=@categories order by [id]";
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                // Same one-day shift as above, so dtDateEnd is inclusive here too.
                cmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd.AddDays(1));
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@categories", strCategories);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs selectapplication", ex.Message);
                    dsinfo.strException = "查询明细异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询用户+部门
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="strDepartment"></param>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplicationD(string strStaff, string strDepartment, DateTime dtDateStar, DateTime dtDateEnd, string strState)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Department counterpart: date window, staff test and department, with no
                // categories filter.
                cmd.CommandText = "select * from ys_application where state =@state AND [applicationtime]>=@dtDateStar AND [applicationtime]<@dtDateEnd AND ([staffid]=@staffid OR [staffname] LIKE @staff) AND [department]=@department order by [id]";
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                cmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd.AddDays(1));
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@department", strDepartment);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs selectapplication", ex.Message);
                    dsinfo.strException = "查询明细异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 查询用户 
        /// </summary>
        /// <param name="strStaff"></param>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectapplication(string strStaff, DateTime dtDateStar, DateTime dtDateEnd, string strState)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                // The narrowest form, filtering only on state, the date window and the staff test,
                // so it spans every department and category.
                cmd.CommandText = "select * from ys_application where state =@state AND [applicationtime]>=@dtDateStar AND [applicationtime]<@dtDateEnd AND ([staffid]=@staffid OR [staffname] LIKE @staff) order by [id]";
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@dtDateStar", dtDateStar);
                cmd.Parameters.AddWithValue("@dtDateEnd", dtDateEnd.AddDays(1));
                cmd.Parameters.AddWithValue("@staffid", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs selectapplication", ex.Message);
                    dsinfo.strException = "查询明细异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 修改状态
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="strState"></param>
        /// <param name="strPlace"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatestate(string strId, string strState, string strPlace)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Sets state and place together; both columns are overwritten, so a caller that
                // only means to change state must still pass the place it wants kept.
                cmd.CommandText = "UPDATE ys_application SET state=@state,place=@place where id=@id";
                cmd.Parameters.AddWithValue("@state", strState);
                cmd.Parameters.AddWithValue("@place", strPlace);
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // rowsnum is the number of rows updated; 0 means no row had that id, which is
                    // not treated as an error and leaves strException unset.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs updatestate", ex.Message);
                    trinfo.strException = "修改状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改纸张
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatepaper(string strId, string pagetype, string pagedouble, Int32 eachnumber, Int32 copyiesnumber)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // pagenumber is not taken from the caller but derived below, so it stays
                // consistent with the other two counts.
                cmd.CommandText = "UPDATE ys_application SET pagetype=@pagetype,pagedouble=@pagedouble,eachnumber=@eachnumber,copyiesnumber=@copyiesnumber,pagenumber=@pagenumber where id=@id";
                cmd.Parameters.AddWithValue("@pagetype", pagetype);
                cmd.Parameters.AddWithValue("@pagedouble", pagedouble);
                cmd.Parameters.AddWithValue("@eachnumber", eachnumber);
                cmd.Parameters.AddWithValue("@copyiesnumber", copyiesnumber);
                // Worked example: eachnumber 12 and copyiesnumber 3 store pagenumber 36.
                cmd.Parameters.AddWithValue("@pagenumber", eachnumber * copyiesnumber);
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs updatepaper", ex.Message);
                    trinfo.strException = "更新纸张异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改评分（完成）
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="evaluate"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updateevaluate(string strId, string evaluate)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Records the evaluation and changes the state in one statement, so a row cannot
                // receive an evaluation without its state also changing.
                cmd.CommandText = "UPDATE ys_application SET  state=@state,evaluate=@evaluate where id=@id";
                // The state is the fixed value "完成" whatever the caller passes; only evaluate
                // comes from the arguments.
                cmd.Parameters.AddWithValue("@state", "完成");
                cmd.Parameters.AddWithValue("@evaluate", evaluate);
                cmd.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs updateevaluate", ex.Message);
                    trinfo.strException = "修改评分状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="strid"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delid(string strid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Removes every row with that id, and rowsnum reports how many, 0 when none
                // matched; rows in ys_operation that point at this id through appid are not
                // touched here.
                cmd.CommandText = "DELETE ys_application where id=@id";
                cmd.Parameters.AddWithValue("@id", strid);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_applicationDAO.cs delid", ex.Message);
                    trinfo.strException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

    }
}
