/*
 * Records equipment losses against items a staff member has on loan. The page runs in three steps.
 * A staff lookup fills the staff labels. A device lookup reads the lend records for that staff
 * member and device, works out how many units can still be reported lost, and copies the item's
 * details into labels. Submit reads those labels back and sends them with the form inputs to
 * lossBLL.ins_Loss, then clears the form. The labels carry the state between postbacks, so each
 * step needs the one before it to have filled them, and both reset methods clear them.
 */
using SB.BLL;
using GARTATRO.Model;
using System;
using GARTATRO.BLL;

namespace Web.sb.admin
{
    public partial class LoginLoss2 : System.Web.UI.Page
    {
        SB_Lendandreturn sb_LendandreturnBLL = new SB_Lendandreturn();
        SB_System sbsystemBLL = new SB_System();
        SB_Loss lossBLL = new SB_Loss();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        /// <summary>
        /// dsinfo and trinfo are overwritten by each BLL call; a non-null strException on them is
        /// how each handler detects a failed call.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Page_Load runs on every request, including button postbacks, so every handler below
            // runs only after these session and rank checks pass.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Contains is used, so any rank string that includes either of the two rank names
            // passes.
            if (!(mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("设备管理员")))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                // Response.End stops the request here, so no event handler runs for a user without
                // rights.
                Response.End();
            }

