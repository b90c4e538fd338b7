using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：留言，交给 LSGuestbook。
    /// </summary>
    public class LS_Login_Guestbook : LSGuestbook
    {
    }
}
