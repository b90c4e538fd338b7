/*
 * Four ASP.NET Web Forms code-behind pages for a "人力资源" admin area share one pattern. Each page
 * sends the user to /admin/Default.aspx when session key "mg" is empty and casts the stored value
 * to Mg. On the first (non-postback) load it fills drop-downs and grids from the RL and GARTATRO
 * BLL objects. Later postbacks run handlers that call the BLL again and rebind. Every BLL call
 * returns a DataSetInfo or TransitInfo whose non-null StrException is shown as a browser alert in
 * place of the normal result. LProjectB edits the same RLProjectB rows that LInquireOtherInfo
 * binds into its field pickers.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using LS;
using GARTATRO.Model;

namespace Web.rl.admin
{
    // ReSharper disable once UnusedType.Global
    /// <summary>
    /// 查询
    /// </summary>
    public class LInquireOtherInfo : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList ddlZaizhi;
        protected LinkButton lbtjiben;
        protected LinkButton lbtkaohe;
        protected LinkButton linkjianli;
        protected LinkButton linkother;
        protected DropDownList ddlList;
        protected TextBox TextBox1;
        protected Button btAddField;
        protected ListBox lbFieldView;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Button Button1;
        protected Button btClear;
        protected CheckBoxList CheckBoxList1;
        protected Button btQuery1;
        protected Label lbRowscountview;
        protected Label lbTiaojian;
        protected Label lbXiangmu;
        protected GridView GridView1;
        protected Button btPrintView;
        protected Button btExcel;
        /// <summary>
        /// BLL helpers are created per page instance; ASP.NET builds a new instance for every
        /// request, so none of these fields survive between postbacks.
        /// </summary>
        private readonly RL.BLL.RLList rl_listBLL = new RL.BLL.RLList();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly RL.BLL.RLOtherInfo rl_otherinfoBLL = new RL.BLL.RLOtherInfo();
        private readonly RL.BLL.RLProjectB projectB = new RL.BLL.RLProjectB();
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// strXiangmu and strTiaojian exist only for the current request: BtnQueryClick fills them
        /// and ViewList reads them. Copies kept in lbXiangmu and lbTiaojian carry the last query
        /// forward for printing and Excel export.
        /// </summary>
        private string strXiangmu = "";
        private string strTiaojian = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect with one argument ends the response, so the cast below only runs
            // when the session entry exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "人力资源", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                ViewFieldZaizhi();
                lbFieldView.Items.Clear();
                // The first table of RLProjectB.Select feeds both pickers: "project" is the
                // visible text and "columnname" is the value. BtAddFieldClick and BtnQueryClick
                // later paste that value into query text as a column name.
                dsinfo = projectB.Select();
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                }
                else
                {
                    ddlList.DataSource = dsinfo.Ds.Tables[0];
                    ddlList.DataTextField = "project";
                    ddlList.DataValueField = "columnname";
                    ddlList.DataBind();
                    // With no configured fields there is nothing to pick, so adding conditions is
                    // switched off. ddlList.SelectedItem is then never read by the add handler.
                    if (ddlList.Items.Count < 1)
                    {
                        btAddField.Enabled = false;
                    }
                    CheckBoxList1.DataSource = dsinfo.Ds.Tables[0];
                    CheckBoxList1.DataTextField = "project";
                    CheckBoxList1.DataValueField = "columnname";
                    CheckBoxList1.DataBind();
                }
            }
        }

        /// <summary>
        /// Appends one equality condition to lbFieldView. The item text is for display and the item
        /// value is the condition fragment that BtnQueryClick joins.
        /// </summary>
        protected void BtAddFieldClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TextBox1.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入项目对应的值。')</script>");
            }
            else
            {
                // The add is refused only once the list already holds more than 10 items, so a
                // list holding 10 still accepts one more.
                if (lbFieldView.Items.Count > 10)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询条件不可大于10项。')</script>");
                }
                else
                {
                    // Single quotes in the typed value are doubled before it is wrapped in quotes.
                    // For example, column c1 with value O'Neil gives the value [c1]='O''Neil' and
                    // the text "<project> = O'Neil".
                    var li = new ListItem(ddlList.SelectedItem.Text + " = " + TextBox1.Text, "[" + ddlList.SelectedItem.Value + "]='" + TextBox1.Text.Replace("'", "''") + "'");
                    lbFieldView.Items.Add(li);
                    TextBox1.Text = "";
                }
            }
        }
        protected void BtClearClick(object sender, EventArgs e)
        {
            lbFieldView.Items.Clear();
        }
        /// <summary>
        /// Builds two strings from the pickers and runs the query. strXiangmu gets one
        /// ",rl_otherinfo.&lt;column&gt;" per checked box. strTiaojian gets the lbFieldView
        /// conditions joined with AND.
        /// </summary>
        protected void BtnQueryClick(object sender, EventArgs e)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < CheckBoxList1.Items.Count; i++)
            {
                if (CheckBoxList1.Items[i].Selected)
                {
                    sb.Append(",rl_otherinfo." + CheckBoxList1.Items[i].Value);
                }
            }
            strXiangmu = sb.ToString();
            sb.Clear();
            for (var i = 0; i < lbFieldView.Items.Count; i++)
            {
                // No space is written between entries. Two conditions [a]='1' and [b]='2' yield
                // "AND rl_otherinfo.[a]='1'AND rl_otherinfo.[b]='2'".
                sb.Append("AND rl_otherinfo." + lbFieldView.Items[i].Value);
            }
            // Any single condition makes the builder longer than 4 characters. Substring(3) then
            // drops only the leading "AND", leaving " rl_otherinfo.[a]='1'AND
            // rl_otherinfo.[b]='2'" in the example above.
            if (sb.Length > 4)
            {
                strTiaojian = sb.ToString().Substring(3, sb.Length - 3);
            }
            else
            {
                // The builder is empty here, so the result is exactly "1=1", a condition true for
                // every row.
                strTiaojian = sb + "1=1";
            }
            // ViewList reads the fields, not the labels. Writing the labels afterwards is what
            // lets the print and Excel handlers replay this exact query on later postbacks.
            ViewList();
            lbTiaojian.Text = strTiaojian;
            lbXiangmu.Text = strXiangmu;
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's current background is saved in the page-global JavaScript variable c,
                // and onmouseout restores it. Only one value is kept, which works because the
                // pointer leaves one row before entering the next.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        private void ViewList()
        {
            // The condition, column list and current ddlZaizhi value go to the BLL together. On
            // success the first table's row count is shown, and the print and Excel buttons appear
            // only when the grid got at least one row.
            dsinfo = rl_otherinfoBLL.SelectListTiaojian(strTiaojian, strXiangmu, ddlZaizhi.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                lbRowscountview.Text = "共查到 " + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + " 行数据。";
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                if (GridView1.Rows.Count > 0)
                {
                    btPrintView.Visible = true;
                    btExcel.Visible = true;
                }
                else
                {
                    btPrintView.Visible = false;
                    btExcel.Visible = false;
                }
            }
        }
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Hands the last executed query to LInquirePrint.aspx through the query string. The
            // label texts are URL-encoded, the ddlZaizhi value is appended as is, and view=3 is
            // sent where the work-experience page sends view=2.
            Response.Redirect("LInquirePrint.aspx?Tiaojian=" + HttpContext.Current.Server.UrlEncode(lbTiaojian.Text) + "&Xiangmu=" + HttpContext.Current.Server.UrlEncode(lbXiangmu.Text) + "&zaizhi=" + ddlZaizhi.SelectedValue + "&view=3");
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Re-runs the query from the label copies rather than the current pickers, but with
            // the ddlZaizhi value selected now. When StrException is set nothing is exported and
            // no alert is shown.
            dsinfo = rl_otherinfoBLL.SelectListTiaojian(lbTiaojian.Text, lbXiangmu.Text, ddlZaizhi.SelectedValue);
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // The first cell of every row, header included, is hidden. The width share below still
            // counts that cell.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division over all cells, hidden ones included, and it needs at least one
            // cell. For example, 7 cells give 100 / 7 = 14, so each cell gets width:14%.
            var percent = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + percent.ToString(mg.Cu()) + "%");
            }
        }
        protected void LbtJibenClick(object sender, EventArgs e)
        {
            Response.Redirect("LInquire.aspx");
        }
        protected void LbtKaoheClick(object sender, EventArgs e)
        {
            Response.Redirect("LInquireAssess.aspx");
        }
        protected void LbtJianliClick(object sender, EventArgs e)
        {
            Response.Redirect("LInquireWorkExperience.aspx");
        }
        protected void LinkOtherClick(object sender, EventArgs e)
        {
            // Redirecting to this same page gives a fresh non-postback load, which rebuilds the
            // pickers and empties the condition list.
            Response.Redirect("LInquireOtherInfo.aspx");
        }
        protected void Button1Click(object sender, EventArgs e)
        {
            lbFieldView.Items.Remove(lbFieldView.SelectedItem);
        }
        protected void DdlZaizhiSelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the grid so the rows shown never belong to another filter value. The print
            // and Excel buttons, the row-count text and the saved labels keep their previous
            // state.
            GridView1.DataSource = null;
            GridView1.DataBind();
        }
        private void ViewFieldZaizhi()
        {
            // Loads the options for ddlZaizhi, with "fielditems" as the text and "id" as the
            // value.
            dsinfo = rl_listBLL.SelectFieldName("A34", "0");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                ddlZaizhi.DataSource = dsinfo.Ds;
                ddlZaizhi.DataTextField = "fielditems";
                ddlZaizhi.DataValueField = "id";
                ddlZaizhi.DataBind();
                // The "所有" item with value "0" is added after binding, so it sits last. Because it
                // is last, the first bound item, not "所有", is selected on first load.
                var li = new ListItem
                {
                    Text = "所有",
                    Value = "0"
                };
                ddlZaizhi.Items.Add(li);
            }
        }
    }

    // ReSharper disable once UnusedType.Global
    /// <summary>
    /// 工作经历
    /// </summary>
    public class LInquireWorkExperience : Page
    {
        /// <summary>
        /// strStaff and strDepartment are per-request inputs. Every path that calls ViewList sets
        /// them first: query, single-row delete and bulk delete.
        /// </summary>
        private string strStaff;
        private string strDepartment;
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected LinkButton lbtjiben;
        protected LinkButton lbtkaohe;
        protected LinkButton linkjianli;
        protected LinkButton linkother;
        protected DropDownList ddlZaizhi;
        protected DropDownList ddlDepartment;
        protected TextBox tbStaff;
        protected Button btQuery1;
        protected Label lbRowscountview;
        protected RegularExpressionValidator RegularExpressionValidator4;
        protected GridView GridView1;
        protected Button btDel;
        protected HtmlTableCell allowpage;
        protected Panel plOutput;
        protected Button btPrintView;
        protected Button btExcel;
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly RL.BLL.RLList rl_listBLL = new RL.BLL.RLList();
        private readonly RL.BLL.RLWorkExperience workexperienceBLL = new RL.BLL.RLWorkExperience();
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "人力资源", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                ViewFieldZaizhi();
                ddlDepartment.Items.Clear();
                // No DataValueField is set and "所有" is added as plain text, so each department
                // item's value equals its text. ddlDepartment.Text therefore returns the shown
                // department name or "所有".
                dsinfo = rl_listBLL.SelectFieldName("A4", "0");
                ddlDepartment.DataSource = dsinfo.Ds.Tables[0];
                ddlDepartment.DataTextField = "fielditems";
                ddlDepartment.DataBind();
                ddlDepartment.Items.Add("所有");
            }
        }

        protected void BtnQueryClick(object sender, EventArgs e)
        {
            strStaff = tbStaff.Text.Trim();
            // DropDownList.Text returns the selected value, which here is the department name
            // itself.
            strDepartment = ddlDepartment.Text;
            ViewList();
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        private void ViewList()
        {
            // Filters by staff text, department name and the ddlZaizhi value. When rows come back,
            // the output panel and bulk-delete button are shown; otherwise both are hidden.
            dsinfo = workexperienceBLL.SelectListTiaojian(strStaff, strDepartment, ddlZaizhi.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                lbRowscountview.Text = "共查到 " + dsinfo.Ds.Tables[0].Rows.Count.ToString(mg.Cu()) + " 行数据。";
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
                if (GridView1.Rows.Count > 0)
                {
                    plOutput.Visible = true;
                    btDel.Visible = true;
                }
                else
                {
                    plOutput.Visible = false;
                    btDel.Visible = false;
                }
            }
        }
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            // Unlike the Excel handler on the first page, this reads the current inputs, not those
            // of the last query. It passes them URL-encoded to LInquirePrint.aspx with view=2.
            Response.Redirect("LInquirePrint.aspx?Staff=" + HttpContext.Current.Server.UrlEncode(tbStaff.Text.Trim()) + "&Department=" + HttpContext.Current.Server.UrlEncode(ddlDepartment.Text) + "&zaizhi=" + ddlZaizhi.SelectedValue + "&view=2");
        }
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // Exports using the current text box and department values. A failed query exports
            // nothing and shows no alert.
            dsinfo = workexperienceBLL.SelectListTiaojian(tbStaff.Text.Trim(), ddlDepartment.Text, ddlZaizhi.SelectedValue);
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
            }
        }
        /// <summary>
        /// The header CheckBox2 sets every row's CheckBox1 to its own state. This needs a template
        /// column holding controls with exactly those IDs.
        /// </summary>
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The row is identified by the text of cells 1 and 4. After a successful delete, the
            // grid is re-queried with the current inputs so the remaining rows and count stay
            // correct.
            trinfo = workexperienceBLL.DelWorkExperience(GridView1.Rows[e.RowIndex].Cells[1].Text, GridView1.Rows[e.RowIndex].Cells[4].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                strStaff = tbStaff.Text.Trim();
                strDepartment = ddlDepartment.Text;
                ViewList();
            }
        }
        /// <summary>
        /// Deletes each checked row in turn. The first failure shows its alert and returns, so rows
        /// deleted before it stay deleted and the grid is not refreshed.
        /// </summary>
        protected void BtDelClick(object sender, EventArgs e)
        {
            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    trinfo = workexperienceBLL.DelWorkExperience(GridView1.Rows[i].Cells[1].Text, GridView1.Rows[i].Cells[4].Text);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            ViewList();
        }
        protected void LbtJibenClick(object sender, EventArgs e)
        {
            Response.Redirect("LInquire.aspx");
        }
        protected void LbtKaoheClick(object sender, EventArgs e)
        {
            Response.Redirect("LInquireAssess.aspx");
        }
        protected void LbtJianliClick(object sender, EventArgs e)
        {
            Response.Redirect("LInquireWorkExperience.aspx");
        }
        protected void LinkOtherClick(object sender, EventArgs e)
        {
            Response.Redirect("LInquireOtherInfo.aspx");
        }
        protected void DdlZaizhiSelectedIndexChanged(object sender, EventArgs e)
        {
            GridView1.DataSource = null;
            GridView1.DataBind();
        }
        private void ViewFieldZaizhi()
        {
            dsinfo = rl_listBLL.SelectFieldName("A34", "0");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                ddlZaizhi.DataSource = dsinfo.Ds;
                ddlZaizhi.DataTextField = "fielditems";
                ddlZaizhi.DataValueField = "id";
                ddlZaizhi.DataBind();
                var li = new ListItem
                {
                    Text = "所有",
                    Value = "0"
                };
                ddlZaizhi.Items.Add(li);
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // No cell is hidden here, so the width share is 100 divided by the full cell count.
            // For example, 5 cells give 20% each.
            e.Row.Style.Add("word-break", "overflow-wrap");
            var percent = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + percent.ToString(mg.Cu()) + "%");
            }
        }
    }
    // ReSharper disable once UnusedType.Global
    /// <summary>
    /// 人资权限
    /// </summary>
    public class LPermissionsGL : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected DropDownList ddlDepartment;
        protected TextBox tbAdd;
        protected Button btsearchStaff;
        protected HtmlGenericControl spaninfo;
        protected Label lbStaffnumbernote;
        protected Label lbStaffnumber;
        protected Label lbStaffnamenote;
        protected Label lbStaffname;
        protected Button btCheckergrade;
        protected GridView gv;
        private readonly LsClass LsC = new LsClass();
        private readonly GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();
        private readonly GARTATRO.BLL.LSPermission lsPermissionBLL = new GARTATRO.BLL.LSPermission();
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();
        /// <summary>
        /// One role name serves as the permission role passed to the BLL and as the prefix of the
        /// admin rank checked in Page_Load.
        /// </summary>
        private readonly string strRole = "人力资源";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Access needs MgRank to equal "超级管理员" exactly, or to contain the role name followed
            // by "管理员". Otherwise an alert is written, the parent window is sent to the main page,
            // and Response.End stops the page.
            if (!string.Equals(mg.MgRank, "超级管理员", StringComparison.Ordinal) && !mg.MgRank.Contains(strRole + "管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/Main.aspx'</script>");
                Response.End();
            }
            else if (!Page.IsPostBack)
            {
                // The department list is handed to LsC.SetDepAll before ShowGv reads
                // ddlDepartment.Text, so the first grid uses the department selected after that
                // call.
                LsC.SetDepAll(ddlDepartment);
                ShowGv();
            }
        }

        /// <summary>
        /// Rebinds the permission rows for this role and the selected department. It also resets
        /// the staff lookup, so every add, delete or department change leaves the lookup cleared
        /// and focus in tbAdd.
        /// </summary>
        private void ShowGv()
        {
            gv.DataSource = lsPermissionBLL.SelectPermission(strRole, ddlDepartment.Text);
            gv.DataBind();
            RestStaff();
        }
        protected void GvRowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The permission key is the text of cell 0, which GvRowCreated hides from view. The
            // grid is rebuilt only when at least one row was removed; zero affected rows leaves it
            // unchanged with no message.
            trinfo = lsPermissionBLL.Del(gv.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else if (trinfo.SuccessRows > 0)
            {
                ShowGv();
            }
        }
        protected void GvRowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // The hidden key cell is counted, so for example 4 cells give 100 / 4 = 25% each.
            var percent = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + percent.ToString(mg.Cu()) + "%");
            }
        }

        protected void DdlDepartmentSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowGv();
        }
        /// <summary>
        /// One handler serves several link buttons. The page name is the button ID with its first
        /// three characters removed, so ID lbtGL leads to LPermissionsGL.aspx. A null sender or an
        /// ID of three characters or fewer does nothing.
        /// </summary>
        protected void LbtGLClick(object sender, EventArgs e)
        {
            var lb = (LinkButton)sender;
            if (lb?.ID.Length > 3)
            {
                Response.Redirect("LPermissions" + lb.ID.Substring(3, lb.ID.Length - 3) + ".aspx");
            }
        }
        /// <summary>
        /// Grants the role to the number typed in tbAdd for the selected department. It does not
        /// need BtSearchStaffClick to have found the person first.
        /// </summary>
        protected void BtCheckerGradeClick(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入人员编号')</script>");
            }
            else
            {
                trinfo = lsPermissionBLL.Ins(tbAdd.Text.Trim(), strRole, ddlDepartment.Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                }
                else
                {
                    ShowGv();
                }
            }
        }
        /// <summary>
        /// A found name fills the confirmation labels, shows spaninfo and moves focus to the grant
        /// button. A lookup that returns no name clears everything through RestStaff with no alert;
        /// the alert is raised only for blank input.
        /// </summary>
        protected void BtSearchStaffClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(tbAdd.Text))
            {
                var staffname = staffBLL.GetStaffName(tbAdd.Text.Trim());
                if (!string.IsNullOrWhiteSpace(staffname))
                {
                    lbStaffnumbernote.Text = "人员编号：";
                    lbStaffnumber.Text = tbAdd.Text.Trim();
                    lbStaffnamenote.Text = "员工姓名：";
                    lbStaffname.Text = staffname;
                    spaninfo.Visible = true;
                    Page.SetFocus(btCheckergrade);
                }
                else
                {
                    RestStaff();
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有查到此员工。')</script>");
            }
        }
        /// <summary>
        /// Empties the input and all four confirmation labels, hides the panel and moves focus back
        /// to the number box.
        /// </summary>
        private void RestStaff()
        {
            tbAdd.Text = "";
            lbStaffnumbernote.Text = "";
            lbStaffnumber.Text = "";
            lbStaffnamenote.Text = "";
            lbStaffname.Text = "";
            Page.SetFocus(tbAdd);
            spaninfo.Visible = false;
        }
    }
    // ReSharper disable once UnusedType.Global
    /// <summary>
    /// 人资字段设置
    /// </summary>
    public class LProjectB : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Panel plAdd;
        protected TextBox tbAddField;
        protected Button btAddProject;
        protected Label lbAddMessage;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected GridView GridView1;
        protected Button btDelAll;
        private readonly LsClass LsC = new LsClass();
        private readonly RL.BLL.RLProjectB projectB_BLL = new RL.BLL.RLProjectB();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "人力资源", mg.MgLogin, mg.MgRank);
            if (!Page.IsPostBack)
            {
                // The field list is synchronised through UpdateProjectBField before it is listed.
                // If that call fails, the alert is shown and the grid stays unbound.
                trinfo = projectB_BLL.UpdateProjectBField();
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                }
                else
                {
                    GvList();
                }
            }
        }

        protected void BtAddProjectClick(object sender, EventArgs e)
        {
            // The trimmed text is the new field's name. The box is cleared only on success, so a
            // failed name stays for correction.
            trinfo = projectB_BLL.Ins(tbAddField.Text.Trim());
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                tbAddField.Text = "";
                GvList();
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        private void GvList()
        {
            dsinfo = projectB_BLL.Select();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
            }
            else
            {
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }
        }
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (var i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        /// <summary>
        /// Each checked row is deleted by the id in its Label8 template control. The first failure
        /// alerts and returns, leaving earlier deletions done and the grid unrefreshed.
        /// </summary>
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            for (var i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    var id = ((Label)GridView1.Rows[i].FindControl("Label8")).Text;
                    trinfo = projectB_BLL.Del(id);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                }
            }
            GvList();
        }
        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // GridView without a data source control needs EditIndex set and a rebind for edit
            // mode to render. Setting EditIndex to -1 when cancelling or after an update leaves
            // edit mode the same way.
            GridView1.EditIndex = e.NewEditIndex;
            GvList();
        }
        protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            GridView1.EditIndex = -1;
            GvList();
        }
        protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // The new name comes from TextBox8 in the row's edit template, and the row key from
            // cell 1, which GridView1RowCreated hides. On failure the row stays in edit mode so
            // the text can be corrected.
            var txt = ((TextBox)GridView1.Rows[e.RowIndex].FindControl("TextBox8")).Text;
            trinfo = projectB_BLL.Up(GridView1.Rows[e.RowIndex].Cells[1].Text, txt);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
            }
            else
            {
                GridView1.EditIndex = -1;
                GvList();
            }
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 1 holds the key that GridView1_RowUpdating reads, so it is hidden rather than
            // removed. It is still counted in the width share.
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            var percent = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + percent.ToString(mg.Cu()) + "%");
            }
        }
    }
}
