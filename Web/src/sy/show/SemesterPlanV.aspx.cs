/*
 * Shows one semester plan or summary record chosen by the id in the query string, lets a course
 * manager approve it or send it back, and lets an admin delete it. On the first request, Page_Load
 * checks the session user, shows the delete button only for type=admin, and calls Show, which
 * loads the record and fills the labels. Show stores the record id in lbid and the category code
 * in lbCategories. The check and delete handlers read those labels on postback, so both depend on
 * Show having run first. Every data call returns an info object whose StrException is non-null on
 * failure; that failure is shown as a client alert.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Data.SqlClient;
using System.Data;
using System.Web.Configuration;
using System.Security.Cryptography;
namespace Web.sy.show
{
    public partial class SemesterPlanV : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the record returned by SYSemesterPlan.Select; Ds.Tables[0] row 0 is the plan being
        /// shown.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Replaced from Session["mg"] at the start of each handler before its MgId, MgName,
        /// MgLogin or MgRank are read.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly SY.BLL.SYSemesterPlan sy_semester_planBLL = new SY.BLL.SYSemesterPlan();
        readonly SY.BLL.SYCheck sy_checkBLL = new SY.BLL.SYCheck();
        readonly SY.BLL.SYCoursegrade sy_coursegradeBLL = new SY.BLL.SYCoursegrade();
        private readonly LsClass LsC = new LsClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Show only runs on the first request; postbacks rely on the labels still holding what
            // Show put in them.
            if (!Page.IsPostBack)
            {
                // Response.Redirect(string) ends the response, so the cast below is not reached
                // without a session user.
                if (Session["mg"] == null)
                {

                    Response.Redirect("/Default.aspx");

                }
                mg = ((GARTATRO.Model.Mg)Session["mg"]);
                // Only the exact decoded value "admin" makes the delete button visible.
                if (Server.UrlDecode(Request.QueryString["type"]) == "admin")
                {
                    btDel.Visible = true;
                }
                else
                {
                    btDel.Visible = false;
                }

                Show();
            }
        }
        private void Show()
        {
            if (Session["mg"] == null)
            {

                Response.Redirect("/Default.aspx");

            }
            mg = ((GARTATRO.Model.Mg)Session["mg"]);
            // Show does nothing unless the id is present and not blank after one decode.
            if (!string.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"])) && Request.QueryString["id"] != null)
            {
                // The id is decoded twice, so a doubly encoded id arrives in clear; for example
                // "%2541" becomes "%41" and then "A".
                lbid.Text = Server.UrlDecode(Server.UrlDecode(Request.QueryString["id"]));
                dsinfo = sy_semester_planBLL.Select(lbid.Text);
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript
                        .RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" +
                            dsinfo.StrException + "')</script>");
                    return;
                }
                // When no row matches, the page stays empty and no message is shown.
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // The contents column is stored URL-encoded and is decoded straight into the
                    // element's HTML.
                    viewneirong.InnerHtml = HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
                    lbBiaoti.Text = dsinfo.Ds.Tables[0].Rows[0]["sytitle"].ToString();
                    // The review panel appears only when the state is exactly "待审核" and type is
                    // "m"; any other combination hides it.
                    if (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() == "待审核" && Server.UrlDecode(Request.QueryString["type"]) == "m")
                    {
                        divCheck.Visible = true;
                    }
                    else
                    {
                        divCheck.Visible = false;
                    }
                    // The category code chooses this info line, and later also the log title and
                    // the redirect target; an unknown code leaves lbInfo unchanged.
                    lbCategories.Text = dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString();
                    switch (lbCategories.Text)
                    {
                        case "jxjh":
                            // For example, grade "3" and classname "2" give "3年级2班".
                            lbInfo.Text = "学期:" + dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString() +
                              " 学科：" + dsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString() +
                               " 班级：" + dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString() + "年级" +
                               dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString() + "班 教师：" +
                               dsinfo.Ds.Tables[0].Rows[0]["teachername"].ToString();
                            break;
                        case "jxzj":
                            lbInfo.Text = "学期:" + dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString() +
                              " 学科：" + dsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString() +
                               " 班级：" + dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString() + "年级" +
                               dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString() + "班 教师：" +
                               dsinfo.Ds.Tables[0].Rows[0]["teachername"].ToString();
                            break;
                        case "stjh":
                            // Club categories put the grade column in the 社团 slot and leave out
                            // the course and class.
                            lbInfo.Text = "学期:" + dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString() +
                              " 社团：" + dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString() +
                               " 辅导教师：" +
                               dsinfo.Ds.Tables[0].Rows[0]["teachername"].ToString();
                            break;
                        case "stzj":
                            lbInfo.Text = "学期:" + dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString() +
                              " 社团：" + dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString() +
                               " 辅导教师：" +
                               dsinfo.Ds.Tables[0].Rows[0]["teachername"].ToString();
                            break;
                    }


                }
            }
        }
        /// <summary>
        /// Handles only request validation failures, such as markup in posted input, by writing a
        /// back link and clearing the error; other errors are left to normal handling.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception lastErrorWrapper = Server.GetLastError();
            Exception lastError = Context.Server.GetLastError();
            if (lastError is HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }

        protected void BtCheckClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {

                Response.Redirect("/admin/Default.aspx");

            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // The record is loaded again, so state, semester and course code come from the store
            // and not from the page.
            dsinfo = sy_semester_planBLL.Select(lbid.Text);
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript
                    .RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" +
                        dsinfo.StrException + "')</script>");
                return;
            }
            // Only the course's lead for that semester (sy_coursegrade.managerid) reviews the plan.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0 && !sy_coursegradeBLL.SelectCourseGrade(dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString(),
                    dsinfo.Ds.Tables[0].Rows[0]["coursecode"].ToString()).Ds.Tables[0].AsEnumerable().Any(r => r["managerid"].ToString() == mg.MgId))
            {
                // Response.End stops the page here, so an unauthorised user changes nothing. When
                // no row was found, this check is skipped, and the next block does nothing either.
                Response.Write("<script>alert('您没有审核权限。')</script>");
                Response.End();
            }
            // A record already in the "完成" state is not reviewed again; the panel is just hidden.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0 && dsinfo.Ds.Tables[0].Rows[0]["state"].ToString() != "完成")
            {
                string temp = "完成";
                // Any selection other than "通过", including no selection, puts the record back into
                // the "编辑" state.
                if (rblCheck.SelectedValue != "通过")
                {
                    temp = "编辑";
                }
                trinfo = sy_semester_planBLL.UpState(lbid.Text, temp);
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript
                        .RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" +
                            trinfo.StrException + "')</script>");
                    return;
                }
                // The log wording differs from the stored state: an approval logs "完成" and a
                // return logs "退回修改".
                if (temp != "完成")
                {
                    temp="退回修改";
                }
                string temp1 = "";
                // An unknown category leaves the log title empty.
                switch (lbCategories.Text)
                {
                    case "jxjh":
                        temp1 = "教学计划审核";
                        break;
                    case "jxzj":
                        temp1 = "教学总结审核";
                        break;
                    case "stjh":
                        temp1 = "社团活动计划审核";
                        break;
                    case "stzj":
                        temp1 = "社团活动总结审核";
                        break;
                }
                // The log is written after the state update, so if this insert fails, the state
                // change above has already been saved.
                trinfo = sy_checkBLL.InsPlanCheck(temp1, 
                    dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString(),
                    dsinfo.Ds.Tables[0].Rows[0]["coursecode"].ToString(),
                    dsinfo.Ds.Tables[0].Rows[0]["grade"].ToString(),
                    dsinfo.Ds.Tables[0].Rows[0]["classname"].ToString(), 
                    temp, tbChecknote.Text.Trim(),
                    mg.MgId, mg.MgName);
                if (trinfo.StrException != null)
                {
                    this.Page.ClientScript
                        .RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" +
                            trinfo.StrException + "')</script>");
                    return;
                }
            }
            // Reached after a successful review or for an already finished record; the error paths
            // return earlier and leave the panel visible.
            divCheck.Visible = false;
        }

        protected void BtDelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {

                Response.Redirect("/admin/Default.aspx");

            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Called with the page and the user's login and rank before the delete runs.
            LsC.PermissionsAdmin(Page, "教务", mg.MgLogin, mg.MgRank);
            trinfo = sy_semester_planBLL.DelId(lbid.Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript
                    .RegisterStartupScript(this.GetType(), "",
                    "<script>alert('" +
                        trinfo.StrException + "')</script>");
                return;
            }
            // After a successful delete, Server.Transfer hands the request to the list page for
            // the category and ends this page. An unknown code falls through, and the page renders
            // its old contents.
            string temp1 = lbCategories.Text;
            switch (temp1)
            {
                case "jxjh":
                    Server.Transfer("/sy/admin/LSemesterPlan.aspx");
                    break;
                case "jxzj":
                    Server.Transfer("/sy/admin/LSemesterSum.aspx");
                    break;
                case "stjh":
                    Server.Transfer("/sy/admin/LStSemesterPlan.aspx");
                    break;
                case "stzj":
                    Server.Transfer("/sy/admin/LStSemesterSum.aspx");
                    break;
            }
        }
    }
}
