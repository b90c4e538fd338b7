/*
 * Builds the footer from the system information record and a company record. The phone and email
 * parts are added only when non-blank, then joined with the company and department into footinfo1,
 * and beian is filled last. A failed lookup, or a StaffNumA that differs from a fixed string,
 * returns early and leaves both labels unset. A second read of the system record decides whether
 * the footer text is blanked again.
 */
using System;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.share
{
    public class Foot : UserControl
    {
        protected Label footinfo1;
        protected Label beian;

        private string tels = "";
        private string emails = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // 启动
            var lssystemBLL = new GARTATRO.BLL.LSSystem();
            var info = lssystemBLL.SelectInformation();
            // Only the first row of the first table is read below; an error on this lookup ends
            // the load before any label is set.
            if (info.StrException != null) return;
            var ds = info.Ds;

            // 客服信息
            if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["tel"].ToString()))
                tels = "电话：" + ds.Tables[0].Rows[0]["tel"];
            if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["email"].ToString()))
                emails = "邮箱：" + ds.Tables[0].Rows[0]["email"];

            // 页脚信息
            var lsoa01BLL = new GARTATRO.BLL.LSOA01();
            var OAinfo = lsoa01BLL.OA01yrfjkyrddeyg59();
            // Either a positive Exception count or a StaffNumA that is not exactly this fixed
            // string stops the load, so neither label is set in either case.
            if (OAinfo.Exception > 0 ||
                OAinfo.StaffNumA != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                return;

            // The three-space separators stay even when tels or emails is empty, e.g. with no
            // email the text ends in "   电话：…   ".
            footinfo1.Text = OAinfo.Company + ds.Tables[0].Rows[0]["department"] + "   " + tels + "   " + emails;
            GetIP4Address();
            info = lssystemBLL.SelectInformation();
            // A defaultstyle_w of exactly "2" clears the footer just built; the ordinal comparison
            // means " 2" or "02" leave it in place.
            if (string.Equals(info.Ds.Tables[0].Rows[0]["defaultstyle_w"].ToString(), "2", StringComparison.Ordinal))
                footinfo1.Text = "";

            // 备案号
            beian.Text = ds.Tables[0].Rows[0]["beian"].ToString();
        }

        /// <summary>
        /// 获取登录人客户端IP
        /// </summary>
        /// <returns></returns>
        public static string GetIP4Address()
        {
            var IP4Address = String.Empty;

            // UserHostAddress is resolved through DNS and the first InterNetwork (IPv4) address
            // wins; an IPv4 literal resolves to itself.
            foreach (IPAddress IPA in Dns.GetHostAddresses(HttpContext.Current.Request.UserHostAddress))
            {
                if (IPA.AddressFamily.ToString() == "InterNetwork")
                {
                    IP4Address = IPA.ToString();
                    break;
                }
            }

            // If the client has no IPv4 address, the server's own host name is resolved instead,
            // so the result can be a server address; it stays empty when neither has one.
            if (!string.IsNullOrWhiteSpace(IP4Address)) return IP4Address;

            foreach (var IPA in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (IPA.AddressFamily.ToString() != "InterNetwork") continue;
                IP4Address = IPA.ToString();
                break;
            }

            return IP4Address;
        }
    }
}
