/*
 * Reads and writes rows of the cms_channel table in SQL Server, using a new connection for each
 * call. Every method builds its connection from configstringDAO.DecryptLsString(), binds its
 * inputs as named parameters, runs one statement and disposes the connection when its using block
 * ends. Errors thrown inside each try block are caught and passed to exlog.InsException with a
 * text label. The caller then sees error text in StrException, an empty table, or an empty or
 * partly filled result instead of an exception. Write methods report affected rows through a
 * TransitInfo, list queries return a DataSetInfo, and the Get methods return single column values
 * as strings.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CMS.DAL_SQL {
   /// <summary>
   /// 栏目表
   /// </summary>
    public class CmsChannelDAO {

        /// <summary>
        /// Supplies the connection string. Each method asks for it again on every call instead of
        /// keeping it in a field.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Shared result holder. Each write method assigns a fresh instance before using it, so an
        /// object already returned to a caller is not changed by later calls on this DAO.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared result holder for the list queries, replaced at the start of each of them in the
        /// same way as trinfo.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Receives a label naming the class and method, plus the exception message, whenever one
        /// of the catch blocks runs.
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        #region 增删改查
        /// <summary>
        /// 添加栏目
        /// </summary>
        /// <param name="ChannelCode">栏目编码</param>
        /// <param name="ChannelName">栏目名称</param>
        /// <param name="strParentMenu">上级栏目编码</param>
        /// <param name="Parentname">上级栏目</param>
        /// <param name="Grade">栏目层级</param>
        /// <param name="Flag">栏目标识</param>
        /// <param name="nXuhao">排序</param>        
        /// <returns></returns>
        public TransitInfo Ins(string ChannelCode, string ChannelName, string strParentMenu, string Parentname, int Grade, string Flag, int nXuhao) {

            // Replaced first so the returned object carries only this call's row count or error
            // text.
            trinfo = new TransitInfo();
            // Disposal at the end of the using block closes the connection on the normal path and
            // on the early return from the catch.
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                com.CommandType = CommandType.Text;
                // Only these seven columns are named. Columns such as templatechannel,
                // templatecontent, pagetitle, tags, image and summary take whatever the table
                // supplies; Up and UpTemplateChannel are the methods that set them.
                com.CommandText = "INSERT INTO cms_channel (channelcode,channelname,parentmenu,parentname,grade,flag,xuhao) VALUES (@channelcode,@channelname,@parentmenu,@parentname,@grade,@flag,@xuhao)";

                // AddWithValue infers the SQL type from the .NET value, so strings bind as
                // nvarchar and Grade and nXuhao bind as int. A null string leaves the parameter
                // without a value, which SqlClient rejects as a missing parameter, so the insert
                // fails into the catch below.
                com.Parameters.AddWithValue("@channelcode", ChannelCode);
                com.Parameters.AddWithValue("@channelname", ChannelName);
                com.Parameters.AddWithValue("@parentmenu", strParentMenu);
                com.Parameters.AddWithValue("@parentname", Parentname);
                com.Parameters.AddWithValue("@grade", Grade);
                com.Parameters.AddWithValue("@flag", Flag);
                com.Parameters.AddWithValue("@xuhao", nXuhao);

              

                try {
                    // A newly constructed SqlConnection is always Closed, so Open runs on every
                    // call here. It sits inside the try, so a failure to connect is logged like
                    // any other error.
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    // Holds 1 when the row is inserted. A duplicate key or constraint violation
                    // throws instead and lands in the catch.
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.InsException("CmsChannelDAO.ds Ins", ex.Message);
                    // Callers detect failure through this text, because SuccessRows keeps whatever
                    // value the new TransitInfo started with.
                    trinfo.StrException = "添加栏目异常。";
                    return trinfo;
                }


            }
            return trinfo;
        }

        /// <summary>
        /// 查询所有栏目
        /// </summary>
        /// <returns>返回列表</returns>
        public DataSetInfo SelectChannel() {

            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                // Sorting by grade, then xuhao, lists every lower-grade row first. For example,
                // rows (grade 2, xuhao 1), (grade 1, xuhao 5) and (grade 1, xuhao 2) come back as
                // (1,2), (1,5), (2,1).
                com.CommandText = "select * from [cms_channel]  Order by grade, xuhao";
                // No explicit Open is needed: Fill opens a closed connection itself and closes it
                // again once the rows are read.
                SqlDataAdapter sda = new SqlDataAdapter {
                    SelectCommand = com
                };
                DataSet ds = new DataSet();
                try {
                    // The rows land in ds.Tables[0]. A table with zero rows is a normal result,
                    // not an error.
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex) {
                    exlog.InsException("CmsChannelDAO.ds SelectChannel", ex.Message);
                    // Ds is not assigned on failure, so callers must check StrException before
                    // reading Ds.
                    dsinfo.StrException = "查询栏目异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

         /// <summary>
        /// 根据上级栏目编码查询栏目
        /// </summary>
        /// <param name="ParentMenu">上级栏目编码</param>
        /// <returns>返回列表</returns>
        public DataSetInfo SelectChannelChildname(string ParentMenu) {

            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                com.CommandType = CommandType.Text;
                // Uses the same ordering as the parameterless query but keeps only rows whose
                // parentmenu equals the given code. A parent with no children yields an empty
                // table.
                com.CommandText = "select * from [cms_channel] where [parentmenu]= @parentmenu Order by grade, xuhao";
                com.Parameters.AddWithValue("@parentmenu", ParentMenu);
                SqlDataAdapter sda = new SqlDataAdapter {
                    SelectCommand = com
                };
                DataSet ds = new DataSet();
                try {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex) {
                    exlog.InsException("CmsChannelDAO.ds selectChannel_Childname", ex.Message);
                    dsinfo.StrException = "查询栏目异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 根据栏目编码查询栏目表格
        /// </summary>
        /// <param name="ChannelCode">栏目编码</param>
        /// <returns>返回表格</returns>
        public DataTable SelectChannel(string ChannelCode) {
            // On failure this column-less table is returned. A code with no matching row instead
            // yields a table that has the columns but zero rows.
            DataTable dt = new DataTable();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                com.CommandText = "select * from [cms_channel] where channelcode =@channelcode ";
                com.Parameters.AddWithValue("@channelcode", ChannelCode);
                SqlDataAdapter sda = new SqlDataAdapter {
                    SelectCommand = com
                };
                DataSet ds = new DataSet();
                try {
                    sda.Fill(ds);
                    // Only the first result table is kept. If several rows share the code, all of
                    // them are in it.
                    dt = ds.Tables[0];
                }
                catch (Exception ex) {
                    // This overload passes no error text to the caller; only the log records the
                    // failure.
                    exlog.InsException("CmsChannelDAO.ds SelectChannel", ex.Message);
                }
            }
            return dt;
        }

        /// <summary>
        /// 查询一个栏目
        /// </summary>
        /// <param name="Id">Id</param>
        /// <returns>返回栏目</returns>
        public DataSetInfo Select(string Id) {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {

                SqlCommand com = con.CreateCommand();
                // Id is bound as a string, so any conversion to the id column's type happens
                // inside SQL Server. A value it cannot convert raises an error that is caught
                // below.
                com.CommandText = "select * from [cms_channel] where id =@id ";
                com.Parameters.AddWithValue("@id", Id);
                SqlDataAdapter sda = new SqlDataAdapter {
                    SelectCommand = com
                };
                DataSet ds = new DataSet();
                try {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex) {
                    exlog.InsException("CmsChannelDAO.ds Select", ex.Message);
                    dsinfo.StrException = "查询栏目异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询下辖栏目
        /// </summary>
        /// <param name="strId">上级栏目</param>
        /// <returns>返回下辖栏目列表</returns>
        public DataSetInfo SelectChannelManager(string strId) {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                // Filters on parentmenu like SelectChannelChildname but sorts by xuhao alone, so
                // children of different grades are interleaved by their sort number.
                com.CommandText = "select * from [cms_channel] where parentmenu =@parentmenu Order by xuhao";
                com.Parameters.AddWithValue("@parentmenu", strId);
                SqlDataAdapter sda = new SqlDataAdapter {
                    SelectCommand = com
                };
                DataSet ds = new DataSet();
                try {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                    
                }
                catch (Exception ex) {
                    exlog.InsException("CmsChannelDAO.ds SelectChannelManager", ex.Message);
                    // Uses its own message text, so callers can tell this query's failure from the
                    // other channel queries.
                    dsinfo.StrException = "查询下辖栏目异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 更新栏目排序
        /// </summary>
        /// <param name="nXuhao">排序</param>
        /// <param name="nid">ID</param>
        /// <returns></returns>
        public TransitInfo UpdateChannelXuhao(int nXuhao,int nid) {
            trinfo = new TransitInfo();

            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                // Targets a single row by id. An id with no row gives SuccessRows 0 with no error
                // text.
                com.CommandText = "UPDATE cms_channel SET xuhao=@xuhao WHERE id=@id ";
                com.Parameters.AddWithValue("@xuhao", nXuhao);                
                com.Parameters.AddWithValue("@id", nid);
                // Open sits outside the try, so a failure to connect is not logged here and
                // reaches the caller as an exception. The same holds in Up, UpTemplateChannel,
                // DelId and the three Get methods.
                if (con.State == ConnectionState.Closed)
                    con.Open();
                try {
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.InsException("CmsChannelDAO.cs UpdateChannelXuhao", ex.Message);
                    trinfo.StrException = "修改栏目排序异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 编辑栏目表
        /// </summary>
        /// <param name="Id">栏目Id</param>
        /// <param name="ChannelName">栏目名称</param>
        /// <param name="Flag">栏目标识</param>
        /// <param name="TemplateChannel">栏目首页模板</param>
        /// <param name="TemplateContent">栏目内容模板</param>
        /// <param name="PageTitle">栏目页标题</param>
        /// <param name="Tags">栏目页关键字/标签</param>
        /// <param name="Image">栏目页图片</param>
        /// <param name="Summary">栏目页说明</param>
        /// <returns></returns>
        public TransitInfo Up(string Id,string ChannelName, string Flag,string TemplateChannel,string TemplateContent,string PageTitle,string Tags,string Image,string Summary) {
            trinfo = new TransitInfo();

            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                // All eight editable columns are overwritten together, so a caller that wants to
                // keep a value must pass its current one. Channelcode, parentmenu, parentname,
                // grade and xuhao are left unchanged.
                com.CommandText = "UPDATE cms_channel SET channelname=@channelname,flag=@flag,templatechannel=@templatechannel,templatecontent=@templatecontent,[pagetitle]=@pagetitle,[tags]=@tags,[image]=@image,[summary]=@summary WHERE id=@id ";
                com.Parameters.AddWithValue("@channelname", ChannelName);                
                com.Parameters.AddWithValue("@flag", Flag);                
                com.Parameters.AddWithValue("@templatechannel", TemplateChannel);                
                com.Parameters.AddWithValue("@templatecontent", TemplateContent);                
                // The order in which parameters are added does not matter, because SqlClient
                // matches them to the text by name.
                com.Parameters.AddWithValue("@id", Id);                
                com.Parameters.AddWithValue("@pagetitle", PageTitle);                
                com.Parameters.AddWithValue("@tags", Tags);                
                com.Parameters.AddWithValue("@image", Image);
                com.Parameters.AddWithValue("@summary", Summary);
                if (con.State == ConnectionState.Closed)
                    con.Open();
                try {
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.InsException("CmsChannelDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改栏目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 更新栏目模板
        /// </summary>
        /// <param name="ChannelCode">栏目编码</param>
        /// <param name="TemplateChannel">栏目首页模板</param>
        /// <returns></returns>
        public TransitInfo UpTemplateChannel(string ChannelCode, string TemplateChannel) {
            trinfo = new TransitInfo();

            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                // Keyed by channelcode rather than id, so every row sharing that code is updated
                // and SuccessRows counts all of them.
                com.CommandText = "UPDATE cms_channel SET templatechannel=@templatechannel WHERE channelcode=@channelcode ";
                com.Parameters.AddWithValue("@templatechannel", TemplateChannel);               
                com.Parameters.AddWithValue("@channelcode", ChannelCode);                
                if (con.State == ConnectionState.Closed)
                    con.Open();
                try {
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    // Reuses the same label and message as Up, so log entries from the two methods
                    // look alike.
                    exlog.InsException("CmsChannelDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改栏目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 删除栏目
        /// </summary>
        /// <param name="Id">栏目Id</param>
        /// <returns>返回成功的行数</returns>
        public TransitInfo DelId(string Id) {

            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                // Removes only the row with this id. Rows whose parentmenu refers to it are not
                // touched by this statement.
                com.CommandText = "DELETE cms_channel WHERE id=@id";
                com.Parameters.AddWithValue("id", Id);
                if (con.State == ConnectionState.Closed)
                    con.Open();
                try {
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.InsException("CmsChannelDAO.ds DelId", ex.Message);
                    trinfo.StrException = "删除栏目异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        #endregion


        /// <summary>
        /// 查询栏目内容页面
        /// </summary>
        /// <param name="ChannelCode">栏目编码</param>
        /// <returns>返回栏目内容页</returns>
        public string GetTemplateContent(string ChannelCode) {
            // Stays empty when no row matches or the query fails, so the caller cannot tell those
            // cases from a stored empty template.
            string result = string.Empty; ;
            using (SqlConnection connection = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand command = connection.CreateCommand();
                command.CommandText = "select templatecontent from [cms_channel] where channelcode =@channelcode";
                command.Parameters.AddWithValue("@channelcode", ChannelCode);
                if (connection.State == ConnectionState.Closed)
                    connection.Open();
                try {
                    // ExecuteScalar gives null when no row matches and DBNull when the column
                    // holds NULL. DBNull.ToString() yields an empty string, so both cases end as
                    // "". If several rows share the code, only the first row's value is read.
                    object o = command.ExecuteScalar();
                    if (o != null) {
                        result = o.ToString();
                    }
                }
                catch (Exception ex){
                    exlog.InsException("CmsChannelDAO.cs GetTemplateContent", ex.Message);
                    return result;
                }                
                connection.Close();
                return result;
            }
        }

        /// <summary>
        /// 查询栏目页面
        /// </summary>
        /// <param name="ChannelCode">栏目编码</param>
        /// <returns>返回栏目首页</returns>
        public string GetTemplateChannel(string ChannelCode) {
            string result = string.Empty; ;
            using (SqlConnection connection = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand command = connection.CreateCommand();
                // Same lookup as GetTemplateContent but reads templatechannel, which
                // UpTemplateChannel and Up write.
                command.CommandText = "select templatechannel from [cms_channel] where channelcode =@channelcode";
                command.Parameters.AddWithValue("@channelcode", ChannelCode);
                if (connection.State == ConnectionState.Closed)
                    connection.Open();
                try {
                    object o = command.ExecuteScalar();
                    if (o != null) {
                        result = o.ToString();
                    }
                }
                catch (Exception ex) {
                    exlog.InsException("CmsChannelDAO.cs GetTemplateChannel", ex.Message);
                    return result;
                }
                connection.Close();
                return result;
            }
        }

        /// <summary>
        /// 查询栏目标识
        /// </summary>
        /// <param name="ChannelCode">栏目编码</param>
        /// <returns>返回栏目标识</returns>
        public string GetFlag(string ChannelCode) {
            string result = string.Empty; ;
            using (SqlConnection connection = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand command = connection.CreateCommand();
                // Reads the flag column written by Ins and Up, with the same null and DBNull
                // handling as the template lookups.
                command.CommandText = "select flag from [cms_channel] where channelcode =@channelcode";
                command.Parameters.AddWithValue("@channelcode", ChannelCode);
                if (connection.State == ConnectionState.Closed)
                    connection.Open();
                try {
                    object o = command.ExecuteScalar();
                    if (o != null) {
                        result = o.ToString();
                    }
                }
                catch (Exception ex) {
                    exlog.InsException("CmsChannelDAO.cs GetFlag", ex.Message);
                    return result;
                }
                connection.Close();
                return result;
            }
        }

        /// <summary>
        /// 查询上级栏目
        /// </summary>
        /// <param name="ChannelCode">栏目编码</param>
        /// <returns>返回上级栏目编码及名称</returns>
        public string[] Getparent(string ChannelCode) {
            // Both slots stay null when the code has no row or the query fails. A NULL column
            // becomes "" through ToString, so null and "" mean different things to the caller.
            string[] strarry = new string[2];
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {

                SqlCommand com = con.CreateCommand();
                com.CommandText = "select parentmenu,parentname from [cms_channel] where channelcode =@channelcode";
                com.Parameters.AddWithValue("@channelcode", ChannelCode);
                SqlDataAdapter sda = new SqlDataAdapter {
                    SelectCommand = com
                };
                DataSet ds = new DataSet();
                try {
                    sda.Fill(ds);
                    // Only the first matching row is read if several share the code.
                    if (ds.Tables[0].Rows.Count > 0) {                        
                        // Index 0 is parentmenu and index 1 is parentname, following the order of
                        // the select list.
                        strarry[0] = ds.Tables[0].Rows[0][0].ToString();
                        strarry[1] = ds.Tables[0].Rows[0][1].ToString();
                    }
                }
                catch (Exception ex) {
                    exlog.InsException("CmsChannelDAO.cs Getparent", ex.Message);
                    return strarry;
                }
            }
            return strarry;
        }



    }
}
