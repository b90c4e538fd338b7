using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：消息方式，交给 LSMessageType。
    /// </summary>
    public class LS_Messagetype : LSMessageType
    {
    }
}
