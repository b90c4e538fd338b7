/*
 * Serves the review page for print applications: the first load fills the storage-place list and
 * lists applications in state "审核通过", and a click in that list loads one application's details,
 * operation history and staff contact data into labels and panels. BtCheckClick saves the chosen
 * outcome through UpdateState, sends optional email and SMS notices, and goes back to the list;
 * BtEditPaperClick saves new paper settings and reloads the details. The selected application
 * travels between postbacks only in label texts, chiefly lbId, lbStaffid, lbName and lbStaffname.
 * dsinfo and trinfo are scratch fields that each query overwrites and the next line reads.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using YS.BLL;

namespace Web.m.ys
{
    public partial class Handle : Page
    {
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private readonly LSMessageType messagetypeBLL = new LSMessageType();
        /// <summary>
        /// Every query assigns these, so a value read here belongs to the call just before it,
        /// never to an earlier one.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// ASP.NET builds a new page object for each request, so the value set in Page_Load is gone
        /// on postbacks; that is why each updating handler reads Session["mg"] again.
        /// </summary>
        private Mg mg = new Mg();
        private readonly YSApplication ys_applicationBLL = new YSApplication();
        private readonly YSSystem ys_systemBLL = new YSSystem();
        private readonly LSStaff staffBLL = new LSStaff();
        private readonly LSEmail emailBLL = new LSEmail();
        private readonly LSSms smsBLL = new LSSms();
        private readonly SmsApi sms = new SmsApi();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first GET binds the lists; postbacks keep the bound controls and label
            // texts through view state.
            if (!Page.IsPostBack)
            {
                // Missing either session key sends the user to the login page.
                if (Session["mg"] == null || Session["company"] == null) 
                {
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                lbbiaoti.Text = Session["company"] + "文印管理系统";
                ShowPlace();
                ViewApp();
            }
        }
        private void ShowPlace()
        {
            // On a query error an alert is shown and the drop-down stays unbound.
            dsinfo = ys_systemBLL.SelectPlace();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlPlace.DataSource = dsinfo.Ds;
            ddlPlace.DataTextField = "place";
            ddlPlace.DataBind();
            // The prompt item is inserted after DataBind, because binding replaces the items;
            // BtCheckClick compares ddlPlace.Text with this same text to detect that no place was
            // chosen.
            ddlPlace.Items.Insert(0, "请选择");
        }
        private void ViewApp()
        {
            // Only applications in state "审核通过" are listed for handling.
            dsinfo = ys_applicationBLL.SelectApplicationState("审核通过");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
        }
        private void ViewAppDetails(string id)
        {
            // Fills the detail labels from the first row; with no rows the labels keep their old
            // values, but divEditPaper is still hidden below.
            dsinfo = ys_applicationBLL.SelectApplication(id);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbId.Text = id;
                lbName.Text = dsinfo.Ds.Tables[0].Rows[0]["name"].ToString();
                lbPagetype.Text = dsinfo.Ds.Tables[0].Rows[0]["pagetype"].ToString();
                lbPagedouble.Text = dsinfo.Ds.Tables[0].Rows[0]["pagedouble"].ToString();
                lbEachnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["eachnumber"].ToString();
                lbCopyiesnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                lbPagenumber.Text = dsinfo.Ds.Tables[0].Rows[0]["pagenumber"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
                lbStaffname.Text = dsinfo.Ds.Tables[0].Rows[0]["staffname"].ToString();
                BulletedList1.Items.Clear();
                // The value joins folder and file name with a backslash, e.g. folder "a" and file
                // "b.pdf" give "a\b.pdf", which BulletedList1Click hands to DownFile.
                ListItem listItem = new ListItem
                {
                    Value = dsinfo.Ds.Tables[0].Rows[0]["folder"] + "\\" + dsinfo.Ds.Tables[0].Rows[0]["filename"],
                    Text = dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString()
                };
                BulletedList1.Items.Add(listItem);
                // ViewDetails reads lbId and ViewMessage gets lbStaffid, so both labels must be
                // set above before these calls.
                ViewDetails();
                ViewMessage(lbStaffid.Text.Trim());
                PanelEdit.Visible = true;
            }
            // The paper edit box closes after every load, including the reload after
            // BtEditPaperClick saves.
            divEditPaper.Visible = false;
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // e.Index is the clicked item; ViewAppDetails adds just one item, so it is index 0.
            LsC.DownFile("ys\\", BulletedList1.Items[e.Index].Value, Page);
        }

        private void ViewDetails()
        {
            // With no selected application there is nothing to look up and DataList2 keeps its
            // current contents.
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

        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The current color is saved in a page-global variable c so that onmouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            BackList();
        }
        private void BackList()
        {
            // Closes the detail panel, clears the id, name, paper and count labels, empties the
            // history list and rebinds the application list.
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
            // Binding a null source empties DataList2.
            DataList2.DataSource = null;
            DataList2.DataBind();
            ViewApp();
        }
        /// <summary>
        /// Resets every notification checkbox to hidden and unchecked, loads the staff email ("邮箱")
        /// and phone ("电话"), then shows one box for each configured message type. A box is
        /// pre-checked only if its contact is known and no box is checked yet, so the first usable
        /// type in row order wins: rows "短信","邮件" with both contacts check cbSMS alone. lbChat is
        /// only cleared here, so the "微信" box can appear but this loop never checks it.
        /// </summary>
        private void ViewMessage(string strStaffid)
        {
            cbEmail.Visible = false;
            cbSMS.Visible = false;
            cbChat.Visible = false;
            cbEmail.Checked = false;
            cbSMS.Checked = false;
            cbChat.Checked = false;
            lbEmail.Text = "";
            lbSMS.Text = "";
            lbChat.Text = "";
            dsinfo = staffBLL.GetStaffStaffId(strStaffid);
            if (dsinfo.StrException != null&& dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // With no staff row all boxes stay hidden, so no notice will be sent.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["邮箱"].ToString()))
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
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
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
                            if (!string.IsNullOrWhiteSpace(lbChat.Text) && !cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                            {
                                cbChat.Checked = true;
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Only "印刷完成" and "退回" lead to an update; any other selection goes straight to BackList
        /// with nothing saved. A failed check or update returns early and leaves the details open.
        /// </summary>
        protected void BtCheckClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // "退回" sends this empty place to UpdateState.
            string place = "";
            switch (rblState.SelectedValue)
            {
                case "印刷完成":
                    // The placeholder inserted by ShowPlace means no storage place was picked.
                    if (string.Equals(ddlPlace.Text, "请选择", StringComparison.Ordinal))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('请选择存放位置')</script>");
                        return;
                    }

                    place = ddlPlace.Text;
                    trinfo = ys_applicationBLL.UpdateState(lbId.Text, rblState.SelectedValue, tbRemarks.Text.Trim(),
                        mg.MgId, mg.MgName, place);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }

                    // Notices go out only after the state update succeeded; if a notice then
                    // fails, its alert is shown but the flow still reaches BackList, because the
                    // return only leaves MessageFinished.
                    MessageFinished();
                    break;
                case "退回":
                    // A reason in the remarks is required for a return; it is used in both the
                    // email and the SMS.
                    if (string.IsNullOrWhiteSpace(tbRemarks.Text))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('请在备注栏填写退回原因')</script>");
                        return;
                    }

                    trinfo = ys_applicationBLL.UpdateState(lbId.Text, rblState.SelectedValue, tbRemarks.Text.Trim(),
                        mg.MgId, mg.MgName, place);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    MessageBack();
                    break;
            }
            BackList();
        }
        /// <summary>
        /// Email is sent when cbEmail is checked and GetEmailName is not blank; the HTML body
        /// encodes the material name and place, and the date text uses the format value from
        /// mg.Cu(). An email error alert returns before the SMS step.
        /// </summary>
        private void MessageFinished()
        {
            if (cbEmail.Checked && !string.IsNullOrWhiteSpace(emailBLL.GetEmailName()))
            {
                string strsubject = lbStaffname.Text + "，您的印刷申请已完成";
                string strContent = "<DIV style=\"FONT-SIZE: 14px\">您申请印刷的材料：" + HttpUtility.HtmlEncode(lbName.Text) + "已完成，存放位置：" + HttpUtility.HtmlEncode(ddlPlace.Text) + "。请及时取回。 <BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + DateTime.Now.ToString(mg.Cu()) + "</DIV>";
                trinfo = emailBLL.ToEmail(lbEmail.Text.Trim(), strsubject, strContent);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            // SMS needs cbSMS checked, a phone of exactly 11 digits starting with 1, and at least
            // one ls_smslist row whose status is "T".
            if (cbSMS.Checked && Regex.IsMatch(lbSMS.Text.Trim(), @"^1\d{10}$") && LSPublicBLL.Rows("ls_smslist", "status", "T") > 0)
            {
                // The first template row named "文印完成通知" supplies the SMS name, template and sign;
                // with no row nothing is sent.
                dsinfo = smsBLL.SelectSmsNotice("文印完成通知");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string smsname = dsinfo.Ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                    string template = dsinfo.Ds.Tables[0].Rows[0]["template"].ToString().Trim();
                    string smssign = dsinfo.Ds.Tables[0].Rows[0]["smssign"].ToString().Trim();

                    // Names over 20 characters become their first 16 plus "..." (a 25-character
                    // name gives 19 characters); 1 to 20 characters get "。" unless they already
                    // end with it; an empty name becomes "无。".
                    string rzms = lbName.Text.Trim();
                    if (rzms.Length > 20)
                    {
                        rzms = rzms.Substring(0, 16) + "...";
                    }
                    else if (rzms.Length > 0)
                    {
                        // Taking a one-character substring before EndsWith checks only the last
                        // character.
                        if (!rzms.Substring(rzms.Length - 1, 1).EndsWith("。")) rzms = rzms + "。";
                    }
                    else
                    {
                        rzms = "无。";
                    }

                    // ASCII commas become full-width ones before the text is sent.
                    rzms = rzms.Replace(',', '，');
                    // The values go to SmsMT by position: staff name, shortened material name,
                    // then storage place.
                    string[] tekenArr = { lbStaffname.Text, rzms, ddlPlace.Text};
                    sms.SmsMT(tekenArr, lbSMS.Text.Trim(), template, smssign, smsname);
                }
            }
        }
        /// <summary>
        /// Follows the same flow as MessageFinished with the "文印退回通知" template; the email adds the
        /// encoded remarks as the reason and shows DateTime.Now in its default format.
        /// </summary>
        private void MessageBack()
        {
            if (cbEmail.Checked && !string.IsNullOrWhiteSpace(emailBLL.GetEmailName()))
            {
                string strsubject = lbStaffname.Text + "，您的印刷申请已退回";
                string strContent = "<DIV style=\"FONT-SIZE: 14px\">您的印刷材料申请：" + HttpUtility.HtmlEncode(lbName.Text) + "，因" + HttpUtility.HtmlEncode(tbRemarks.Text.Trim()) + "被退回。详情请登录查看。 <BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + DateTime.Now + "</DIV>";
                trinfo = emailBLL.ToEmail(lbEmail.Text.Trim(), strsubject, strContent);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            if (cbSMS.Checked && Regex.IsMatch(lbSMS.Text.Trim(), @"^1\d{10}$") && LSPublicBLL.Rows("ls_smslist", "status", "T") > 0)
            {
                dsinfo = smsBLL.SelectSmsNotice("文印退回通知");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string smsname = dsinfo.Ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                    string template = dsinfo.Ds.Tables[0].Rows[0]["template"].ToString().Trim();
                    string smssign = dsinfo.Ds.Tables[0].Rows[0]["smssign"].ToString().Trim();

                    string rzms = lbName.Text.Trim();
                    // Over 18 characters keeps the first 14 plus "..." (17 characters). Shorter
                    // non-empty text gets an ASCII comma unless it ends with "，", and the Replace
                    // below turns that into "，": "报告" becomes "报告，". Empty text stays empty here.
                    if (rzms.Length > 18)
                    {
                        rzms = rzms.Substring(0, 14) + "...";
                    }
                    else if (rzms.Length > 0)
                    {
                        if (!rzms.Substring(rzms.Length - 1, 1).EndsWith("，")) rzms = rzms + ",";
                    }
                    rzms = rzms.Replace(',', '，');
                    // BtCheckClick rejects blank remarks before this path, so the trimmed reason
                    // is not empty; it is shortened by the same rule as the name.
                    string thmz = tbRemarks.Text.Trim();

                    if (thmz.Length > 18)
                    {
                        thmz = thmz.Substring(0, 14) + "...";
                    }
                    else if (thmz.Length > 0)
                    {
                        if (!thmz.Substring(thmz.Length - 1, 1).EndsWith("，")) thmz = thmz + ",";
                    }
                    thmz = thmz.Replace(',', '，');
                    string[] tekenArr = { lbStaffname.Text, rzms, thmz };
                    sms.SmsMT(tekenArr, lbSMS.Text.Trim(), template, smssign, smsname);
                }
            }
        }
        /// <summary>
        /// Setting Text on the radio lists selects the item whose value matches the shown label
        /// text.
        /// </summary>
        protected void BtEditClick(object sender, EventArgs e)
        {
            divEditPaper.Visible = true;
            rblPagetype.Text = lbPagetype.Text;
            rblPagedouble.Text = lbPagedouble.Text;
            tbCopyiesnumber.Text = lbCopyiesnumber.Text;
            tbEachnumber.Text = lbEachnumber.Text;
        }
        /// <summary>
        /// Both paper choices must be selected. Any exception from the integer conversion (empty or
        /// non-numeric text, or overflow) or from UpdatePaper shows the same format alert. On
        /// success the details are reloaded, and that also hides the edit box.
        /// </summary>
        protected void BtEditPaperClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (string.IsNullOrWhiteSpace(rblPagetype.SelectedValue))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('请选择纸张规格')</script>");
                return;
            }
            if (string.IsNullOrWhiteSpace(rblPagedouble.SelectedValue))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('请选择是否双面印刷')</script>");
                return;
            }
            try
            {
                trinfo = ys_applicationBLL.UpdatePaper(lbId.Text, mg.MgId, mg.MgName, rblPagetype.SelectedValue,
                    rblPagedouble.SelectedValue, Convert.ToInt32(tbEachnumber.Text.Trim(), mg.Cu()),
                    Convert.ToInt32(tbCopyiesnumber.Text.Trim(), mg.Cu()));
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('请检查格式')</script>");
                return;
            }

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ViewAppDetails(lbId.Text);
        }

        /// <summary>
        /// Re-queries and rebinds the pending application list.
        /// </summary>
        protected void Button1Click(object sender, EventArgs e)
        {
            ViewApp();
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The first cell is hidden for every row type, header and footer included, because no
            // row type is checked.
            e.Row.Cells[0].Visible = false;

        }

        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // Each DataList1 item carries its application id in the label "Labela1".
            ViewAppDetails(((Label)e.Item.FindControl("Labela1")).Text);
        }

        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            // Clears the whole session before going to the login page, so Page_Load there finds no
            // "mg".
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }
    }
}
