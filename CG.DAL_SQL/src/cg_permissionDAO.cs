using System.Web;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 合同审批导入
    /// </summary>
    public class cg_permissionDAO
    {
    }
}
