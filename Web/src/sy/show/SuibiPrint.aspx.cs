/*
 * Prints a teacher's essay list for one semester. It needs Session["mg"] and Session["company"];
 * the "type" query value picks club essays ("suibi_st", tag "stsb") or teaching essays ("suibi",
 * tag "jxsb"). "sem" names the semester and "pro" carries "category,teacher". The header labels
 * are filled from these values with HTML encoding, and the matching rows are bound to DataList1.
 * Any other type, a missing parameter or a malformed "pro" leaves the page unfilled.
 */
using System;
using GARTATRO.Model;

namespace Web.sy.show
{
    public partial class SuibiPrint : System.Web.UI.Page
    {
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly SY.BLL.SYSuibi sy_suibiBLL = new SY.BLL.SYSuibi();
        protected void Page_Load(object sender,EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            // Without a company name in session nothing is loaded.
            if (Session["company"] != null)
            {
                string type = Request.QueryString["type"];
                switch (type)
                {
                    case "suibi_st":
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string sem = Server.UrlDecode(Request.QueryString["sem"]);
                            // "pro" must split into exactly two parts, e.g. "G,T" gives grade G
                            // and teacher T; "G,T,X" returns with an empty page.
                            string[] strpro = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            if (strpro.Length != 2)
                            {
                                return;
                            }
                            string grade = strpro[0];
                            string tname = strpro[1];
                            // "stsb" is the same essay tag StTeacherCheck queries for club essays.
                            dsinfo = sy_suibiBLL.SelectSemesterPlanTeacher(sem, grade, tname, "stsb");
                            if (dsinfo.StrException != null)
                            {
                                //异常信息
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                return;
                            }
                            lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(sem) + "社团随笔列表";
                            lbbianhao.Text = "学期：" + Server.HtmlEncode(sem) + " 社团类别：" + Server.HtmlEncode(grade) + " 教师：" + Server.HtmlEncode(tname);
                            // Short date in the request thread's current culture.
                            lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                            DataList1.DataSource = dsinfo.Ds.Tables[0];
                            DataList1.DataBind();
                        }
                        break;
                    case "suibi":
                        if (Request.QueryString["pro"] != null && Request.QueryString["sem"] != null)
                        {
                            string sem = Server.UrlDecode(Request.QueryString["sem"]);
                            string[] strpro = Server.UrlDecode(Request.QueryString["pro"]).Split(',');
                            if (strpro.Length != 2)
                            {
                                return;
                            }
                            string kecheng = strpro[0];
                            string tname = strpro[1];
                            // Same lookup as above, but with the teaching-essay tag and the first
                            // part read as a subject.
                            dsinfo = sy_suibiBLL.SelectSemesterPlanTeacher(sem, kecheng, tname, "jxsb");
                            if (dsinfo.StrException != null)
                            {
                                //异常信息
                                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                                return;
                            }
                            lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(sem) + "教学随笔列表";
                            lbbianhao.Text = "学期：" + Server.HtmlEncode(sem) + " 学科：" + Server.HtmlEncode(kecheng) + " 教师：" + Server.HtmlEncode(tname);
                            lbDate.Text = "打印时间：" + System.DateTime.Now.ToShortDateString();
                            DataList1.DataSource = dsinfo.Ds.Tables[0];
                            DataList1.DataBind();
                        }
                        break;
                }
            }
        }
    }
}
