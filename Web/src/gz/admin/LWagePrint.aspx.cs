using System;
using GZ.BLL;
using GARTATRO.Model;

namespace Web.gz.admin
{
    public partial class LWagePrint : System.Web.UI.Page
    {
        Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg) Session["mg"];

            var staff = Server.UrlDecode(Request.QueryString["S"]);
            var department = Server.UrlDecode(Request.QueryString["D"]);
            var project = Server.UrlDecode(Request.QueryString["P"]);
            var printType = Request.QueryString["Pt"];
            var time1 = Convert.ToInt32(Request.QueryString["Dt1"]);
            var time2 = Convert.ToInt32(Request.QueryString["Dt2"]);
            
            GZWage wageBLL = new GZWage();

            switch (printType) {
                case "sum":
                    GridView1.DataSource = wageBLL.SelectWageSum(project, staff, department, time1, time2);
                    GridView1.DataBind();
                    lbTitle.Text = Session["company"].ToString() + time1.ToString() + "至" + time2.ToString() + Server.HtmlEncode(project) + "汇总表";
                    break;
                case "ave":
                    GridView1.DataSource = wageBLL.SelectWageAve(project, staff, department, time1, time2);
                    GridView1.DataBind();
                    lbTitle.Text = Session["company"].ToString() + time1.ToString() + "至" + time2.ToString() + Server.HtmlEncode(project) + "月平均数统计表";
                    break;
                default:
                    GridView1.DataSource = wageBLL.SelectWage(staff, department, time1, time2, project, 0, 0);
                    GridView1.DataBind();
                    lbTitle.Text = Session["company"].ToString() + Server.HtmlEncode(project) + "明细表";
                    break;
            }
        }
        
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            var width = 100 / e.Row.Cells.Count;
            for (var i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }
    }
}
