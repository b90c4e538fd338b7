using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：通知公告，交给 LSNotice（分页总数取自 LSNoticeDAO）。旧版的单位类别（industry）新版没有，不用。
    /// </summary>
    public class LS_Login_Notice : LSNotice
    {
        private readonly LSNoticeDAO noticeDAO = new LSNoticeDAO();

        /// <summary>
        /// 最新的公告（第 1 页，20 条）
        /// </summary>
        public datasetinfo selectnotice()
        {
            return OlderInfo.Old(noticeDAO.Select(1, 20, string.Empty));
        }

        /// <summary>
        /// 全部公告分页；dsrowscount 为总条数
        /// </summary>
        public datasetinfo selectnotice(int nRows, int nPage)
        {
            return OlderInfo.Old(noticeDAO.Select(nPage, nRows, string.Empty));
        }

        /// <summary>
        /// 发给某机构（及“所有”）的公告分页
        /// </summary>
        public datasetinfo selectnotice(int nRows, int nPage, string strIndustry, string strDepartment)
        {
            return OlderInfo.Old(noticeDAO.Select(nPage, nRows, strDepartment));
        }

        /// <summary>
        /// 某发布人的公告分页
        /// </summary>
        public datasetinfo selectnotice(int nRows, int nPage, string strManagerId)
        {
            return OlderInfo.Old(noticeDAO.SelectM(nPage, nRows, strManagerId));
        }

        /// <summary>
        /// 某发布人的公告分页
        /// </summary>
        public datasetinfo selectnotice_Release(int nRows, int nPage, string strManagerId)
        {
            return selectnotice(nRows, nPage, strManagerId);
        }

        /// <summary>
        /// 一条公告
        /// </summary>
        public datasetinfo selectnotice(int nId)
        {
            return OlderInfo.Old(SelectNotice(nId.ToString()));
        }

        public datasetinfo selectnotice(string strId)
        {
            return OlderInfo.Old(SelectNotice(strId));
        }

        /// <summary>
        /// 全部公告的分页链接
        /// </summary>
        public allowpaging PageHtml(int nRows, int nPage, string strPageName)
        {
            DataSetInfo dsinfo = noticeDAO.Select(nPage, nRows, string.Empty);
            if (dsinfo.StrException != null) return new allowpaging { nException = 1 };
            return new LS_Allowpaging().AllowpageList(dsinfo.DsRowsCount, nRows, nPage, strPageName, string.Empty);
        }

        /// <summary>
        /// 发布公告及其附件（“|”连接）；成功时 rowsnum 为 1
        /// </summary>
        public transitinfo insnotice(string strTitle, string strContent, string strDepartment, string strManager, string strManagerId, string strView, string strAttachment)
        {
            transitinfo trinfo = new transitinfo();
            int id = InsNotice(strTitle, strContent, strDepartment, strManager, strManagerId, strView);
            if (id <= 0) return trinfo;
            if (!string.IsNullOrEmpty(strAttachment))
            {
                trinfo = OlderInfo.Old(Up(id.ToString(), strAttachment));
                if (trinfo.strException != null) return trinfo;
            }
            trinfo.rowsnum = 1;
            return trinfo;
        }

        public transitinfo insnotice(string strTitle, string strContent, string strIndustry, string strDepartment, string strManager, string strManagerId, string strView, string strAttachment)
        {
            return insnotice(strTitle, strContent, strDepartment, strManager, strManagerId, strView, strAttachment);
        }

        /// <summary>
        /// 修改公告及其附件（“|”连接）
        /// </summary>
        public transitinfo updatenotice(int nId, string strTitle, string strContent, string strDepartment, string strManager, string strManagerId, string strView, string strAttachment)
        {
            transitinfo trinfo = OlderInfo.Old(Up(nId, strTitle, strContent, strDepartment, strManager, strManagerId, strView));
            if (trinfo.strException != null || trinfo.rowsnum == 0) return trinfo;
            transitinfo att = OlderInfo.Old(Up(nId.ToString(), strAttachment ?? string.Empty));
            return att.strException != null ? att : trinfo;
        }

        public transitinfo updatenotice(int nId, string strTitle, string strContent, string strIndustry, string strDepartment, string strManager, string strManagerId, string strView, string strAttachment)
        {
            return updatenotice(nId, strTitle, strContent, strDepartment, strManager, strManagerId, strView, strAttachment);
        }

        public transitinfo delnotice(int nId)
        {
            return OlderInfo.Old(DelNotice(nId.ToString()));
        }

        public transitinfo delnotice(string strId)
        {
            return OlderInfo.Old(DelNotice(strId));
        }
    }
}
