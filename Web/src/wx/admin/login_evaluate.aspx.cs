namespace Web.wx.admin
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    using System.Drawing.Imaging;
    using System.Data.SqlClient;
    public partial class login_evaluate : System.Web.UI.Page
    {
        WX.BLL.WX_System wx_systemBLL = new WX.BLL.WX_System();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        DateTime dtDateStar = DateTime.Now.AddDays(-1);
        DateTime dtDateEnd = DateTime.Now;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            if (mg.mgrank.Contains("超级管理员") == false && mg.mgrank.Contains("维修管理员") == false)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                Response.End();
                return;
            }

            if (Page.IsPostBack == false)
            {
                dsinfo = wx_systemBLL.selectRepairman_category();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                ddlRepairman.DataSource = dsinfo.ds.Tables[0];
                ddlRepairman.DataTextField = "staff";
                ddlRepairman.DataValueField = "staffid";
                ddlRepairman.DataBind();
                ddlRepairman.Items.Insert(0, "所有");

                date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
        }

        protected void btEvaluate_Click(object sender, EventArgs e)
        {
            //在过期之前点击评价按钮，默认评价好评
            dsinfo = wx_systemBLL.selectinfo();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                try{
                    var trinfo = repairBLL.updateRepair("所有", Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["daysgood"].ToString().Trim(), mg.cu()),"好评");
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    }
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('批量更新失败。')</script>");
                }
            }
            viewList();
        }
        //按钮报修记录查询列表
        protected void btnQuery_Click(object sender, System.EventArgs e)
        {
            viewList();
        }
        protected void btExcel_Click(object sender, System.EventArgs e)
        {
            try
            {
                dtDateStar = Convert.ToDateTime(date1.Text.Trim(), mg.cu());
                dtDateEnd = Convert.ToDateTime(date2.Text.Trim(), mg.cu());
                TimeSpan ts = dtDateEnd - dtDateStar;
                //查询时间间隔不要超过1年
                if (ts.Days > 366)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                    return;
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            dsinfo = repairBLL.selectEvaluate(ddlRepairman.SelectedValue, dtDateStar, dtDateEnd);
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        //打印
        protected void btPrintView_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("login_repairprint.aspx?man=" + Server.UrlEncode(ddlRepairman.SelectedValue) + "&DateStar=" + date1.Text.Trim()
                + "&DateEnd=" + date2.Text.Trim() + "&PageType=evaluate");
        }
        //查询列表
        private void viewList()
        {
            try
            {
                dtDateStar = Convert.ToDateTime(date1.Text.Trim(), mg.cu());
                dtDateEnd = Convert.ToDateTime(date2.Text.Trim(), mg.cu());
                TimeSpan ts = dtDateEnd - dtDateStar;
                //查询时间间隔不要超过1年
                if (ts.Days > 366)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                    return;
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            dsinfo = repairBLL.selectEvaluate(ddlRepairman.SelectedValue, dtDateStar, dtDateEnd);
            if (dsinfo.strException != null)
            {

                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                btExcel.Visible = true;
                btPrintView.Visible = true;

                //创建汇总列表柱形统计图
                string[] strX = new string[3];
                int[] intY;
                for (int i = 1; i < 4; i++)
                {
                    strX[i - 1] = dsinfo.ds.Tables[0].Columns[i].ColumnName;
                }
                intY = new int[3];
                for (int i = 1; i < 4; i++)
                {
                    //取得最后 汇总统计列
                    if (dsinfo.ds.Tables[0].Rows.Count == 1)
                    {
                        intY[i - 1] = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0][i].ToString(), mg.cu());
                    }
                    else
                    {
                        intY[i - 1] = Convert.ToInt32(dsinfo.ds.Tables[0].Rows[dsinfo.ds.Tables[0].Rows.Count - 1][i].ToString(), mg.cu());
                    }
                }
                Chart1.Series["Series1"].Points.DataBindXY(strX, intY);
                Chart1.Series[0].Label = "#AXISLABEL：#PERCENT ";
                Chart1.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
            }
            else
            {
                btExcel.Visible = false;
                btPrintView.Visible = false;
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //当鼠标停留时更改背景色   
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //当鼠标移开时还原背景色   
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        
    }
}
