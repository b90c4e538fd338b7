/*
 * Records a loss (write-off) against a device held in storage. Every request first checks the
 * manager stored in Session, and on the first load the loss-cause list is bound. The search button
 * looks up a device by number, fills the labels, and shows an available count: stock minus what
 * the loss layer reports. The submit button depends on those labels from an earlier search; it
 * checks the requested quantity against the count, writes the loss through SB_Loss, and clears the
 * form.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB.BLL;

namespace Web.sb.admin
{
    public partial class LoginLoss1 : System.Web.UI.Page
    {
        SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();
        SB.BLL.SB_System sbsystemBLL=new SB.BLL.SB_System();
        SB.BLL.SB_Loss lossBLL=new SB.BLL.SB_Loss();
        /// <summary>
        /// Shared result holders that each business-layer call overwrites; every caller checks
        /// strException before reading ds, rowscount or rowsnum.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo=new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo=new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no manager in Session the user goes to the login page;
            // Response.Redirect(string) also ends the response, so the cast below does not run.
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The manager's mgrank must contain one of the two quoted rank strings; otherwise a
            // script sends the parent frame to the main page and Response.End stops processing.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
            }
            if (!IsPostBack)
            {
                // Only a rank containing "超级管理员" can tick chbfinal, whose state becomes the last
                // argument to ins_Loss.
                if (!mg.mgrank.Contains("超级管理员")) { chbfinal.Enabled = false; }
                dsinfo = sbsystemBLL.selectLosscause();
                ddlLosscause.DataSource = dsinfo.ds.Tables[0];
                ddlLosscause.DataTextField = "losscause";
                ddlLosscause.DataBind();
            }
        }

        protected void btSerchdevicenumber_Click(object sender, EventArgs e)
        {
            // Clearing first means a failed lookup leaves no device data in the labels that submit
            // relies on.
            resetDevice();
            Web.sbClass sb = new Web.sbClass();
            // The text box is overwritten with the value GetDeviceNumber returns, and that value
            // is what gets queried.
            tbDevicenumber.Text = sb.GetDeviceNumber(tbDevicenumber.Text);
            dsinfo = storageBLL.select_storage_Devicenumber(tbDevicenumber.Text);
            if (dsinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return; }
            // Only the first matching row is used.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbId.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                lbDevicenumber.Text = dsinfo.ds.Tables[0].Rows[0]["devicenumber"].ToString();
                lbCategories.Text = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();
                lbDevicename.Text = dsinfo.ds.Tables[0].Rows[0]["devicename"].ToString();
                lbType.Text = dsinfo.ds.Tables[0].Rows[0]["type"].ToString();
                lbConfiguration.Text = dsinfo.ds.Tables[0].Rows[0]["configuration"].ToString();
                lbUnit.Text = dsinfo.ds.Tables[0].Rows[0]["unit"].ToString();
                lbUnit1.Text = dsinfo.ds.Tables[0].Rows[0]["unit"].ToString();
                //统计已报损及非最终审批人审核的数量
                trinfo = lossBLL.select_Loss_Lossnumber("sb_storage", Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["id"].ToString(),mg.cu()));
                if (trinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }

                // The available count is actualinventory minus rowscount; for example, 10 in stock
                // and 3 counted shows 7.
                lbNumber.Text = (Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.cu()) - trinfo.rowscount).ToString(mg.cu());

                Panel1.Visible = true;
            }
            else { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没查到此设备。')</script>"); }
        }

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            // The check is repeated on the postback, but it uses a startup script and return
            // rather than Response.End.
            if (Session["mg"] == null) { Response.Redirect("/admin/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("设备管理员"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            // A blank quantity box leaves num at 0.
            int num = 0;
            if (!string.IsNullOrWhiteSpace(tbLossnumber.Text))
             {
                 num = Convert.ToInt32(tbLossnumber.Text.Trim(),mg.cu());
             }
            // lbDevicenumber is filled only by a successful search, and resetDevice clears it
            // again.
            if (!string.IsNullOrWhiteSpace(lbDevicenumber.Text))
            {
                // The count must be positive and num must not exceed it; with lbNumber 7, a
                // quantity of 8 is refused and 7 is accepted.
                if (Convert.ToInt32(lbNumber.Text, mg.cu()) > 0 && num <= Convert.ToInt32(lbNumber.Text, mg.cu()))
                {
                   // The call ties the loss to the storage row through the table name "sb_storage"
                   // and the id kept in lbId, and records mg.mgname as the operator.
                   trinfo = lossBLL.ins_Loss(lbDevicenumber.Text, lbDevicename.Text, lbCategories.Text, lbType.Text, lbConfiguration.Text, lbUnit.Text, num, ddlLosscause.Text, tbLossnote.Text.Trim(), rblApp.SelectedValue, "", "", mg.mgname, ddlManagerdecided.Text, tbManagernote.Text,"sb_storage",Convert.ToInt32(lbId.Text, mg.cu()), chbfinal.Checked);
                    if (trinfo.strException != null) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return; }
                    // The success message appears only when rowsnum is positive, but the form
                    // below is cleared whenever no exception came back.
                    if (trinfo.rowsnum > 0) { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报损操作成功。')</script>"); Panel1.Visible = false; }
                }
                else { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有可用设备。')</script>"); return; }
            }
            else { Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先查询设备。')</script>"); return; }

            resetDevice(); tbDevicenumber.Text = "";
        }
        /// <summary>
        /// Sets the quantity to "1" and ddlManagerdecided to "同意报损", and clears all device labels.
        /// tbDevicenumber is left alone, so callers clear it themselves.
        /// </summary>
        private void resetDevice()
        {
            tbLossnumber.Text = "1"; lbDevicenumber.Text = "";lbDevicename.Text="";
            lbType.Text = ""; lbCategories.Text = ""; lbNumber.Text = ""; lbUnit.Text = ""; lbUnit1.Text = "";
            lbConfiguration.Text = ""; tbLossnote.Text = ""; ddlManagerdecided.Text = "同意报损";
            tbManagernote.Text = ""; chbfinal.Checked = false;lbId.Text="";
            
        }

        protected void btReset_Click(object sender, EventArgs e)
        {
            tbDevicenumber.Text = ""; resetDevice();
        }

        protected void rblApp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking the second option leaves this page for LoginLoss2.aspx.
            if (rblApp.SelectedIndex == 1) { Response.Redirect("LoginLoss2.aspx"); }
        }
}
}
