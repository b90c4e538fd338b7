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

    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Data.SqlClient;
    public partial class login_repairquery : System.Web.UI.Page
    {
        WX.BLL.WX_Repairdetails WX_RepairdetailsBLL = new WX.BLL.WX_Repairdetails();

        WX.BLL.WX_System wx_systemBLL = new WX.BLL.WX_System();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        GARTATRO.BLL.LS_xls xlsBLL = new GARTATRO.BLL.LS_xls();

        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        string strState = "";
        string strStaff = "";
        string strRepairman = "";
        string strDepartment;
        string strDateStar;
        string strDateEnd;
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
                dsinfo = departBLL.selectdepartment();
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                ddlDepartment.DataSource = dsinfo.ds.Tables[0];
                ddlDepartment.DataTextField = "department";
                ddlDepartment.DataBind();
                ddlDepartment.Items.Insert(0, "所有");



                dsinfo = wx_systemBLL.selectRepairman_category("维修人员");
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
                
                viewList();
            }
        }
        //查询报修统计记录列表
        protected void btnQuery_Click(object sender, System.EventArgs e)
        {
            if (rbl1.Text == "已申请" || rbl1.Text == "处理中" || rbl1.Text == "派发中")
            {
                ddlRepairman.Text = "所有";
            }
            try
            {
                dtDateStar = Convert.ToDateTime(date1.Text.Trim(), mg.cu());
                dtDateEnd = Convert.ToDateTime(date2.Text.Trim(), mg.cu());
            }
            catch (FormatException)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            TimeSpan ts = dtDateEnd - dtDateStar;
            //查询时间间隔不要超过1年
            if (ts.Days>366)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                return;
            }else
            {
                viewList();
            }
            
        }
        protected void btExcel_Click(object sender, System.EventArgs e)
        {
            try
            {
                dtDateStar = Convert.ToDateTime(date1.Text.Trim(), mg.cu());
                dtDateEnd = Convert.ToDateTime(date2.Text.Trim(), mg.cu());
                TimeSpan ts = dtDateEnd - dtDateStar;
                //查询时间间隔不要超过1年
                if (ts.Days>366)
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
            dsinfo = repairBLL.selectRepair_out(ddlDepartment.Text, tbStaff.Text.Trim(), rbl1.Text, ddlRepairman.SelectedValue, dtDateStar, dtDateEnd);
            if (dsinfo.strException == null)
            {
                lspub.DtToExcel(dsinfo.ds.Tables[0], this.Page);
            }
        }
        //查询报修记录 打印 转其他亚面
        protected void btPrintView_Click(object sender, System.EventArgs e)
        {
            strState = rbl1.SelectedValue;
            strRepairman = ddlRepairman.SelectedValue;
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;
            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();
            string strUrlPlace = "state=" + Server.UrlEncode(strState) + "&man=" + Server.UrlEncode(strRepairman) + "&staff=" + Server.UrlEncode(strStaff)
                + "&dep=" + Server.UrlEncode(strDepartment) + "&";
            Response.Redirect("login_repairprint.aspx?"+ strUrlPlace + "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=repairlist");
        }

        //查询列表
        private void viewList()
        {
            dsinfo = repairBLL.selectRepair(ddlDepartment.Text, tbStaff.Text.Trim(), rbl1.Text, ddlRepairman.SelectedValue, Convert.ToDateTime(date1.Text.Trim(), mg.cu()), Convert.ToDateTime(date2.Text.Trim(), mg.cu()));
            if (dsinfo.strException != null)
            {

                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbRowscountview.Text = "共查到" + dsinfo.ds.Tables[0].Rows.Count.ToString() + "条记录。";
                btDelAll.Visible = true;
                btExcel.Visible = true;
                btPrintView.Visible = true;
            }
            else
            {
                lbRowscountview.Text = "未查到记录。";
                btDelAll.Visible = false;
                btExcel.Visible = false;
                btPrintView.Visible = false;
            }
        }
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked)
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < GridView1.Rows.Count; i++)
                {
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }

        //删除所选 报修记录
        protected void btDelAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    //删除 报修单主表 附件表
                    trinfo = repairBLL.delid(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    trinfo = WX_RepairdetailsBLL.deltrouble(GridView1.Rows[i].Cells[1].Text.Trim());
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            viewList();
        }

        //单元格详情处理记录中，只显示部分
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //GridView 单元格内容超过30个字符后截取字符串用...来表示
                if (e.Row.Cells[6].Text.Length > 30)
                {
                    e.Row.Cells[6].Text = e.Row.Cells[6].Text.Substring(0, 30) + "...";
                }
                e.Row.Cells[6].Attributes.Add("style", "text-align:left");


                //当鼠标停留时更改背景色   
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                //当鼠标移开时还原背景色   
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[14].Visible = false;//pid字段隐藏
            e.Row.Cells[15].Visible = false;//folder字段隐藏
        }
        //查看报修记录明细
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            Label lb_Trouble = (Label)GridView1.Rows[e.NewSelectedIndex].Cells[6].FindControl("lb_Trouble");
            lbTrouble.Text = lb_Trouble.Text;
            lbDate.Text = GridView1.Rows[e.NewSelectedIndex].Cells[5].Text;
            string staffid = GridView1.Rows[e.NewSelectedIndex].Cells[14].Text.Trim();
            string attachment = GridView1.Rows[e.NewSelectedIndex].Cells[15].Text.Trim();
            if (String.IsNullOrWhiteSpace(staffid) == false && String.IsNullOrWhiteSpace(attachment) == false)
            {
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + staffid + "\\" + attachment);
            }
            else
            {
                Imagetitle.Visible = false;
            }
            viewdetails();
            plzong.Visible = false;
            PanelEdit.Visible = true;
            
        }
        protected void btBack_Click(object sender, System.EventArgs e)
        {
            plzong.Visible = true;
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            DataList1.DataSource = null;
            DataList1.DataBind();

            viewList();
        }
        //查看记录处理记录 信息
        private void viewdetails()
        {
            if (String.IsNullOrWhiteSpace(lbId.Text) == false)
            {
                dsinfo = WX_RepairdetailsBLL.selectRepairdetails(Convert.ToInt32(lbId.Text.Trim(), mg.cu()));
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.ds;
                DataList1.DataBind();

            }
        }
        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label folder = (Label)e.Item.FindControl("folder");
            Label attachment = (Label)e.Item.FindControl("attachment");
            System.Web.UI.WebControls.Image Image1 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image1");
            if (String.IsNullOrWhiteSpace(folder.Text) == false && String.IsNullOrWhiteSpace(attachment.Text) == false)
            {
                Image1.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "wx\\" + folder.Text + "\\" + attachment.Text);
            }
            else
            {
                Image1.Visible = false;
            }
        }
    }
}
