/*
 * Records an inventory loss for one device. On first load it fills the loss-cause list and
 * disables the final checkbox for any rank other than 超级管理员. A search looks a device up by its
 * number, copies its fields into labels and computes the quantity still available. Those labels
 * keep their text across postbacks in view state, and the submit handler checks them and passes
 * them to lossBLL.InsLoss. After a submit with no StrException, the form is reset and a close
 * script is emitted. Choosing the second application option redirects to LLoss2.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace Web.sb.admin
{
    public partial class LLoss1 : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly SB.BLL.SBStorage storageBLL = new SB.BLL.SBStorage();
        private readonly SB.BLL.SBSystem sbsystemBLL = new SB.BLL.SBSystem();
        private readonly SB.BLL.SBLoss lossBLL = new SB.BLL.SBLoss();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SbClass sbClass = new SbClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "设备", mg.MgLogin, mg.MgRank);//权限
            if (!Page.IsPostBack)
            {
                // Only this rank can tick chbfinal, whose state becomes the last argument of
                // InsLoss.
                if (!string.Equals(mg.MgRank, "超级管理员"))
                {
                    chbfinal.Enabled = false;
                }
                dsinfo = sbsystemBLL.SelectLosscause();//报损原因
                ddlLosscause.DataSource = dsinfo.Ds.Tables[0];
                // Only the text field is set, so each item's value equals its text, and
                // ddlLosscause.Text later submits the cause text.
                ddlLosscause.DataTextField = "losscause";
                ddlLosscause.DataBind();
            }
        }
        protected void BtSerchDeviceNumberClick(object sender, EventArgs e)//查询设备
        {
            // The box is overwritten with what sbClass.GetDeviceNumber returns, and the search
            // runs only when that result is non-empty.
            tbDevicenumber.Text = sbClass.GetDeviceNumber(tbDevicenumber.Text);
            if (tbDevicenumber.Text.Length > 0)
            {
                dsinfo = storageBLL.SelectStorageDevicenumber(tbDevicenumber.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.StrException) + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Literal1 renders this script with the response, so the page's doSubmit2
                    // function runs in the browser once the device is found.
                    Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                    lbId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
                    lbDevicenumber.Text = dsinfo.Ds.Tables[0].Rows[0]["devicenumber"].ToString();
                    LbCategories.Text = dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString();//所属分类编号
                    LbCategoriesname.Text = dsinfo.Ds.Tables[0].Rows[0]["categoriesname"].ToString();//所属分类
                    lbDevicename.Text = dsinfo.Ds.Tables[0].Rows[0]["devicename"].ToString();
                    lbType.Text = dsinfo.Ds.Tables[0].Rows[0]["type"].ToString();
                    lbConfiguration.Text = dsinfo.Ds.Tables[0].Rows[0]["configuration"].ToString();
                    lbUnit.Text = dsinfo.Ds.Tables[0].Rows[0]["unit"].ToString();
                    lbUnit1.Text = dsinfo.Ds.Tables[0].Rows[0]["unit"].ToString();
                    // Available quantity is actualinventory minus what lossBLL.SelectLossNumber
                    // returns for 库存报损 and this id; for example 10 minus 3 shows 7.
                    lbNumber.Text = (Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["actualinventory"].ToString(), mg.Cu()) - lossBLL.SelectLossNumber("库存报损", dsinfo.Ds.Tables[0].Rows[0]["id"].ToString())).ToString();
                    
                    return;
                }
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没查到此设备。')</script>");
            }
        }
        protected void BtTijiaoClick(object sender, EventArgs e)//提交
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            decimal lossnumber;
            // A blank loss box leaves lossnumber at 0, and that value goes through the checks
            // below.
            lossnumber = 0;
            if (!string.IsNullOrWhiteSpace(tbLossnumber.Text))
            {
                try
                {
                    // Parsed with the session user's culture; any parse failure alerts and stops
                    // before anything is saved.
                    lossnumber = Convert.ToDecimal(tbLossnumber.Text.Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报损数量格式不正确')</script>");
                    return;
                }
            }
            // This caps the loss at the available quantity shown in lbNumber. If no device has
            // been queried, lbNumber is empty and the cap is skipped so the device check below
            // reports it.
            if (!string.IsNullOrWhiteSpace(lbNumber.Text) && lossnumber > Convert.ToDecimal(lbNumber.Text))
            {
                // The alert appends the available quantity and its unit, for example 7 followed by
                // the lbUnit1 text.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报损数量不能大于" + HttpUtility.JavaScriptStringEncode(lbNumber.Text + lbUnit1.Text) + "')</script>");
                return;
            }
            // An empty device-number label means no search has filled the form yet.
            if (!string.IsNullOrWhiteSpace(lbDevicenumber.Text))
            {
                // A device whose available quantity is 0 or less cannot take a new loss.
                if (Convert.ToDecimal(lbNumber.Text, mg.Cu()) > 0)
                {
                    
                    // lbId comes from the last search, so the record is tied to the device that
                    // was looked up, not to whatever is in the search box now.
                    trinfo = lossBLL.InsLoss(lbDevicenumber.Text, lbDevicename.Text, LbCategories.Text, lbType.Text, lbConfiguration.Text, lbUnit.Text, lossnumber, ddlLosscause.Text, tbLossnote.Text.Trim(), rblApp.SelectedValue, "", "", mg.MgName, ddlManagerdecided.Text, tbManagernote.Text, lbId.Text, chbfinal.Checked);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>");
                        return;
                    }
                    // With no exception and no affected rows no alert is shown, but the form is
                    // still reset below.
                    if (trinfo.SuccessRows > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('报损操作成功。')</script>");
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有可报损的设备。')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请先查询设备。')</script>");
                return;
            }
            ResetDevice();
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
        }
        private void ResetDevice()
        {
            tbDevicenumber.Text = "";
            // The loss quantity defaults back to 1, not to blank.
            tbLossnumber.Text = "1";
            lbDevicenumber.Text = "";
            lbDevicename.Text = "";
            lbType.Text = "";
            LbCategories.Text = "";
            LbCategoriesname.Text = string.Empty;
            lbNumber.Text = "";
            lbUnit.Text = "";
            lbUnit1.Text = "";
            lbConfiguration.Text = "";
            tbLossnote.Text = "";
            ddlManagerdecided.Text = "同意报损";
            tbManagernote.Text = "";
            chbfinal.Checked = false;
            lbId.Text = "";
        }

        protected void RblAppSelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 is the second radio option; choosing it leaves this page for LLoss2.aspx.
            if (rblApp.SelectedIndex == 1)
            {
                Response.Redirect("LLoss2.aspx");
            }
        }
    }
}
