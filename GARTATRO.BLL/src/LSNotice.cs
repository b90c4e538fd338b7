using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 通知公告
    /// </summary>
    public class LSNotice
    {
        private readonly LSNoticeDAO noticeDAO = new LSNoticeDAO();

        /// <summary>
        /// 分页的公告列表（id, noticetitle, department, noticedate, noticemanages），供绑定；
        /// strDepartment 为空则全部，否则取“所有”及发给该部门的公告。查询出错时为 null。
        /// </summary>
        public DataSet Select(int nPage, int nRows, string strDepartment)
        {
            return noticeDAO.Select(nPage, nRows, strDepartment).Ds;
        }

        /// <summary>
        /// 某发布人（管理员或人员编号）的分页公告列表，供绑定。
        /// </summary>
        public DataSet SelectM(int nPage, int nRows, string strManagerId)
        {
            return noticeDAO.SelectM(nPage, nRows, strManagerId).Ds;
        }

        /// <summary>
        /// 一条公告的全部列。
        /// </summary>
        public DataSetInfo SelectNotice(string strId)
        {
            return noticeDAO.SelectNotice(strId);
        }

        /// <summary>
        /// 发布公告，返回新 id；失败为 0。
        /// </summary>
        public int InsNotice(string strTitle, string strContent, string strDepartment, string strManager, string strManagerId, string strView)
        {
            return noticeDAO.InsNotice(strTitle, strContent, strDepartment, strManager, strManagerId, strView);
        }

        /// <summary>
        /// 修改公告。
        /// </summary>
        public TransitInfo Up(int nId, string strTitle, string strContent, string strDepartment, string strManager, string strManagerId, string strView)
        {
            return noticeDAO.Up(nId, strTitle, strContent, strDepartment, strManager, strManagerId, strView);
        }

        /// <summary>
        /// 修改公告附件（“|”连接）。
        /// </summary>
        public TransitInfo Up(string strId, string strAttachment)
        {
            return noticeDAO.Up(strId, strAttachment);
        }

        /// <summary>
        /// 删除公告（附件文件由页面删除）。
        /// </summary>
        public TransitInfo DelNotice(string strId)
        {
            return noticeDAO.DelNotice(strId);
        }

        /// <summary>
        /// 公告附件（“|”连接）；没有为空串。
        /// </summary>
        public string GetAttachment(string strId)
        {
            return noticeDAO.GetAttachment(strId);
        }
    }
}
