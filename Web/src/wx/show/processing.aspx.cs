/*
 * Drives a back-office page where a staff member works through repair requests, with a filtered
 * list in Panelview and an edit view in PanelEdit. Page_Load checks the session user and their
 * category, binds the department and repairman lists, then calls viewList. Choosing a grid row
 * copies that row's cells into labels, and later handlers read those labels as the current
 * request's state. btNext_Click sends notifications, passes their summary to insRepairdetails to
 * write a history row, and calls update_state_manager to change the stored state and handler only
 * when that row was saved.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using GARTATRO.BLL;
using WX.BLL;
using System.Text;
using System.Data;
using System.Web;

namespace Web.wx.show
{
    public partial class processing : Page
    {
        /// <summary>
        /// Only its uploadpic is used here; it returns a four-element array whose slot 0 equals
        /// "OK" on success and whose slot 3 holds the error text shown to the user.
        /// </summary>
        ls_class ls_class = new ls_class();
        wx_class wx_class = new wx_class();
        WeChatGetUserIdOpen WeChatGetUserIdOpen = new WeChatGetUserIdOpen();//获取openid的类
        LS_Messagetype messagetypeBLL = new LS_Messagetype();

        WX_Repairdetails WX_RepairdetailsBLL = new WX_Repairdetails();
        LS_Staff staffBLL = new LS_Staff();
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Shared result holder that each BLL query overwrites, so a method must finish reading one
        /// result before it starts the next query, as viewmessage does when it reuses this field
        /// for the message-type list.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        LS_Departmentandpost departBLL = new LS_Departmentandpost();
        /// <summary>
        /// Starts as a fresh instance; Page_Load, insRepairdetails and sendmessage replace it with
        /// Session["mg"]. On postbacks Page_Load skips that step, so update_state_manager relies on
        /// insRepairdetails having loaded it earlier in the same request.
        /// </summary>
        mg mg = new mg();
        WX_Repair repairBLL = new WX_Repair();
        WX_System wxsystemBLL = new WX_System();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Set within each request: false at the start of insRepairdetails and true only after the
        /// history row is inserted. btNext_Click reads it to decide whether to update the record's
        /// state.
        /// </summary>
        private bool detailsSaved;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The lists are bound only on the first request; postbacks keep their items and
            // selections through view state.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (mg)Session["mg"];
                // Only staff whose category is exactly "业务人员" may stay; everyone else is sent to
                // desk.aspx.
                if (!string.Equals(wx_class.getstaffcategory(mg.mgid), "业务人员", StringComparison.Ordinal))
                {
                    Response.Redirect("desk.aspx");
                }
                #region 维修类型
                dsinfo = departBLL.selectdepartment();
                // A failure here shows an alert and returns before the repairman lists and the
                // grid are bound, so the page shows neither.
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "department";
                ddlDepartment.DataBind();
                // The placeholder is inserted after DataBind so binding does not remove it. Its
                // text and value are both "所有", and viewList passes it through ddlDepartment.Text
                // unchanged to selectRepair.
                ddlDepartment.Items.Insert(0, "所有");
                #endregion

                #region 派单的维修人员信息
                // One query feeds three controls: the dropdown used as a list filter, the radio
                // list that assigns a single repairman in "维修中", and the check list of recipients
                // for "派发中". Each uses staffid as its value.
                dsinfo = wxsystemBLL.selectRepairman_category("维修人员");
                if (dsinfo.strException == null)
                {
                    ddlManagerlist.DataSource = dsinfo.ds.Tables[0];
                    ddlManagerlist.DataTextField = "staff";
                    ddlManagerlist.DataValueField = "staffid";
                    ddlManagerlist.DataBind();

                    rblManagerlist_add.DataSource = dsinfo.ds.Tables[0];
                    rblManagerlist_add.DataTextField = "staff";
                    rblManagerlist_add.DataValueField = "staffid";
                    rblManagerlist_add.DataBind();

                    cblManagerlist_add.DataSource = dsinfo.ds.Tables[0];
                    cblManagerlist_add.DataTextField = "staff";
                    cblManagerlist_add.DataValueField = "staffid";
                    cblManagerlist_add.DataBind();
                }
                //默认选上所有(不管能不能看的见）
                for (int i = 0; i < cblManagerlist_add.Items.Count; i++)
                {
                    // Makes dispatch go to every repairman by default; backlist restores the same
                    // default when leaving the edit view.
                    cblManagerlist_add.Items[i].Selected = true;
                }

                // If the repairman query failed, this placeholder is the only item, and
                // rbl1_SelectedIndexChanged relies on it when it resets the selection to "所有".
                ddlManagerlist.Items.Insert(0, "所有");
                #endregion

                viewList();
            }
        }

        /// <summary>
        /// 当维修状态选维修中/维修完成的时候，让用户选择维修 员
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void rbl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only these two states show the repairman filter. For the others the filter is
            // hidden, and the reset below keeps a stale choice from narrowing the query.
            if (rbl1.SelectedValue.Equals("维修中", StringComparison.Ordinal) || rbl1.SelectedValue.Equals("维修完成", StringComparison.Ordinal))
            {
                lbManagerlist.Visible = true;
                ddlManagerlist.Visible = true;
            }
            else
            {
                lbManagerlist.Visible = false;
                ddlManagerlist.Visible = false;
            }
            ddlManagerlist.SelectedValue = "所有";
            viewList();
        }

        #region 1、查询维修记录
        private void viewList()
        {
            // The filters are the department value or "所有", the trimmed staff text, the state
            // chosen in rbl1, and a repairman staffid or "所有". The rows go to GridView2, and
            // GridView2_SelectedIndexChanging depends on that grid's column positions.
            dsinfo = repairBLL.selectRepair(ddlDepartment.Text, tbStaff.Text.Trim(), rbl1.Text, ddlManagerlist.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            // With three rows the message reads "共查到3条记录。"; with none, the fixed no-records text
            // is shown and the grid binds empty.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                lbMessage.Text = "未查到记录。";
            }
            else
            {
                lbMessage.Text = "共查到" + dsinfo.ds.Tables[0].Rows.Count.ToString(mg.cu()) + "条记录。";
            }
        }
        #endregion
        /// <summary>
        /// 2、查询维修详情
        /// </summary>
        private void viewdetails()
        {
            // lbId is blank until a row is selected and again after backlist clears it, so no
            // query runs then. A non-numeric id would make Convert.ToInt32 throw.
            if (lbId.Text.Trim() != "")
            {
                dsinfo = WX_RepairdetailsBLL.selectRepairdetails(Convert.ToInt32(lbId.Text.Trim(), mg.cu()));
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();
            }
        }

        #region 3、当选中一条记录的时候，将相应领导的信息反馈到lable label控件用来保存
        protected void GridView2_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Copies the selected row into labels by cell position: 0 request id, 1 applicant id,
            // 2 applicant name, 4 date, 5 trouble text from the lb_Trouble label, 6 state, 7
            // handler id, 10 repairman id, 14 and 15 image folder and file. Reordering the grid's
            // columns in markup breaks this mapping. These labels carry the request through every
            // later postback.
            lbId.Text = GridView2.Rows[e.NewSelectedIndex].Cells[0].Text.Trim();
            lbDate.Text = GridView2.Rows[e.NewSelectedIndex].Cells[4].Text;
            lbTrouble.Text = ((Label)GridView2.Rows[e.NewSelectedIndex].Cells[5].FindControl("lb_Trouble")).Text;
            lbStaffid.Text = GridView2.Rows[e.NewSelectedIndex].Cells[1].Text;
            lbStaffname.Text = GridView2.Rows[e.NewSelectedIndex].Cells[2].Text;
            lbManagerid.Text = GridView2.Rows[e.NewSelectedIndex].Cells[7].Text;
            lbRepairmanid.Text = GridView2.Rows[e.NewSelectedIndex].Cells[10].Text;
            lbState.Text = GridView2.Rows[e.NewSelectedIndex].Cells[6].Text;

            // Bound cell text is HTML-encoded, and an empty cell holds "&nbsp;". Decoding turns
            // that into a non-breaking space, which Trim removes, so an empty column yields "" and
            // the image stays hidden.
            string folder = Server.HtmlDecode(GridView2.Rows[e.NewSelectedIndex].Cells[14].Text).Trim();
            string attachment = Server.HtmlDecode(GridView2.Rows[e.NewSelectedIndex].Cells[15].Text).Trim();
            if (!string.IsNullOrWhiteSpace(folder) && !string.IsNullOrWhiteSpace(attachment))
            {
                // For folder "a" and file "b.jpg" the path is filemappath() + "wx\a\b.jpg",
                // URL-encoded into the imgurl query of /share/img.aspx.
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + folder + "\\" + attachment);
                Imagetitle.Visible = true;
            }
            else
            {
                Imagetitle.Visible = false;
            }

            //rbl2绑定数据源
            rbl2.Items.Clear();
            // The next-state choices depend on the current state. For "已申请" the only option,
            // "处理中", is preselected, and the text panel and applicant channels are prepared at
            // once. For the other states plEdit stays hidden until the user picks an option, which
            // fires rbl2_SelectedIndexChanged. A state not listed here leaves rbl2 empty.
            switch (lbState.Text)
            {
                case "已申请":
                    rbl2.Items.Add("处理中");
                    rbl2.Items[0].Selected = true;
                    plEdit.Visible = true;
                    cblManagerlist_add.Visible = false;
                    lbManagerlist_add.Visible = false;
                    rblManagerlist_add.Visible = false;
                    viewmessage(lbStaffid.Text.Trim());//把员工的信息写入 3个复选框
                    break;
                case "处理中":
                    rbl2.Items.Add("处理中");
                    rbl2.Items.Add("派发中");
                    rbl2.Items.Add("维修中");
                    rbl2.Items.Add("完成");
                    plEdit.Visible = false;
                    break;
                case "派发中":
                    rbl2.Items.Add("处理中");
                    rbl2.Items.Add("派发中");
                    rbl2.Items.Add("维修中");
                    rbl2.Items.Add("完成");
                    plEdit.Visible = false;
                    break;
                case "维修中":
                    rbl2.Items.Add("处理中");
                    rbl2.Items.Add("维修中");
                    rbl2.Items.Add("完成");
                    plEdit.Visible = false;
                    break;
                case "维修完成":
                    rbl2.Items.Add("处理中");
                    rbl2.Items.Add("完成");
                    plEdit.Visible = false;
                    break;
                default: break;
            }
            // Loads the request's history into DataList1, then swaps the list panel for the edit
            // panel.
            viewdetails();
            Panelview.Visible = false;
            PanelEdit.Visible = true;
        }
        #endregion

        #region 把领导的信息反馈到3个复选框
        /// <summary>
        /// Resets the three channel boxes and loads the applicant's email, phone and openid into
        /// labels. It then walks the message types in table order and shows a box for each type
        /// whose contact is present. Only the first box shown is checked: with types ordered 短信, 邮件
        /// and both contacts present, SMS is checked and email is shown unchecked. A failed or
        /// empty staff lookup leaves all three boxes hidden.
        /// </summary>
        private void viewmessage(string strStaffid)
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

            //根据员工Id,查询其姓名/邮箱/短信/微信号，并把查询结果反馈到（cbEmail、cbSMS、cbChat）
            dsinfo = staffBLL.selectstaff_zhengjian(strStaffid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(),"", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Whitespace-only values count as missing, so the matching label stays empty and
                // that channel is not offered.
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString()))
                {
                    lbEmail.Text = dsinfo.ds.Tables[0].Rows[0]["邮箱"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["电话"].ToString()))
                {
                    lbSMS.Text = dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                }
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["openid"].ToString()))
                {
                    lbChat.Text = dsinfo.ds.Tables[0].Rows[0]["openid"].ToString();
                }

                //绑定信息类型
                dsinfo = messagetypeBLL.selectmessagetype();
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    switch (dsinfo.ds.Tables[0].Rows[i]["messagetype"].ToString())
                    {
                        case "邮件":
                            if (!string.IsNullOrWhiteSpace(lbEmail.Text))
                            {
                                cbEmail.Visible = true;
                                //当前的checkbox没有被选择
                                if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                {
                                    cbEmail.Checked = true;
                                }
                            }
                            break;
                        case "短信":
                            if (!string.IsNullOrWhiteSpace(lbSMS.Text))
                            {
                                cbSMS.Visible = true;
                                //当前的checkbox没有被选择
                                if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                {
                                    cbSMS.Checked = true;
                                }
                            }
                            break;
                        case "微信":
                            if (!string.IsNullOrWhiteSpace(lbChat.Text))
                            {
                                // WeChat also needs Getsubscribe to return exactly "1" for the
                                // openid. Any other reply keeps the box hidden even though an
                                // openid exists.
                                if (string.Equals(WeChatGetUserIdOpen.Getsubscribe(lbChat.Text), "1", StringComparison.Ordinal))
                                {
                                    cbChat.Visible = true;
                                    //当前的checkbox没有被选择
                                    if (!cbEmail.Checked && !cbSMS.Checked && !cbChat.Checked)
                                    {
                                        cbChat.Checked = true;
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        #endregion

        #region 4、绑定GridView2
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides columns 8, 14 and 15 on every row, header included. Cells 14 and 15 are still
            // read by GridView2_SelectedIndexChanging for the image.
            e.Row.Cells[8].Visible = false;
            e.Row.Cells[14].Visible = false;
            e.Row.Cells[15].Visible = false;
        }
        #endregion

        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            viewList();
        }

        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }

        /// <summary>
        /// 返回list
        /// </summary>
        private void backlist()
        {
            // Returns to the list and resets the edit view to the Page_Load defaults: all
            // repairmen checked, no single repairman chosen, and empty text and history. Clearing
            // lbId makes viewdetails skip its query until another row is chosen. viewList then
            // refreshes the grid so the new state shows.
            Panelview.Visible = true;
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            tb_Trouble.Text = "";
            for (int i = 0; i < cblManagerlist_add.Items.Count; i++)
            {
                cblManagerlist_add.Items[i].Selected = true;//checkboxlist上默认所有
            }
            cblManagerlist_add.Visible = false;
            rblManagerlist_add.Visible = false;
            rblManagerlist_add.ClearSelection();//清除同组radio的选择
            lbManagerlist_add.Visible = false;
            DataList1.DataSource = null;
            DataList1.DataBind();
            viewList();
        }

        /// <summary>
        /// 增加维修详情
        /// </summary>
        private void insRepairdetails(string strMessage)
        {
            // strMessage is the notification summary built by btNext_Click. This method writes one
            // history row for the state chosen in rbl2, after that state's own checks and an
            // optional picture upload.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            // Reset first so every early return below leaves the flag false, which makes
            // btNext_Click skip the state update.
            detailsSaved = false;
            string strWorksetting = "";
            string strMessagedetails = tb_Trouble.Text.Trim();
            // Each state has its own text rules. "处理中" gets a default text when none is entered.
            // "派发中" requires text and stores the notification summary as the work setting instead
            // of appending it. "完成" puts a fixed request for an evaluation before any entered
            // text.
            switch (rbl2.SelectedValue)
            {
                // With no text entered and summary " S", the stored text becomes "正在处理。 S".
                case "处理中":
                    if (string.IsNullOrWhiteSpace(strMessagedetails))
                    {
                        strMessagedetails = "正在处理。";
                    }
                    strMessagedetails += strMessage;
                    break;
                case "派发中":
                    if (string.IsNullOrWhiteSpace(strMessagedetails))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入派发的任务。')</script>");
                        return;
                    }
                    strMessagedetails = "发布任务：" + strMessagedetails;
                    strWorksetting = strMessage;
                    break;
                // For "维修中" a repairman must be chosen in the radio list. The assignment is then
                // stored with both its staffid value and its display text.
                case "维修中":
                    if (string.IsNullOrEmpty(rblManagerlist_add.SelectedValue))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择维修人员')</script>");
                        return;
                    }
                    // The assignee is written before the upload and the history insert.
                    trinfo = repairBLL.updateRepairman(lbId.Text, rblManagerlist_add.SelectedItem.Value, rblManagerlist_add.SelectedItem.Text);//数据库修改维修状态
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                        return;
                    }
                    strMessagedetails += strMessage;
                    break;
                case "完成":
                    // With entered text T and summary S, the stored text is the fixed evaluation
                    // request, then T, then S. An empty T is accepted here.
                    strMessagedetails = "处理完成，请及时作出评价。" + strMessagedetails + strMessage;
                    break;
                default:
                    break;
            }

            //文件真实存放位置、修改后的文件名、相对路径、成功失败标识
            string[] strimgcut = new string[] { "", "", "", "" };
            // FileName is empty when no file was chosen. The array then stays as four empty
            // strings and the history row is written without a picture. A failed upload alerts and
            // stops before the insert.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName))
            {
                strimgcut = ls_class.uploadpic("wx", FileUpload1);
                //如果出错，显示错误信息。
                if (!string.Equals(strimgcut[0], "OK", StringComparison.Ordinal))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(strimgcut[3]) + "')</script>");
                    return;
                }
            }
            // The row records the request id, the current user's id and name, the composed text,
            // upload slots 2 and 1, and the work setting. The work setting is non-empty only for
            // "派发中".
            trinfo = WX_RepairdetailsBLL.ins(Convert.ToInt32(lbId.Text, mg.cu()), mg.mgid, mg.mgname,
                strMessagedetails, strimgcut[2], strimgcut[1], strWorksetting);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            detailsSaved = true;
        }

        #region 5、修改维修记录Repair的维修状态，并把处理人记入Repair表中
        /// <summary>
        /// 修改rbl2的状态
        /// </summary>        
        private void update_state_manager()
        {
            // Writes the state only when it changed, then updates lbState so a later save in the
            // same edit view compares against the new value. Example: if lbState is "处理中" and the
            // same choice is saved again, a history row is added without a state write. A failed
            // write returns before the handler update below.
            if (lbState.Text != rbl2.SelectedValue)
            {
                trinfo = repairBLL.updateRepair_state(lbId.Text, rbl2.SelectedValue);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
                lbState.Text = rbl2.SelectedValue;
            }

            // The current user becomes the stored handler whenever the id taken from grid cell 7
            // differs from it; lbManagerid itself is left as loaded.
            if (lbManagerid.Text != mg.mgid)
            {
                trinfo = repairBLL.updateRepair_manage(lbId.Text, mg.mgid, mg.mgname);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                    return;
                }
            }
        }
        #endregion

        #region 6、根据用户选择的发送方式，发送消息
        /// <summary>
        /// 6.1、发送消息给申请人
        /// </summary>
        /// <returns></returns>
        private string sendmessage()
        {
            // Sends to the applicant on each checked channel and joins the values those sends
            // return. For "完成", email and SMS use the evaluation variants, while WeChat uses the
            // same call as the other states. Trailing '、' characters are trimmed, so "A、B、"
            // becomes "A、B". An empty result means no channel returned text.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];
            StringBuilder strMessage = new StringBuilder();
            if (rbl2.Text.Equals("完成", StringComparison.Ordinal))
            {
                if (cbEmail.Checked)
                {
                    strMessage.Append(wx_class.sendemail_evaluate(lbStaffname.Text, lbEmail.Text.Trim()));
                }

                if (cbSMS.Checked)
                {
                    strMessage.Append(wx_class.sendsms_evaluate(lbStaffname.Text, lbSMS.Text.Trim()));
                }

                if (cbChat.Checked)
                {
                    strMessage.Append(wx_class.sendwechat_prossing(lbStaffname.Text, lbChat.Text, lbTrouble.Text.Trim(), lbDate.Text, mg.mgname, tb_Trouble.Text.Trim(), rbl2.SelectedValue));
                }
            }
            else
            {
                if (cbEmail.Checked)
                {
                    strMessage.Append(wx_class.sendemail_prossing(lbStaffname.Text, lbEmail.Text.Trim(), rbl2.Text, tb_Trouble.Text.Trim(), mg.mgname));
                }

                if (cbSMS.Checked)
                {
                    strMessage.Append(wx_class.sendsms_prossing(mg.mgname, lbSMS.Text.Trim(), rbl2.Text, tb_Trouble.Text.Trim()));
                }

                if (cbChat.Checked)
                {
                    strMessage.Append(wx_class.sendwechat_prossing(lbStaffname.Text, lbChat.Text, lbTrouble.Text.Trim(), lbDate.Text, mg.mgname, tb_Trouble.Text.Trim(), rbl2.SelectedValue));
                }
            }
            return strMessage.ToString().TrimEnd(new char[] { '、' });
        }

        /// <summary>
        /// 6.2、发送消息维修人
        /// </summary>
        /// <returns></returns>
        private string sendmessage_repairman(string strStaffid)
        {
            // Tries the message types in table order, stops at the first channel whose send
            // returns non-blank text, and returns that text. Example: with types 邮件 then 短信, a
            // blank email result moves on to SMS. A failed type query, or no type succeeding,
            // returns "".
            string strMessage = "";
            //绑定信息类型
            dsinfo = messagetypeBLL.selectmessagetype();
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The messagetype column is projected to an array both for the loop bound and
                    // for the current value.
                    for (int i = 0; i < dsinfo.ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("messagetype")).ToArray().Length; i++)
                    {
                        switch (dsinfo.ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("messagetype")).ToArray()[i])
                        {
                            case "邮件":
                                strMessage = wx_class.sendemail_repairman(strStaffid, rbl2.Text, tb_Trouble.Text.Trim(), Session["company"].ToString(), lbId.Text);
                                break;
                            case "短信":
                                strMessage = wx_class.sendsms_repairman(strStaffid, tb_Trouble.Text.Trim(), lbId.Text);
                                break;
                            case "微信":
                                // WeChat needs the repairman's openid, fetched through a separate
                                // staff lookup. If that lookup fails or finds no row, the type is
                                // skipped and the loop moves on.
                                datasetinfo dsRepairman = staffBLL.selectstaff_zhengjian(strStaffid);
                                if (dsRepairman.strException == null && dsRepairman.ds.Tables[0].Rows.Count > 0)
                                {
                                    strMessage = wx_class.sendwechat_repairman(dsRepairman.ds.Tables[0].Rows[0]["openid"].ToString(), tb_Trouble.Text.Trim(), lbId.Text);
                                }
                                break;
                            default:
                                break;
                        }
                        if (!string.IsNullOrWhiteSpace(strMessage))
                        {
                            break;
                        }
                    }
                }
            }
            return strMessage;
        }
        #endregion

        /// <summary>
        /// Sends the notifications for the chosen state, composes the summary and saves the history
        /// row. The state update and view reset after the switch run only when that row was saved.
        /// </summary>
        protected void btNext_Click(object sender, EventArgs e)
        {
            string strMessage = "";
            switch (rbl2.SelectedValue)
            {
                // An empty value means no option in rbl2 is selected.
                case "":
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择处理状态')</script>");
                    return;
                case "处理中":
                    strMessage = sendmessage();
                    if (!string.IsNullOrWhiteSpace(strMessage))
                    {
                        strMessage = " 已通过" + strMessage + "方式给申请人发送通知";
                    }
                    insRepairdetails(strMessage);
                    break;
                case "派发中":
                    // Checked here as well as in insRepairdetails so that no repairman is notified
                    // of a dispatch without a task text.
                    if (string.IsNullOrWhiteSpace(tb_Trouble.Text))//填写任务
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写工作任务')</script>");
                        return;
                    }
                    StringBuilder str = new StringBuilder();
                    //通知所有被派发任务的人
                    for (int i = 0; i < cblManagerlist_add.Items.Count; i++)
                    {
                        // Each checked repairman whose notification returns non-blank text adds
                        // "name(result)、". For example, A notified with result R while B fails
                        // gives " 任务已发布给：A(R)". If none succeed, the alert appears but the history
                        // row is still written.
                        if (cblManagerlist_add.Items[i].Selected)
                        {
                            strMessage = sendmessage_repairman(cblManagerlist_add.Items[i].Value);
                            if (!string.IsNullOrWhiteSpace(strMessage))
                            {
                                str.Append(cblManagerlist_add.Items[i].Text + "(" + strMessage + ")、");
                            }
                        }
                    }
                    if (string.IsNullOrWhiteSpace(str.ToString()))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('任务已发布，但通知维修人未成功')</script>");
                    }

                    if (!string.IsNullOrWhiteSpace(str.ToString()))
                    {
                        strMessage = " 任务已发布给：" + str.ToString().TrimEnd(new char[] { '、' });
                    }

                    insRepairdetails(strMessage);
                    break;
                case "维修中":
                    if (rblManagerlist_add.SelectedItem == null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择维修人员')</script>");
                        return;
                    }
                    // The chosen repairman is notified first, then the applicant. The assignment
                    // itself is written later inside insRepairdetails, after both notifications.
                    strMessage = sendmessage_repairman(rblManagerlist_add.SelectedItem.Value);
                    if (string.IsNullOrWhiteSpace(strMessage))
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('任务已分配，但通知维修人未成功')</script>");
                    }
                    if (!string.IsNullOrWhiteSpace(strMessage))
                    {
                        strMessage = " 该任务已经分配给" + rblManagerlist_add.SelectedItem.Text + "，已通过" + strMessage + "发送通知";
                    }
                    else
                    {
                        strMessage = " 该任务已经分配给" + rblManagerlist_add.SelectedItem.Text + "，但通知维修人未成功";
                    }

                    string newstr = sendmessage();
                    if (!string.IsNullOrWhiteSpace(newstr))
                    {
                        // With repairman result X and applicant result Y for repairman A, the
                        // summary becomes " 该任务已经分配给A，已通过X发送通知；已通过Y方式给申请人发送通知".
                        strMessage = strMessage + "；已通过" + newstr + "方式给申请人发送通知";
                    }
                    insRepairdetails(strMessage);
                    break;
                case "完成":
                    strMessage = sendmessage();
                    if (!string.IsNullOrWhiteSpace(strMessage))
                    {
                        strMessage = " 已通过" + strMessage + "方式给申请人发送通知";
                    }
                    insRepairdetails(strMessage);
                    break;
                default:
                    break;
            }

            // Runs for every chosen state after the cases above, unless insRepairdetails
            // returned early.
            if (!detailsSaved) return;
            // Runs only after the history row exists, and uses mg as insRepairdetails loaded it in
            // this request.
            update_state_manager();
            //当做完了就退出，否则继续填写详细
            if (rbl2.SelectedValue.Equals("完成", StringComparison.Ordinal))
            {
                // "完成" ends the edit session and returns to the list.
                backlist();
            }
            else
            {
                // Rebuilds the choices for the state just saved, matching
                // GridView2_SelectedIndexChanging. Clearing the items also drops the selection, so
                // the next save needs a fresh choice.
                switch (rbl2.SelectedValue)
                {
                    case "处理中":
                        rbl2.Items.Clear();
                        rbl2.Items.Add("处理中");
                        rbl2.Items.Add("派发中");
                        rbl2.Items.Add("维修中");
                        rbl2.Items.Add("完成");
                        break;
                    case "派发中":
                        rbl2.Items.Clear();
                        rbl2.Items.Add("处理中");
                        rbl2.Items.Add("派发中");
                        rbl2.Items.Add("维修中");
                        rbl2.Items.Add("完成");
                        break;
                    case "维修中":
                        rbl2.Items.Clear();
                        rbl2.Items.Add("处理中");
                        rbl2.Items.Add("维修中");
                        rbl2.Items.Add("完成");
                        break;
                    case "维修完成":
                        rbl2.Items.Clear();
                        rbl2.Items.Add("处理中");
                        rbl2.Items.Add("完成");
                        break;
                    default:
                        break;
                }
                // Hides the inputs until the next rbl2 choice and reloads the history so the new
                // row shows.
                tb_Trouble.Text = "";
                plEdit.Visible = false;
                lbManagerlist_add.Visible = false;
                cblManagerlist_add.Visible = false;
                rblManagerlist_add.Visible = false;
                cbEmail.Visible = false;
                cbSMS.Visible = false;
                cbChat.Visible = false;
                viewdetails();
            }
        }

        #region 绑定GridView2
        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows contain these controls; header and footer rows would make FindControl
            // return null.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                LinkButton lb = (LinkButton)e.Row.Cells[5].FindControl("LinkButton_Trouble");
                // Texts over 30 characters are cut: a 45-character text shows its first 30
                // characters plus "...", with the full text as the row tooltip.
                if (lb.Text.Length > 30)
                {
                    e.Row.ToolTip = lb.Text;
                    lb.Text = lb.Text.Substring(0, 30) + "...";
                }

                e.Row.Cells[5].Attributes.Add("style", "text-align:left");
                // The row's previous color is kept in a page-global script variable c and restored
                // on mouse-out.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                //两天内由申请人更新过的记录显示lbNew
                Label lbupdate = (Label)e.Row.FindControl("lbUpdate");
                Label lbNew = (Label)e.Row.FindControl("lbNew");
                Label lbupstaffid = (Label)e.Row.FindControl("lbupstaffid");
                // A row is flagged new when lbUpdate parses to a time less than two days ago and
                // lbupstaffid equals the applicant id in cell 1. A value that fails to parse is
                // ignored, and the label keeps its markup visibility.
                if (!string.IsNullOrWhiteSpace(lbupdate.Text))
                {
                    try
                    {
                        if ((DateTime.Now - Convert.ToDateTime(lbupdate.Text.Trim(), mg.cu())).TotalDays < 2 && lbupstaffid.Text == e.Row.Cells[1].Text.Trim())
                        {
                            lbNew.Visible = true;
                        }
                    }
                    catch { }
                }
            }
        }
        #endregion

        protected void rbl2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the text first means switching states discards anything typed; "派发中" then
            // refills it with the trouble text as the default task.
            tb_Trouble.Text = "";
            switch (rbl2.SelectedValue)
            {
                // Shows the single-choice repairman list and refreshes the applicant channels,
                // since both the repairman and the applicant are notified in this state.
                case "维修中"://弹出维修人员数据源
                    plEdit.Visible = false;
                    lbManagerlist_add.Visible = true;
                    rblManagerlist_add.Visible = true;
                    cblManagerlist_add.Visible = false;
                    viewmessage(lbStaffid.Text.Trim());
                    break;
                case "派发中"://把维修问题带出来
                    tb_Trouble.Text = lbTrouble.Text;
                    // Only repairmen are notified for a dispatch, so the applicant channels are
                    // not refreshed here.
                    plEdit.Visible = true;
                    cblManagerlist_add.Visible = true;
                    lbManagerlist_add.Visible = true;
                    rblManagerlist_add.Visible = false;
                    break;
                case "处理中":
                    plEdit.Visible = true;
                    cblManagerlist_add.Visible = false;
                    lbManagerlist_add.Visible = false;
                    rblManagerlist_add.Visible = false;
                    viewmessage(lbStaffid.Text.Trim());
                    break;
                case "完成":
                    plEdit.Visible = true;
                    cblManagerlist_add.Visible = false;
                    lbManagerlist_add.Visible = false;
                    rblManagerlist_add.Visible = false;
                    viewmessage(lbStaffid.Text.Trim());
                    break;
                default:
                    break;
            }//case完毕
        }

        /// <summary>
        /// DataList1绑定数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Shows each history entry's picture through the same img.aspx URL form used for
            // Imagetitle. The image is hidden when either label is blank.
            Label folder = (Label)e.Item.FindControl("folder");
            Label attachment = (Label)e.Item.FindControl("attachment");
            Image imgfault = (Image)e.Item.FindControl("Image1");
            if (!string.IsNullOrWhiteSpace(folder.Text) && !string.IsNullOrWhiteSpace(attachment.Text))
            {
                imgfault.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + folder.Text + "\\" + attachment.Text);
            }
            else
            {
                imgfault.Visible = false;
            }
        }
    }
}
