/*
 * Creates a quota project. The first load checks the session and permission and fills the year
 * list with the current year, adding the next year only in December. BtAddClick checks the session
 * and permission again, validates title and amount, gets a new id from GetId and inserts the
 * project. When a row id comes back, it shows a message and reveals SetQuota, which opens
 * QuotaContent for the new project's iou id.
 */
using System;
using System.Web.UI.WebControls;

namespace Web.zb.show.quota
{
    public partial class QuotaProject : System.Web.UI.Page
    {
        private readonly ZB.BLL.ZBQuota ZBQuotaBLL = new ZB.BLL.ZBQuota();

        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();

        /// <summary>
        /// Assigned only on first load and in BtAddClick, so BtAddClick reads it from the session
        /// itself.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        private readonly GARTATRO.BLL.LSPermission LSPermissionBLL = new GARTATRO.BLL.LSPermission();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                if (!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标"))
                {
                    // No return follows, so the year list is still filled while the alert
                    // redirects.
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
                }
                ListItemCollection items = DdlYears.Items;
                DateTime now = DateTime.Now;
                items.Add(now.Year.ToString());
                now = DateTime.Now;
                // In December the next year is added and the year selector shown, so the list
                // holds year Y and Y+1. In other months only the current year is offered, with the
                // selector hidden.
                if (now.Month == 12)
                {
                    ListItemCollection items2 = DdlYears.Items;
                    now = DateTime.Now;
                    now = now.AddYears(1);
                    items2.Add(now.Year.ToString());
                    DivYears.Visible = true;
                }
                else
                {
                    DivYears.Visible = false;
                }
            }
        }

        protected void BtAddClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (!LSPermissionBLL.ExistStaff(mg.MgId, "资金指标"))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(tbTitle.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('项目名称不能为空。')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(TbMoney.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('金额不能为空。')</script>");
                return;
            }
            decimal d;
            try
            {
                // Parsed with mg.Cu(); this page sets no cap on the amount.
                d = Convert.ToDecimal(TbMoney.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('金额栏请填入数字。')</script>");
                return;
            }
            // An empty id stops the insert and shows an alert asking the user to retry the next
            // day.
            string id = ZBQuotaBLL.GetId();
            if (!string.IsNullOrWhiteSpace(id))
            {
                // The year is taken as the text of the selected item.
                trinfo = ZBQuotaBLL.InsQuotaProject(DdlYears.SelectedItem.Text, id, tbTitle.Text.Trim(), d, TbNote.Text.Trim(), mg.MgId, mg.MgName);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // The returned RowId is turned into the iou id through GetIouId and kept in
                // LbIouid for SetQuota_Click.
                if (!string.IsNullOrWhiteSpace(trinfo.RowId))
                {
                    LbMessage.Text = "指标项目：" + tbTitle.Text.Trim() + "，指标金额：" + TbMoney.Text.Trim() + "元，添加成功。";
                    LbIouid.Text = ZBQuotaBLL.GetIouId(trinfo.RowId);
                    SetQuota.Visible = true;
                    tbTitle.Text = string.Empty;
                    TbMoney.Text = string.Empty;
                    TbNote.Text = string.Empty;
                }
                else
                {
                    // Without a row id the message, the iou id and SetQuota are cleared, so no
                    // earlier project stays linked.
                    LbMessage.Text = string.Empty;
                    LbIouid.Text = string.Empty;
                    SetQuota.Visible = false;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('获取编号有误，请第二天再试。')</script>");
            }
        }

        protected void LinkListBackListClick(object sender, EventArgs e)
        {
            Response.Redirect("Quota.aspx");
        }

        protected void SetQuota_Click(object sender, EventArgs e)
        {
            // Opens the line list for the project just created, using the iou id kept in LbIouid.
            Response.Redirect("QuotaContent.aspx?IouId=" + LbIouid.Text);
        }
    }
}
