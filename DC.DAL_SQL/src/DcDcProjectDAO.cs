/*
 * Reads and writes rows of the dc_dcproject table, where each row ties a dcid to a projectid with
 * settings such as columnorder, necessary, repeat, columntype and remarks. Every method opens its
 * own SqlConnection from the string that configstringDAO returns, binds its inputs as parameters,
 * and disposes the connection when the using block ends. Reads return a DataSetInfo whose Ds holds
 * the filled DataSet. Writes return a TransitInfo whose SuccessRows holds the affected-row count,
 * and InsProject returns a plain string. On any exception the message goes to exlog.InsException
 * and a fixed text is placed in StrException (or "err" for InsProject), so callers tell a failure
 * from an empty result by that field, not by a thrown exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace DC.DAL_SQL
{
    // 调研编辑数据访问类
    public class DcDcProjectDAO
    {
        /// <summary>
        /// Supplies the connection string that each method passes to a new SqlConnection; no
        /// connection is kept open between calls.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Result holder for the read methods. Each read replaces it with a new instance first, so
        /// an object already returned to a caller is not changed by later calls.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Result holder for the update and delete methods, replaced with a fresh instance at the
        /// start of each call in the same way as dsinfo.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Receives a source tag and the exception message whenever a statement fails; each method
        /// passes its own tag string.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// 查询题项库列表
        /// </summary>
        /// <param name="strDcid"></param>
        /// <returns></returns>
        public DataSetInfo SelectProject(string strDcid)
        {
            dsinfo = new DataSetInfo();
            // SqlDataAdapter.Fill opens and closes the connection itself when it finds it closed,
            // so the read methods have no explicit Open.
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // The left join keeps every dc_dcproject row for the dcid even when no dc_project
                // row matches, and then projectname comes back NULL. Ordering by columnorder gives
                // the sequence that UpdateField(int, string) sets.
                cmd.CommandText =
                    "select dc_dcproject.*,dc_project.projectname from dc_dcproject left join dc_project on dc_dcproject.projectid=dc_project.id where dc_dcproject.dcid=@dcid ORDER BY dc_dcproject.columnorder";
                cmd.Parameters.AddWithValue("@dcid", strDcid);
                var dAdapter = new SqlDataAdapter { SelectCommand = cmd };
                var ds = new DataSet();
                try
                {
                    dAdapter.Fill(ds);
                }
                catch (Exception ep)
                {
                    // On failure Ds is never assigned and only StrException is set, so callers
                    // must check StrException before reading Ds.
                    exlog.InsException("dc_dcprojectDAO.cs dc_project", ep.Message);
                    dsinfo.StrException = "按标题查询内容列表异常。";
                    return dsinfo;
                }

                // Reached only after Fill succeeded; a dcid with no rows still yields a DataSet
                // holding one empty table.
                dsinfo.Ds = ds;
            }

            return dsinfo;
        }

        /// <summary>
        /// 查询标准化题目列表
        /// </summary>
        /// <param name="strDcid"></param>
        /// <returns></returns>
        public DataSetInfo SelectProjectChoice(string strDcid)
        {
            dsinfo = new DataSetInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Same join and ordering as SelectProject, narrowed to seven fixed columntype
                // values. Rows whose columntype is any other text or NULL are left out, so the
                // result can be a subset of SelectProject's, or empty when it is not.
                cmd.CommandText =
                    "select dc_dcproject.*,dc_project.projectname from dc_dcproject left join dc_project on dc_dcproject.projectid=dc_project.id where dc_dcproject.dcid=@dcid AND (dc_dcproject.columntype='单选' OR dc_dcproject.columntype='复选' OR dc_dcproject.columntype='图片单选' OR dc_dcproject.columntype='图片复选' OR dc_dcproject.columntype='下拉菜单' OR dc_dcproject.columntype='矩阵单选' OR dc_dcproject.columntype='矩阵复选') ORDER BY dc_dcproject.columnorder";
                cmd.Parameters.AddWithValue("@dcid", strDcid);
                var dAdapter = new SqlDataAdapter { SelectCommand = cmd };
                var ds = new DataSet();
                try
                {
                    dAdapter.Fill(ds);
                }
                catch (Exception ep)
                {
                    exlog.InsException("dc_dcprojectDAO.cs selectProjectChoice", ep.Message);
                    dsinfo.StrException = "按标题查询标准化题目列表异常。";
                    return dsinfo;
                }

                dsinfo.Ds = ds;
            }

            return dsinfo;
        }

        /// <summary>
        /// Same query shape as SelectProject but filtered on projectid instead of dcid, so it can
        /// return rows from several dcid values that share the projectid. Its error text matches
        /// SelectProject's, and only the log tag tells the two apart.
        /// </summary>
        public DataSetInfo SelectProjectContent(string projectid)
        {
            dsinfo = new DataSetInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                cmd.CommandText =
                    "select dc_dcproject.*,dc_project.projectname from dc_dcproject left join dc_project on dc_dcproject.projectid=dc_project.id where dc_dcproject.projectid=@projectid ORDER BY dc_dcproject.columnorder";
                cmd.Parameters.AddWithValue("@projectid", projectid);
                var dAdapter = new SqlDataAdapter { SelectCommand = cmd };
                var ds = new DataSet();
                try
                {
                    dAdapter.Fill(ds);
                }
                catch (Exception ep)
                {
                    exlog.InsException("dc_dcprojectDAO.cs selectProjectContent", ep.Message);
                    dsinfo.StrException = "按标题查询内容列表异常。";
                    return dsinfo;
                }

                dsinfo.Ds = ds;
            }

            return dsinfo;
        }

        /// <summary>
        /// 添加调研项目
        /// </summary>
        /// <param name="strDcid"></param>
        /// <param name="projectid"></param>
        /// <param name="strColumnname"></param>
        /// <param name="nColumnorder"></param>
        /// <param name="strNecessary"></param>
        /// <param name="strRepeat"></param>
        /// <param name="strColumntype"></param>
        /// <param name="strRemarks"></param>
        /// <returns></returns>
        public string InsProject(string strDcid, string projectid, string strColumnname, int nColumnorder,
            string strNecessary, string strRepeat, string strColumntype, string strRemarks)
        {
            // Success is signalled by the empty string and failure by "err"; the affected-row
            // count from ExecuteNonQuery is not kept.
            var returnString = "";
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // No id is read back, and nothing here stops a second row with the same dcid and
                // projectid. nColumnorder is stored as given, so the caller decides where the row
                // sorts in the select methods.
                cmd.CommandText =
                    "INSERT INTO dc_dcproject ([dcid],[projectid],[columnname],[columnorder],[necessary],[repeat],[columntype],[remarks]) VALUES (@dcid,@projectid,@columnname,@columnorder,@necessary,@repeat,@columntype,@remarks)";
                cmd.Parameters.AddWithValue("@dcid", strDcid);
                cmd.Parameters.AddWithValue("@projectid", projectid);
                cmd.Parameters.AddWithValue("@columnname", strColumnname);
                cmd.Parameters.AddWithValue("@columnorder", nColumnorder);
                cmd.Parameters.AddWithValue("@necessary", strNecessary);
                cmd.Parameters.AddWithValue("@repeat", strRepeat);
                cmd.Parameters.AddWithValue("@columntype", strColumntype);
                cmd.Parameters.AddWithValue("@remarks", strRemarks);
                try
                {
                    // A freshly created SqlConnection is Closed, so this opens it on every call;
                    // ExecuteNonQuery needs an open connection.
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ep)
                {
                    exlog.InsException("dc_dcprojectDAO.cs insProject", ep.Message);
                    returnString = "err";
                    return returnString;
                }
            }

            return returnString;
        }

        /// <summary>
        /// 修改调研项目
        /// </summary>
        /// <param name="projectid"></param>
        /// <param name="strNecessary"></param>
        /// <param name="strRepeat"></param>
        /// <param name="strColumntype"></param>
        /// <param name="strRemarks"></param>
        /// <returns></returns>
        public TransitInfo UpdateField(string projectid, string strNecessary,
            string strRepeat, string strColumntype, string strRemarks)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // The WHERE clause matches on projectid alone, so every dc_dcproject row with that
                // projectid is updated whatever its dcid. For example, two rows sharing a
                // projectid under different dcid values both change, and SuccessRows is 2.
                // columnname and columnorder are left as they are.
                cmd.CommandText =
                    "UPDATE dc_dcproject SET [necessary]=@necessary,[repeat]=@repeat,[columntype]=@columntype,[remarks]=@remarks WHERE [projectid]= @projectid ";
                cmd.Parameters.AddWithValue("@necessary", strNecessary);
                cmd.Parameters.AddWithValue("@repeat", strRepeat);
                cmd.Parameters.AddWithValue("@columntype", strColumntype);
                cmd.Parameters.AddWithValue("@remarks", strRemarks);
                cmd.Parameters.AddWithValue("@projectid", projectid);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    // A SuccessRows of 0 means no row had that projectid; this is not treated as
                    // an error and StrException stays unset.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }

                catch (Exception ep)
                {
                    exlog.InsException("dc_dcprojectDAO.cs updateField", ep.Message);
                    trinfo.StrException = "修改问卷内容异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// Changes only columnorder, the sort key for all three select methods. Moving a row means
        /// calling this once for each projectid whose position changes, and each call runs on its
        /// own connection with no shared transaction.
        /// </summary>
        public TransitInfo UpdateField(int nOrderid, string strId)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                cmd.CommandText =
                    "UPDATE dc_dcproject SET [columnorder]=@columnorder WHERE [projectid]= @projectid ";
                cmd.Parameters.AddWithValue("@columnorder", nOrderid);
                cmd.Parameters.AddWithValue("@projectid", strId);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }

                catch (Exception ep)
                {
                    exlog.InsException("dc_dcprojectDAO.cs updateField", ep.Message);
                    trinfo.StrException = "修改问卷内容异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }


        /// <summary>
        /// 删除一行数据
        /// </summary>
        /// <param name="projectid"></param>
        /// <returns></returns>
        public TransitInfo DelProject(string projectid)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // Removes rows by projectid across all dcid values. Links in dc_projectitems for
                // the same projectid are not touched here; DcProjectItemsDAO.DelProject deletes
                // those.
                cmd.CommandText =
                    "DELETE  dc_dcproject WHERE projectid= @projectid";
                cmd.Parameters.AddWithValue("@projectid", projectid);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }

                catch (Exception ep)
                {
                    exlog.InsException("dc_dcprojectDAO.cs delProject", ep.Message);
                    trinfo.StrException = "删除一行异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }

        /// <summary>
        /// 删除问卷项目
        /// </summary>
        /// <param name="strTitleid"></param>
        /// <returns></returns>
        public TransitInfo DelTitleId(string strTitleid)
        {
            trinfo = new TransitInfo();
            using (var myconn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = myconn.CreateCommand();
                // The argument is bound to @dcid, so this deletes every dc_dcproject row of one
                // dcid in a single statement, and SuccessRows reports how many were removed.
                cmd.CommandText =
                    "DELETE  dc_dcproject WHERE [dcid]= @dcid";
                cmd.Parameters.AddWithValue("@dcid", strTitleid);
                try
                {
                    if (myconn.State == ConnectionState.Closed) myconn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                }

                catch (Exception ep)
                {
                    exlog.InsException("dc_dcprojectDAO.cs delTitleid", ep.Message);
                    trinfo.StrException = "删除问卷项目异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
    }
}
