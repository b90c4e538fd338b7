using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：分页，交给 LSPublic（GetStarRows、Allowpage）。
    /// </summary>
    public class LS_Allowpaging : LSPublic
    {
        /// <summary>
        /// 第 nPage 页之前的行数，放在 nPageStart
        /// </summary>
        public allowpaging Allowpage(int nTotal, int nRows, int nPage)
        {
            allowpaging paging = new allowpaging();
            paging.nPageStart = GetStarRows(nTotal, nRows, nPage);
            return paging;
        }

        /// <summary>
        /// 分页链接（strPageName?{strQuery}Page=n），放在 strHtml；nPageStart 同 Allowpage
        /// </summary>
        public allowpaging AllowpageList(int nTotal, int nRows, int nPage, string strPageName, string strQuery)
        {
            allowpaging paging = Allowpage(nTotal, nRows, nPage);
            paging.strHtml = Allowpage(nTotal, nRows, nPage, strPageName, strQuery);
            return paging;
        }
    }
}
