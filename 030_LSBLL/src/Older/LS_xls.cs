using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：表格导入导出，交给 LSXls。
    /// </summary>
    public class LS_xls : LSXls
    {
    }
}
