/*
 * Lets a business-staff user file a repair report on behalf of an employee. The page checks login
 * and category on every request, and a lookup by the entered text must match exactly one employee
 * before the report form appears. Submitting inserts the trouble text with that employee's number,
 * name and department. After a lookup or a submit the employee's past reports are listed with a
 * count, and a failure from any data call is shown as an alert and stops the step.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Web.m.wx
{
    public partial class manager_repairreport_staff : System.Web.UI.Page
    {
        private wx_class wx_class = new wx_class();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        WX.BLL.WX_Repair repairBLL = new WX.BLL.WX_Repair();

        /// <summary>
        /// 页面加载,校验登录与权限并设置标题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {

            // There is no IsPostBack check, so the login check, the category check and the title
            // run on every request, button postbacks included.
            if (Session["mg"] == null)
            {

                Response.Redirect("/m/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!string.Equals(wx_class.getstaffcategory(mg.mgid), "业务人员", StringComparison.Ordinal))
            {
                Response.Redirect("/m/main.aspx");
            }
            lbbiaoti.Text = Session["company"].ToString() + "网上报修系统";

        }

        /// <summary>
        /// 提交员工报修信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btAddGuestbook_Click(object sender, EventArgs e)
        {
            // 插入
            string trouble = TextBox1.Text.Trim();
            // The employee number, name and department come from labels that only a one-row lookup
            // in btStaff_Click fills, and the last two arguments are always empty strings.
            trinfo = repairBLL.insTouble(trouble, lbZhengjian.Text, lbName.Text, lbDepartment.Text, "", "");
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            // viewList must run before lbZhengjian is cleared, because it lists the history by
            // that label's number.
            viewList();
            PlEdit.Visible = false;
            lbZhengjian.Text = "";
            lbName.Text = "";
            lbDepartment.Text = "";
            TextBox1.Text = "";
            tbStaff.Text = "";
        }

        /// <summary>
        /// 显示历史记录列表
        /// </summary>
        private void viewList()
        {
            // Only the trimmed employee number is passed, with no date range.
            dsinfo = repairBLL.selectRepair(lbZhengjian.Text.Trim());
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();

            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                lbMessage.Text = "未查到记录。";
            }
            else
            {
                lbMessage.Text = "共查到" + dsinfo.ds.Tables[0].Rows.Count.ToString() + "条记录。";
            }
        }

        /// <summary>
        /// 输入员工智能卡,根据后台获取数据,显示员工基本信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btStaff_Click(object sender, EventArgs e)
        {
            dsinfo = staffBLL.selectstaff(tbStaff.Text.Trim());
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Exactly one row fills the labels and shows the form. Zero rows give the not-found
            // alert and two or more give the duplicate-name alert, and both cases hide the form.
            if (dsinfo.ds.Tables[0].Rows.Count == 1)
            {
                PlEdit.Visible = true;
                // Values are read from the first row by these column names, so the lookup result
                // must contain all three.
                lbZhengjian.Text = dsinfo.ds.Tables[0].Rows[0]["人员编号"].ToString();
                lbName.Text = dsinfo.ds.Tables[0].Rows[0]["姓名"].ToString();
                lbDepartment.Text = dsinfo.ds.Tables[0].Rows[0]["所属机构"].ToString();
                viewList();
            }
            else
            {
                PlEdit.Visible = false;
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {

                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到此员工。')</script>");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('有重名人员，请输入人员编号或智能卡查询。')</script>");
                }
            }
        }

        /// <summary>
        /// 回首页
        /// </summary>
        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }

        /// <summary>
        /// 退出
        /// </summary>
        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            // Clearing the session makes the login check send the user to the default page on any
            // later request.
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }

    }
}
