using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：邮件设置，交给 LSEmail。
    /// </summary>
    public class LS_Email : LSEmail
    {
    }
}
