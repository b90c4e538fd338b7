using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：系统设置，交给 LSSystem。
    /// </summary>
    public class LS_System : LSSystem
    {
    }
}
