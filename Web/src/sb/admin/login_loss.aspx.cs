/*
 * Runs an admin page that records a device loss against either warehouse stock or an outstanding
 * lend record. The operator picks an application kind, looks up a staff member when the kind needs
 * one, then looks up a device number. That lookup fills labels with the device details, the
 * remaining quantity and the source record id, and sets the lbNote caption that marks which table
 * the record came from. Submitting reads those labels back, checks the requested quantity against
 * the shown remaining quantity and passes everything to lossBLL.ins_Loss. The label texts carry
 * the state between postbacks, so a lookup must come before submission, and each lookup or reset
 * clears the labels that depend on it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace Web.sb.admin
{
    public partial class login_loss : System.Web.UI.Page
    {
        private SB.BLL.SB_Storage storageBLL = new SB.BLL.SB_Storage();
        private SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB.BLL.SB_Lendandreturn();
        private SB.BLL.SB_System sbsystemBLL = new SB.BLL.SB_System();
        private SB.BLL.SB_Loss lossBLL = new SB.BLL.SB_Loss();
        private GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        /// <summary>
        /// Reused for every query result and replaced by each handler; a non-null strException
        /// marks a failed query.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Holds the results of loss queries and inserts: rowscount from select_Loss_Lossnumber is
        /// subtracted from available quantities, and rowsnum from ins_Loss decides the success
        /// alert.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// hasManageRight replaces this with the session object on each request, so the default
        /// instance only matters before that call.
        /// </summary>
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// The string and flag fields below are filled only in btTijiao_Click from the current
        /// control values; as instance fields they do not survive postbacks.
        /// </summary>
        private string strDevicenumber = "";
        private string strCategories = "";
        private string strDevicename = "";
        private string strType = "";
        private string strConfiguration = "";
        private string strUnit = "";
        /// <summary>
        /// Stays 0 when the quantity box is empty, because btTijiao_Click only assigns it for
        /// non-empty input.
        /// </summary>
        private int nLossnumber;
        private string strLosscause = "";
        private string strLossnote = "";
        private string strApplicantkinds = "";
        private string strLossapplicantid = "";
        private string strLossapplicant = "";
        private string strManagerdecided = "";
        private string strManagernote = "";
        /// <summary>
        /// Set to true only when the final checkbox is ticked and the manager rank contains
        /// "超级管理员".
        /// </summary>
        private bool blFinal = false;
        /// <summary>
        /// Becomes "sb_storage" or "sb_lend" depending on the lbNote caption; it stays empty when
        /// neither caption is present.
        /// </summary>
        private string strOriginaldatatable="";

        /// <summary>
        /// Checks the session and the manager rank on every request, and fills the loss-cause list
        /// only on the first load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }

            // hasManageRight also loads mg from the session, and the rank test just below relies
            // on that.
            if (!hasManageRight())
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }

            // After the first load, the control values come from view state, so the binding is
            // done only once.
            if (!this.Page.IsPostBack)
            {
                // Only super administrators can tick the final checkbox; btTijiao_Click checks the
                // rank again before it sets blFinal.
                if (!mg.mgrank.Contains("超级管理员"))
                {
                    chbfinal.Enabled = false;
                }

                dsinfo = new GARTATRO.Model.datasetinfo();
                // No DataValueField is set, so each item's value equals its "losscause" text,
                // which ddlLosscause.Text returns on submit.
                dsinfo = sbsystemBLL.selectLosscause();
                ddlLosscause.DataSource = dsinfo.ds.Tables[0];
                ddlLosscause.DataTextField = "losscause";
                ddlLosscause.DataBind();
                dsinfo = null;
            }        
        }

        /// <summary>
        /// Changing the application kind clears every lookup result. The staff panel appears only
        /// for kinds other than "管理员申请", where the loss is tied to a borrower.
        /// </summary>
        protected void btSub_Click(object sender, EventArgs e)
        {
            tbStaffnumber.Text = "";
            tbDevicenumber.Text = "";
            resetStaff();
            resetDevice();
            plStaff.Visible = false;
            if (ddlApplication.Text != "管理员申请")
            {
                plStaff.Visible = true;
            }      
        }
       
        /// <summary>
        /// Looks up a staff member by number and fills lbStaffnumber, which the device lookup needs
        /// in borrower mode.
        /// </summary>
        protected void serchStaff_Click(object sender, EventArgs e)
        {
            if (!hasManageRight())
            {
                return;
            }
            resetStaff();
            // Device results are cleared too, because a borrowed device found earlier belongs to
            // the previous staff member.
            resetDevice();
            strLossapplicantid = tbStaffnumber.Text.Trim();
            dsinfo = staffBLL.selectstaff_zhengjian(strLossapplicantid);


            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
                
            }

            // Only the first matching row is shown.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbStaffnumber.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbStaff.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到此员工。')</script>");
                
            }
        }

        /// <summary>
        /// In administrator mode it searches warehouse stock; otherwise it searches the looked-up
        /// staff member's lend records for the device. Either way it fills the labels that
        /// btTijiao_Click reads.
        /// </summary>
        protected void btSerchdevicenumber_Click(object sender, EventArgs e)
        {
            if (!hasManageRight())
            {
                return;
            }
            resetDevice();
            strDevicenumber = tbDevicenumber.Text.Trim();
            if (ddlApplication.Text == "管理员申请")
            {
                dsinfo = storageBLL.select_storage_Devicenumber(strDevicenumber);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The lbNote caption also works as the source marker that btTijiao_Click maps
                    // to "sb_storage".
                    lbNote.Text = "库存序号：";
                    lbId.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
                    lbDevicenumber.Text = dsinfo.ds.Tables[0].Rows[0]["devicenumber"].ToString();
                    lbCategories.Text = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();
                    lbDevicename.Text = dsinfo.ds.Tables[0].Rows[0]["devicename"].ToString();
                    lbType.Text = dsinfo.ds.Tables[0].Rows[0]["type"].ToString();
                    lbConfiguration.Text = dsinfo.ds.Tables[0].Rows[0]["configuration"].ToString();
                    lbUnit.Text = dsinfo.ds.Tables[0].Rows[0]["unit"].ToString();
                    lbUnit1.Text = dsinfo.ds.Tables[0].Rows[0]["unit"].ToString();
                    // Fetches the loss count recorded against this stock row, so the available
                    // figure excludes it.
                    trinfo = lossBLL.select_Loss_Lossnumber("sb_storage",Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["id"].ToString()));

                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    // Available quantity is actualinventory minus rowscount; for example, 10 in
                    // stock with rowscount 3 shows 7.
                    lbNumber.Text = (Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString()) - trinfo.rowscount).ToString();
                    lbNubernote.Text = "库存：";
                }
                else
                {                  
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到此设备。')</script>");

                }
            }
            else
            {
                // Borrower mode needs a prior staff lookup, because the lend query is filtered by
                // lbStaffnumber.
                if (lbStaffnumber.Text != "")
                {
                    // Restricts the search to records with status "已借" for this staff member and
                    // device.
                    dsinfo = sb_LendandreturnBLL.select_Lend(lbStaffnumber.Text, tbDevicenumber.Text.Trim(), "已借");
                    if (dsinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }

                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // Takes the first record whose remaining quantity is positive. For
                        // example, lendnumber 5, returnnumber 2 and rowscount 1 give n = 2 and
                        // that record is used, while 5, 3 and 2 give 0 and the record is skipped.
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            trinfo = lossBLL.select_Loss_Lossnumber("sb_lend", Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i]["id"].ToString()));
                            if (trinfo.strException != null)
                            {
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                                return;
                            }

                            int n = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i]["lendnumber"].ToString()) - Convert.ToInt32(dsinfo.ds.Tables[0].Rows[i]["returnnumber"].ToString()) - trinfo.rowscount;
                            if (n > 0)
                            {
                                lbNumber.Text = n.ToString();
                                lbDevicenumber.Text = dsinfo.ds.Tables[0].Rows[i]["devicenumber"].ToString();
                                lbCategories.Text = dsinfo.ds.Tables[0].Rows[i]["categories"].ToString();
                                lbDevicename.Text = dsinfo.ds.Tables[0].Rows[i]["devicename"].ToString();
                                lbType.Text = dsinfo.ds.Tables[0].Rows[i]["type"].ToString();
                                lbConfiguration.Text = dsinfo.ds.Tables[0].Rows[i]["configuration"].ToString();
                                lbUnit.Text = dsinfo.ds.Tables[0].Rows[i]["unit"].ToString();
                                lbUnit1.Text = dsinfo.ds.Tables[0].Rows[i]["unit"].ToString();
                                lbNubernote.Text = "借用：";
                                lbNote.Text = "借用序号：";
                                lbId.Text = dsinfo.ds.Tables[0].Rows[i]["id"].ToString();
                                break;
                            }
                        }
                        // lbNumber is still empty from resetDevice when no record had a positive
                        // remainder.
                        if (lbNumber.Text == "")
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有可以报损的设备。')</script>");
                            
                        }
                    }
                    else
                    {                      
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到此设备。')</script>");
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先查询申请人。')</script>");
                }
            }
        }

        /// <summary>
        /// Turns the looked-up labels and form inputs into a loss record, then resets the form when
        /// the insert raised no exception.
        /// </summary>
        protected void btTijiao_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }

            if (!hasManageRight())
            {
                return;
            }
            // The source table comes from the caption set by the last device lookup, not from the
            // application kind.
            if (lbNote.Text == "库存序号："){
                strOriginaldatatable = "sb_storage";
            }
            if (lbNote.Text == "借用序号：")
            {
                strOriginaldatatable = "sb_lend";
            }

            strDevicenumber = lbDevicenumber.Text;
            strCategories = lbCategories.Text;
            strDevicename = lbDevicename.Text;
            strType = lbType.Text;
            strConfiguration = lbConfiguration.Text;
            strUnit = lbUnit.Text;

            // Convert.ToInt32 throws on non-numeric text. An empty box leaves nLossnumber at 0.
            if (tbLossnumber.Text.Trim() != "")
            {
                nLossnumber = Convert.ToInt32(tbLossnumber.Text.Trim());
            }
            strLosscause = ddlLosscause.Text;
            strLossnote = tbLossnote.Text.Trim();
            strApplicantkinds = ddlApplication.Text;
            strLossapplicantid = lbStaffnumber.Text;
            strLossapplicant = lbStaff.Text;
            strManagerdecided = ddlManagerdecided.Text;
            strManagernote = tbManagernote.Text;
            if (chbfinal.Checked && mg.mgrank.Contains("超级管理员"))
            {
                blFinal = true;
            }
            // An empty device number means no device lookup has succeeded since the last reset.
            if (strDevicenumber != "")
            {
                // The requested quantity may not exceed the shown remaining quantity. With 7
                // shown, a request of 8 is rejected, and a shown 0 rejects any request.
                if (Convert.ToInt32(lbNumber.Text) > 0 && nLossnumber <= Convert.ToInt32(lbNumber.Text))
                {
                    // The source table and lbId are passed so the loss links to the stock or lend
                    // row whose count is subtracted in later lookups.
                    trinfo = lossBLL.ins_Loss(strDevicenumber, strDevicename, strCategories, strType, strConfiguration, strUnit,nLossnumber,
                    strLosscause, strLossnote, strApplicantkinds, strLossapplicantid,
                    strLossapplicant, mg.mgname, strManagerdecided, strManagernote,strOriginaldatatable,Convert.ToInt32(lbId.Text, mg.cu()), blFinal);


                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }

                    // The success alert appears only when rows were affected; otherwise the form
                    // resets without a message.
                    if (trinfo.rowsnum > 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('报损操作成功。')</script>");
                       
                    }
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有可用设备。')</script>");
                    return;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先查询设备。')</script>");
                return;
            }

            // 重置数据
            ddlApplication.Text = "管理员申请";
            // Hides the staff panel to match the administrator mode selected just above.
            plStaff.Visible = false;
            resetDevice();
            resetStaff();
            tbDevicenumber.Text = "";
            tbStaffnumber.Text = "";
        }


        private void resetStaff()
        {
            lbStaffnumber.Text = "";
            lbStaff.Text = "";
        }

        /// <summary>
        /// Reloads mg from the session on each call. It returns false when the session holds no
        /// manager, and true for ranks containing "超级管理员" or "设备管理员".
        /// </summary>
        private bool hasManageRight()
        {
            mg = (GARTATRO.Model.mg)Session["mg"];
            return mg != null && (mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("设备管理员"));
        }

        /// <summary>
        /// Restores input defaults (quantity "1", decision "同意报损") and clears lbNote, which also
        /// removes the source marker btTijiao_Click depends on.
        /// </summary>
        private void resetDevice()
        {
            tbLossnumber.Text = "1";
            lbDevicenumber.Text = "";
            lbDevicename.Text = "";
            lbType.Text = "";
            lbCategories.Text = "";
            lbNubernote.Text = "";
            lbNumber.Text = "";
            lbUnit.Text = "";
            lbUnit1.Text = "";
            lbConfiguration.Text = "";
            tbLossnote.Text = "";
            ddlManagerdecided.Text = "同意报损";
            tbManagernote.Text = "";
            chbfinal.Checked = false;
            lbId.Text = "";
            lbNote.Text = "";

        }
        /// <summary>
        /// Clears both search boxes and every lookup label, but leaves the application kind and
        /// panel visibility unchanged.
        /// </summary>
        protected void btReset_Click(object sender, EventArgs e)
        {
            tbDevicenumber.Text = "";
            tbStaffnumber.Text = "";
            resetDevice();
            resetStaff();
        }
    }
}
