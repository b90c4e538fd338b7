using System;
using ZB.BLL;

namespace Web.Tests
{
    /// <summary>The ZB (fund quotas) tables once a run with one code of each list; agencies, quotas and payments made in-process.</summary>
    internal static class Zb
    {
        private static readonly object Gate = new object();
        private static bool made;

        /// <summary>ZBInstall.CreateTableZB, as the install wizard's 资金指标管理系统 item, then one payment method and one code of each category.</summary>
        public static void Ready()
        {
            lock (Gate)
            {
                if (made) return;
                Mod.Ok(new ZBInstall().CreateTableZB());
                ZBSystem codes = new ZBSystem();
                Mod.Ok(codes.InsDsbursetype("01", "直接支付"));
                Mod.Ok(codes.InsEconomicCategory("301", "工资福利"));
                Mod.Ok(codes.InsFunctionalCategory("205", "教育"));
                Mod.Ok(codes.InsFundCategory("11", "财政拨款"));
                made = true;
            }
        }

        /// <summary>A new agency; returns its code.</summary>
        public static string Agency()
        {
            string code = Base.Unique("A");
            Mod.Ok(new ZBAgency().InsAgency(code, "单位" + code));
            return code;
        }

        /// <summary>A new quota project of <paramref name="money"/>; returns its 文号 (IouId).</summary>
        public static string Project(decimal money)
        {
            ZBQuota quota = new ZBQuota();
            string iou = quota.GetId();
            Mod.Ok(quota.InsQuotaProject(DateTime.Now.Year.ToString(), iou, "项目" + iou, money, "", "admin", "管理员"));
            return iou;
        }

        /// <summary>A project with one quota line of <paramref name="money"/> for <paramref name="agency"/>; returns the line's id.</summary>
        public static string Quota(string agency, decimal money, string note)
        {
            string iou = Project(money);
            Mod.Ok(new ZBQuota().InsQuota(DateTime.Now.Year, iou, agency, money, "01", "301", "205", "11", note, "admin", "管理员"));
            return Mod.Text("SELECT id FROM zb_quota WHERE note=@p0", note);
        }

        /// <summary>A new staff member in <paramref name="role"/> (使用/审核/复审/查询) for <paramref name="agency"/>.</summary>
        public static string Member(string agency, string role)
        {
            string id = Base.NewStaff();
            Mod.Ok(new ZBAgency().InsAgencyChecker(id, "员工" + id, agency, role));
            return id;
        }
    }
}
