/*
 * Shows one semester plan or summary record, chosen by the "id" query value, and lets a reviewer
 * pass or return it and an administrator delete it. Page_Load runs only on the first request. It
 * sets whether the delete button is visible from the "type" query value, then calls show, which
 * loads the record into labels and stores its id in lbid and its category in lbCategories. The
 * button handlers read those two labels back on postback, so they depend on show having filled
 * them. A review updates the record's state and then writes a check entry, while a delete
 * transfers to a list page picked by category.
 */
using System;
using System.Linq;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Web.sy.show
{
    public partial class semester_plan_v : System.Web.UI.Page
    {
        /// <summary>
        /// dsinfo and trinfo hold the most recent query and command results, and each has a
        /// strException. When strException is not null, the handlers show it in an alert and stop.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Reassigned from Session["mg"] in each entry point, and a missing session value redirects
        /// the request.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Semester_plan sy_semester_planBLL = new SY.BLL.SY_Semester_plan();
        SY.BLL.SY_Check sy_checkBLL = new SY.BLL.SY_Check();
        SY.BLL.SY_Coursegrade sy_coursegradeBLL = new SY.BLL.SY_Coursegrade();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Only the exact value "admin" shows the delete button, and a missing type value
                // hides it.
                if (Server.UrlDecode(Request.QueryString["type"]) == "admin")
                {
                    btDel.Visible = true;
                }
                else
                {
                    btDel.Visible = false;
                }
                show();

            }

        }
        private void show()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // The id must be present and not empty. Otherwise the labels stay blank, and later
            // button clicks pass an empty lbid to the business calls.
            if (Server.UrlDecode(Request.QueryString["id"]) != "" && Request.QueryString["id"] != null)
            {

                // The query value is URL-decoded twice, so "%2541" becomes "%41" and then "A".
                lbid.Text = Server.UrlDecode(Server.UrlDecode(Request.QueryString["id"]));
                dsinfo = sy_semester_planBLL.selectSemester_plan(lbid.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The sycontents value is HTML-decoded and inserted as raw markup, so encoded
                    // text such as &lt;p&gt; renders as a paragraph element.
                    viewneirong.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["sycontents"].ToString());
                    lbBiaoti.Text = dsinfo.ds.Tables[0].Rows[0]["sytitle"].ToString();
                    // The review panel appears only when the state is "待审核" and type is "m", and
                    // failing either condition hides it.
                    if (dsinfo.ds.Tables[0].Rows[0]["state"].ToString() == "待审核" && Server.UrlDecode(Request.QueryString["type"]) == "m")
                    {
                        divCheck.Visible = true;
                    }
                    else
                    {
                        divCheck.Visible = false;
                    }
                    lbCategories.Text = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();
                    // jxjh and jxzj use one format with grade and class, so grade "3" and class
                    // "2" read "3年级2班". stjh and stzj show the grade column as the 社团 name, and
                    // any other category leaves lbInfo unchanged.
                    switch (lbCategories.Text)
                    {
                        case "jxjh":
                            lbInfo.Text = "学期:" + dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString() + " 学科：" + dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString() + " 班级：" + dsinfo.ds.Tables[0].Rows[0]["grade"]
                                .ToString() + "年级" + dsinfo.ds.Tables[0].Rows[0]["classname"].ToString() + "班 教师：" + dsinfo.ds.Tables[0].Rows[0]["teachername"].ToString();
                            break;
                        case "jxzj":
                            lbInfo.Text = "学期:" + dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString() + " 学科：" + dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString() + " 班级：" + dsinfo.ds.Tables[0].Rows[0]["grade"]
                                .ToString() + "年级" + dsinfo.ds.Tables[0].Rows[0]["classname"].ToString() + "班 教师：" + dsinfo.ds.Tables[0].Rows[0]["teachername"].ToString();
                            break;
                        case "stjh":
                            lbInfo.Text = "学期:" + dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString() + " 社团：" + dsinfo.ds.Tables[0].Rows[0]["grade"].ToString() + " 辅导教师：" + dsinfo.ds.Tables[0].Rows[0]["teachername"].ToString();
                            break;
                        case "stzj":
                            lbInfo.Text = "学期:" + dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString() + " 社团：" + dsinfo.ds.Tables[0].Rows[0]["grade"].ToString() + " 辅导教师：" + dsinfo.ds.Tables[0].Rows[0]["teachername"].ToString();
                            break;
                    }



                }

            }

        }


        /// <summary>
        /// For request validation failures on this page, writes a message with a back link and
        /// clears the error, so the request does not fall through to error handling. Other errors
        /// are left as they are.
        /// </summary>
        protected void Page_Error(object sender, System.EventArgs e)
        {
            //最后一次错误
            Server.GetLastError();
            if (System.Web.HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                System.Web.HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                //清除错误  
                System.Web.HttpContext.Current.Server.ClearError();
            }
        }

        protected void btCheck_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Reloads the record by the id in lbid, so the permission and state checks below use
            // the stored values at click time.
            dsinfo = sy_semester_planBLL.selectSemester_plan(lbid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Only the course's lead for that semester (sy_coursegrade.managerid) reviews the plan.
            if (dsinfo.ds.Tables[0].Rows.Count > 0 && !sy_coursegradeBLL.selectCoursegrade(dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString(),
                    dsinfo.ds.Tables[0].Rows[0]["coursecode"].ToString()).ds.Tables[0].AsEnumerable().Any(r => r["managerid"].ToString() == mg.mgid))
            {
                Response.Write("<script>alert('您没有审核权限。')</script>");
                // Response.End stops the request here, so a user who is not a manager gets no
                // state change and no check entry.
                Response.End();
            }
            // A record already in "完成" is not reviewed again, but the panel is still hidden at the
            // end.
            if (dsinfo.ds.Tables[0].Rows.Count > 0 && dsinfo.ds.Tables[0].Rows[0]["state"].ToString() != "完成")
            {
                string state = "完成";
                // Any selection other than "通过", including no selection, saves the record as "编辑".
                if (rblCheck.SelectedValue != "通过")
                {
                    state = "编辑";
                }
                trinfo = sy_semester_planBLL.update_state(lbid.Text, state);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // On a return, the record keeps "编辑" but the check entry logs "退回修改", while a pass
                // logs "完成" in both places.
                if (state != "完成")
                {
                    state = "退回修改";
                }
                // checkname stays empty if the category matches none of the four codes.
                string checkname = "";
                switch (lbCategories.Text)
                {
                    case "jxjh":
                        checkname = "教学计划审核";
                        break;
                    case "jxzj":
                        checkname = "教学总结审核";
                        break;
                    case "stjh":
                        checkname = "社团活动计划审核";
                        break;
                    case "stzj":
                        checkname = "社团活动总结审核";
                        break;
                }

                // Runs only after update_state succeeded, so if this insert reports an exception
                // the new state is already saved and only an alert follows.
                trinfo = sy_checkBLL.insPlancheck(checkname, dsinfo.ds.Tables[0].Rows[0]["semestername"].ToString(), dsinfo.ds.Tables[0].Rows[0]["coursename"].ToString(),
                    dsinfo.ds.Tables[0].Rows[0]["grade"].ToString(),
                    dsinfo.ds.Tables[0].Rows[0]["classname"].ToString(), state, tbChecknote.Text.Trim(), mg.mgid, mg.mgname);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }

            }
            // Also reached when the record was not found or was already complete, so every click
            // that avoids an early return closes the panel.
            divCheck.Visible = false;
        }

        protected void btDel_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Either role string anywhere in mgrank is enough, since the check is a substring
            // match.
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("教务管理员"))
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
            }
            // Deletes by lbid, which show filled on the first load and which the label's view
            // state keeps across postbacks.
            trinfo = sy_semester_planBLL.delSemestePlan_id(lbid.Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Server.Transfer runs the category's list page in the same request, so the browser
            // still shows this page's URL. An unknown category leaves this page to render.
            switch (lbCategories.Text)
            {
                case "jxjh":
                    Server.Transfer("/sy/admin/login_semester_plan.aspx");
                    break;
                case "jxzj":
                    Server.Transfer("/sy/admin/login_semester_sum.aspx");
                    break;
                case "stjh":
                    Server.Transfer("/sy/admin/login_st_semester_plan.aspx");
                    break;
                case "stzj":
                    Server.Transfer("/sy/admin/login_st_semester_sum.aspx");
                    break;
            }
        }
    }
}
