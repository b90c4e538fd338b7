using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 留言
    /// </summary>
    public class LSGuestbook
    {
        private readonly LSGuestbookDAO guestbookDAO = new LSGuestbookDAO();

        /// <summary>
        /// 分页的全部留言；DsRowsCount 为总条数。
        /// </summary>
        public DataSetInfo SelectGuestbook(int nRows, int nPage)
        {
            return guestbookDAO.SelectGuestbook(nRows, nPage);
        }

        /// <summary>
        /// 分页的某人员的留言；DsRowsCount 为总条数。
        /// </summary>
        public DataSetInfo SelectGuestbook(int nRows, int nPage, string strStaffId)
        {
            return guestbookDAO.SelectGuestbook(nRows, nPage, strStaffId);
        }

        /// <summary>
        /// 一条留言。
        /// </summary>
        public DataSetInfo SelectGuestbook(string strId)
        {
            return guestbookDAO.SelectGuestbook(strId);
        }

        /// <summary>
        /// 分页的某部门的留言；DsRowsCount 为总条数。
        /// </summary>
        public DataSetInfo SelectGuestbookDepartment(int nRows, int nPage, string strDepartment)
        {
            return guestbookDAO.SelectGuestbookDepartment(nRows, nPage, strDepartment);
        }

        /// <summary>
        /// 留言。
        /// </summary>
        public TransitInfo Ins(string strStaffId, string strName, string strDepartment, string strContent)
        {
            return guestbookDAO.Ins(strStaffId, strName, strDepartment, strContent);
        }

        /// <summary>
        /// 回复留言。
        /// </summary>
        public TransitInfo Up(string strId, string strReply, string strName, string strManagerId)
        {
            return guestbookDAO.Up(strId, strReply, strName, strManagerId);
        }

        /// <summary>
        /// 删除留言。
        /// </summary>
        public TransitInfo DelGuestBook(string strId)
        {
            return guestbookDAO.DelGuestBook(strId);
        }
    }
}
