/*
 * Lists lab plans for labs of kind "实验", filtered by semester, grade and class, with Excel export
 * and a print view. Page_Load checks mgrank of the Session["mg"] entry, then on a first request
 * fills the lab list and the semester list. The semester step cascades through showGrade and
 * showClass into viewlabplan, so each level is rebuilt from the one above it. Changing the
 * semester or grade re-enters that chain at its own step, and the query button reruns only the
 * final query.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.Model;

namespace Web.sy.admin {
    public class login_labplansearch : System.Web.UI.Page {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected RadioButtonList rblLab;
        protected Button btPrintView;
        protected Button btExcel;
        protected DropDownList ddlSemester;
        protected DropDownList ddlGrade;
        protected DropDownList ddlClass;
        protected Button btCha;
        protected Label lb_m;
        protected GridView GridView1;
        SY.BLL.SY_Labplan sy_labplanBLL = new SY.BLL.SY_Labplan();
        SY.BLL.SY_Lab sy_labBLL = new SY.BLL.SY_Lab();
        SY.BLL.SY_Semester sy_semesterBLL = new SY.BLL.SY_Semester();
        SY.BLL.SY_Class sy_classBLL = new SY.BLL.SY_Class();
        SY.BLL.SY_Teacherclass sy_teacherclassBLL = new SY.BLL.SY_Teacherclass();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();
        lspublic lspub = new lspublic();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e) {
            if (Session["mg"] == null) {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Access needs "超级管理员" or "教务管理员" in mgrank; Contains matches substrings, so any rank
            // text holding either word passes.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员")) {
                // On a postback the script is written directly and Response.End stops the page
                // before any event handler runs; on a first request the script is registered and
                // return leaves every control unbound.
                if (this.Page.IsPostBack) {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            // viewLab must come first, because the semester chain ends in viewlabplan, which reads
            // rblLab's selected item.
            if (!this.Page.IsPostBack) {
                viewLab();
                showsemester();
            }
        }
        /// <summary>
        /// Binds the labname of each lab of kind "实验" and selects the first; on an error or an
        /// empty result nothing is bound, so the check below sends the user to lab setup.
        /// </summary>
        void viewLab() {
            dsinfo = sy_labBLL.selectlab("实验");
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0) {
                rblLab.DataSource = dsinfo.ds.Tables[0];
                rblLab.DataTextField = "labname";
                rblLab.DataBind();
                if (rblLab.Items.Count > 0) {
                    rblLab.Items[0].Selected = true;
                }
            }
            if (rblLab.Items.Count == 0) {
                // Every script in this class is registered under the same type and empty key, and
                // a key is emitted once per request, so with no lab this redirect wins over the
                // alerts that later steps register.
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('请先设置实验室。');window.location.href='login_lab.aspx'</script>");
                return;
            }
        }
        /// <summary>
        /// Selects the first semester whose state is "是"; with none marked, the list's default
        /// first item stays selected.
        /// </summary>
        void showsemester() {
            dsinfo = sy_semesterBLL.selectsemester();
            if (dsinfo.strException != null) {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlSemester.DataSource = dsinfo.ds.Tables[0];
            ddlSemester.DataTextField = "semestername";
            ddlSemester.DataBind();
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++) {
                if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString() == "是") {
                    // Only DataTextField is set, so each item's value is its text and setting Text
                    // selects the item by semester name.
                    ddlSemester.Text = dsinfo.ds.Tables[0].Rows[i]["semestername"].ToString();
                    break;
                }
            }
            if (ddlSemester.Items.Count == 0) {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('请先设置学期。');window.location.href='login_semester.aspx'</script>");
                return;
            }
            showGrade();
        }
        /// <summary>
        /// Grades from classes are bound first, grades from select_st rows are appended after them,
        /// and "所有" goes on top; a fresh list therefore defaults to "所有", which sends showClass
        /// into its all-grades branch.
        /// </summary>
        void showGrade() {
            ddlGrade.Items.Clear();
            if (ddlSemester.Text != "") {
                dsinfo = sy_classBLL.selectClass_semester(ddlSemester.Text);
                if (dsinfo.strException != null) {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                ddlGrade.DataSource = dsinfo.ds.Tables[0];
                ddlGrade.DataTextField = "grade";
                ddlGrade.DataBind();
                dsinfo = sy_teacherclassBLL.select_st(ddlSemester.Text, "");
                if (dsinfo.strException != null) {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++) {
                    ddlGrade.Items.Add(dsinfo.ds.Tables[0].Rows[i]["grade"].ToString());
                }

                ddlGrade.Items.Insert(0, "所有");
                showClass();
            }
        }
        /// <summary>
        /// For a single grade, the first row's classname is split on "、", so "1班、2班" yields two
        /// items; for "所有", or when no row comes back, the list holds only "所有" before the query
        /// reruns.
        /// </summary>
        void showClass() {
            ddlClass.Items.Clear();
            if (ddlGrade.Text != "所有") {
                dsinfo = sy_classBLL.selectClass(ddlSemester.Text, ddlGrade.Text);
                if (dsinfo.strException != null) {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0) {
                    string[] b = dsinfo.ds.Tables[0].Rows[0]["classname"].ToString().Split('、');
                    ddlClass.DataSource = b;
                    ddlClass.DataBind();
                }
            }

            ddlClass.Items.Insert(0, "所有");
            viewlabplan();
        }
        void viewlabplan() {
            // Guards rblLab.SelectedItem, which is null when the list is empty.
            if (rblLab.Items.Count == 0) {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有可选实验室')</script>");
                return;
            }
            // "所有" in grade or class is passed to the query as plain text.
            dsinfo = sy_labplanBLL.selectlab_lab_details(rblLab.SelectedItem.Text, ddlSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException != null) {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // An empty result hides export and print and shows the no-data message.
            if (dsinfo.ds.Tables[0].Rows.Count > 0) {
                btPrintView.Visible = true;
                btExcel.Visible = true;
                lb_m.Text = "";
            } else {
                btPrintView.Visible = false;
                btExcel.Visible = false;
                lb_m.Text = "没有查到数据。";
            }
            GridView1.DataSource = dsinfo.ds.Tables[0];
            GridView1.DataBind();
        }

        protected void btCha_Click(object sender, EventArgs e) {
            viewlabplan();
        }

        protected void ddlSemester_SelectedIndexChanged(object sender, EventArgs e) {
            showGrade();
        }


        protected void ddlGrade_SelectedIndexChanged(object sender, EventArgs e) {
            showClass();
        }
        protected void btExcel_Click(object sender, EventArgs e) {
            // Reruns the query rather than reading the grid, since dsinfo is a fresh object on
            // each request.
            dsinfo = sy_labplanBLL.selectlab_lab_details(rblLab.SelectedItem.Text, ddlSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException == null) {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e) {
            // Comma-joins grade, class and lab name, e.g. "所有,所有," followed by the lab name, and
            // sends it URL-encoded together with the semester name.
            string pro = ddlGrade.Text + "," + ddlClass.Text + "," + rblLab.SelectedItem.Text;
            // Server.Transfer runs the print page within this request, so the browser's address
            // does not change.
            Server.Transfer("/sy/show/planprint.aspx?type=labplan&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e) {
            if (e.Row.RowType == DataControlRowType.DataRow) {
                // The row's previous background is saved in the page-global JavaScript variable c
                // and restored on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
