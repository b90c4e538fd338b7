using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：管理员，交给 LSManager。
    /// </summary>
    public class LS_Manager : LSManager
    {
    }
}
