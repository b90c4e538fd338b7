using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：留言，交给 LSGuestbook。旧版的单位类别（industry）新版没有，不用。
    /// </summary>
    public class LS_Login_Guestbook : LSGuestbook
    {
        /// <summary>
        /// 全部留言分页；dsrowscount 为总条数
        /// </summary>
        public datasetinfo selectguestbook(int nRows, int nPage)
        {
            return OlderInfo.Old(SelectGuestbook(nRows, nPage));
        }

        /// <summary>
        /// 某机构（“所有”或空为全部）的留言分页
        /// </summary>
        public datasetinfo selectguestbook(int nRows, int nPage, string strIndustry, string strDepartment)
        {
            if (string.IsNullOrWhiteSpace(strDepartment) || strDepartment == "所有") return selectguestbook(nRows, nPage);
            return selectguestbook_department(nRows, nPage, strDepartment);
        }

        public datasetinfo selectguestbook_department(int nRows, int nPage, string strDepartment)
        {
            return OlderInfo.Old(SelectGuestbookDepartment(nRows, nPage, strDepartment));
        }

        /// <summary>
        /// 一条留言
        /// </summary>
        public datasetinfo selectguestbook(int nId)
        {
            return OlderInfo.Old(SelectGuestbook(nId.ToString()));
        }

        /// <summary>
        /// 回复留言
        /// </summary>
        public transitinfo updateguestbook(int nId, string strReply, string strName, string strManagerId)
        {
            return OlderInfo.Old(Up(nId.ToString(), strReply, strName, strManagerId));
        }

        public transitinfo delguestbook(int nId)
        {
            return OlderInfo.Old(DelGuestBook(nId.ToString()));
        }
    }
}
