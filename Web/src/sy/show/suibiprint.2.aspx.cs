/*
 * Builds a printable list of notes for one semester and teacher, chosen by query string. Nothing
 * loads unless the session holds both a user and a company name. Type "suibi_st" queries kind
 * "stsb", type "suibi" queries kind "jxsb", and any other type leaves the page unfilled. "pro"
 * must decode to exactly two comma-separated parts, which become the category and teacher
 * arguments. The labels show the values HTML-encoded, then the rows are bound to DataList1.
 */
using GARTATRO.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LS.Common;
namespace Web.sy.show
{
    public partial class suibiprint : System.Web.UI.Page
    {
        datasetinfo dsinfo = new datasetinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SY.BLL.SY_Suibi sy_suibiBLL = new SY.BLL.SY_Suibi();
        /// <summary>
        /// Runs on every request, postbacks included, so the list is rebuilt each time.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The session company name heads the title; without it, the labels and list stay
            // empty.
            if (Session["company"] != null)
            {
                string type = Request.QueryString["type"];
                if (type == "suibi_st")
                {
                    if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                    {
                        string sem = Server.UrlDecode(Request.QueryString["sem"]);
                        // "pro" of "X,Y" gives two parts; a comma inside either part gives three,
                        // and the page stays empty.
                        string[] strinfo = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                        if (strinfo.Length == 2)
                        {
                            dsinfo = sy_suibiBLL.select_Semester_Plan_teacher(sem, strinfo[0], strinfo[1], "stsb");
                            if (dsinfo.strException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                return;
                            }
                            // The query-string values are HTML-encoded before going into label
                            // text.
                            lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(sem) + "社团随笔列表";
                            lbbianhao.Text = "学期：" + HttpUtility.HtmlEncode(sem) + " 社团类别：" + HttpUtility.HtmlEncode(strinfo[0]) + " 教师：" + HttpUtility.HtmlEncode(strinfo[1]);
                            // The print date comes from the server clock in the server's short
                            // date format.
                            lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                            DataList1.DataSource = dsinfo.ds.Tables[0];
                            DataList1.DataBind();
                        }
                    }
                }
                else if (type == "suibi")
                {
                    if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                    {
                        string sem = Server.UrlDecode(Request.QueryString["sem"]);
                        string[] strinfo = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                        if (strinfo.Length == 2)
                        {
                            dsinfo = sy_suibiBLL.select_Semester_Plan_teacher(sem, strinfo[0], strinfo[1], "jxsb");
                            if (dsinfo.strException != null)
                            {
                                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                                return;
                            }
                            lbTitle.Text = Session["company"].ToString() + HttpUtility.HtmlEncode(sem) + "教学随笔列表";
                            lbbianhao.Text = "学期：" + HttpUtility.HtmlEncode(sem) + " 学科：" + HttpUtility.HtmlEncode(strinfo[0]) + " 教师：" + HttpUtility.HtmlEncode(strinfo[1]);
                            lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                            DataList1.DataSource = dsinfo.ds.Tables[0];
                            DataList1.DataBind();
                        }
                    }
                }

            }
        }
    }
}
