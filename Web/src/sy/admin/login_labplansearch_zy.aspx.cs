/*
 * Lists lab plans for rooms of kind "专业" by semester, grade and class, with Excel export, a print
 * view and a delete action on grid rows. A first request fills the room list, then the semester
 * list, whose step cascades through showGrade and showClass into viewlabplan. The dropdown events
 * re-enter that chain at their level. Deleting a row does not remove the plan through the plan
 * object. Instead it records a "取消" entry through labplanchangeBLL from the row's displayed cells,
 * then reruns the query, so the grid shows whatever the query returns afterwards.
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
    public class login_labplansearch_zy : System.Web.UI.Page {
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
        SY.BLL.SY_Labplanchange labplanchangeBLL = new SY.BLL.SY_Labplanchange();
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
            // Only a mgrank containing "超级管理员" or "教务管理员" gets past this check.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员")) {
                // A postback is cut off with Response.End, so no click or delete handler runs; a
                // first request just registers the script and returns with nothing bound.
                if (this.Page.IsPostBack) {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    Response.End();
                }
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }
            // Order matters: viewlabplan, at the end of the semester chain, needs the room that
            // viewLab selects.
            if (!this.Page.IsPostBack) {
                viewLab();
                showsemester();
            }
        }
        /// <summary>
        /// Binds rooms of kind "专业" and selects the first; if none are bound, the user is sent to
        /// room setup.
        /// </summary>
        void viewLab() {
            dsinfo = sy_labBLL.selectlab("专业");
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0) {
                rblLab.DataSource = dsinfo.ds.Tables[0];
                rblLab.DataTextField = "labname";
                rblLab.DataBind();
                if (rblLab.Items.Count > 0) {
                    rblLab.Items[0].Selected = true;
                }
            }
            if (rblLab.Items.Count == 0) {
                // Scripts here share the same type and empty key, so only the first one registered
                // in a request is emitted; this redirect therefore takes precedence over later
                // alerts.
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('请先设置专业教室。');window.location.href='login_lab.aspx'</script>");
                return;
            }
        }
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
                // The first semester with state "是" becomes the selection; item values equal their
                // texts, so setting Text selects the item by name.
                if (dsinfo.ds.Tables[0].Rows[i]["state"].ToString() == "是") {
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
        /// Grades come from the semester's classes, then from select_st rows, with "所有" inserted
        /// first so it is the default selection and showClass lists no single classes.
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
        /// Unless the grade is "所有", splits the first class row's classname on "、", so "1班、2班"
        /// gives two entries; "所有" is then inserted as the top entry.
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
            // No room means nothing to query, so this returns without a message; on a first
            // request viewLab has already queued the setup redirect.
            if (rblLab.Items.Count == 0) {
                return;
            }
            dsinfo = sy_labplanBLL.selectlab_lab_details(rblLab.SelectedItem.Text, ddlSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException != null) {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Export and print appear only when rows come back; otherwise the no-data text shows.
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
            // Queried again because dsinfo does not survive postbacks.
            dsinfo = sy_labplanBLL.selectlab_lab_details(rblLab.SelectedItem.Text, ddlSemester.Text, ddlGrade.Text, ddlClass.Text);
            if (dsinfo.strException == null) {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        protected void btPrintView_Click(object sender, EventArgs e) {
            // The print page gets grade, class and room joined by commas and URL-encoded, plus the
            // semester.
            string pro = ddlGrade.Text + "," + ddlClass.Text + "," + rblLab.SelectedItem.Text;
            Server.Transfer("/sy/show/planprint.aspx?type=labplan&pro=" + Server.UrlEncode(pro) + "&sem=" + Server.UrlEncode(ddlSemester.Text));
        }
        /// <summary>
        /// Records a cancellation for the clicked row instead of deleting it. The values are read
        /// from the rendered cells by position (1 to 6, 8 and 10) and from the Label1 control, so
        /// they depend on the grid's column order in the markup. Cells[4] must hold numeric text
        /// for Convert.ToInt16, or the conversion throws. The entry carries "取消", "管理员取消", and mgid
        /// and mgname from the Session["mg"] entry.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e) {
            // The session entry is checked again because this handler needs mgid and mgname for
            // the record.
            if (Session["mg"] == null) {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            trinfo = labplanchangeBLL.insLabplanchange(GridView1.Rows[e.RowIndex].Cells[2].Text, GridView1.Rows[e.RowIndex].Cells[3].Text, Convert.ToInt16(GridView1.Rows[e.RowIndex].Cells[4].Text, mg.cu()), "取消", GridView1.Rows[e.RowIndex].Cells[5].Text, GridView1.Rows[e.RowIndex].Cells[6].Text, ((Label)GridView1.Rows[e.RowIndex].FindControl("Label1")).Text, GridView1.Rows[e.RowIndex].Cells[10].Text, GridView1.Rows[e.RowIndex].Cells[1].Text, GridView1.Rows[e.RowIndex].Cells[8].Text, "管理员取消", "", mg.mgid, mg.mgname);
            // If recording fails, the error is shown and the grid is left unrefreshed.
            if (trinfo.strException != null) {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            viewlabplan();//重新查询，刷新
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e) {
            if (e.Row.RowType == DataControlRowType.DataRow) {
                // Hover highlight: the old background is held in the global variable c between
                // mouseover and mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
    }
}
