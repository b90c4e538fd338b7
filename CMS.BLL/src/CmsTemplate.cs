/*
 * Manages template records and which template is the default for each template type, mostly by
 * passing calls to CmsTemplateDAO. Ins makes the first template of a type its default.
 * UpdateIsDefault moves the default by clearing the type's defaults and then setting the chosen
 * Id.
 */
using System.Data;
using System.Data.SqlClient;

using GARTATRO.Model;

using CMS.DAL_SQL;

namespace CMS.BLL
{
    public class CmsTemplate
    {
        private readonly CmsTemplateDAO CmsTemplateDAO = new CmsTemplateDAO();


        /// <summary>
        /// Holds the result of the clearing step in UpdateIsDefault.
        /// </summary>
        TransitInfo Trinfo = new TransitInfo();
        public TransitInfo Ins(string TemplateName, string FileName, string TemplateType)
        {
            string IsDefault = string.Empty;
            // The first template added for a type gets IsDefault "是". Later ones get an empty
            // value and leave the existing default in place.
            if (CmsTemplateDAO.Rows(TemplateType) == 0)
            {
                IsDefault = "是";
            }
            return CmsTemplateDAO.Ins(TemplateName, FileName, TemplateType, IsDefault);
        }
        public TransitInfo UpdateIsDefault(string TemplateType, string Id)
        {
            // Clearing must come first, or the clear would undo the new default. If clearing
            // fails, its result is returned and the chosen Id is left unchanged.
            Trinfo = CmsTemplateDAO.UpdateInitializeIsDefault(TemplateType);
            if (Trinfo.StrException != null)
            {
                return Trinfo;
            }
            return CmsTemplateDAO.UpdateIsDefault(Id);
            
        }

        public int Rows(string TemplateName, string FileName)
        {
            return CmsTemplateDAO.Rows(TemplateName, FileName);
        }

        public string GetFileNameDefault(string TemplateType)
        {
            return CmsTemplateDAO.GetFileNameDefault(TemplateType);
        }
        public DataSetInfo GetList()
        {
            return CmsTemplateDAO.GetList();
        }
        /// <summary>
        /// Same channel-name lookup as in CMSChannel: the first matching row's channelname, or an
        /// empty string.
        /// </summary>
        public string Channelname(string ChannelCode)
        {
            DataTable dt = new CmsChannelDAO().SelectChannel(ChannelCode);
            return dt.Rows.Count > 0 ? dt.Rows[0]["channelname"].ToString() : string.Empty;
        }
        public TransitInfo DelId(string strId) { return CmsTemplateDAO.DelId(strId); }

        public DataSetInfo Select(string TemplateType)
        {
            return CmsTemplateDAO.Select(TemplateType);
        }
    }
}
