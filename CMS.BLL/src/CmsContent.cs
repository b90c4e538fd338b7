/*
 * Business logic for content items in cms_content, grouped by channel code. Ins is the only method
 * with logic of its own. It inserts a new item or updates an existing one, depending on whether an
 * Id is given, and gives a new item a per-channel sequence number and a table-wide page name. The
 * other methods pass straight through to CmsContentDAO. Rows counts a channel's items through
 * LSPublicClassDAO, and Channelname reads the channel table.
 */
using System.Data;
using System.Data.SqlClient;

using GARTATRO.DAL_SQL;
using GARTATRO.Model;


using CMS.DAL_SQL;

namespace CMS.BLL
{
    public class CMSContent
    {
        /// <summary>
        /// Holds the outcome of the latest Ins call, which Ins also returns.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        private readonly LSPublicClassDAO LSPublicClassDAO = new LSPublicClassDAO();
        private readonly CmsContentDAO CmsContentDAO = new CmsContentDAO();
        /// <summary>
        /// 如果传送的Id为空，就增加，否则就修改
        /// </summary>
        public TransitInfo Ins(string Id, string ChannelCode, string AddUserId, string AddUserName, string Tags, string Title, string IsTop, string IsRecommend, string IsHot, string Image, string Content, string PageTitle, string Summary)
        {
            // A blank or whitespace-only Id means a new record.
            if (string.IsNullOrWhiteSpace(Id))
            {
                // The new item goes after the channel's current highest sequence number, e.g. a
                // maximum of 4 gives 5.
                int Xuhao = CmsContentDAO.GetMaxXuhao(ChannelCode) + 1;
                Id = CmsContentDAO.Ins(ChannelCode, AddUserId, AddUserName, Xuhao, Tags, Title, IsTop, IsRecommend, IsHot, Image, Content, PageTitle, Summary);
                // The page name is set only after the insert, because the update needs the Id that
                // Ins returns. It is the largest pagename in the whole table plus one, e.g. 120
                // gives "121".
                string pagename = (LSPublicClassDAO.GetMaxField("pagename", "cms_content") + 1).ToString();
                // The returned result comes from this page-name update, not from the insert.
                trinfo = CmsContentDAO.Up(Id, pagename);
            }
            else
            {
                // For an existing item, this overload is not passed the channel code, sequence
                // number or page name.
                trinfo = CmsContentDAO.Up(Id, AddUserId, AddUserName, Tags, Title, IsTop, IsRecommend, IsHot, Image, Content, PageTitle, Summary);
            }
            return trinfo;
        }
        public DataSetInfo SelectList(string ChannelCode)
        {
            return CmsContentDAO.SelectList(ChannelCode);
        }
        public DataTable Select(string Id)
        {
            return CmsContentDAO.Select(Id);
        }
        public DataSetInfo Select()
        {
            return CmsContentDAO.Select();
        }
        public DataSetInfo SelectPageName(string Id)
        {
            return CmsContentDAO.SelectPageName(Id);
        }
        public TransitInfo UpXuhao(int Xuhao, string Id)
        {
            return CmsContentDAO.UpXuhao(Xuhao, Id);
        }
        
        /// <summary>
        /// Same lookup as CMSChannel.Channelname: the first matching row's channelname, or an empty
        /// string.
        /// </summary>
        public string Channelname(string ChannelCode)
        {
            DataTable dt = new CmsChannelDAO().SelectChannel(ChannelCode);
            return dt.Rows.Count > 0 ? dt.Rows[0]["channelname"].ToString() : string.Empty;
        }
        
        /// <summary>
        /// Number of content items in the channel, 0 when it has none.
        /// </summary>
        public int Rows(string ChannelCode)
        {
            return LSPublicClassDAO.Rows("cms_content", "channelcode", ChannelCode);
        }

        public TransitInfo DelId(string Id)
        {
            return CmsContentDAO.DelId(Id);
        }

    }
}
