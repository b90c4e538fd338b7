/*
 * Manages staff records for the departments the session's account may see. The first request binds
 * the department lists from LSPermission, where a "所有" entry opens every department, and then
 * shows the first page. ViewList is the single path that queries LSStaff and draws the grid and
 * pager. For page 1 it takes its filter from the controls; for later pages it takes it from the
 * query string, so pager links carry key, dep and page size. Selecting a row fills the edit panel
 * and the add link fills the add panel. Save, add, password reset, Excel export and print act
 * either on the current department and key filter or on the chosen staff id.
 */
using GARTATRO.BLL;
using GARTATRO.Model;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.yw
{
    public partial class StaffManage : Page
    {
        private readonly LSStaff staffBLL = new LSStaff();
        private readonly LSPermission permissionBLL = new LSPermission();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly LsClass LsC = new LsClass();
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private DataSet ds = new DataSet();
        private Mg mg = new Mg();
        private readonly Password psd = new Password();
        /// <summary>
        /// Filter values set by ViewList or BtExcelClick within one request; each request gets a
        /// new page instance, so they never carry over.
        /// </summary>
        private string Department;
        private string Key;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null) { Response.Redirect("/Default.aspx"); }
                mg = ((Mg)Session["mg"]);
                // 权限管理
                string[] departmentPower = permissionBLL.GetDepartment(mg.MgId,string.Empty);

                // An empty permission list sends the user away. Otherwise the lists are filled
                // either with every department or with the permitted names only.
                if (departmentPower.Length != 0)
                {
                    if (departmentPower.Contains("所有"))
                    {
                        LsC.SetDep(ddlAddDepartment);
                        LsC.SetDep(ddlEditDepartment);
                        LsC.SetDepAll(ddlDepartment);
                        // If the all-department source yields nothing, the page has nothing to
                        // manage and redirects.
                        if (ddlDepartment.Items.Count == 0)
                        {
                            Response.Redirect("Desk.aspx");
                        }
                    }
                    else
                    {
                        ddlAddDepartment.DataSource = departmentPower;
                        ddlAddDepartment.DataBind();

                        ddlEditDepartment.DataSource = departmentPower;
                        ddlEditDepartment.DataBind();

                        ddlDepartment.DataSource = departmentPower;
                        ddlDepartment.DataBind();
                    }
                }
                else {
                    Response.Redirect("Desk.aspx");
                }
                // The default password is "L@" followed by the current date as yyyyMMdd. Both the
                // add form (BtAddClick) and the reset (Button1Click) hash this text.
                lbPsd.Text = "L@" + DateTime.Now.ToString("yyyyMMdd", mg.Cu());
                this.lbAddPsd.Text = lbPsd.Text;
                int page = 1;
                // Pager links arrive here with a Page value; without one the list opens at page 1.
                if (Request.QueryString["Page"] != null) { page = Convert.ToInt32(Request.QueryString["Page"], mg.Cu()); }
                ViewList(Convert.ToInt32(page, mg.Cu()));
            }
        }

        protected void TijiaoClick(object sender, EventArgs e)
        {
            // The search button always restarts at page 1, so the filter is read from the controls
            // rather than the query string.
            ViewList(1);
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous background is kept in a page-wide script variable c and restored on
                // mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void Button2Click(object sender, EventArgs e)
        {
            string StaffId = lbEditStaffId.Text.Trim();
            string LoginName = tbEditLoginName.Text.Trim();
            string Cardid = tbEditCardid.Text.Trim();
            string StaffName = tbEditStaffName.Text.Trim();
            // This local hides the Department field, so the edited value does not change
            // ViewList's filter.
            string Department = ddlEditDepartment.Text.Trim();
            string Tel = tbEditTel.Text.Trim();
            string Email = tbEditEmail.Text.Trim();
            string Zhuangtai = ddlEditZhuangtai.Text.Trim();
            string LoginSelect =  ddlEditLoginSelect.Text.Trim();

            string unionid = TbEditUnionid.Text.Trim();
            string openid = TbEditOpenid.Text.Trim();
            string wxopenid =TbEditWxOpenid.Text.Trim();

            // The literal "无" is sent in the same argument position as in staffBLL.Ins.
            trinfo = staffBLL.UpdateStaff(lbEditId.Text, StaffId, LoginName, Cardid, unionid, openid, wxopenid, StaffName,
                Department, "无", Tel, Email, Zhuangtai, LoginSelect);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // A call that reports no exception but zero affected rows is treated as a failure.
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('人员信息修改成功。')</script>");
                Literal1.Text = "<script language='javascript'>btnclose();</script>";
                // The staff id is put into the search box, so the refreshed page-1 list uses it as
                // the key and the edited record stays in view.
                this.tbStaff.Text = StaffId;
                ViewList(1);
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('修改失败。')</script>");
            }
        }

        [Obsolete]
        protected void BtAddClick(object sender, EventArgs e)
        {
            string StaffId = tbAddStaffId.Text.Trim();
            string Cardid = tbAddCardid.Text.Trim();
            string StaffName = tbAddStaffName.Text.Trim();
            string Department = ddlAddDepartment.Text.Trim();
            string Tel = tbAddTel.Text.Trim();
            string Email = tbAddEmail.Text.Trim();

            // The default password text is MD5-hashed and then combined with the staff id through
            // psd.Psd; Button1Click builds a reset value the same way.
            string Psd = FormsAuthentication.HashPasswordForStoringInConfigFile(lbAddPsd.Text, "MD5");
            string p = this.psd.Psd(StaffId, Psd);
            // The login name is sent empty.
            trinfo = staffBLL.Ins(StaffId, "", p, Cardid, StaffName, Department, "无",
                Tel, Email);

            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('添加成功。')</script>");
                // After a success, a fresh id from GetStaffid fills the id box for the next entry.
                // The other boxes are cleared and the department choice is kept.
                this.tbAddStaffId.Text = staffBLL.GetStaffid();
                this.tbAddCardid.Text = "";
                this.tbAddStaffName.Text = "";
                this.tbAddTel.Text = "";
                this.tbAddEmail.Text = "";
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('添加失败。')</script>");
            }
        }

        protected void BtExcelClick(object sender, EventArgs e)
        {
            // The export reads its filter straight from the controls, not from the query string
            // that pager links use.
            Department = ddlDepartment.Text.Trim();
            Key = tbStaff.Text.Trim();
            dsinfo = staffBLL.GetStaff(Department, Key);

            // A failed query drops the export without an alert.
            if (dsinfo.StrException != null)
            {
                return;
            }

            // Only the first table of the result is exported.
            LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
        }

        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Both filter values are URL-encoded here and decoded by StaffPrint, so names
            // containing & or spaces survive the trip.
            Response.Redirect("StaffPrint.aspx?key=" + Server.UrlEncode(this.tbStaff.Text.Trim()) + "&dep=" + Server.UrlEncode(ddlDepartment.Text.Trim()));
        }

        /// <summary>
        /// Page 1 takes page size, department and key from the controls. Later pages take them from
        /// the query string written into the pager links below, and fall back to the controls where
        /// a value is missing.
        /// </summary>
        private void ViewList(int PageNum)
        {
            int myRPP;

            if (PageNum == 1)
            {
                myRPP = Convert.ToInt16(this.DdlNum.SelectedItem.Value);
                Department = ddlDepartment.SelectedValue;
                Key = tbStaff.Text.Trim();
            }
            else
            {
                if (Request.QueryString["Record_Per_Page"] != null)
                {
                    myRPP = Convert.ToInt32(Request.QueryString["Record_Per_Page"], mg.Cu());
                }
                else
                {
                    myRPP = Convert.ToInt16(this.DdlNum.SelectedItem.Value);
                }
                Department = Server.UrlDecode(Request.QueryString["dep"]);
                // A dep value that is missing or not among the bound list values falls back to the
                // current selection, so only a listed department is queried.
                if (Department == null || ddlDepartment.Items.FindByValue(Department) == null)
                {
                    Department = ddlDepartment.SelectedValue;
                }
                // Key has no fallback; when the query string lacks it, Key is null.
                Key = Server.UrlDecode(Request.QueryString["key"]);
            }

            dsinfo = this.staffBLL.GetStaffDepartment(Key, Department, PageNum, myRPP);
            this.GridView1.DataSource = dsinfo.Ds;
            this.GridView1.DataBind();
            // The export panel and the page-size list are shown only when the current page has
            // rows.
            if (GridView1.Rows.Count > 0)
            {
                this.plOutput.Visible = true;
                this.DdlNum.Visible = true;
            }
            else
            {
                this.plOutput.Visible = false;
                this.DdlNum.Visible = false;
            }
            int AllRows = this.staffBLL.RowsDepartment(Key, Department);
            // The pager appears only when the total exceeds one page: 45 rows at 20 per page
            // produce links, while 20 rows at 20 per page leave it empty. Its links carry key and
            // dep, which ViewList reads back for later pages.
            if (AllRows > myRPP)
            {
                string MyParameter = "key=" + Server.UrlEncode(Key) + "&dep=" + Server.UrlEncode(Department) + "&";
                allowpage.InnerHtml = this.LSPublicBLL.Allowpage(AllRows, myRPP, PageNum, Path.GetFileName(Request.Path), MyParameter);
            }
            else
            {
                allowpage.InnerHtml = "";
            }
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Column 0 is hidden from view, yet GridView1SelectedIndexChanging reads its text as
            // the staff key.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the width over every cell, the hidden one included: 7 cells
            // give 14% each, and the remaining 2% is left unassigned.
            int i = 100 / e.Row.Cells.Count;
            for (int j = 0; j < e.Row.Cells.Count; j++)
            {
                e.Row.Cells[j].Attributes.Add("style", "width:" + i.ToString(mg.Cu()) + "%");
            }
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
        }

        [Obsolete]
        protected void Button1Click(object sender, EventArgs e)
        {
            // Resets the selected staff member to the default password with the same
            // MD5-then-psd.Psd steps as BtAddClick, passing "0" as the third argument
            // (StaffPassword passes an empty string there).
            string Psd = FormsAuthentication.HashPasswordForStoringInConfigFile(lbPsd.Text, "MD5");
            string p = this.psd.Psd(lbEditStaffId.Text, Psd);
            trinfo = staffBLL.UpStaffPsd(lbEditStaffId.Text, p, "0");
            // Only success is announced; a failed reset shows nothing.
            if (trinfo.StrException == null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('重置完成')</script>");
            }
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            int t = 0;

            // A row whose seventh cell is not "无" is refused here, and the edit panel stays
            // closed.
            if (GridView1.Rows[e.NewSelectedIndex].Cells[6].Text.ToString(mg.Cu()) != "无")
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请后台管理人员修改信息。')</script>");
                return;
            }

            // The hidden first cell supplies the key for a fresh lookup, so the edit panel shows
            // stored values rather than the grid's text.
            dsinfo = staffBLL.GetStaff(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString(mg.Cu()));
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // t stays 0, so only the first returned row fills the form; an empty result leaves the
            // panel closed.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Emits a call to the page script doSubmit2, the same one LbAddClick uses, and
                // switches the dialog to edit mode.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";

                TbAdd.Visible = false;
                this.TbEdit.Visible = true;
                ds = dsinfo.Ds;
                this.lbEditId.Text = ds.Tables[0].Rows[t]["id"].ToString();
                this.lbEditStaffId.Text = ds.Tables[0].Rows[t]["人员编号"].ToString();
                this.tbEditLoginName.Text = ds.Tables[0].Rows[t]["登录名"].ToString();
                this.tbEditCardid.Text = ds.Tables[0].Rows[t]["智能卡"].ToString();
                this.TbEditUnionid.Text = ds.Tables[0].Rows[t]["unionid"].ToString();
                this.TbEditOpenid.Text = ds.Tables[0].Rows[t]["openid"].ToString();
                this.TbEditWxOpenid.Text = ds.Tables[0].Rows[t]["wxopenid"].ToString();
                this.tbEditStaffName.Text = ds.Tables[0].Rows[t]["姓名"].ToString();
                this.tbEditTel.Text = ds.Tables[0].Rows[t]["电话"].ToString();
                this.tbEditEmail.Text = ds.Tables[0].Rows[t]["邮箱"].ToString();
                // Each drop-down is set only when the stored text is one of its items. Otherwise
                // the selection is left as is, and a label shows the stored value.
                if (ddlEditDepartment.Items.FindByText(ds.Tables[0].Rows[t]["所属机构"].ToString()) != null)
                {
                    ddlEditDepartment.Text = ds.Tables[0].Rows[t]["所属机构"].ToString();
                    lbEditDepartment.Text = "";
                }
                else
                {
                    lbEditDepartment.Text = "原所属机构是：" + ds.Tables[0].Rows[t]["所属机构"].ToString();
                }

                if (this.ddlEditZhuangtai.Items.FindByText(ds.Tables[0].Rows[t]["帐号状态"].ToString()) != null)
                {
                    this.ddlEditZhuangtai.Text = ds.Tables[0].Rows[t]["帐号状态"].ToString();
                    this.lbEditZhuangtai.Text = "";
                }
                else
                {
                    this.lbEditZhuangtai.Text = "原状态是：" + ds.Tables[0].Rows[t]["帐号状态"].ToString();
                }

                if (this.ddlEditLoginSelect.Items.FindByText(ds.Tables[0].Rows[t]["在职状态"].ToString()) != null)
                {
                    this.ddlEditLoginSelect.Text = ds.Tables[0].Rows[t]["在职状态"].ToString();
                    this.lbEditLoginSelect.Text = "";
                }
                else
                {
                    this.lbEditLoginSelect.Text = "原在职状态状态是：" + ds.Tables[0].Rows[t]["在职状态"].ToString();
                }
            }
        }

        protected void LbAddClick(object sender, EventArgs e)
        {
            // The add form opens with the id from GetStaffid already filled in.
            this.tbAddStaffId.Text = this.staffBLL.GetStaffid();
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            this.TbEdit.Visible = false;
            this.TbAdd.Visible = true;
        }

        protected void BtCClick(object sender, EventArgs e)
        {
            // Cancel closes the dialog and reloads page 1 with the filter from the controls.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            ViewList(1);
        }
    }
}