            if (!Page.IsPostBack)
            {
                // Only the first rank may tick chbfinal, whose value is passed as the last
                // argument of ins_Loss.
                if (!mg.mgrank.Contains("超级管理员"))
                {
                    chbfinal.Enabled = false;
                }
                
                //绑定损耗原因的下拉列表框
                dsinfo = sbsystemBLL.selectLosscause();
                // The selected text of this list is passed to ins_Loss as the loss cause.
                ddlLosscause.DataSource = dsinfo.ds.Tables[0];
                ddlLosscause.DataTextField = "losscause";
                ddlLosscause.DataBind();
            }
        }
        //查询领用人
        protected void serchStaff_Click(object sender, EventArgs e)
        {
            // Both are cleared first, so a failed lookup leaves lbStaffnumber empty, and the
            // device search then refuses to run.
            resetStaff();
            resetDevice();
            lbStaff.Text = staffBLL.getstaffname(tbStaffnumber.Text.Trim());
            if (!string.IsNullOrWhiteSpace(lbStaff.Text))
            {
                // Later steps read lbStaffnumber rather than the textbox, so editing the textbox
                // after a lookup has no effect until the next lookup.
                lbStaffnumber.Text = tbStaffnumber.Text.Trim();
            }
        }
        protected void btSerchdevicenumber_Click(object sender, EventArgs e)
        {
            resetDevice();
            Web.sbClass SBfun = new Web.sbClass();
            // The device number passes through sbClass.GetDeviceNumber before the lookup, and the
            // result is written back to the textbox.
            tbDevicenumber.Text = SBfun.GetDeviceNumber(tbDevicenumber.Text);
            if (string.IsNullOrWhiteSpace(lbStaffnumber.Text) || string.IsNullOrWhiteSpace(tbDevicenumber.Text))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先查询申请人，且设备编号不能为空。')</script>");
                return;
            }
            dsinfo = sb_LendandreturnBLL.select_Lend(lbStaffnumber.Text, tbDevicenumber.Text.Trim(), "已借");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到此设备。')</script>");
                return;
            }
            // The first row with a positive remaining quantity fills the form and ends the
            // handler; later rows are not examined.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                //根据设备的lend表ID检查该条记录的申请人是否已申请过报损
                trinfo = lossBLL.select_Loss_Lossnumber("sb_lend", Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i]["id"].ToString(), mg.cu()));
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                //合法的报损数量
                int losNum = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i]["lendnumber"].ToString(), mg.cu()) - Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i]["returnnumber"].ToString(), mg.cu()) - trinfo.rowscount;
                if (losNum > 0)
                {
                    lbNumber.Text = losNum.ToString(mg.cu());
                    lbDevicenumber.Text = dsinfo.ds.Tables[0].Rows[i]["devicenumber"].ToString();
                    lbCategories.Text = dsinfo.ds.Tables[0].Rows[i]["categories"].ToString();
                    lbDevicename.Text = dsinfo.ds.Tables[0].Rows[i]["devicename"].ToString();
                    lbType.Text = dsinfo.ds.Tables[0].Rows[i]["type"].ToString();
                    lbConfiguration.Text = dsinfo.ds.Tables[0].Rows[i]["configuration"].ToString();
                    lbUnit.Text = dsinfo.ds.Tables[0].Rows[i]["unit"].ToString();
                    lbUnit1.Text = dsinfo.ds.Tables[0].Rows[i]["unit"].ToString();
                    // lbId keeps the lend row id, which submit passes with "sb_lend" to link the
                    // loss record to that row.
                    lbId.Text = dsinfo.ds.Tables[0].Rows[i]["id"].ToString();

                    return;
                }
            }
            // resetDevice cleared lbNumber at the top, so an empty value here means no row had a
            // positive quantity.
            if (string.IsNullOrWhiteSpace(lbNumber.Text))
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有可以报损的设备。')</script>");
            }
        }

        //提交报损信息，
        protected void btTijiao_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Unlike Page_Load, a failed rank check here registers the script and returns instead
            // of ending the response.
            if (!(mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("设备管理员")))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }

            int lossnumber = 0;
            // An empty quantity box counts as 0.
            if (!string.IsNullOrWhiteSpace(tbLossnumber.Text))
            {
                lossnumber = Convert.ToInt32(tbLossnumber.Text.Trim(), mg.cu());
            }
            if (!string.IsNullOrWhiteSpace(lbDevicenumber.Text))
            {
                // The entered quantity may not exceed lbNumber. For example, with lbNumber 2, an
                // entry of 3 falls to the "no device available" alert.
                if (Convert.ToInt32(lbNumber.Text, mg.cu()) > 0 && lossnumber <= Convert.ToInt32(lbNumber.Text, mg.cu()))
                {
                    // The device details come from the labels filled by the device lookup; they
                    // are not read again from the database.
                    trinfo = lossBLL.ins_Loss(lbDevicenumber.Text, lbDevicename.Text, lbCategories.Text,
                        lbType.Text, lbConfiguration.Text, lbUnit.Text, lossnumber, ddlLosscause.Text, tbLossnote.Text.Trim(),
                        rblApp.SelectedValue, lbStaffnumber.Text, lbStaff.Text, mg.mgname, ddlManagerdecided.Text, tbManagernote.Text,
                        "sb_lend", Convert.ToInt32(lbId.Text, mg.cu()), chbfinal.Checked);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    // The success alert appears only when rows were affected. With zero rows there
                    // is no message, but the form is still cleared below.
                    if (trinfo.rowsnum > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('报损操作成功。')</script>");
                    }
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有可用设备。')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先查询设备。')</script>");
                return;
            }
            // Only a submit that passed the checks reaches here. It restores the applicant choice
            // and clears all lookup state, so the next loss needs fresh lookups.
            rblApp.SelectedValue = "管理员申请";
            divStaff.Visible = false;
            resetDevice();
            resetStaff();
            tbDevicenumber.Text = "";
            tbStaffnumber.Text = "";
        }

        //重置领用人
        private void resetStaff()
        {
            lbStaffnumber.Text = "";
            lbStaff.Text = "";
        }
        /// <summary>
        /// Besides blanking the labels, this restores the defaults of quantity 1, the default
        /// decision text and an unticked final box.
        /// </summary>
        private void resetDevice()
        {
            tbLossnumber.Text = "1";
            lbDevicenumber.Text = "";
            lbDevicename.Text = "";
            lbType.Text = "";
            lbCategories.Text = "";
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

        protected void btReset_Click(object sender, EventArgs e)
        {
            tbDevicenumber.Text = "";
            tbStaffnumber.Text = "";
            resetDevice();
            resetStaff();
        }

        protected void rblApp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the first option sends the user to LoginLoss1.aspx, so this page serves
            // only the other options.
            if (rblApp.SelectedIndex == 0)
            {
                Response.Redirect("LoginLoss1.aspx");
            }
        }

    }
}
