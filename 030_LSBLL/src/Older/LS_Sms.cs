using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：短信设置，交给 LSSms。
    /// </summary>
    public class LS_Sms : LSSms
    {
    }
}
