/*
 * Data access for the rl_editarchivaldata table, which holds requests to edit archival records,
 * each with a checked status and reviewer fields. Every public method opens its own SqlConnection
 * from the "lsstring" connection string, which is first passed through
 * configstringDAO.Decryplssting. Each method builds one parameterized command and returns a fresh
 * result wrapper: a datasetinfo carrying a filled DataSet for queries, or a transitinfo carrying
 * an affected-row count for writes. Requests are added by inseditarchivaldata and updated by
 * update_Checked, which records the manager and the time of the status change. Any exception is
 * caught, written through exlog.insexception and reported to the caller as a strException message
 * rather than rethrown.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace RL.DAL_SQL
{
    public class rl_editarchivaldataDAO
    {
        #region 操作数据库的部分

        /// <summary>
        /// Result holder shared by the query methods; each query assigns a new datasetinfo here
        /// before filling it, so an object returned earlier is not modified by a later call.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Result holder shared by the insert, delete and update methods, replaced with a new
        /// transitinfo at the start of each of those calls.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Error logger; every catch block hands it a tag naming this class and method together
        /// with the exception message.
        /// </summary>
        private ls_exception exlog = new ls_exception();
        /// <summary>
        /// Its Decryplssting result is used as the connection string for every SqlConnection built
        /// in this class.
        /// </summary>
        private ls_configstring configstringDAO = new ls_configstring();

        #region 添加修改档案资料申请
        /// <summary>
        /// Inserts one request row from the given values, with checked taken from strchecked and
        /// edittime taken from the current clock. It returns trinfo with rowsnum set to the number
        /// of rows inserted, which is 1 on success; on failure rowsnum is left unset and
        /// strException holds a message instead.
        /// </summary>
        public transitinfo inseditarchivaldata(string staffnumber, string staffname, string department, string project,
            string projetid, string projectcontent, string projectcontentid, string picname,
                string strchecked)
        {
            // A new holder per call, so rowsnum and strException from an earlier call cannot leak
            // into this result.
            trinfo = new transitinfo();

            // The using block disposes the connection, which also closes it, on every exit path,
            // including the early return from the catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The id column is not in the insert list, so its value comes from the database
                // side; manager and managetime are also left out and are filled later by
                // update_Checked.
                cmd.CommandText = "INSERT INTO  rl_editarchivaldata (staffnumber,staffname,department,project,projetid,projectcontent,projectcontentid,picname,edittime,checked) VALUES(@staffnumber,@staffname,@department,@project,@projetid,@projectcontent,@projectcontentid,@picname,@edittime,@checked)";
                cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                cmd.Parameters.AddWithValue("@staffname", staffname);
                cmd.Parameters.AddWithValue("@department", department);
                cmd.Parameters.AddWithValue("@project", project);
                cmd.Parameters.AddWithValue("@projetid", projetid);
                cmd.Parameters.AddWithValue("@projectcontent", projectcontent);
                cmd.Parameters.AddWithValue("@projectcontentid", projectcontentid);
                cmd.Parameters.AddWithValue("@picname", picname);
                // The application's local clock supplies the timestamp, not the database server's
                // clock.
                cmd.Parameters.AddWithValue("@edittime", DateTime.Now);
                cmd.Parameters.AddWithValue("@checked", strchecked);
                
                try
                {
                    // ExecuteNonQuery needs an open connection, unlike SqlDataAdapter.Fill, which
                    // opens and closes one by itself; the connection is new here, so this branch
                    // always runs.
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    // ExecuteNonQuery returns the number of rows the INSERT affected.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, not the stack trace; the caller sees
                    // only the fixed text in strException and must check that field, because no
                    // exception reaches it.
                    exlog.insexception("rl_editarchivaldataDAO.cs inseditarchivaldata", ex.Message);
                    trinfo.strException = "添加数据异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        #endregion

        #region 查询 职员--修改档案资料申请
        /// <summary>
        /// Lists one staff member's requests that have exactly the given checked value, newest id
        /// first.
        /// </summary>
        public datasetinfo selecteditarchivaldata_staff(string staffnumber, string strChecked)
        {
            dsinfo = new datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // TOP 100 combined with ORDER BY id DESC keeps the 100 rows with the largest id;
                // older matches are dropped without any signal to the caller.
                cmd.CommandText = "select TOP 100  * from rl_editarchivaldata  where staffnumber=@staffnumber AND checked=@checked order by [id] desc";
                cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                cmd.Parameters.AddWithValue("@checked", strChecked);
                sda.SelectCommand = cmd;

                try
                {
                    // Fill opens the closed connection, runs the SELECT, loads the rows into a new
                    // table in ds, then closes the connection again; an empty match still produces
                    // a table with zero rows.
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_editarchivaldataDAO.cs selecteditarchivaldata_staff", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    // On failure dsinfo.ds is never assigned, so callers should test strException
                    // before reading ds.
                    return dsinfo;
                }
            }

            return dsinfo;
        }


        /// <summary>
        /// Returns every request of the staff member whose checked value is '未审核', newest id first,
        /// with no row limit, unlike the TOP 100 queries nearby.
        /// </summary>
        public datasetinfo selecteditarchivaldataStaffB(string staffnumber)
        {
            dsinfo = new datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // The status is written as a literal in the SQL, so only staffnumber is passed as
                // a parameter.
                cmd.CommandText = "select * from rl_editarchivaldata  where staffnumber=@staffnumber AND checked='未审核' order by [id] desc";
                cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_editarchivaldataDAO.cs selecteditarchivaldata_staff", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Returns up to 100 of a staff member's requests whose status is anything other than '未审核'
        /// or '审核通过', newest id first.
        /// </summary>
        public datasetinfo selecteditarchivaldataStaffA(string staffnumber)
        {
            dsinfo = new datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Rows with a NULL checked value fail both != comparisons in SQL, because
                // comparing NULL gives unknown, so such rows never appear here.
                cmd.CommandText = "select TOP 100 * from rl_editarchivaldata  where staffnumber=@staffnumber AND checked!='未审核' AND checked!='审核通过' order by [id] desc";
                cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_editarchivaldataDAO.cs selecteditarchivaldata_staff", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Overload that matches one exact checked value and one project; strField is bound to the
        /// projetid column.
        /// </summary>
        public datasetinfo selecteditarchivaldataStaffA(string staffnumber, string strChecked, string strField)
        {
            dsinfo = new datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // There is no ORDER BY here, so the order of rows in the returned table is up to
                // the database.
                cmd.CommandText = "select * from rl_editarchivaldata  where staffnumber=@staffnumber AND checked=@checked AND projetid=@projetid";
                cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                cmd.Parameters.AddWithValue("@checked", strChecked);
                cmd.Parameters.AddWithValue("@projetid", strField);
                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_editarchivaldataDAO.cs selecteditarchivaldata_staff", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }

        /// <summary>
        /// Overload that combines the same status exclusion as the one-argument version with a
        /// projetid match given by strField, with no row limit and no ordering.
        /// </summary>
        public datasetinfo selecteditarchivaldataStaffA(string staffnumber, string strField)
        {
            dsinfo = new datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from rl_editarchivaldata  where staffnumber=@staffnumber AND checked!='未审核' AND checked!='审核通过' AND projetid=@projetid";
                cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
                cmd.Parameters.AddWithValue("@projetid", strField);
                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_editarchivaldataDAO.cs selecteditarchivaldata_staff", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }
        #endregion

        #region 查询 单条--修改档案资料申请
        /// <summary>
        /// Looks up a single request by id; a missing id yields an empty table rather than an
        /// error, and the id is sent as a string parameter that the database compares with the id
        /// column.
        /// </summary>
        public datasetinfo selecteditarchivaldata_id(string strid)
        {
            dsinfo = new datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Every column is returned, so the caller can read the full request, including the
                // manager and managetime columns written by update_Checked.
                cmd.CommandText = "select * from rl_editarchivaldata  where id=@id";
                cmd.Parameters.AddWithValue("@id", strid);
                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_editarchivaldataDAO.cs selecteditarchivaldata_id", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }

            return dsinfo;
        }
        #endregion

        #region 删除数据
        /// <summary>
        /// Deletes the request with the given id and reports the affected count in rowsnum: 1 when
        /// a row matched and 0 when none did, with no error in that case.
        /// </summary>
        public transitinfo deleditarchivaldata(string strid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE rl_editarchivaldata WHERE id=@id";
                cmd.Parameters.AddWithValue("@id", strid);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    // As in the insert, the connection must already be open for ExecuteNonQuery;
                    // rowsnum is the result read by callers of this method.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_editarchivaldataDAO.cs delid", ex.Message);
                    trinfo.strException = "删除数据异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        #endregion

        #region 查询 总经办--修改档案资料申请

        //筛选查询
        public datasetinfo selectList(string strStaff, string strDepartment, string strProject, string strChecked)
        {
            // Management filter over all requests; strStaff matches either an exact staff number
            // or part of a name, and the status, project and department conditions are added only
            // as the arguments call for.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Only fixed SQL fragments are appended here; every user value still goes in
                // through parameters.
                StringBuilder sbr = new StringBuilder();
                // The value '审核未通过' is not matched as a literal status; it stands for every status
                // other than '未审核' and '审核通过'. Any other strChecked value is matched exactly
                // through @checked.
                if (strChecked == "审核未通过")
                {
                    sbr.Append(" AND checked!='未审核' AND checked!='审核通过'");
                }
                else
                {
                    sbr.Append(" AND checked=@checked");
                }

                // The value '所有' turns a filter off. Example: with strChecked '审核通过', strProject
                // '所有' and strDepartment 'X', the WHERE clause becomes the staff condition AND
                // checked=@checked AND ([department]=@department).
                if (strProject != "所有")
                {
                    sbr.Append(" AND ([project]=@project)");
                }
                if (strDepartment != "所有")
                {
                    sbr.Append(" AND ([department]=@department)");
                }

                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // The staff condition is wrapped in parentheses so that its OR does not swallow
                // the AND conditions appended after it.
                cmd.CommandText = "select * from rl_editarchivaldata  where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff)" + sbr.ToString();
                cmd.Parameters.AddWithValue("@staffnumber", strStaff);
                // Example: strStaff "Li" gives the pattern "%Li%". An empty strStaff gives "%%",
                // which matches every non-null staffname, so the staff filter then lets through
                // all such rows; any % or _ typed by the user also acts as a wildcard.
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                // All three parameters are added whether or not their fragment was appended;
                // unused ones are ignored, and the ?? "" keeps each of them from carrying a null
                // value.
                cmd.Parameters.AddWithValue("@checked", strChecked ?? "");
                cmd.Parameters.AddWithValue("@project", strProject ?? "");
                cmd.Parameters.AddWithValue("@department", strDepartment ?? "");
                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_archivaldataDAO.cs selectList", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //筛选查询
        public datasetinfo selectListA(string strStaff, string strDepartment, string strProject)
        {
            // Same status exclusion as '审核未通过' in selectList, but project and department always
            // both have to match exactly; nothing here treats '所有' as a wildcard.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Unlike selectList, the WHERE clause is fixed, so each caller picks the overload
                // that fits which filters are active.
                cmd.CommandText = "select * from rl_editarchivaldata  where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND [project]=@project AND [department]=@department";
                cmd.Parameters.AddWithValue("@staffnumber", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@project", strProject);
                cmd.Parameters.AddWithValue("@department", strDepartment);
                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_archivaldataDAO.cs selectList", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //职员.部门筛选查询
        public datasetinfo selectListAD(string strStaff, string strDepartment)
        {
            // Department-only variant: the staff match, the status exclusion and an exact
            // department, with the project left unfiltered.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Rows whose checked value is '未审核', '审核通过' or NULL are excluded, as in the other
                // status-exclusion queries.
                cmd.CommandText = "select * from rl_editarchivaldata  where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND  [department]=@department";
                cmd.Parameters.AddWithValue("@staffnumber", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@department", strDepartment);
                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_archivaldataDAO.cs selectList", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //职员.项目筛选查询
        public datasetinfo selectListAP(string strStaff, string strProject)
        {
            // Project-only variant of the same status-exclusion search, with the department left
            // unfiltered.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // The project parameter is compared for equality, so partial project names do not
                // match.
                cmd.CommandText = "select * from rl_editarchivaldata  where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND [project]=@project";
                cmd.Parameters.AddWithValue("@staffnumber", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@project", strProject);
                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_archivaldataDAO.cs selectList", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //职员.所有查询
        public datasetinfo selectListA(string strStaff)
        {
            // Widest status-exclusion search: only the staff condition is applied, with no project
            // or department filter.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // No TOP or ORDER BY, so every matching row is returned in whatever order the
                // database chooses.
                cmd.CommandText = "select * from rl_editarchivaldata  where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过'";
                cmd.Parameters.AddWithValue("@staffnumber", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_archivaldataDAO.cs selectList", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //筛选查询
        public datasetinfo selectListCA(string strStaff, string strDepartment, string strProject, string strChecked)
        {
            // Counterpart of selectListA with an exact status: the staff match plus equal checked,
            // project and department values.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // A null strChecked, strProject or strDepartment is passed straight to
                // AddWithValue here, unlike selectList, which turns null into an empty string
                // first.
                cmd.CommandText = "select * from rl_editarchivaldata  where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked=@checked AND [project]=@project AND [department]=@department";
                cmd.Parameters.AddWithValue("@staffnumber", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@project", strProject);
                cmd.Parameters.AddWithValue("@department", strDepartment);
                cmd.Parameters.AddWithValue("@checked", strChecked);

                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_archivaldataDAO.cs selectList", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //部门筛选查询。
        public datasetinfo selectListCAD(string strStaff, string strDepartment, string strChecked)
        {
            // Exact-status search restricted to one department, with the project left unfiltered.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // The parameters are added in a different order from their appearance in the SQL;
                // SqlClient binds them by name, so the order does not matter.
                cmd.CommandText = "select * from rl_editarchivaldata  where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked=@checked AND  [department]=@department";
                cmd.Parameters.AddWithValue("@staffnumber", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@department", strDepartment);
                cmd.Parameters.AddWithValue("@checked", strChecked);

                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_archivaldataDAO.cs selectList", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //项目筛选查询
        public datasetinfo selectListCAP(string strStaff, string strProject, string strChecked)
        {
            // Exact-status search restricted to one project, with the department left unfiltered.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // The status is matched with =, so the '审核未通过' shortcut that selectList
                // understands has no special meaning here.
                cmd.CommandText = "select * from rl_editarchivaldata  where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked=@checked AND [project]=@project";
                cmd.Parameters.AddWithValue("@staffnumber", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@project", strProject);
                cmd.Parameters.AddWithValue("@checked", strChecked);

                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_archivaldataDAO.cs selectList", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //个人查询
        public datasetinfo selectListCA(string strStaff, string strChecked)
        {
            // Exact-status search for one staff member matched by number or by part of a name,
            // with no other filters.
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sda = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmd = conn.CreateCommand();
                // Because of the LIKE branch, a short strStaff can match many people whose names
                // contain it, not just one staff member.
                cmd.CommandText = "select * from rl_editarchivaldata  where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked=@checked";
                cmd.Parameters.AddWithValue("@staffnumber", strStaff);
                cmd.Parameters.AddWithValue("@staff", "%" + strStaff + "%");
                cmd.Parameters.AddWithValue("@checked", strChecked);

                sda.SelectCommand = cmd;

                try
                {
                    sda.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_archivaldataDAO.cs selectList", ex.Message);
                    dsinfo.strException = "查询数据异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //更改审核状态
        public transitinfo update_Checked(string strId, string strManager, string strChecked)
        {
            // Records a review decision: sets manager, checked and managetime on the row with the
            // given id, with managetime taken from the application's clock at the moment of the
            // call.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Only the reviewer columns change; the requester's fields and edittime stay as
                // inserted.
                cmd.CommandText = "UPDATE rl_editarchivaldata SET manager=@manager,checked=@checked,managetime=@managetime WHERE id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                cmd.Parameters.AddWithValue("@manager", strManager);
                cmd.Parameters.AddWithValue("@checked", strChecked);
                cmd.Parameters.AddWithValue("@managetime", DateTime.Now);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    // The count is stored in rowscount, not in rowsnum as in the insert and delete
                    // methods, so callers of both update_Checked overloads read rowscount; a value
                    // of 0 means no row had that id.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_editarchivaldataDAO.cs update_Checked", ex.Message);
                    trinfo.strException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //更改审核状态
        public transitinfo update_Checked(string strId, string strManager, string strChecked, string picname)
        {
            // Same as the three-argument update_Checked, but it also overwrites picname, replacing
            // the value saved by inseditarchivaldata.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // All four columns are set in one UPDATE statement, so the status and picname
                // change together or not at all.
                cmd.CommandText = "UPDATE rl_editarchivaldata SET manager=@manager,checked=@checked,managetime=@managetime,picname=@picname WHERE id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                cmd.Parameters.AddWithValue("@manager", strManager);
                cmd.Parameters.AddWithValue("@checked", strChecked);
                cmd.Parameters.AddWithValue("@managetime", DateTime.Now);
                cmd.Parameters.AddWithValue("@picname", picname);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    // As in the other overload, the affected count goes into rowscount, and a
                    // failure leaves it unset with strException filled instead.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("rl_editarchivaldataDAO.cs update_Checked", ex.Message);
                    trinfo.strException = "更新数据异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        #endregion

        #endregion
    }
}
