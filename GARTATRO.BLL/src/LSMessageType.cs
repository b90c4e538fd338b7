using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 启用的通知方式（邮件/短信/微信）
    /// </summary>
    public class LSMessageType
    {
        private readonly LSMessageTypeDAO messagetypeDAO = new LSMessageTypeDAO();

        /// <summary>
        /// 启用的通知方式（messagetype, messageorder），按顺序。
        /// </summary>
        public DataSetInfo SelectMessageType()
        {
            return messagetypeDAO.SelectMessageType();
        }

        /// <summary>
        /// 启用一种通知方式或改其顺序。
        /// </summary>
        public TransitInfo UpdateMessageType(string strMessageType, int nOrder)
        {
            return messagetypeDAO.UpdateMessageType(strMessageType, nOrder);
        }

        /// <summary>
        /// 停用一种通知方式。
        /// </summary>
        public TransitInfo DelMessage(string strMessageType)
        {
            return messagetypeDAO.DelMessage(strMessageType);
        }
    }
}
