/*
 * Stores and retrieves articles in the cms_content table; each row is tied to a channel by
 * channelcode and ordered within it by xuhao. Every method builds its own connection from
 * configstringDAO.DecryptLsString(), binds inputs as named parameters and disposes the connection
 * when its using block ends. Ins inserts a row and reads back the new identity in the same batch.
 * GetMaxXuhao returns the highest xuhao in a channel, or 0 when the channel has none. Up(Id,
 * PageName) writes a page address for an existing id, and SelectPageName reads directory and
 * pagename back. Errors raised inside each try are logged through exlog and turned into an empty
 * id, error text, an empty table or 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CMS.DAL_SQL {
    /// <summary>
    /// 栏目内容表
    /// </summary>
   public class CmsContentDAO {
        
        /// <summary>
        /// Supplies the connection string, which every method requests again on each call.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Shared result holder. Each write method replaces it before use, so a previously returned
        /// object is not changed by later calls.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Shared result holder for the list queries, replaced at the start of each of them.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        #region 增删改查

        /// <summary>
        /// 添加内容
        /// </summary>
        /// <param name="ChannelCode">栏目编码</param>
        /// <param name="AddUserId">添加人Id</param>
        /// <param name="AddUserName">添加人</param>
        /// <param name="Xuhao">排序</param>
        /// <param name="Tags">关键字</param>
        /// <param name="Title">标题</param>
        /// <param name="IsTop">是否置顶</param>
        /// <param name="IsRecommend">是否推荐</param>
        /// <param name="IsHot">是否热点</param>
        /// <param name="Image">图片</param>
        /// <param name="Content">内容</param>
        /// <param name="PageTitle">页标题</param>
        /// <param name="Summary">摘要</param>
        /// <returns>成功返回ID，失败返回空</returns>
        public string Ins(string ChannelCode, string AddUserId, string AddUserName, int Xuhao,string Tags,string Title,string IsTop,string IsRecommend,string IsHot,string Image,string Content,string PageTitle,string Summary) {

            // Stays empty when the insert fails or no value comes back, so "" signals that no row
            // id is available.
            string Id = string.Empty;
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                com.CommandType = CommandType.Text;
                // The INSERT and SELECT SCOPE_IDENTITY() run as one batch on the same command. The
                // identity read is therefore the one this insert created in this scope, not one
                // from another session or a trigger.
                com.CommandText = @"INSERT INTO cms_content (
                    [directory]
                   ,[channelcode]
                   ,[adduserid]
                   ,[addusername]
                   ,[adddate]
                   ,[xuhao]
                   ,[tags]
                   ,[title]
                   ,[istop]
                   ,[isrecommend]
                   ,[ishot]
                   ,[image]
                   ,[content]
                   ,[pagetitle]
                   ,[summary]) 
                    VALUES (
                    @directory
                   ,@channelcode
                   ,@adduserid
                   ,@addusername
                   ,@adddate
                   ,@xuhao
                   ,@tags
                   ,@title
                   ,@istop
                   ,@isrecommend
                   ,@ishot
                   ,@image
                   ,@content
                   ,@pagetitle
                   ,@summary); SELECT SCOPE_IDENTITY()";
                // The directory is the current local month, written as a four-digit year followed
                // by a two-digit month, six characters in all. It is fixed at insert; neither Up
                // overload changes it.
                com.Parameters.AddWithValue("@directory", DateTime.Now.ToString("yyyyMM"));
                com.Parameters.AddWithValue("@channelcode", ChannelCode);
                com.Parameters.AddWithValue("@adduserid", AddUserId);
                com.Parameters.AddWithValue("@addusername", AddUserName);
                // adddate comes from the application server's clock, not the database's.
                com.Parameters.AddWithValue("@adddate", DateTime.Now);
                com.Parameters.AddWithValue("@xuhao", Xuhao);
                com.Parameters.AddWithValue("@tags", Tags);
                com.Parameters.AddWithValue("@title", Title);
                // IsTop, IsRecommend and IsHot are bound as strings, so whatever flag text the
                // caller passes is stored as it is.
                com.Parameters.AddWithValue("@istop", IsTop);
                com.Parameters.AddWithValue("@isrecommend", IsRecommend);
                com.Parameters.AddWithValue("@ishot", IsHot);
                com.Parameters.AddWithValue("@image", Image);
                com.Parameters.AddWithValue("@content", Content);
                com.Parameters.AddWithValue("@pagetitle", PageTitle);
                com.Parameters.AddWithValue("@summary", Summary);

                try {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    // The INSERT produces no result set, so the first value read is
                    // SCOPE_IDENTITY(), a numeric. For example, a new row with id 42 yields the
                    // string "42".
                    object o = com.ExecuteScalar();
                    if (o !=null) {
                        Id = o.ToString();
                    }
                    }
                
                catch (Exception ex) {
                    // The exception is only logged; the caller learns of the failure from the
                    // empty Id.
                    exlog.InsException("CmsContentDAO.cs Ins", ex.Message);
                    return Id;
                }

            }
            return Id;
        }

        /// <summary>
        /// 修改内容
        /// </summary>
        /// <param name="Id">ID</param>
        /// <param name="AddUserId">添加人Id</param>
        /// <param name="AddUserName">添加人</param>
        /// <param name="Tags">关键字</param>
        /// <param name="Title">标题</param>
        /// <param name="IsTop">是否置顶</param>
        /// <param name="IsRecommend">是否推荐</param>
        /// <param name="IsHot">是否热点</param>
        /// <param name="Image">图片</param>
        /// <param name="Content">内容</param>
        /// <param name="PageTitle">页标题</param>
        /// <param name="Summary">摘要</param>
        /// <returns></returns>
        public TransitInfo Up(string Id,string AddUserId,string AddUserName,  string Tags, string Title, string IsTop, string IsRecommend, string IsHot, string Image, string Content, string PageTitle, string Summary) {
            trinfo = new TransitInfo();

            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                // Every edit overwrites all the listed columns and resets adddate to the current
                // time, so callers must pass the full current values. Channelcode, directory,
                // xuhao and pagename stay as they are.
                com.CommandText = @"UPDATE cms_content SET 
                    [adduserid]=@adduserid
                   ,[addusername]=@addusername
                   ,[adddate]=@adddate
                   ,[tags]=@tags
                   ,[title]=@title
                   ,[istop]=@istop
                   ,[isrecommend]=@isrecommend
                   ,[ishot]=@ishot
                   ,[image]=@image
                   ,[content]=@content
                   ,[pagetitle]=@pagetitle
                   ,[summary]=@summary
                    WHERE id=@id ";
                com.Parameters.AddWithValue("@id", Id);
                com.Parameters.AddWithValue("@adduserid", AddUserId);
                com.Parameters.AddWithValue("@addusername", AddUserName);
                // Because adddate is rewritten here, after an edit it holds the time of the latest
                // change, not the insert time.
                com.Parameters.AddWithValue("@adddate", DateTime.Now);
                com.Parameters.AddWithValue("@tags", Tags);
                com.Parameters.AddWithValue("@title", Title);
                com.Parameters.AddWithValue("@istop", IsTop);
                com.Parameters.AddWithValue("@isrecommend", IsRecommend);
                com.Parameters.AddWithValue("@ishot", IsHot);
                com.Parameters.AddWithValue("@image", Image);
                com.Parameters.AddWithValue("@content", Content);
                com.Parameters.AddWithValue("@pagetitle", PageTitle);
                com.Parameters.AddWithValue("@summary", Summary);

                // Open sits outside the try, so a failure to connect reaches the caller as an
                // exception instead of being logged. The same holds in the other Up overload,
                // UpXuhao and DelId.
                if (con.State == ConnectionState.Closed)
                    con.Open();
                try {
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.InsException("CmsContentDAO.ds Up", ex.Message);
                    trinfo.StrException = "修改内容异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改页面地址
        /// </summary>
        /// <param name="Id">内容Id</param>
        /// <param name="PageName">页面地址</param>
        /// <returns></returns>
        public TransitInfo Up(string Id, string PageName) {
            trinfo = new TransitInfo();

            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                // Touches only pagename and leaves every other column as it is. An id with no row
                // gives SuccessRows 0.
                com.CommandText = @"UPDATE cms_content SET 
                    [pagename]=@pagename WHERE id=@id ";
                com.Parameters.AddWithValue("@id", Id);                
                com.Parameters.AddWithValue("@pagename", PageName);               
                if (con.State == ConnectionState.Closed)
                    con.Open();
                try {
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    // Uses the same label and message as the full Up, so the log does not show
                    // which overload failed.
                    exlog.InsException("CmsContentDAO.ds Up", ex.Message);
                    trinfo.StrException = "修改内容异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 根据栏目编码查询列表
        /// </summary>
        /// <param name="ChannelCode">栏目编码</param>
        /// <returns></returns>
        public DataSetInfo SelectList(string ChannelCode) {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                com.CommandType = CommandType.Text;
                // Sorted by xuhao descending. For example, rows with xuhao 3, 9 and 5 come back as
                // 9, 5, 3.
                com.CommandText = "select * from [cms_content] where [channelcode]= @channelcode Order by xuhao desc";
                com.Parameters.AddWithValue("@channelcode", ChannelCode);
                SqlDataAdapter sda = new SqlDataAdapter {
                    SelectCommand = com
                };
                DataSet ds = new DataSet();
                try {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex) {
                    exlog.InsException("CmsContent.cs Select", ex.Message);
                    dsinfo.StrException = "查询列表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询一篇内容
        /// </summary>
        /// <param name="Id">Id</param>
        /// <returns>返回表格</returns>
        public DataTable Select(string Id) {

            // On failure this column-less table is returned with no error text. A missing id
            // instead yields a table with columns and zero rows.
            DataTable dt = new DataTable();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                com.CommandText = "select * from [cms_content] where id =@id ";
                com.Parameters.AddWithValue("@id", Id);
                SqlDataAdapter sda = new SqlDataAdapter {
                    SelectCommand = com
                };
                DataSet ds = new DataSet();
                try {
                    sda.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex) {
                    exlog.InsException("CmsContent.cs Select", ex.Message);
                }
            }
            return dt;
        }
        /// <summary>
        /// 查询Id的存放文件夹及存放地址
        /// </summary>
        /// <param name="Id">Id</param>
        /// <returns>返回内容文件夹及地址</returns>
        public DataSetInfo SelectPageName(string Id) {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {

                SqlCommand com = con.CreateCommand();
                // Only directory and pagename are read. Ins does not set pagename, so a row never
                // passed through Up(Id, PageName) holds whatever the table supplied for that
                // column.
                com.CommandText = "select directory,pagename from [cms_content] where id =@id ";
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
                    exlog.InsException("CmsContent.cs Select", ex.Message);
                    // Ds stays unassigned on failure, so callers must check StrException before
                    // reading it.
                    dsinfo.StrException = "查询内容异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询全部内容
        /// </summary>
        /// <returns>返回表格</returns>
        public DataSetInfo Select() {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                // Reads the whole table with no filter and no ORDER BY, so the row order is
                // whatever SQL Server returns.
                com.CommandText = "select * from [cms_content]";               
                SqlDataAdapter sda = new SqlDataAdapter {
                    SelectCommand = com
                };
                DataSet ds = new DataSet();
                try {
                    sda.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex) {
                    exlog.InsException("CmsContent.cs Select", ex.Message);
                    dsinfo.StrException = "查询内容异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }


        /// <summary>
        /// 修改内容排序
        /// </summary>
        /// <param name="Xuhao">排序</param>
        /// <param name="Id">内容表Id</param>
        /// <returns></returns>
        public TransitInfo UpXuhao(int Xuhao, string Id) {
            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                // An id with no row gives SuccessRows 0 and no error text.
                com.CommandText = "UPDATE cms_content SET xuhao=@xuhao WHERE id=@id ";
                com.Parameters.AddWithValue("@xuhao", Xuhao);
                com.Parameters.AddWithValue("@id", Id);
                if (con.State == ConnectionState.Closed)
                    con.Open();
                try {
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.InsException("CmsContentDAO.cs UpXuhao", ex.Message);
                    trinfo.StrException = "修改排序异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除内容
        /// </summary>
        /// <param name="Id">Id</param>
        /// <returns>返回成功的行数</returns>
        public TransitInfo DelId(string Id) {

            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                SqlCommand com = con.CreateCommand();
                // Deletes by id only. SuccessRows 0 means no row matched.
                com.CommandText = "DELETE cms_content WHERE id=@id";
                com.Parameters.AddWithValue("@id", Id);              
                if (con.State == ConnectionState.Closed)
                    con.Open();
                try {
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex) {
                    exlog.InsException("CmsContent.ds DelId", ex.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询最大序号
        /// </summary>
        /// <param name="ChannelCode">栏目编码</param>
        /// <returns>返回最大序号</returns>
        public int GetMaxXuhao(string ChannelCode) {
            // 0 is the answer both for a channel with no rows and for a failed query.
            int xuhao = 0;           
                using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString())) {
                    SqlCommand com = con.CreateCommand();
                    // MAX over no matching rows still returns one row, holding NULL. For example,
                    // xuhao values 4, 11 and 7 give 11, and an empty channel gives NULL.
                    com.CommandText = "select max(xuhao) from cms_content where channelcode=@channelcode ";
                    com.Parameters.AddWithValue("@channelcode", ChannelCode);
                    try {
                        if (con.State == ConnectionState.Closed)
                            con.Open();
                        object o = com.ExecuteScalar();
                        // Both checks are needed: null covers a missing result, and DBNull.Value
                        // covers the NULL that MAX returns for an empty channel.
                        if (o != null && o != DBNull.Value) {
                            // The value is converted by parsing its text form. A value outside int
                            // range throws into the catch, and the method returns 0.
                            xuhao = Convert.ToInt32(o.ToString());
                        }
                    }
                    catch (Exception ex) {
                        // Only logged; the caller sees 0, the same as for an empty channel.
                        exlog.InsException("CmsContent.cs GetMaxXuhao", ex.Message);
                    }
                }
            return xuhao;
        }

        #endregion
    }
}
