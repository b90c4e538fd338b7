/*
 * Reads and writes the dc_list table. Each row records one staff member's item and content under a
 * dcid and projectid, stamped with an operationtime at insert. Every method builds its own
 * SqlConnection from the "lsstring" connection string passed through
 * configstringDAO.Decryplssting, runs one parameterized statement, and disposes the connection at
 * the end of its using block, so calls share no connection. Queries return a datasetinfo with ds
 * filled, writes return a transitinfo with rowsnum, and the count and time lookups return an int
 * or a string. On any exception the message goes to exlog.insexception with a location label, and
 * the caller gets strException set, or 0 or an empty string for the scalar methods. The
 * operationtime that insList writes is the value the date-range queries and counts later filter
 * on.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Configuration;

namespace DC.DAL_SQL {
    public class dc_listDAO {
        /// <summary>
        /// Used only by the two selectListCount overloads, where it supplies the format-provider
        /// argument to Convert.ToInt32.
        /// </summary>
        private GARTATRO.Model.CultureProvider cultureProvider = new GARTATRO.Model.CultureProvider();
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        /// Shared result holders. Each method assigns a new object to dsinfo or trinfo before using
        /// it, so an object returned by one call is not changed by a later call on the same
        /// instance.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception(); //声明异常日志类
        // 功能：插入一行数据
        public GARTATRO.Model.transitinfo insList(string dcid, string projectid, string rowid, string staffid, string itemid, string itemcontent) {
            // A new transitinfo per call, so rowsnum and strException from an earlier call never
            // carry over into this result.
            trinfo = new GARTATRO.Model.transitinfo();

            // The configured "lsstring" value goes through Decryplssting before use. The using
            // block disposes the connection on every path, including the early return in the
            // catch.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                cmd.CommandText = "INSERT INTO dc_list ([dcid],[projectid],[rowid],[staffid],[itemid],[itemcontent],[operationtime]) VALUES (@dcid,@projectid,@rowid,@staffid,@itemid,@itemcontent,@operationtime )";

                // All values are bound as parameters, so quotes or brackets inside itemcontent are
                // stored as text and do not change the statement.
                cmd.Parameters.AddWithValue("@dcid", dcid);
                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@rowid", rowid);
                cmd.Parameters.AddWithValue("@staffid", staffid);
                cmd.Parameters.AddWithValue("@itemid", itemid);
                cmd.Parameters.AddWithValue("@itemcontent", itemcontent);
                // The timestamp comes from the application's local clock, not the database server.
                // It is what the later inclusive date windows compare against: a row inserted at
                // 14:05 falls inside a window only if dtEnd is at or after that moment.
                cmd.Parameters.AddWithValue("@operationtime", DateTime.Now);

                try {
                    // A freshly constructed connection is always Closed, so this check always
                    // opens it here.
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }
                    // rowsnum carries the affected-row count back to the caller. It is left unset
                    // when the insert throws.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs insList", ex.Message);//错误位置；异常信息
                    // The caller receives only this fixed text. The exception detail reaches only
                    // the log.
                    trinfo.strException = "插入一行记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        // 功能：问卷内容按人员查找题目内容
        public GARTATRO.Model.datasetinfo selectList_staff(string projectid, string strStaffid) {
            dsinfo = new GARTATRO.Model.datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Returns all columns of every row one staff member has in one project. An empty
                // table in ds means no entries, not an error.
                cmd.CommandText = "select * from dc_list where [projectid]=@projectid and [staffid]=@staffid  ORDER BY [staffid]";

                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@staffid", strStaffid);

                // Fill opens the closed connection itself and closes it again afterwards, so the
                // query paths need no explicit Open.
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();

                try {
                    da.Fill(ds);
                }
                catch (Exception ex) {
                    // On failure dsinfo.ds is never assigned, so callers must check strException
                    // before reading ds.
                    exlog.insexception("dc_listDAO.cs selectList_staff", ex.Message);
                    dsinfo.strException = "按标题查询内容列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
               
        // 功能：查找相同问题的人员
        public GARTATRO.Model.datasetinfo selectListSameItemsId(string projectid, string itemid, string strStaffid) {
            dsinfo = new GARTATRO.Model.datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Finds other people's rows for the same item in the project. The != test also
                // drops rows whose staffid is NULL, because a comparison with NULL is never true
                // in SQL.
                cmd.CommandText = "select * from dc_list where [projectid]=@projectid AND itemid=@itemid AND [staffid]!=@staffid ";

                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@itemid", itemid);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();

                try {
                    da.Fill(ds);
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs selectListSameItems", ex.Message);
                    dsinfo.strException = "查询相同内容列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        // 功能：查找相同答案的人员
        public GARTATRO.Model.datasetinfo selectListSameItemsContent(string projectid, string itemContent, string strStaffid) {
            dsinfo = new GARTATRO.Model.datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Works like selectListSameItemsId but matches on the stored answer text. With
                // itemContent "Yes", it returns every other staff member's row in the project
                // whose itemcontent equals "Yes" under the column's collation.
                cmd.CommandText = "select * from dc_list where [projectid]=@projectid AND itemcontent=@itemcontent AND  [staffid]!=@staffid ";

                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@itemcontent", itemContent);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();

                try {
                    da.Fill(ds);
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs selectListSameItems", ex.Message);
                    dsinfo.strException = "查询相同内容列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        //功能：删除一个调查主题内容
        public GARTATRO.Model.transitinfo delTitleid(string strTitleid) {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Removes every dc_list row for one dcid, across all projects and staff.
                cmd.CommandText = "DELETE  dc_list  WHERE [dcid]= @dcid";

                cmd.Parameters.AddWithValue("@dcid", strTitleid);

                try {
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.insexception("dc_projectDAO.cs delTitleid", ex.Message);//错误位置；异常信息
                    trinfo.strException = "删除问卷项目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //功能：删除一个调查选项内容
        public GARTATRO.Model.transitinfo delItem(string itemid) {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Removes every recorded entry for the item, whatever project or staff member it
                // belongs to.
                cmd.CommandText = "DELETE  dc_list  WHERE [itemid]= @itemid";

                cmd.Parameters.AddWithValue("@itemid", itemid);

                try {
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.insexception("dc_projectDAO.cs delItem", ex.Message);//错误位置；异常信息
                    trinfo.strException = "删除问卷问卷选项异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //功能：删除填写的选题内容
        public GARTATRO.Model.transitinfo delProject(string projectid, string staffid) {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Clears all of one staff member's entries in one project. rowsnum tells how many
                // were removed, and 0 if there were none.
                cmd.CommandText = "DELETE  dc_list  WHERE [projectid]= @projectid AND [staffid]=@staffid";

                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@staffid", staffid);

                try {
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs delProject", ex.Message);//错误位置；异常信息
                    trinfo.strException = "删除问卷选题异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //功能：删除填写的唯一选题内容
        public GARTATRO.Model.transitinfo delProject0(string dcid, string projectid) {
            trinfo = new GARTATRO.Model.transitinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Narrower than delTitleid: only this dcid's rows inside the given project are
                // removed, for all staff.
                cmd.CommandText = "DELETE  dc_list  WHERE [projectid]= @projectid AND [dcid]=@dcid";

                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@dcid", dcid);

                try {
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs delProject0", ex.Message);//错误位置；异常信息
                    trinfo.strException = "删除问卷选题异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
                       
        //功能：问卷条件时按条件查找
        public GARTATRO.Model.datasetinfo selectList_project(string strDcid, string columnname, string strNeirong) {
            dsinfo = new GARTATRO.Model.datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Only the column name is concatenated into the SQL. It is wrapped in brackets
                // with any ] doubled so the name stays a single identifier; for example, abc]d
                // becomes [abc]]d]. A null name is turned into an empty string before quoting.
                string quotedColumn = "[" + (columnname ?? "").Replace("]", "]]") + "]";
                // Only the id column is returned, giving the ids of the dcid's rows where that
                // column equals strNeirong.
                cmd.CommandText = "select id from dc_list where [dcid]=@dcid and "+ quotedColumn + "=@neirong ";

                cmd.Parameters.AddWithValue("@dcid", strDcid);
                cmd.Parameters.AddWithValue("@neirong", strNeirong);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();

                try {
                    da.Fill(ds);
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs selectList_project", ex.Message);
                    dsinfo.strException = "按条件查询异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        // 功能：问卷按问卷项目Id和人员查找内容
        public GARTATRO.Model.datasetinfo selectListStaffid(string projectid, string strStaffId, DateTime dtStar, DateTime dtEnd) {
            dsinfo = new GARTATRO.Model.datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // The left join keeps dc_list rows that have no matching dc_items id; for those
                // rows iditemcontent is NULL. The alias keeps dc_items.itemcontent apart from
                // dc_list.itemcontent in the result. Both date bounds are inclusive, so with dtEnd
                // at 00:00 on a day, entries later that same day are excluded.
                cmd.CommandText = "select dc_list.*,dc_items.itemcontent as iditemcontent from [dc_list] left join dc_items on dc_list.itemid=dc_items.id where dc_list.projectid=@projectid AND dc_list.staffid=@staffid AND dc_list.operationtime>=@dtStar AND dc_list.operationtime<=@dtEnd";

                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@staffid", strStaffId);
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();

                try {
                    da.Fill(ds);
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs selectListStaffid", ex.Message);
                    dsinfo.strException = "查询问卷异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        // 功能：按问卷项目Id和人员查找内容
        public GARTATRO.Model.datasetinfo selectListStaffid(string projectid, string strStaffId) {
            dsinfo = new GARTATRO.Model.datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Uses the same join as the dated overload but has no operationtime window, so all
                // of the person's rows in the project are returned.
                cmd.CommandText = "select dc_list.*,dc_items.itemcontent as iditemcontent from [dc_list] left join dc_items on dc_list.itemid=dc_items.id where dc_list.projectid=@projectid AND dc_list.staffid=@staffid";

                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@staffid", strStaffId);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();

                try {
                    da.Fill(ds);
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs selectListStaffid", ex.Message);
                    dsinfo.strException = "查询问卷异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        // 功能：问卷内容按用户ID查找，问卷ID一定后一个用户只有一次的调查
        public GARTATRO.Model.datasetinfo selectListStaffidDefault(string projectid, string strStaffId, DateTime dtStar, DateTime dtEnd) {
            dsinfo = new GARTATRO.Model.datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Unlike selectListStaffid there is no join: only dc_list's own columns are
                // returned, within the inclusive operationtime window.
                cmd.CommandText = "select * from [dc_list] where projectid=@projectid AND staffid=@staffid AND operationtime>=@dtStar AND operationtime<=@dtEnd";

                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@staffid", strStaffId);
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();

                try {
                    da.Fill(ds);
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs selectListStaffid1", ex.Message);
                    dsinfo.strException = "查询问卷异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        //按问卷ID和单选题选项统计人数
        public int selectListCount(string dcid, string projectid, string itemid, DateTime dtStar, DateTime dtEnd) {
            // Starts at 0, so a null scalar or a failure leaves the count at zero.
            int intCount = 0;

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // COUNT always yields a single row, so ExecuteScalar returns the number of
                // matching entries; for example, 3 if three entries for that item fall inside the
                // window.
                cmd.CommandText = "select count(1) from [dc_list] where dcid=@dcid AND  projectid=@projectid AND itemid=@itemid AND operationtime>=@dtStar AND operationtime<=@dtEnd";

                cmd.Parameters.AddWithValue("@dcid", dcid);
                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@itemid", itemid);
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd);

                try {
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }

                    Object obj = cmd.ExecuteScalar();
                    if (obj != null) {
                        intCount = Convert.ToInt32(obj, cultureProvider.cu());
                    }
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs selectListCount", ex.Message);
                    // On failure the method returns 0, the same value as for no matching rows.
                    // Only the log records the failure.
                    intCount = 0;
                    return intCount;
                }
            }
            return intCount;
        }

        //按问卷ID和单选题选项统计人数
        public int selectListCount(string dcid, string projectid, string itemid, DateTime dtStar, DateTime dtEnd,string RowsItemId) {
            int intCount = 0;

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Adds rowid to the filter used by the other overload, so only entries whose rowid
                // equals RowsItemId are counted.
                cmd.CommandText = "select count(1) from [dc_list] where dcid=@dcid AND  projectid=@projectid AND itemid=@itemid AND operationtime>=@dtStar AND operationtime<=@dtEnd AND rowid=@rowid";

                cmd.Parameters.AddWithValue("@dcid", dcid);
                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@itemid", itemid);
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd);
                cmd.Parameters.AddWithValue("@rowid", RowsItemId);

                try {
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }

                    Object obj = cmd.ExecuteScalar();
                    if (obj != null) {
                        intCount = Convert.ToInt32(obj, cultureProvider.cu());
                    }
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs selectListCount", ex.Message);
                    intCount = 0;
                    return intCount;
                }
            }
            return intCount;
        }

        // 功能：问卷内容按ID查找
        public GARTATRO.Model.datasetinfo selectListStaffidDefault(string projectid, string strStaffId) {
            dsinfo = new GARTATRO.Model.datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // Same as the dated selectListStaffidDefault, without the time window.
                cmd.CommandText = "select * from [dc_list] where projectid=@projectid AND staffid=@staffid";

                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@staffid", strStaffId);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();

                try {
                    da.Fill(ds);
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs selectListStaffid1", ex.Message);
                    dsinfo.strException = "查询问卷异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        // 功能：问卷时间段不同人员查找
        public GARTATRO.Model.datasetinfo selectStaffid(string dcid, DateTime dtStar, DateTime dtEnd) {
            dsinfo = new GARTATRO.Model.datasetinfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // DISTINCT returns each staffid once, so a person with five entries in the window
                // yields one row.
                cmd.CommandText = "select distinct staffid from [dc_list] where dcid=@dcid AND operationtime>=@dtStar AND operationtime<=@dtEnd";

                cmd.Parameters.AddWithValue("@dcid", dcid);
                cmd.Parameters.AddWithValue("@dtStar", dtStar);
                cmd.Parameters.AddWithValue("@dtEnd", dtEnd);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet ds = new DataSet();

                try {
                    da.Fill(ds);
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs selectStaffid", ex.Message);
                    dsinfo.strException = "查询指定问卷不相同的人员ID异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;

            }
            return dsinfo;
        }

        //按问卷ID找，相同人员ID的日期
        public string selectOperationtime(string dcid, string strStaffId) {
            string strtime = "";

            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString))) {
                SqlCommand cmd = conn.CreateCommand();

                // TOP 1 takes the time from one matching row. Because there is no ORDER BY, SQL
                // Server decides which row that is when several match.
                cmd.CommandText = "select Top 1 operationtime from [dc_list] where dcid=@dcid AND staffid=@staffid";

                cmd.Parameters.AddWithValue("@dcid", dcid);
                cmd.Parameters.AddWithValue("@staffid", strStaffId);

                try {
                    if (conn.State == ConnectionState.Closed) {
                        conn.Open();
                    }

                    Object obj = cmd.ExecuteScalar();
                    // When nothing matches, ExecuteScalar returns null and the empty string stays.
                    // A NULL operationtime comes back as DBNull, whose ToString is also empty. A
                    // DateTime is formatted with the current culture.
                    if (obj != null) {
                        strtime = obj.ToString();
                    }
                }
                catch (Exception ex) {
                    exlog.insexception("dc_listDAO.cs selectOperationtime", ex.Message);
                    // Errors also yield an empty string, so callers see the same value as for no
                    // match.
                    strtime = "";
                    return strtime;
                }
            }
            return strtime;
        }
    }
}
