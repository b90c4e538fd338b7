using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：消息方式（邮件/短信/微信）与顺序，交给 LSMessageType。
    /// </summary>
    public class LS_Messagetype : LSMessageType
    {
        public datasetinfo selectmessagetype()
        {
            return OlderInfo.Old(SelectMessageType());
        }

        public transitinfo updatemessagetype(string strMessageType, int nOrder)
        {
            return OlderInfo.Old(UpdateMessageType(strMessageType, nOrder));
        }

        public transitinfo delmessage(string strMessageType)
        {
            return OlderInfo.Old(DelMessage(strMessageType));
        }
    }
}
