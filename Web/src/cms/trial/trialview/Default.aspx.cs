/*
 * Lets an applicant look up their trial application using the phone number or email they applied
 * with and the code they received. BtForgetClick calls ViewList, which checks both inputs and asks
 * CMSSofttrialapplyBLL.Yangzheng to validate them together with the caller's IPv4 address. On the
 * reply ok it binds the matching records to DataList1; any other reply is shown as an alert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.Model;
namespace Web.cms.trial.trialview
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                biaoti.Text = "星河示例科技公司软件试用查询";
            }
        }
        #region  GridView鼠标颜色变化
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        #endregion
        #region  GridView绑定显示内容
        /// <summary>
        /// 显示当前页 用于其他操作后维持在当前页码
        /// </summary>
        private void ViewList()
        {
            // One field takes either a phone number or an email address, covering both ways of
            // applying.
            string ma = tbMobile.Text.Trim();
            string yzm = tbYanzheng.Text.Trim();
            if (string.IsNullOrWhiteSpace(ma))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写申请时提交的电话号码或邮箱。')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(yzm))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写授权码。')</script>");
                return;
            }
            // Yangzheng returns the text ok on success and otherwise a message that is shown to
            // the user unchanged.
            string yz = CMSSofttrialapplyBLL.Yangzheng(ma, yzm, GetIP4Address());
            if (string.Equals(yz, "ok"))
            {
                dsinfo = CMSSofttrialapplyBLL.Select(ma, yzm);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.Ds;
                DataList1.DataBind();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + yz + "')</script>");
            }

        }
        #endregion
        #region 美化GridView
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division rounds widths down, so 5 cells get 20% each and 3 cells 33% each.
            int col = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + col.ToString(mg.Cu()) + "%");
            }
        }
        #endregion

        protected void BtForgetClick(object sender, EventArgs e)
        {
            ViewList();
        }
        #region 获取客户端IP地址
        /// <summary>
        /// 获取客户端传过来的IP
        /// </summary>
        /// <returns></returns>
        public static string GetClientIP()
        {
            // Without a Via header the socket address is used; with one, the X-Forwarded-For
            // header value is returned instead.
            if (HttpContext.Current.Request.ServerVariables["HTTP_VIA"] == null)
            {
                return HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            }
            else
            {
                return HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            }
        }

        /// <summary>
        /// 获取IPV4
        /// </summary>
        /// <returns></returns>
        public static string GetIP4Address()
        {
            string IPV4 = string.Empty;
            // Dns.GetHostAddresses returns an IP literal as given, so the first IPv4 entry is
            // usually the client address itself; the host-entry lookup below runs only when this
            // finds none.
            foreach (System.Net.IPAddress iP in System.Net.Dns.GetHostAddresses(GetClientIP()))  //获取所有IP地址
            {
                if (iP.AddressFamily.ToString() == "InterNetwork")   //判断是否为IPV4
                {
                    IPV4 = iP.ToString();
                    break;
                }
            }
            if (!string.IsNullOrWhiteSpace(IPV4)) //如果是IPV4，直接返回
                return IPV4;
            foreach (System.Net.IPAddress iP in System.Net.Dns.GetHostEntry(GetClientIP()).AddressList)  //获取所有IP地址
            {
                if (iP.AddressFamily.ToString() == "InterNetwork")  //判断是否为IPV4
                {
                    IPV4 = iP.ToString();
                    break;
                }
            }

            // Empty when neither lookup yields an IPv4 address, for example for a client seen only
            // by an IPv6 address.
            return IPV4;
        }
        #endregion

        #region 析构
        /// <summary>
        /// 公共类
        /// </summary> 
        private readonly CMS.BLL.CMSSofttrialapply CMSSofttrialapplyBLL = new CMS.BLL.CMSSofttrialapply();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly Mg mg = new Mg();
        #endregion
    }
}
