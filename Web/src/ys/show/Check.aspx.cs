/*
 * Review page for applications in state "已申请" that belong to the departments linked to the
 * signed-in manager. Selecting one shows its details and history, and the reviewer then picks a
 * new state and remarks and saves them with UpdateState. When the chosen state is "审核退回", remarks
 * are required. After a successful save, MessageBack notifies the applicant by the channels ticked
 * in the checkboxes, which ViewMessage shows and pre-ticks from the applicant's staff record and
 * the configured message types. The labels lbId, lbStaffid, lbName and lbStaffname carry the
 * selection across postbacks.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using YS.BLL;

namespace Web.ys.show
{
    public partial class Check : System.Web.UI.Page
    {
        /// <summary>
        /// Used only to count rows before an SMS may be sent.
        /// </summary>
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Result of UpdateState or ToEmail; a non-null StrException marks failure.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();

        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Filled from the session by ViewApp and BtCheckClick; also read by MessageBack and
        /// GridView2RowCreated.
        /// </summary>
        private Mg mg = new Mg();

        private readonly YSApplication ys_applicationBLL = new YSApplication();
        private readonly YSSystem ys_systemBLL = new YSSystem();
        private readonly LSMessageType messagetypeBLL = new LSMessageType();
        private readonly LSEmail emailBLL = new LSEmail();
        private readonly LSSms smsBLL = new LSSms();
        /// <summary>
        /// Sends the templated return notice in MessageBack.
        /// </summary>
        private readonly SmsApi sms = new SmsApi();
        /// <summary>
        /// Looks up the applicant's contact details for the return notice.
        /// </summary>
        private readonly LSStaff staffBLL = new LSStaff();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The pending list is built only on first load; postbacks keep it in view state.
            if (Page.IsPostBack) return;
            ViewApp();
        }


        /// <summary>
        /// 查看
        /// </summary>
        private void ViewApp()
        {
            // When the session has no "mg" object, the request is sent to the site start page.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            //部门
            dsinfo = ys_systemBLL.SelectDepartment(mg.MgId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            // A manager with no departments gets no list and no alert; the grid stays unbound.
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0) return;

            // Collects the "department" column of every returned row into a string array, which
            // becomes the filter for the pending query.
            var array = (from d in dsinfo.Ds.Tables[0].AsEnumerable() select d.Field<string>("department")).ToArray();

            // Only applications in state "已申请" within those departments are listed.
            dsinfo = ys_applicationBLL.SelectApplicationDepart(array, "已申请"); 

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();

            // Panel1 appears only when at least one row was bound; otherwise an alert says there
            // are no applications waiting for approval.
            if (GridView2.Rows.Count > 0)
            {
                Panel1.Visible = true;
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有待审批的申请')</script>");
            }

        }

        protected void GridView2SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            // The selected row's first cell is the application id, so the grid's first column must
            // hold it.
            dsinfo = ys_applicationBLL.SelectApplication(GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // No matching record leaves the list panel visible.
            if (dsinfo.Ds.Tables[0].Rows.Count <= 0) return;
            lbId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
            // The name and the staff name are stored HTML-encoded in their labels; MessageBack
            // decodes them again for the mail subject and the SMS.
            lbName.Text = HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[0]["name"].ToString());
            lbPagetype.Text = dsinfo.Ds.Tables[0].Rows[0]["pagetype"].ToString();
            lbPagedouble.Text = dsinfo.Ds.Tables[0].Rows[0]["pagedouble"].ToString();
            lbEachnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["eachnumber"].ToString();
            lbCopyiesnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
            lbPagenumber.Text = dsinfo.Ds.Tables[0].Rows[0]["pagenumber"].ToString();

            lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
            // lbStaffid keeps the applicant's id so ViewMessage can be rerun when the reviewer
            // changes the state choice.
            lbStaffid.Text = dsinfo.Ds.Tables[0].Rows[0]["staffid"].ToString();
            lbStaffname.Text = HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[0]["staffname"].ToString());
            BulletedList1.Items.Clear();
            // One download entry, with value folder + "\" + file name and the file name as its
            // text.
            ListItem li = new ListItem
            {
                Value = dsinfo.Ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.Ds.Tables[0].Rows[0]["filename"],
                Text = dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString()
            };
            BulletedList1.Items.Add(li);

            ViewDetails();
            // Refreshes the notification checkboxes for the state currently selected in rblState,
            // which can still hold the choice made for an earlier application.
            ViewMessage(lbStaffid.Text.Trim());


            Panelview.Visible = false;
            PanelEdit.Visible = true;
        }


        /// <summary>
        /// Passes the "ys\" prefix and the folder\file value to DownFile.
        /// </summary>
        protected void BulletedList1Click(object sender, System.Web.UI.WebControls.BulletedListEventArgs e)
        {
            //下载
            LsC.DownFile("ys\\", BulletedList1.Items[e.Index].Value, Page);
        }

        /// <summary>
        /// 查看操作
        /// </summary>
        private void ViewDetails()//刷新
        {
            // A blank id means nothing is open, so no history query is made.
            if (string.IsNullOrWhiteSpace(lbId.Text)) return;

            dsinfo = ys_applicationBLL.SelectOperation(lbId.Text);

            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
        }

        protected void GridView2RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Data rows only: the old background is saved in the script variable c on mouse-over
            // and restored on mouse-out.
            if (e.Row.RowType != System.Web.UI.WebControls.DataControlRowType.DataRow) return;
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }

        protected void BtBackClick(object sender, EventArgs e)
        {

            BackList();
        }

        //返回列表
        private void BackList()
        {
            Panelview.Visible = true;
            PanelEdit.Visible = false;

            // Clearing lbId makes ViewDetails return early until another row is chosen.
            lbId.Text = "";
            lbId.Text = "";
            lbName.Text = "";
            lbPagetype.Text = "";
            lbPagedouble.Text = "";
            lbEachnumber.Text = "";
            lbCopyiesnumber.Text = "";
            lbPagenumber.Text = "";
            lbState.Text = "";

            // Binding a null source empties the history list.
            DataList1.DataSource = null;
            DataList1.DataBind();

            // Reloads the pending list; an application that was just approved or returned no
            // longer has state "已申请" and drops out.
            ViewApp();
        }

        protected void BtCheckClick(object sender, System.EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // A return at review needs a reason, because the reason is written into the notice
            // text.
            if (string.Equals(rblState.SelectedValue, "审核退回"))
            {
                if (string.IsNullOrWhiteSpace(tbRemarks.Text))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写退回原因')</script>");
                    return;
                }
            }

            // Saves the new state, the trimmed remarks and the reviewer's id and name; an empty
            // string is passed as the last argument.
            trinfo = ys_applicationBLL.UpdateState(lbId.Text, rblState.SelectedValue, tbRemarks.Text.Trim(), mg.MgId, mg.MgName, "");
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // The applicant is notified only after the state update succeeded and only for a
            // return; other state choices send nothing.
            if (string.Equals(rblState.SelectedValue, "审核退回"))
            {
                MessageBack();

            }
            BackList();
        }

        //查看消息类型
        private void ViewMessage(string strStaffid)
        {


            // Notification options exist only while "审核退回" is selected; any other choice hides and
            // unticks all three boxes, so MessageBack would send nothing.
            if (string.Equals(rblState.SelectedValue, "审核退回"))
            {


                // The boxes are hidden and the contact labels cleared first, so only the channels
                // configured below reappear. Ticks set earlier are not cleared here.
                cbEmail.Visible = false;
                cbSMS.Visible = false;
                cbChat.Visible = false;
                lbEmail.Text = "";
                lbSMS.Text = "";
                lbChat.Text = "";

                dsinfo = staffBLL.GetStaffStaffId(strStaffid);

                if (dsinfo.StrException != null)
                {
                    if (dsinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "",
                            "<script>alert('" + dsinfo.StrException + "')</script>");
                        return;
                    }
                }

                // With no staff record the boxes stay hidden.
                if (dsinfo.Ds.Tables[0].Rows.Count <= 0) return;

                // The "邮箱" and "电话" columns fill the email and phone labels when they are not
                // blank.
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
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                // Each configured type shows its checkbox. A box is pre-ticked only if its contact
                // is known and no box is ticked yet, so the first usable type in table order wins.
                // Example: rows ordered SMS then email, with both contacts known, tick SMS only.
                // lbChat is cleared above and not filled here, so the chat box is shown but never
                // pre-ticked by this loop.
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
                            if (!string.IsNullOrWhiteSpace(lbChat.Text) && !cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                            {
                                cbChat.Checked = true;
                            }
                            break;
                    }
                }

            }
            else
            {
                cbEmail.Visible = false;
                cbSMS.Visible = false;
                cbChat.Visible = false;

                cbEmail.Checked = false;
                cbSMS.Checked = false;
                cbChat.Checked = false;
            }
        }

        /// <summary>
        /// 退回 发信息
        /// </summary>
        private void MessageBack()
        {
            //邮件
            if (cbEmail.Checked)
            {
                // Email is sent only when GetEmailName returns a non-blank value.
                if (!string.IsNullOrWhiteSpace(emailBLL.GetEmailName()))
                {
                    // The subject uses the decoded staff name, since the label holds an
                    // HTML-encoded form.
                    var b = HttpUtility.HtmlDecode(lbStaffname.Text) + "，您的印刷申请已退回";
                    // lbName.Text is already HTML-encoded and goes into the HTML body as it is;
                    // the remarks are encoded here.
                    var content = "<DIV style=\"FONT-SIZE: 14px\">您的印刷材料申请：" + lbName.Text + "，因" + HttpUtility.HtmlEncode(tbRemarks.Text.Trim()) +
                                  "被退回。详情请登录查看。 <BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " +
                                  DateTime.Now.ToString(mg.Cu()) +
                                  "</DIV>";

                    // On a mail error the alert shows and the method returns, so no SMS is
                    // attempted.
                    trinfo = emailBLL.ToEmail(lbEmail.Text.Trim(), b, content);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }

            //短信
            if (cbSMS.Checked)
            {

                var mobile = lbSMS.Text.Trim();
                // The phone must be "1" followed by exactly ten digits, eleven in all; any other
                // value skips the SMS.
                if (Regex.IsMatch(mobile, "^1\\d{10}$"))
                {
                    // The SMS step needs at least one row counted by Rows for table "ls_smslist",
                    // column "status" and value "T".
                    if (LSPublicBLL.Rows("ls_smslist", "status", "T") > 0)
                    {
                        // Loads the notice template by the name "文印退回通知"; with no row, nothing is
                        // sent.
                        dsinfo = smsBLL.SelectSmsNotice("文印退回通知");
                        if (dsinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "",
                                "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }

                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            // Template name, template body and signature all come from the first
                            // matching row.
                            var fieldname = dsinfo.Ds.Tables[0].Rows[0]["smsname"].ToString().Trim();

                            var template = dsinfo.Ds.Tables[0].Rows[0]["template"].ToString().Trim();
                            var sign = dsinfo.Ds.Tables[0].Rows[0]["smssign"].ToString().Trim();

                            var str1 = HttpUtility.HtmlDecode(lbName.Text.Trim());
                            // A name over 18 characters is cut to its first 14 plus "...", 17 in
                            // all. A shorter non-empty name gets a trailing comma unless it
                            // already ends in "，". Example: "Report" becomes "Report," and then
                            // "Report，".
                            if (str1.Length > 18)
                            {
                                str1 = str1.Substring(0, 14) + "...";//文件名
                            }
                            else
                            {
                                if (str1.Length > 0 && !str1.Substring(str1.Length - 1, 1).EndsWith("，"))
                                {
                                    str1 = str1 + ",";
                                }

                            }
                            // Turns every ASCII comma, including any inside the name, into a
                            // full-width "，".
                            str1 = str1.Replace(',', '，');

                            var str2 = tbRemarks.Text.Trim();
                            // The reason gets the same treatment: over 18 characters keeps 14 plus
                            // "...", otherwise a comma is appended and converted to "，".
                            if (str2.Length > 18)
                            {
                                str2 = str2.Substring(0, 14) + "...";
                            }
                            else
                            {
                                if (str2.Length > 0 && !str2.Substring(str2.Length - 1, 1).EndsWith("，"))
                                {
                                    str2 = str2 + ",";
                                }
                            }
                            str2 = str2.Replace(',', '，');
                            // Template parameters in order: decoded staff name, shortened file
                            // name, shortened reason.
                            var param = new[] { HttpUtility.HtmlDecode(lbStaffname.Text), str1, str2 };
                            sms.SmsMT(param, mobile, template, sign, fieldname);
                        }

                    }
                }
            }
        }

        protected void RblStateSelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the notification options for the newly selected state, using the applicant
            // id kept in lbStaffid.
            ViewMessage(lbStaffid.Text.Trim());
        }
        protected void GridView2RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division: five cells give 20% each and six give 16%; the handler runs for
            // every created row, the header included.
            var intwidth = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                // mg is the session object only if it was read earlier in this request; otherwise
                // it is the field's initial instance.
                e.Row.Cells[i].Attributes.Add("style", "width:" + intwidth.ToString(mg.Cu()) + "%");
            }
        }
    }
}
