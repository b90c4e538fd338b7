/*
 * Two admin pages over staff records. LInquireAssess lets a signed-in user filter assessment rows
 * by year, department, staff text and a zaizhi value, list them in a grid, delete rows, export to
 * Excel, or open a print view. LInquirePrint reads the same filters back from the query string. It
 * picks one of four BLL queries by its "view" parameter and binds the result under a title that
 * starts with the session's company. Both pages need session entries before they do any work, and
 * both call LsC.PermissionsAdmin first. BLL failures come back in StrException and are shown in a
 * client alert instead of a bound grid.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using RL.BLL;

namespace Web.rl.admin
{
    /// <summary>
    /// All input arrives in the query string, so Page_Load runs the whole query on every request
    /// and there is no postback handling.
    /// </summary>
    public class LInquirePrint : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Label lbTitle;
        protected GridView GridView1;

        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Holds whichever query result ran; if "view" matches no case, the freshly constructed
        /// instance is what gets checked and bound.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Filled only for views 0 and 3; views 1 and 2 use Staff and Department instead.
        /// </summary>
        private string strTiaojian = "";
        private string strXiangmu = "";
        private readonly RL.BLL.RLList rl_listBLL = new RLList();
        private readonly RL.BLL.RLAssess rl_assessBLL = new RLAssess();
        private readonly  RL.BLL.RLWorkExperience workexperienceBLL = new RLWorkExperience();
        private readonly RL.BLL.RLOtherInfo rl_otherinfoBLL = new RLOtherInfo();
        /// <summary>
        /// Page_Load replaces this with the session object before binding, so row formatting calls
        /// Cu on the session's instance.
        /// </summary>
        private Mg mg = new Mg();
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Runs for every row type, header included, so header and data cells get the same
            // width.
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division, so widths may not sum to 100: with 7 cells each gets 14%, leaving
            // 2% unassigned.
            int cellsWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellsWidth.ToString(mg.Cu()) + "%");
            }
        }
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Both entries are needed below: mg for the permission check and company for the
            // title. Response.Redirect(string) ends the response, so the cast is not reached
            // without them.
            if (Session["mg"] == null || Session["company"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "人力资源", mg.MgLogin, mg.MgRank);

            // Passed as read to views 1 to 3 and not decoded again; view 0 ignores it.
            string zaizhi = Request.QueryString["zaizhi"];
            // A missing or unknown view runs no query and leaves the title unset.
            switch (Request.QueryString["view"])
            {
                case "0":
                    lbTitle.Text = Session["company"] + "员工信息表";
                    strTiaojian = Request.QueryString["Tiaojian"];
                    strTiaojian = Server.UrlDecode(Request.QueryString["Tiaojian"]);
                    strXiangmu = Server.UrlDecode(Request.QueryString["Xiangmu"]);
                    dsinfo = rl_listBLL.SelectListTiaojian(strTiaojian, strXiangmu);
                    break;
                case "1":
                    string years = Request.QueryString["Years"];
                    // Years is HTML-encoded only for the title; the raw value goes to the query.
                    // The URL comes from LInquireAssess.BtPrintViewClick with view=1.
                    lbTitle.Text = Session["company"] + Server.HtmlEncode(years) + "年度考核汇总表";
                    string strStaff = Server.UrlDecode(Request.QueryString["Staff"]);
                    string strDepartment = Server.UrlDecode(Request.QueryString["Department"]);
                    dsinfo = rl_assessBLL.SelectListTiaojian(strStaff, strDepartment, years, zaizhi);
                    break;
                case "2":
                    lbTitle.Text = Session["company"] + "员工工作简历汇总表";
                    // These reuse the variables declared in case "1", because C# scopes them to
                    // the whole switch block; they are assigned here, not redeclared.
                    strStaff = Server.UrlDecode(Request.QueryString["Staff"]);
                    strDepartment = Server.UrlDecode(Request.QueryString["Department"]);
                    dsinfo = workexperienceBLL.SelectListTiaojian(strStaff, strDepartment, zaizhi);
                    break;
                case "3":
                    lbTitle.Text = Session["company"] + "员工其他信息表";
                    strTiaojian = Server.UrlDecode(Request.QueryString["Tiaojian"]);
                    strXiangmu = Server.UrlDecode(Request.QueryString["Xiangmu"]);
                    dsinfo = rl_otherinfoBLL.SelectListTiaojian(strTiaojian, strXiangmu, zaizhi);
                    break;
            }

            // A non-null message stops before binding, so the grid renders empty and the text
            // appears in a startup alert.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }
    }

    /// <summary>
    /// The dropdowns and text box carry filter state across postbacks. strYears, strStaff and
    /// strDepartment are copied from them just before each ViewList call.
    /// </summary>
    public class LInquireAssess : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.LinkButton lbtjiben;
        protected System.Web.UI.WebControls.LinkButton lbtkaohe;
        protected System.Web.UI.WebControls.LinkButton linkjianli;
        protected System.Web.UI.WebControls.LinkButton linkother;
        protected DropDownList ddlZaizhi;
        protected DropDownList ddlAssessyears;
        protected DropDownList ddlDepartment;
        protected System.Web.UI.WebControls.TextBox tbStaff;
        protected System.Web.UI.WebControls.Button btQuery1;
        protected System.Web.UI.WebControls.Label lbRowscountview;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator4;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.WebControls.Button btDel;
        protected System.Web.UI.HtmlControls.HtmlTableCell allowpage;
        protected System.Web.UI.WebControls.Panel plOutput;
        protected System.Web.UI.WebControls.Button btPrintView;
        protected System.Web.UI.WebControls.Button btExcel;

        /// <summary>
        /// Shared by ViewFieldZaizhi, the department load, ViewList and BtExcelClick; each call
        /// overwrites it.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly RL.BLL.RLList rl_listBLL = new RLList();
        private readonly RL.BLL.RLAssess rl_assessBLL = new RLAssess();
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// These values do not survive between requests, so every handler that calls ViewList sets
        /// them first.
        /// </summary>
        private string strYears = "";
        private string strStaff;
        private string strDepartment;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            LsC.PermissionsAdmin(Page, "人力资源", mg.MgLogin, mg.MgRank);
            // The dropdowns are filled only on the first request; postbacks rely on view state to
            // keep their items and selection.
            if (Page.IsPostBack) return;
            ViewFieldZaizhi();

            ddlAssessyears.Items.Clear();
            // If the current year is Y, the list is Y, Y-1 … Y-9 (ten entries), then "所有" is
            // appended.
            int years = DateTime.Now.Year;
            for (int i = 0; i < 10; i++)
            {
                ddlAssessyears.Items.Add((years - i).ToString());
            }
            // Setting Text selects the item with that value, so the current year starts selected.
            ddlAssessyears.Text = years.ToString(mg.Cu());
            ddlAssessyears.Items.Add("所有");

            ddlDepartment.Items.Clear();
            dsinfo = rl_listBLL.SelectFieldName("A4", "0");
            // No DataValueField is set, so each item's value equals its fielditems text, and
            // ddlDepartment.Text returns that text.
            ddlDepartment.DataSource = dsinfo.Ds.Tables[0];
            ddlDepartment.DataTextField = "fielditems";
            ddlDepartment.DataBind();
            // Appended after binding, so it sits last and is passed to the BLL as the department
            // text like any other item.
            ddlDepartment.Items.Add("所有");
        }

        protected void BtnQueryClick(object sender, System.EventArgs e)
        {
            strYears = ddlAssessyears.Text;
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            ViewList();
        }
        private void ViewFieldZaizhi()
        {
            // The options carry the row id as value. On error the method returns before binding,
            // leaving the dropdown empty while Page_Load continues.
            dsinfo = rl_listBLL.SelectFieldName("A34", "0");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            ddlZaizhi.DataSource = dsinfo.Ds;
            ddlZaizhi.DataTextField = "fielditems";
            ddlZaizhi.DataValueField = "id";
            ddlZaizhi.DataBind();
            // The added "所有" entry has value "0", which is what SelectListTiaojian receives when
            // it is chosen.
            ListItem lt = new ListItem { Text = "所有", Value = "0" };
            ddlZaizhi.Items.Add(lt);
        }
        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow) return;
            // Stores the previous colour in the client-side variable c so onmouseout can restore
            // it.
            e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
        }
        private void ViewList()
        {
            // The zaizhi filter is read live from the dropdown; the other three come from the
            // fields the caller set.
            dsinfo = rl_assessBLL.SelectListTiaojian(strStaff, strDepartment, strYears, ddlZaizhi.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The count comes from the DataTable, not from the grid's rendered rows.
            lbRowscountview.Text = "共查到 " + dsinfo.Ds.Tables[0].Rows.Count.ToString() + " 行数据。";

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
            // The output panel and delete button are shown only when the grid has rows, and hidden
            // otherwise.
            if (GridView1.Rows.Count > 0)
            {
                plOutput.Visible = true;
                btDel.Visible = true;
                return;
            }

            plOutput.Visible = false;
            btDel.Visible = false;
        }
        protected void BtPrintViewClick(object sender, System.EventArgs e)
        {
            // Staff and Department are URL-encoded here and decoded by LInquirePrint with
            // Server.UrlDecode.
            Response.Redirect("LInquirePrint.aspx?Staff=" + Server.UrlEncode(tbStaff.Text.Trim()) + "&Department=" + Server.UrlEncode(ddlDepartment.Text) + "&Years=" + ddlAssessyears.Text + "&zaizhi=" + ddlZaizhi.SelectedValue + "&view=1");
        }
        protected void BtExcelClick(object sender, System.EventArgs e)
        {
            // Re-runs the query from the current controls rather than reading grid rows. On error
            // it returns without any message.
            dsinfo = rl_assessBLL.SelectListTiaojian(tbStaff.Text.Trim(), ddlDepartment.Text, ddlAssessyears.Text, ddlZaizhi.SelectedValue);
            if (dsinfo.StrException != null) return;

            LsC.DtToExcel(dsinfo.Ds.Tables[0], Page);
        }
        protected void CheckBox2CheckedChanged(object sender, System.EventArgs e)
        {
            // The header checkbox CheckBox2 drives every row's CheckBox1; both IDs must match the
            // grid's templates.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int j = 0; j < GridView1.Rows.Count; j++)
                {
                    ((CheckBox)GridView1.Rows[j].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int j = 0; j < GridView1.Rows.Count; j++)
                {
                    ((CheckBox)GridView1.Rows[j].FindControl("CheckBox1")).Checked = false;
                }
            }
        }
        protected void GridView1RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            // Cells 1 and 4 of the row form the arguments to DelAssess, so reordering grid columns
            // changes what is deleted.
            trinfo = rl_assessBLL.DelAssess(GridView1.Rows[e.RowIndex].Cells[1].Text, GridView1.Rows[e.RowIndex].Cells[4].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            strYears = ddlAssessyears.Text;
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            // Refreshes the grid from the current controls after a successful delete.
            ViewList();
        }
        protected void BtDelClick(object sender, System.EventArgs e)
        {
            for (int j = 0; j < GridView1.Rows.Count; j++)
            {
                // Unchecked rows are skipped. On the first failure the loop stops: earlier rows
                // are already deleted and later ones are not tried.
                if (!((CheckBox)GridView1.Rows[j].FindControl("CheckBox1")).Checked) continue;

                trinfo = rl_assessBLL.DelAssess(GridView1.Rows[j].Cells[1].Text, GridView1.Rows[j].Cells[4].Text);
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            strYears = ddlAssessyears.Text;
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            ViewList();
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            // Hides cell 7 in every row type, so each row needs at least eight cells. Width is
            // still spread over all cells: with 9 cells each gets 11%.
            e.Row.Cells[7].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellsWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellsWidth.ToString(mg.Cu()) + "%");
            }
        }
        protected void LbtJibenClick(object sender, System.EventArgs e)
        {
            // The four link buttons switch between the sibling query pages without carrying any
            // filter.
            Response.Redirect("LInquire.aspx");
        }
        protected void LbtKaoheClick(object sender, System.EventArgs e)
        {
            Response.Redirect("LInquireAssess.aspx");
        }
        protected void LbtJianliClick(object sender, System.EventArgs e)
        {
            Response.Redirect("LInquireWorkExperience.aspx");
        }
        protected void LinkOtherClick(object sender, System.EventArgs e)
        {
            Response.Redirect("LInquireOtherInfo.aspx");
        }

        protected void DdlZaizhiSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Clears the grid whenever zaizhi changes; results show again only after a query or
            // delete rebinds it.
            GridView1.DataSource = null;
            GridView1.DataBind();
        }
    }
}
