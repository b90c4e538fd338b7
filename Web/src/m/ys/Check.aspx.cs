/*
 * Lists applications in the state "已申请" from the departments tied to the signed-in user, and lets
 * the user approve or return one, optionally notifying the applicant. ViewApp gets the departments
 * with SelectDepartment, then binds DataList1 with SelectApplicationDepart. Choosing a row fills
 * the detail panel and operation history, and ViewMessage prepares the notification checkboxes.
 * BtCheckClick saves the chosen state with the remarks and the user's id and name, then calls
 * MessageBack only for "审核退回". lbId, lbStaffid and lbStaffname carry the selected record between
 * postbacks. lbName and lbStaffname hold HTML-encoded text; MessageBack decodes the staff name for
 * both channels, but decodes the application name only for SMS.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Web.UI;
using YS.BLL;


namespace Web.m.ys
{
    //审批申请
    public partial class Check : System.Web.UI.Page
    {

        /// <summary>
        /// Used only to count rows of ls_smslist whose status is "T" before an SMS is sent.
        /// </summary>
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private readonly LsClass LsC = new LsClass();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        private readonly YSApplication ys_applicationBLL = new YSApplication();
        private readonly YSSystem ys_systemBLL = new YSSystem();
        private readonly LSMessageType messagetypeBLL = new LSMessageType();

        private readonly LSEmail emailBLL = new LSEmail();
        private readonly LSSms smsBLL = new LSSms();
        /// <summary>
        /// Sends the SMS in MessageBack; its result is not checked there.
        /// </summary>
        private readonly SmsApi sms = new SmsApi();
        /// <summary>
        /// Looks up the applicant's contact row; ViewMessage reads its "邮箱" and "电话" columns.
        /// </summary>
        private readonly LSStaff staffBLL = new LSStaff();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Response.Redirect(string) ends the response, so the cast below runs only when
                // both session values exist.
                if (Session["mg"] == null || Session["company"] == null)
                {
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];

                lbbiaoti.Text = Session["company"] + "文印管理系统";

                ViewApp();
            }
        }

        private void ViewApp()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            dsinfo = ys_systemBLL.SelectDepartment(mg.MgId);
            if (dsinfo.StrException != null)
            {
                // All alerts on this page share the same type and the empty key, so within one
                // request only the first registered one is emitted.
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // If the user has no department rows, nothing is rebound and no alert appears; Panel1
            // keeps whatever visibility it had.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Collects the "department" column of every row into an array; Field<string>
                // yields null for a database null.
                var strD = (from d
                            in dsinfo.Ds.Tables[0].AsEnumerable()
                            select d.Field<string>("department")).ToArray();

                // Only applications in the state "已申请" within those departments are listed.
                dsinfo = ys_applicationBLL.SelectApplicationDepart(strD,"已申请");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.Ds;
                DataList1.DataBind();
                // Panel1 is shown only when rows came back; an empty result gives an alert and
                // leaves Panel1 as it was.
                if (DataList1.Items.Count > 0)
                {
                    Panel1.Visible = true;
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('没有待审批的申请')</script>");
                }
            }
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The item's Value is the folder and file name that DataList1ItemCommand joined with a
            // backslash.
            LsC.DownFile("ys\\", BulletedList1.Items[e.Index].Value, Page);
        }

        private void ViewDetails()
        {
            // A blank id means no record is open, so no history is loaded.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = ys_applicationBLL.SelectOperation(lbId.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataList2.DataSource = dsinfo.Ds;
                DataList2.DataBind();
            }
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            BackList();
        }

        /// <summary>
        /// Shows the list again, clears the detail labels and history, then rebinds through
        /// ViewApp, so a record that was just checked drops out of the "已申请" list.
        /// </summary>
        private void BackList()
        {
            Panel1.Visible = true;
            PanelEdit.Visible = false;

            lbId.Text = "";
            lbId.Text = "";
            lbName.Text = "";
            lbPagetype.Text = "";
            lbPagedouble.Text = "";

            lbEachnumber.Text = "";
            lbCopyiesnumber.Text = "";
            lbPagenumber.Text = "";
            lbState.Text = "";

            DataList2.DataSource = null;
            DataList2.DataBind();
            ViewApp();
        }

        protected void BtCheckClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // A return needs a reason. Whitespace-only remarks count as empty, and the update is
            // not attempted.
            if (string.Equals(rblState.SelectedValue, "审核退回", StringComparison.Ordinal) && string.IsNullOrWhiteSpace(tbRemarks.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('请填写退回原因')</script>");
                return;
            }


            // Saves the new state, the trimmed remarks, and the user's id and name; the last
            // argument is always an empty string here.
            trinfo = ys_applicationBLL.UpdateState(lbId.Text, rblState.SelectedValue,tbRemarks.Text.Trim(),mg.MgId,mg.MgName,"");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // Notifications go out only after the state update succeeds. A failed update alerts
            // and returns before MessageBack runs.
            if (string.Equals(rblState.SelectedValue, "审核退回", StringComparison.Ordinal))
            {
                MessageBack();
            }
            

            // MessageBack returns early on its own errors, but BackList still runs. Because the
            // alert keys are shared, any later alert from ViewApp in the same request is not
            // emitted.
            BackList();
        }

        /// <summary>
        /// Runs when rblState changes and when a record opens, using rblState's current selection.
        /// For "审核退回" it hides all three checkboxes, clears the contact labels and reloads the
        /// email and phone. Each message type from SelectMessageType then reveals its checkbox, but
        /// pre-checks it only if that contact is non-blank and no box is already checked. Example:
        /// types "短信" then "邮件", with both contacts present and nothing checked, check SMS only.
        /// Checked flags are not reset in this branch, so a box already checked blocks any
        /// pre-check.
        /// </summary>
        private void ViewMessage(string  strStaffid)
        {
            if (string.Equals(rblState.SelectedValue, "审核退回", StringComparison.Ordinal))
            {
                cbEmail.Visible = false;
                cbSMS.Visible = false;
                cbChat.Visible = false;

                lbEmail.Text = "";
                lbSMS.Text = "";
                lbChat.Text = "";

                dsinfo = staffBLL.GetStaffStaffId(strStaffid);
                if (dsinfo.StrException != null&&dsinfo.StrException!=null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException  + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // Blank contact fields leave the label empty, and an empty label keeps that
                    // channel from being pre-checked below.
                    if(!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["邮箱"].ToString()))
                    {
                        lbEmail.Text = dsinfo.Ds.Tables[0].Rows[0]["邮箱"].ToString();
                    }
                    if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString()))
                    {
                        lbSMS.Text = dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString();
                    }


                    dsinfo = messagetypeBLL.SelectMessageType();
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                    for (var i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                    {
                        switch (dsinfo.Ds.Tables[0].Rows[i]["messagetype"].ToString())
                        {
                            case "邮件":
                                cbEmail.Visible = true;
                                if (!string.IsNullOrWhiteSpace(lbEmail.Text) && !cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                {
                                    cbEmail.Checked = true;
                                }

                                break;
                            case "短信":
                                cbSMS.Visible = true;
                                if (!string.IsNullOrWhiteSpace(lbSMS.Text) && !cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                {
                                    cbSMS.Checked = true;
                                }

                                break;
                            case "微信":
                                cbChat.Visible = true;
                                // lbChat was cleared above and is not filled anywhere in this
                                // branch, so this condition never pre-checks cbChat here.
                                if (!string.IsNullOrWhiteSpace(lbChat.Text) && !cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                {
                                    cbChat.Checked = true;
                                }

                                break;
                        }
                    }
                }
            }
            else
            {
                // Any other state hides and unchecks all three boxes, so MessageBack has nothing
                // to send even if it were called.
                cbEmail.Visible = false;
                cbSMS.Visible = false;
                cbChat.Visible = false;
                cbEmail.Checked = false;
                cbSMS.Checked = false;
                cbChat.Checked = false;
            }
        }

        /// <summary>
        /// Sends the return notice over each checked channel that is available. Email goes first;
        /// an email error returns before SMS is tried.
        /// </summary>
        private void MessageBack()
        {

            if (cbEmail.Checked)
            {
                //邮件可用
                if (!string.IsNullOrWhiteSpace(emailBLL.GetEmailName()))
                {
                    string strtitle = HttpUtility.HtmlDecode(lbStaffname.Text) + "，您的印刷申请已退回";
                    // lbName is put into the HTML body as it stands, still HTML-encoded. The
                    // timestamp is formatted with the string returned by mg.Cu().
                    var strBody =
                        "<DIV style=\"FONT-SIZE: 14px\">您的印刷材料申请：" + lbName.Text + "，因" + tbRemarks.Text.Trim() + "被退回。详情请登录查看。" + " <BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " +
                            DateTime.Now.ToString(mg.Cu()) + "</DIV>";
                   
                    trinfo = emailBLL.ToEmail(lbEmail.Text.Trim(), strtitle, strBody);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }


                }



            }

            if (cbSMS.Checked)
            {
                string strMobile = lbSMS.Text.Trim();

                // Only an 11-digit number starting with 1 qualifies; anything else skips SMS
                // without an alert.
                if (Regex.IsMatch(strMobile, "^1\\d{10}$"))
                {
                    // SMS is attempted only when at least one ls_smslist row has status "T".
                    if (LSPublicBLL.Rows("ls_smslist", "status", "T") > 0)
                    {
                        // The template row is chosen by the notice name "文印退回通知". With no rows,
                        // nothing is sent and no alert is shown.
                        dsinfo = smsBLL.SelectSmsNotice("文印退回通知");
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            // The "smsname" column supplies the value passed as the app id
                            // argument to SmsMT.
                            string smsSdkAppid = dsinfo.Ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                            string strTemplate = dsinfo.Ds.Tables[0].Rows[0]["template"].ToString().Trim();
                            string strSign = dsinfo.Ds.Tables[0].Rows[0]["smssign"].ToString().Trim();

                            string strType = HttpUtility.HtmlDecode(lbName.Text.Trim());
                            // Text longer than 18 characters becomes its first 14 characters plus
                            // "..." (17 in all). Shorter non-empty text gets a comma unless it
                            // already ends in "，". The next line then turns every ASCII comma into
                            // "，". Example: "报告" becomes "报告," and then "报告，".
                            if (strType.Length > 18)
                            {
                                strType = strType.Substring(0, 14) + "...";
                            }
                            else
                            {
                                if (strType.Length > 0 && !strType.Substring(strType.Length - 1, 1).EndsWith("，"))
                                {
                                    strType += ",";
                                }
                            }
                            strType = strType.Replace(',', '，');


                            // The remarks get the same 18/14 truncation and comma handling as the
                            // application name above.
                            string strMakeSure = tbRemarks.Text.Trim();
                            if (strMakeSure.Length > 18)
                            {

                                strMakeSure = strMakeSure.Substring(0, 14) + "...";
                            }
                            else
                            {
                                if (strMakeSure.Length > 0 && !strMakeSure.Substring(strMakeSure.Length - 1, 1).EndsWith("，"))
                                {
                                    strMakeSure += ",";
                                }
                            }

                            strMakeSure = strMakeSure.Replace(',', '，');

                            // Parameter order for the template: decoded staff name, shortened
                            // application name, then shortened remarks.
                            string[] strPara = { HttpUtility.HtmlDecode(lbStaffname.Text), strType, strMakeSure };
                            sms.SmsMT(strPara, strMobile, strTemplate, strSign, smsSdkAppid);
                        }
                    }
                }
            }
        }

        protected void RblStateSelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the state choice rebuilds the notification options for the applicant
            // already loaded into lbStaffid.
            ViewMessage(lbStaffid.Text.Trim());
        }

        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // The item template's Labela1 holds the application id, which lbId keeps for later
            // postbacks.
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            dsinfo = ys_applicationBLL.SelectApplication(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // With zero rows, nothing below runs and the list panel stays visible.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The name and staff name are stored HTML-encoded; MessageBack decodes them before
                // putting them in a title or an SMS.
                lbName.Text = HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[0]["name"].ToString());
                lbPagetype.Text = dsinfo.Ds.Tables[0].Rows[0]["pagetype"].ToString();
                lbPagedouble.Text = dsinfo.Ds.Tables[0].Rows[0]["pagedouble"].ToString();
                lbEachnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["eachnumber"].ToString();
                lbCopyiesnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                lbPagenumber.Text = dsinfo.Ds.Tables[0].Rows[0]["pagenumber"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaffname.Text = HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[0]["staffname"].ToString());


                BulletedList1.Items.Clear();
                // The list always holds one file: Value is the folder-relative path used for
                // download, and Text is the bare file name.
                ListItem li = new ListItem
                {
                    Value = dsinfo.Ds.Tables[0].Rows[0]["folder"] + "\\" + dsinfo.Ds.Tables[0].Rows[0]["filename"],
                    Text = dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString()
                };
                BulletedList1.Items.Add(li);

                // Both calls depend on lbId and lbStaffid being set above.
                ViewDetails();
                ViewMessage(lbStaffid.Text.Trim());

                Panel1.Visible = false;
                PanelEdit.Visible = true;
            }
        }

        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            //注销session
            Session.RemoveAll();
            // The session is cleared first, so the session checks on these pages send the user
            // back to Default.aspx.
            Response.Redirect("/m/Default.aspx");
        }
    }
}
