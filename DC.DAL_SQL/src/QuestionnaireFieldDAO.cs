/*
 * Stores and reads the questions of a questionnaire in the dc_dcproject table and reports each
 * outcome through a small result object instead of throwing. Each method follows the same path:
 * read the "lsstring" connection string, decrypt it with Decryplssting, run one parameterized
 * statement on a new connection, then either return the rows or affected-row count, or log the
 * exception through exlog and set a Chinese error message in strException. Questions are read by
 * questionnaire (dcid) or by projectid, in columnorder order. They are changed and deleted by
 * projectid, and a whole questionnaire's questions are deleted by dcid.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace DC.DAL_SQL
{
    public class QuestionnaireFieldDAO
    {
        /// <summary>
        /// Turns the encrypted "lsstring" connection string into a usable one. Every method calls
        /// it again, so no connection or connection string is kept between calls.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();
        /// <summary>
        /// Holds the result of the read methods. Each read replaces it with a new instance before
        /// running, so a result returned earlier is not overwritten by a later call on the same
        /// DAO.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Holds the result of the update and delete methods. Each call replaces it with a new
        /// instance, so rowsnum and strException start unset on every call.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Error sink: each catch block passes it a location tag and the exception message, and
        /// then returns a result instead of rethrowing.
        /// </summary>
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// 查询问卷的题目列表
        /// </summary>
        /// <param name="strDcid">问卷ID</param>
        /// <returns>传对象dsinfo返回题目列表与是否异常</returns>
        public datasetinfo selectProject(string strDcid)
        {
            // A new result object keeps ds and strException from a previous call from leaking into
            // this one.
            dsinfo = new datasetinfo();
            // The using block disposes the connection on every exit, including the early return
            // from the catch block.
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // The left join keeps questions that have no matching dc_project row, with
                // projectname NULL for them. Ordering by columnorder gives the order in which the
                // questions are shown.
                comm.CommandText = "select dc_dcproject.*,dc_project.projectname from dc_dcproject left join dc_project on dc_dcproject.projectid=dc_project.id where dc_dcproject.dcid=@dcid ORDER BY dc_dcproject.columnorder";
                comm.Parameters.AddWithValue("@dcid", strDcid);
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = comm;
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, so this read path needs no
                    // explicit Open.
                    adapter.Fill(ds);
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dc_dcprojectDAO.cs dc_project", ex.Message);
                    // On this path ds is never assigned, so callers must check strException before
                    // they read ds.
                    dsinfo.strException = "按标题查询内容列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        /// Same query as selectProject, but only questions whose columntype is one of seven
        /// choice-style types are returned, still in columnorder order.
        /// </summary>
        public datasetinfo selectProjectChoice(string strDcid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // The seven type strings are single choice, multiple choice, image single choice,
                // image multiple choice, drop-down menu, matrix single choice and matrix multiple
                // choice. A question whose type string differs in any way, even by a single
                // character, is left out.
                comm.CommandText = "select dc_dcproject.*,dc_project.projectname from dc_dcproject left join dc_project on dc_dcproject.projectid=dc_project.id where dc_dcproject.dcid=@dcid AND (dc_dcproject.columntype='单选' OR dc_dcproject.columntype='复选' OR dc_dcproject.columntype='图片单选' OR dc_dcproject.columntype='图片复选' OR dc_dcproject.columntype='下拉菜单' OR dc_dcproject.columntype='矩阵单选' OR dc_dcproject.columntype='矩阵复选') ORDER BY dc_dcproject.columnorder";
                comm.Parameters.AddWithValue("@dcid", strDcid);
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = comm;
                DataSet ds = new DataSet();
                try
                {
                    adapter.Fill(ds);
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dc_dcprojectDAO.cs selectProjectChoice", ex.Message);
                    dsinfo.strException = "按标题查询标准化题目列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }

        /// <summary>
        /// Selects by projectid rather than by questionnaire, so it can return rows from every
        /// questionnaire that uses the same projectid.
        /// </summary>
        public datasetinfo selectProjectContent(string projectid)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "select dc_dcproject.*,dc_project.projectname from dc_dcproject left join dc_project on dc_dcproject.projectid=dc_project.id where dc_dcproject.projectid=@projectid ORDER BY dc_dcproject.columnorder";
                comm.Parameters.AddWithValue("@projectid", projectid);
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = comm;
                DataSet ds = new DataSet();
                try
                {
                    adapter.Fill(ds);
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dc_dcprojectDAO.cs selectProjectContent", ex.Message);
                    dsinfo.strException = "按标题查询内容列表异常。";
                    return dsinfo;
                }
                dsinfo.ds = ds;
            }
            return dsinfo;
        }
        /// <summary>
        ///插入新题目
        /// </summary>
        /// <param name="strDcid">问卷ID</param>
        /// <param name="projectid">题目ID</param>
        /// <param name="strColumnname">题目名称</param>
        /// <param name="nColumnorder">顺序号</param>
        /// <param name="strNecessary">是否必填</param>
        /// <param name="strRepeat">是否允许重复</param>
        /// <param name="strColumntype">题型</param>
        /// <param name="strRemarks">备注</param>
        /// <returns>返回错误信息</returns>
        public string insProject(string strDcid,string projectid, string strColumnname, int nColumnorder, string strNecessary, string strRepeat, string strColumntype,string strRemarks)
        {
            // The return value is "" on success and "err" on failure; no other value is returned.
            string strRet = "";
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // The new row's id is not returned. columnorder is stored exactly as given, and
                // nothing here stops two questions in one questionnaire from sharing the same
                // order number.
                comm.CommandText = "INSERT INTO dc_dcproject ([dcid],[projectid],[columnname],[columnorder],[necessary],[repeat],[columntype],[remarks]) VALUES (@dcid,@projectid,@columnname,@columnorder,@necessary,@repeat,@columntype,@remarks)";
                comm.Parameters.AddWithValue("@dcid", strDcid);
                comm.Parameters.AddWithValue("@projectid", projectid);
                comm.Parameters.AddWithValue("@columnname", strColumnname);
                comm.Parameters.AddWithValue("@columnorder", nColumnorder);
                comm.Parameters.AddWithValue("@necessary", strNecessary);
                comm.Parameters.AddWithValue("@repeat", strRepeat);
                comm.Parameters.AddWithValue("@columntype", strColumntype);
                comm.Parameters.AddWithValue("@remarks", strRemarks);
                try
                {
                    // The connection was created just above and is still closed, and
                    // ExecuteNonQuery does not open it, so it is opened here.
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    comm.ExecuteNonQuery();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dc_dcprojectDAO.cs insProject", ex.Message);
                    // The exception text goes only to exlog; the caller sees just the marker
                    // "err".
                    strRet = "err";
                    return strRet;
                }
                finally
                {
                }

                return strRet;
            }
        }
        /// <summary>
        /// 更新题目属性
        /// </summary>
        /// <param name="projectid">题目ID</param>
        /// <param name="strNecessary">是否必选</param>
        /// <param name="strRepeat">是否允许重复</param>
        /// <param name="strColumntype">题型</param>
        /// <param name="strRemarks">备注</param>
        /// <returns>传对象trinfo返回影响行数与是否异常</returns>
        public transitinfo updateField(string projectid, string strNecessary, string strRepeat, string strColumntype,string strRemarks)
        {
            // Updates four attributes but leaves columnname and columnorder unchanged; the
            // overload below changes columnorder.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // The WHERE clause matches on projectid, so every dc_dcproject row with that
                // projectid is updated. rowsnum reports how many there were: 0 means none matched,
                // and more than 1 means the projectid is shared.
                comm.CommandText = "UPDATE dc_dcproject SET [necessary]=@necessary,[repeat]=@repeat,[columntype]=@columntype,[remarks]=@remarks WHERE [projectid]= @projectid ";
                comm.Parameters.AddWithValue("@necessary", strNecessary);
                comm.Parameters.AddWithValue("@repeat", strRepeat);
                comm.Parameters.AddWithValue("@columntype", strColumntype);
                comm.Parameters.AddWithValue("@remarks", strRemarks);
                comm.Parameters.AddWithValue("@projectid", projectid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // rowsnum is set only when the statement succeeds. On failure, only
                    // strException is set.
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dc_dcprojectDAO.cs updateField", ex.Message);
                    trinfo.strException = "修改问卷内容异常。";
                    return trinfo;
                }
                finally
                {
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 更新题目显示次序
        /// </summary>
        /// <param name="nOrderid">顺序号</param>
        /// <param name="strId">题目ID</param>
        /// <returns>传对象trinfo返回影响行数与是否异常</returns>
        public transitinfo updateField(int nOrderid, string strId)
        {
            // Changing the order of two questions takes two calls, for example giving A order 2
            // and B order 1. Each call uses its own connection and there is no shared transaction,
            // so if the second call fails the first change stays.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // Like the other update, this matches on projectid and not on the row id, so every
                // row with that projectid receives the new order number.
                comm.CommandText = "UPDATE dc_dcproject SET [columnorder]=@columnorder WHERE [projectid]= @projectid ";
                comm.Parameters.AddWithValue("@columnorder", nOrderid);
                comm.Parameters.AddWithValue("@projectid", strId);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dc_dcprojectDAO.cs updateField", ex.Message);
                    trinfo.strException = "修改问卷内容异常。";
                    return trinfo;
                }
                finally
                {
                }
                return trinfo;
            }
        }
        /// <summary>
        /// 删除一个题目
        /// </summary>
        /// <param name="projectid">题目ID</param>
        /// <returns>传对象trinfo返回影响行数与是否异常</returns>
        public transitinfo delProject(string projectid)
        {
            // Removes only dc_dcproject rows. The option links in dc_projectitems for the same
            // projectid are removed separately by dcprojectitemsDAO.delproject.
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                // Every row with this projectid is deleted; rowsnum is 0 when none existed.
                comm.CommandText = "DELETE  dc_dcproject WHERE projectid= @projectid";
                comm.Parameters.AddWithValue("@projectid", projectid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dc_dcprojectDAO.cs delProject", ex.Message);
                    trinfo.strException = "删除一行异常。";
                    return trinfo;
                }
                finally
                {
                }
                return trinfo;
            }

        }
        public transitinfo delTitleid(string strTitleid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand comm = conn.CreateCommand();
                comm.CommandText = "DELETE  dc_dcproject WHERE [dcid]= @dcid";
                comm.Parameters.AddWithValue("@dcid", strTitleid);
                try
                {
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    // rowsnum equals the number of questions removed. Their option links in
                    // dc_projectitems are not touched here.
                    trinfo.rowsnum = comm.ExecuteNonQuery();
                }
                catch (Exception ex) //捕获到异常信息
                {
                    exlog.insexception("dc_dcprojectDAO.cs delTitleid", ex.Message);
                    trinfo.strException = "删除问卷项目异常。";
                    return trinfo;
                }
                finally
                {
                }
                return trinfo;
            }

        }

    }
}
