/*
 * Administers staff records: it lists, searches, adds, edits, bulk-updates, deletes and resets
 * passwords through the LSStaff business layer. Page_Load checks the session manager and
 * permissions, and on the first request it fills the default-password labels, the dropdowns and a
 * new staff id, then renders the list. ViewList shows a paged, filtered list, ViewListA shows
 * unpaged search results from tbStaff, and ViewListB picks between them after bulk actions. Grid
 * column 1 holds the record key, and the CheckBox1 boxes mark rows for bulk work. Any StrException
 * from a business call is shown as a startup-script alert and ends the handler.
 */
using System;
using System.Web;
using System.Data;
using GARTATRO.BLL;
using GARTATRO.Model;
using System.Web.Security;
using System.Web.UI.WebControls;

namespace Web.admin
{
    public partial class LStaff : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the DataSet of the single record loaded into the edit form by
        /// GridView1SelectedIndexChanging.
        /// </summary>
        private DataSet ds;
        /// <summary>
        /// File name of the current request path, handed to the pager builder as the link target.
        /// </summary>
        private string strPageName;
        /// <summary>
        /// Page size, taken from the Record_Per_Page query parameter or from DdlNum.
        /// </summary>
        private int Rows;
        /// <summary>
        /// Page number. It is set only on the first GET from the "Page" query parameter, so on
        /// every postback it keeps its default of 0 because a new page object is built for each
        /// request.
        /// </summary>
        private int nPage;
        /// <summary>
        /// Department, Post, State and LoginState are the filter values passed to Select and
        /// written back into the pager links.
        /// </summary>
        private string Department;
        private string Post;
        private string State;
        private string LoginState;
        private readonly LSStaff staffBLL = new LSStaff();
        private readonly LSPublic LSPublicBLL = new LSPublic();
        /// <summary>
        /// dsinfo and trinfo receive every business-call result and are read for StrException, Ds,
        /// DsRowsCount, SuccessRows and RowsCount.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Replaced by the session manager on each request; its Cu() supplies the format provider
        /// used in the conversions here.
        /// </summary>
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        private readonly Password psd = new Password();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so the cast below never runs
            // on a missing session.
            if (Session["mg"] == null) Response.Redirect("Default.aspx");
            mg = (Mg)Session["mg"];
            // Runs before the IsPostBack return, so the "人力资源" permission check applies to every
            // request, postbacks included.
            LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
            if (Page.IsPostBack) return;
            // The default password is "L@" followed by today's date as eight digits, year then
            // month then day. The add and bulk-reset labels copy the same value.
            lbPsd.Text = "L@" + DateTime.Now.ToString("yyyyMMdd", mg.Cu());
            lbAddPsd.Text = lbPsd.Text;
            lbEditPsdAll.Text = lbPsd.Text;
            tbAddStaffId.Text = staffBLL.GetStaffid();
            // The filter dropdown is filled with SetDepAll, while the edit, add and bulk-value
            // lists use SetDep.
            LsC.SetDepAll(ddlDepartment);
            LsC.SetDep(ddlEditDepartment);
            LsC.SetDep(ddlAddDepartment);
            LsC.SetDep(ddlXiangmuneirong);
            // Starts the bulk-field selector on "所属机构" so that it matches ddlXiangmuneirong, which
            // was just filled with departments.
            ddlXiangmu.Text = "所属机构";
            // Convert.ToInt32 returns 0 for a null string, so a request without a Page parameter
            // gives page 0 and ViewList reads the dropdowns instead. Non-numeric text throws.
            nPage = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());
            ViewList();
        }
        protected void TijiaoClick(object sender, EventArgs e)
        {
            // Because nPage is 0 on a postback, this refilters from the dropdowns and starts at
            // page 0.
            ViewList();
        }
        protected void TijiaoAClick(object sender, EventArgs e)
        {
            // A search needs non-blank text; otherwise an alert is shown and the grid stays
            // unchanged.
            if (string.IsNullOrWhiteSpace(tbStaff.Text))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('请填入查询内容。')</script>");
                return;
            }
            ViewListA();
        }
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)//鼠标经过时，行背景色变 
            {
                // Saves the row's current color in the page-level script variable c so that
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

            }
        }
        protected void Button2Click(object sender, EventArgs e)
        {
            //更新数据
            string staffId = tbEditStaffId.Text.Trim();
            string loginName = tbEditLoginName.Text.Trim();
            string cardid = tbEditCardid.Text.Trim();
            string staffName = tbEditStaffName.Text.Trim();
            string department = ddlEditDepartment.Text.Trim();
            string post = ddlEditPost.Text.Trim();
            string tel = tbEditTel.Text.Trim();
            string email = tbEditEmail.Text.Trim();
            string zhuangtai = ddlEditZhuangtai.Text.Trim();
            string loginselect = ddlEditLoginSelect.Text.Trim();
            string unionid = TbEditUnionid.Text.Trim();
            string openid = TbEditOpenid.Text.Trim();
            string wxopenid = TbEditWxOpenid.Text.Trim();
            trinfo = staffBLL.UpdateStaff(lbEditId.Text, staffId, loginName, cardid, unionid, openid, wxopenid, staffName, department, post, tel, email, zhuangtai, loginselect);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // With no exception, zero affected rows still counts as a failed update.
            if (trinfo.SuccessRows == 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改失败。')</script>");
                return;
            }
            // Closes the dialog through the client function btnclose, then searches by the saved
            // staff id so the grid shows the edited record.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            tbStaff.Text = staffId;
            ViewListA();
        }
        [Obsolete]
        protected void BtAddClick(object sender, EventArgs e)
        {
            string staffid = tbAddStaffId.Text.Trim();
            string cardid = tbAddCardid.Text.Trim();
            string staffName = tbAddStaffName.Text.Trim();
            string department = ddlAddDepartment.Text.Trim();
            string post = ddlAddPost.Text.Trim();
            string tel = tbAddTel.Text.Trim();
            string email = tbAddEmail.Text.Trim();
            // The MD5 hex of the default password is passed with the staff id to psd.Psd, and that
            // result is what gets stored. The login name is sent as an empty string.
            string strMd5 = FormsAuthentication.HashPasswordForStoringInConfigFile(lbAddPsd.Text, "MD5");
            string strPsd = psd.Psd(staffid, strMd5);
            trinfo = staffBLL.Ins(staffid, "", strPsd, cardid, staffName, department, post, tel, email);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // A RowsCount above zero is treated as an existing login name, staff id or card, so
            // nothing is reported as added.
            if (trinfo.RowsCount > 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名、人员编号或智能卡已经存在。不能重复添加。')</script>");
                return;
            }
            // On success it fetches a new staff id and clears the text fields so the next entry
            // starts blank. The department and post selections are kept.
            if (trinfo.SuccessRows > 0)
            {
                tbAddStaffId.Text = staffBLL.GetStaffid();
                tbAddCardid.Text = "";
                tbAddStaffName.Text = "";
                tbAddTel.Text = "";
                tbAddEmail.Text = "";
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('添加失败。')</script>");
            }
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports the search results when the search box has text, otherwise the full filtered
            // set through the unpaged four-argument Select. On an error it returns without any
            // alert.
            if (!string.IsNullOrWhiteSpace(tbStaff.Text))
                dsinfo = staffBLL.GetStaffA(tbStaff.Text.Trim());
            else
                dsinfo = staffBLL.Select(ddlDepartment.Text, ddlPost.Text, ddlState.Text, ddlLoginselect.Text);
            if (dsinfo.StrException != null) return;
            LsC.DtToExcel(dsinfo.Ds.Tables[0], this.Page);
        }
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Builds the print-view URL from the URL-encoded search text and filters and hands it
            // to PrintB.
            LsC.PrintB("LStaffPrint.aspx?staff=" + Server.UrlEncode(tbStaff.Text.Trim()) + "&dep=" + Server.UrlEncode(ddlDepartment.SelectedValue)
                + "&post=" + Server.UrlEncode(ddlPost.SelectedValue) + "&state=" + Server.UrlEncode(ddlState.SelectedValue) + "&sel=" + Server.UrlEncode(ddlLoginselect.SelectedValue));
        }
        /// <summary>
        /// Redisplays whichever view is active. ViewList clears tbStaff and ViewListA leaves it
        /// filled, so non-blank text means the last view was a search.
        /// </summary>
        private void ViewListB()
        {
            if (!string.IsNullOrWhiteSpace(tbStaff.Text))
            {
                ViewListA();
                return;
            }
            ViewList();
        }
        /// <summary>
        /// Search results are unpaged, so the pager HTML is cleared.
        /// </summary>
        private void ViewListA()
        {
            dsinfo = staffBLL.GetStaffA(tbStaff.Text.Trim());
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            allowpage.InnerHtml = "";
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // Export, bulk-delete and page-size controls appear only when the grid has rows.
            if (GridView1.Rows.Count > 0)
            {
                tbOutput.Visible = true;
                btDelAll.Visible = true;
                DdlNum.Visible = true;
            }
            else
            {
                tbOutput.Visible = false;
                btDelAll.Visible = false;
                DdlNum.Visible = false;
            }
        }
        private void ViewList()
        {
            //第一次浏览显示或点击显示
            //其他页转来的
            if (nPage > 0)
            {
                // Record_Per_Page comes from a pager link; when it is absent, DdlNum's value is
                // parsed as a 16-bit number.
                if (Request.QueryString["Record_Per_Page"] != null)
                {
                    Rows = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
                }
                else
                {
                    //另外一页选择页码
                    Rows = Convert.ToInt16(DdlNum.SelectedItem.Value);
                }
                // The filters come back from the query string that the status string below encodes
                // into the pager links.
                Department = Server.UrlDecode(Request.QueryString["dep"]);
                Post = Server.UrlDecode(Request.QueryString["post"]);
                State = Server.UrlDecode(Request.QueryString["state"]);
                LoginState = Server.UrlDecode(Request.QueryString["sel"]);
            }
            else
            {//本页选择页码，如第一次浏览
                Rows = Convert.ToInt16(DdlNum.SelectedItem.Value);
                Department = ddlDepartment.SelectedValue;
                Post = ddlPost.SelectedValue;
                State = ddlState.SelectedValue;
                LoginState = ddlLoginselect.SelectedValue;
            }
            // Fetches one page. DsRowsCount is then used as the total number of matching rows.
            dsinfo = staffBLL.Select(Rows, nPage, Department, Post, State, LoginState);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // A pager is built only when the total exceeds the page size. For example, 45 rows at
            // 20 per page gets a pager, while exactly 20 rows does not.
            if (dsinfo.DsRowsCount > Rows)
            {
                strPageName = System.IO.Path.GetFileName(Request.Path);
                // Carries the current filters, ending in "&", so that following a page link keeps
                // the same filter.
                string status = "dep=" + Server.UrlEncode(Department)
                + "&post=" + Server.UrlEncode(Post) + "&state=" + Server.UrlEncode(State) + "&sel=" + Server.UrlEncode(LoginState) + "&";
                allowpage.InnerHtml = LSPublicBLL.Allowpage(dsinfo.DsRowsCount, Rows, nPage, strPageName, status);
            }
            else
            {
                allowpage.InnerHtml = "";
            }
            if (GridView1.Rows.Count > 0)
            {
                tbOutput.Visible = true;
                btDelAll.Visible = true;
                DdlNum.Visible = true;
            }
            else
            {
                tbOutput.Visible = false;
                btDelAll.Visible = false;
                DdlNum.Visible = false;
            }
            // Clearing the search box makes a later ViewListB return to this filtered view.
            tbStaff.Text = "";
            return;
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // The header checkbox CheckBox2 sets or clears CheckBox1 in every grid row.
            if (((System.Web.UI.WebControls.CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((System.Web.UI.WebControls.CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("Default.aspx");
            mg = (Mg)Session["mg"];
            // Deletion checks only the rank, with an ordinal comparison against "超级管理员";
            // PermissionsAdmin is not called here.
            if (!string.Equals(mg.MgRank, "超级管理员", StringComparison.Ordinal))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                return;
            }
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked == true)
                {
                    // Deletes by the key in column 1. The first exception ends the loop, so rows
                    // deleted before it stay deleted and the grid is not refreshed.
                    trinfo = staffBLL.Del(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            ViewListB();
        }
        [Obsolete]
        protected void Button1Click(object sender, EventArgs e)
        {
            // Resets the password of the record open in the edit form to the lbPsd default,
            // passing "0" as the third argument. An exception returns without an alert.
            string strMd5 = FormsAuthentication.HashPasswordForStoringInConfigFile(lbPsd.Text, "MD5");
            string strPsd = psd.Psd(lbEditStaffId.Text, strMd5);
            trinfo = staffBLL.UpStaffPsd(lbEditStaffId.Text, strPsd, "0");
            if (trinfo.StrException != null) return;
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('重置完成')</script>");
        }
        protected void LbAddClick(object sender, EventArgs e)
        {
            // Proposes a new staff id, opens the dialog with doSubmit2 and shows the add panel
            // instead of the edit panel.
            tbAddStaffId.Text = staffBLL.GetStaffid();
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            TbEdit.Visible = false;
            TbAdd.Visible = true;
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Column 1, the key column, is hidden in every row type, the header included.
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            //列宽平等
            int t = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + t.ToString(mg.Cu()) + "%");
            }
        }
        protected void DdlXiangmuSelectedIndexChanged(object sender, EventArgs e)
        {
            // Refills the value list for the chosen bulk field: the department texts are copied
            // from ddlEditDepartment, and the other two fields get fixed lists. Any other choice
            // leaves the list as it is.
            switch (ddlXiangmu.Text)
            {
                case "所属机构":
                    ddlXiangmuneirong.Items.Clear();
                    for (int i = 0; i < ddlEditDepartment.Items.Count; i++)
                    {
                        ddlXiangmuneirong.Items.Add(ddlEditDepartment.Items[i].Text);
                    }
                    break;
                case "账号状态":
                    ddlXiangmuneirong.Items.Clear();
                    ddlXiangmuneirong.Items.Add("正常");
                    ddlXiangmuneirong.Items.Add("禁用");
                    ddlXiangmuneirong.Items.Add("锁定");
                    break;
                case "在职状态":
                    ddlXiangmuneirong.Items.Clear();
                    ddlXiangmuneirong.Items.Add("在职");
                    ddlXiangmuneirong.Items.Add("退休");
                    ddlXiangmuneirong.Items.Add("调出");
                    ddlXiangmuneirong.Items.Add("辞职");
                    ddlXiangmuneirong.Items.Add("辞退");
                    ddlXiangmuneirong.Items.Add("交流出");
                    ddlXiangmuneirong.Items.Add("其他");
                    break;
                default:
                    break;
            }
        }
        protected void BtEditAllClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("Default.aspx");
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
            // Writes the single value from ddlXiangmuneirong to every checked row through the
            // business call for the chosen field. The first exception ends the handler before the
            // grid is refreshed.
            string xiangmu = ddlXiangmu.Text;
            switch (xiangmu)
            {
                case "所属机构":
                    for (int i = 0; i < GridView1.Rows.Count; i++)
                    {
                        if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked == true)
                        {
                            trinfo = staffBLL.EditDepartment(GridView1.Rows[i].Cells[1].Text.Trim(), ddlXiangmuneirong.Text);
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                return;
                            }
                        }
                    }
                    break;
                case "账号状态":
                    for (int i = 0; i < GridView1.Rows.Count; i++)
                    {
                        if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked == true)
                        {
                            trinfo = staffBLL.SetStaffZhuangtai(GridView1.Rows[i].Cells[1].Text.Trim(), ddlXiangmuneirong.Text);
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                return;
                            }
                        }
                    }
                    break;
                case "在职状态":
                    for (int i = 0; i < GridView1.Rows.Count; i++)
                    {
                        if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked == true)
                        {
                            trinfo = staffBLL.EditStaffZaizhi(GridView1.Rows[i].Cells[1].Text.Trim(), ddlXiangmuneirong.Text);
                            if (trinfo.StrException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                                return;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            // Refreshes the grid in whichever view, search or filtered list, was active.
            ViewListB();
        }
        [Obsolete]
        protected void BtReSetPsdClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("Default.aspx");
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);
            // The new password is hashed once. For each checked row, the text of column 2 is used
            // as the staff id both for psd.Psd and for the update.
            string strMd5 = FormsAuthentication.HashPasswordForStoringInConfigFile(lbEditPsdAll.Text, "MD5");
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked == true)
                {
                    string sta = GridView1.Rows[i].Cells[2].Text.Trim();
                    string strPsd = psd.Psd(sta, strMd5);
                    trinfo = staffBLL.UpStaffPsd(GridView1.Rows[i].Cells[2].Text.Trim(), strPsd, "0");
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            // The success alert is shown only when every checked row updated without an exception.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改密码成功。')</script>");
        }
        protected void GridView1SelectedIndexChanging(object sender, System.Web.UI.WebControls.GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null) Response.Redirect("Default.aspx");
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(this.Page, "人力资源", mg.MgLogin, mg.MgRank);

            // Loads the record for the selected row by its column-1 key. An exception or an empty
            // result returns before the dialog opens.
            dsinfo = staffBLL.GetStaff(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString(mg.Cu()));
            if (dsinfo.StrException != null) return;
            if (dsinfo.Ds.Tables[0].Rows.Count == 0) return;
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            TbAdd.Visible = false;
            TbEdit.Visible = true;
            ds = dsinfo.Ds;
            lbEditId.Text = ds.Tables[0].Rows[0]["id"].ToString();
            tbEditStaffId.Text = ds.Tables[0].Rows[0]["人员编号"].ToString();
            lbEditStaffId.Text = ds.Tables[0].Rows[0]["人员编号"].ToString();
            tbEditLoginName.Text = ds.Tables[0].Rows[0]["登录名"].ToString();
            tbEditCardid.Text = ds.Tables[0].Rows[0]["智能卡"].ToString();
            TbEditUnionid.Text = ds.Tables[0].Rows[0]["unionid"].ToString();
            TbEditOpenid.Text = ds.Tables[0].Rows[0]["openid"].ToString();
            TbEditWxOpenid.Text = ds.Tables[0].Rows[0]["wxopenid"].ToString();
            tbEditStaffName.Text = ds.Tables[0].Rows[0]["姓名"].ToString();
            tbEditTel.Text = ds.Tables[0].Rows[0]["电话"].ToString();
            tbEditEmail.Text = ds.Tables[0].Rows[0]["邮箱"].ToString();
            // When the stored department is not among the dropdown items, the selection is left as
            // it was and the label shows the stored value. The three blocks below follow the same
            // rule.
            if (ddlEditDepartment.Items.FindByText(ds.Tables[0].Rows[0]["所属机构"].ToString()) != null)
            {
                ddlEditDepartment.Text = ds.Tables[0].Rows[0]["所属机构"].ToString();
                lbEditDepartment.Text = "";
            }
            else
            {
                lbEditDepartment.Text = "原所属机构是：" + ds.Tables[0].Rows[0]["所属机构"].ToString();
            }
            if (ddlEditPost.Items.FindByText(ds.Tables[0].Rows[0]["权限"].ToString()) != null)
            {
                ddlEditPost.Text = ds.Tables[0].Rows[0]["权限"].ToString();
                lbEditPost.Text = "";
            }
            else
            {
                lbEditPost.Text = "原权限是" + ds.Tables[0].Rows[0]["权限"].ToString();
            }
            if (ddlEditZhuangtai.Items.FindByText(ds.Tables[0].Rows[0]["帐号状态"].ToString()) != null)
            {
                ddlEditZhuangtai.Text = ds.Tables[0].Rows[0]["帐号状态"].ToString();
                lbEditZhuangtai.Text = "";
            }
            else
            {
                lbEditZhuangtai.Text = "原帐号状态是：" + ds.Tables[0].Rows[0]["帐号状态"].ToString();
            }
            // The stored "在职状态" value is matched against ddlEditLoginSelect, the list that
            // Button2Click sends as loginselect.
            if (ddlEditLoginSelect.Items.FindByText(ds.Tables[0].Rows[0]["在职状态"].ToString()) != null)
            {
                ddlEditLoginSelect.Text = ds.Tables[0].Rows[0]["在职状态"].ToString();
                lbEditLoginSelect.Text = "";
            }
            else
            {
                lbEditLoginSelect.Text = "原在职状态是：" + ds.Tables[0].Rows[0]["在职状态"].ToString();
            }
        }
        protected void BtCClick(object sender, EventArgs e)
        {
            // Closes the dialog and reloads the filtered list from the dropdowns.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            ViewList();
        }
    }
}
