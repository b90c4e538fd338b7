using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：微信设置，交给 LSWechat。
    /// </summary>
    public class LS_Wechat : LSWechat
    {
    }
}
