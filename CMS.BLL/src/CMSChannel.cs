/*
 * Business-layer wrapper for channels in the cms_channel table. Most methods pass their arguments
 * unchanged to a shared CmsChannelDAO and return its TransitInfo, DataSetInfo or plain value. Two
 * reads do more: SelectChannel(ChannelCode) and SelectChannelManager rewrite each row's
 * templatechannel and templatecontent columns through CmsTemplateDAO.GetTemplateName before
 * returning. The Rows* helpers count cms_channel rows that match one column value, using
 * LSPublicClassDAO.
 */
using System.Data;
using System.Data.SqlClient;

using GARTATRO.DAL_SQL;
using GARTATRO.Model;

using CMS.DAL_SQL;

namespace CMS.BLL
{
    public class CMSChannel
    {
        public TransitInfo Ins(string ChannelCode, string ChannelName, string strParentMenu, string Parentname, int Grade, string Flag, int nXuhao)
        {
            return CmsChannelDAO.Ins(ChannelCode, ChannelName, strParentMenu, Parentname, Grade, Flag, nXuhao);
        }
        public TransitInfo UpdateChannelXuhao(int nXuhao, int nid)
        {
            return CmsChannelDAO.UpdateChannelXuhao(nXuhao, nid);
        }
        public DataSetInfo SelectChannel()
        {
            return CmsChannelDAO.SelectChannel();
        }
        public DataSetInfo SelectChannelChildname(string ParentMenu)
        {
            return CmsChannelDAO.SelectChannelChildname(ParentMenu);
        }
        
        /// <summary>
        /// Looks up the channel by code. Returns the channelname of the first row, or an empty
        /// string when no row matches.
        /// </summary>
        public string Channelname(string ChannelCode)
        {
            DataTable dt = CmsChannelDAO.SelectChannel(ChannelCode);
            return dt.Rows.Count > 0 ? dt.Rows[0]["channelname"].ToString() : string.Empty;
        }
        /// <summary>
        /// For each row, templatechannel and templatecontent are replaced by what
        /// CmsTemplateDAO.GetTemplateName returns for the stored value. The table is changed in
        /// place and then returned.
        /// </summary>
        public DataTable SelectChannel(string ChannelCode)
        {
            DataTable DT = CmsChannelDAO.SelectChannel(ChannelCode);
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                DT.Rows[i]["templatechannel"] = CmsTemplateDAO.GetTemplateName(DT.Rows[i]["templatechannel"].ToString());
                DT.Rows[i]["templatecontent"] = CmsTemplateDAO.GetTemplateName(DT.Rows[i]["templatecontent"].ToString());
            }
            return DT;
        }
        public DataSetInfo Select(string Id)
        {
            return CmsChannelDAO.Select(Id);
        }
        public TransitInfo Up(string Id, string ChannelName, string Flag, string TemplateChannel, string TemplateContent, string PageTitle, string Tags, string Image, string Summary)
        {
            return CmsChannelDAO.Up(Id, ChannelName, Flag, TemplateChannel, TemplateContent, PageTitle, Tags, Image, Summary);
        }
        public TransitInfo UpTemplateChannel(string ChannelCode, string TemplateChannel)
        {
            return CmsChannelDAO.UpTemplateChannel(ChannelCode, TemplateChannel);
        }
        /// <summary>
        /// Holds the result of the last SelectChannelManager call. Each call replaces it and
        /// returns that same object.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        public DataSetInfo SelectChannelManager(string strId)
        {
            dsinfo = CmsChannelDAO.SelectChannelManager(strId);
            // On a DAO error the result is returned as is, before Ds.Tables[0] is read.
            if (dsinfo.StrException != null)
            {
                return dsinfo;
            }
            // Only the first table of the DataSet is rewritten, row by row, in the same way as
            // SelectChannel(string).
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                dsinfo.Ds.Tables[0].Rows[i]["templatechannel"] = CmsTemplateDAO.GetTemplateName(dsinfo.Ds.Tables[0].Rows[i]["templatechannel"].ToString());
                dsinfo.Ds.Tables[0].Rows[i]["templatecontent"] = CmsTemplateDAO.GetTemplateName(dsinfo.Ds.Tables[0].Rows[i]["templatecontent"].ToString());
            }
            return dsinfo;
        }
        /// <summary>
        /// Generic counter over a table, a column and a value. Each Rows* method below returns how
        /// many cms_channel rows hold the given value in one column, so 0 means no match.
        /// </summary>
        private readonly LSPublicClassDAO PublicClassDAO = new LSPublicClassDAO();
        public int RowsParentMenu(string ParentMenu)
        {
            return PublicClassDAO.Rows("cms_channel", "parentmenu", ParentMenu);
        }
        public int RowsChannelCode(string ChannelCode)
        {
            return PublicClassDAO.Rows("cms_channel", "channelcode", ChannelCode);
        }
        public int RowsChannelName(string ChannelName)
        {
            return PublicClassDAO.Rows("cms_channel", "channelname", ChannelName);
        }
        public TransitInfo DelId(string strId)
        {
            return CmsChannelDAO.DelId(strId);
        }
        public string GetTemplateContent(string ChannelCode)
        {
            return CmsChannelDAO.GetTemplateContent(ChannelCode);
        }
        public string GetTemplateChannel(string ChannelCode)
        {
            return CmsChannelDAO.GetTemplateChannel(ChannelCode);
        }
        public string GetFlag(string ChannelCode)
        {
            return CmsChannelDAO.GetFlag(ChannelCode);
        }
        public string[] Getparent(string ChannelCode)
        {
            return CmsChannelDAO.Getparent(ChannelCode);
        }
        /// <summary>
        /// Field initializers run before any constructor, so these DAOs are ready even though they
        /// are declared after the methods that use them.
        /// </summary>
        private readonly CmsChannelDAO CmsChannelDAO = new CmsChannelDAO();
        private readonly CmsTemplateDAO CmsTemplateDAO = new CmsTemplateDAO();
    }
}
