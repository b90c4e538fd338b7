using GARTATRO.Model;
using static GARTATRO.DAL_SQL.OlderInfo;

namespace DC.DAL_SQL
{
    /// <summary>
    /// 旧版名称（旧版 DC_List、DC_Project、DC_Title 所用）：问卷的题目 dc_dcproject，交给 DcDcProjectDAO，结果为旧版 transitinfo / datasetinfo。
    /// </summary>
    public class dcdcprojectDAO : DcDcProjectDAO
    {
        public datasetinfo selectProject(string strDcid)
        {
            return Old(SelectProject(strDcid));
        }

        public datasetinfo selectProjectContent(string projectid)
        {
            return Old(SelectProjectContent(projectid));
        }

        public datasetinfo selectProjectChoice(string strDcid)
        {
            return Old(SelectProjectChoice(strDcid));
        }

        /// <summary>
        /// 空字符串为成功
        /// </summary>
        public string insProject(string strDcid, string projectid, string strColumnname, int nColumnorder, string strNecessary, string strRepeat, string strColumntype, string strRemarks)
        {
            return InsProject(strDcid, projectid, strColumnname, nColumnorder, strNecessary, strRepeat, strColumntype, strRemarks);
        }

        public transitinfo delProject(string projectid)
        {
            return Old(DelProject(projectid));
        }

        public transitinfo updateField(string projectid, string strNecessary, string strRepeat, string strColumntype, string strRemarks)
        {
            return Old(UpdateField(projectid, strNecessary, strRepeat, strColumntype, strRemarks));
        }

        public transitinfo updateField(int nOrderid, string strId)
        {
            return Old(UpdateField(nOrderid, strId));
        }

        public transitinfo delTitleid(string strTitleid)
        {
            return Old(DelTitleId(strTitleid));
        }
    }
}
