using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：权限，交给 LSPermission。
    /// </summary>
    public class LS_Permission : LSPermission
    {
    }
}
