using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：通知，交给 LSNotice。
    /// </summary>
    public class LS_Login_Notice : LSNotice
    {
    }
}
