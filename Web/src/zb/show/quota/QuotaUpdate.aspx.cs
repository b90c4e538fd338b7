/*
 * Updates one quota by importing an Excel sheet in two steps. First load reads the quota id from
 * the query string and fills the year, title, total, used and remaining labels, which then carry
 * the quota's state into each postback. The first button saves, parses, previews and checks the
 * upload. Only when the rows are valid and their total fits the remaining amount does it park the
 * DataSet in Session["paper"] and show the second button. The second button writes that parked
 * set, reports the count and lists rejected rows.
 */
using GARTATRO.Model;
using System;
using System.Web.UI;
using System.Data;

namespace Web.zb.show.quota
{
    /// <summary>
    /// 指标变更
    /// </summary>
    public partial class QuotaUpdate : Page
    {
        private readonly ZB.BLL.ZBQuota ZBQuotaBLL = new ZB.BLL.ZBQuota();
        private readonly GARTATRO.BLL.LSPermission LSPermissionBLL = new GARTATRO.BLL.LSPermission();
        private readonly GARTATRO.BLL.LSXls xlsBLL = new GARTATRO.BLL.LSXls();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                // This check runs only on first load; postback handlers repeat it through
                // HasQuotaPermission.
                if (LSPermissionBLL.ExistStaff(mg.MgId, "资金指标") == false)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
                    return;
                }
                if (!string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    // ShowQutaInfo, GetRemain, both import steps and the list link all read the
                    // encoded id back from this label.
                    LbIouId.Text = Server.HtmlEncode(Request.QueryString["iouid"]);
                    ShowQutaInfo();
                }
            }
        }

        /// <summary>
        /// Page fields start fresh on each request, so this re-reads the session user. On failure
        /// it queues the alert-and-redirect script and returns false so the caller stops.
        /// </summary>
        private bool HasQuotaPermission()
        {
            var current = Session["mg"] as Mg;
            if (current != null && LSPermissionBLL.ExistStaff(current.MgId, "资金指标"))
            {
                return true;
            }
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>");
            return false;
        }

        private void ShowQutaInfo()
        {
            dsinfo = ZBQuotaBLL.SelectProjectIouId(LbIouId.Text);
            // A non-null StrException marks a failed lookup; its text becomes the alert and the
            // labels stay empty.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // With no matching row GetRemain is skipped, so the remaining label stays empty.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                LbYears.Text = dsinfo.Ds.Tables[0].Rows[0]["years"].ToString();
                LbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                LbSum.Text = dsinfo.Ds.Tables[0].Rows[0]["money"].ToString();
                GetRemain();
            }
        }

        private void GetRemain()
        {
            // Remaining is the quota total minus what QuotaSum reports as used; for example, a
            // total of 10000 with 2500 used gives 7500.
            var sum = ZBQuotaBLL.QuotaSum(LbIouId.Text);
            LbUsed.Text = sum.ToString();
            LbRemain.Text = (Convert.ToDecimal(LbSum.Text) - sum).ToString();
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtLoad1Click(object sender, EventArgs e)
        {
            if (!HasQuotaPermission())
            {
                btLoad2.Visible = false;
                return;
            }
            DivErr.InnerHtml = string.Empty;
            // The set parked by an earlier upload is dropped first, so a new file that fails a
            // check cannot leave an old one ready for the second step.
            Session.Remove("paper");
            btLoad2.Visible = false;
            string fileTypeStr = "";
            string fileStr = FileUpload1.FileName;
            if (string.IsNullOrWhiteSpace(fileStr))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请选择文件。')</script>");
                return;
            }
            int fileTypeNum = fileStr.LastIndexOf(".");
            if (fileTypeNum >= 0)
            {
                // The extension is taken from the last dot and lower-cased; for example,
                // "Plan.XLSX" gives ".xlsx".
                fileTypeStr = fileStr.Substring(fileTypeNum).ToLower();
                if (fileTypeStr != ".xls" && fileTypeStr != ".xlsx")
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('文件格式不正确，请上传EXCEL文件。')</script>");
                    return;
                }
            }
            string ffolder = LsC.FileMappath() + "temp";
            if (!System.IO.Directory.Exists(ffolder))
            {
                System.IO.Directory.CreateDirectory(ffolder);
            }
            // The saved name is the current 12-hour clock time plus the extension; for example,
            // 14:05:09 gives "020509.xlsx".
            string fFullName = ffolder + "\\" + DateTime.Now.ToString("hhmmss") + fileTypeStr;
            FileUpload1.SaveAs(fFullName);
            dsinfo = xlsBLL.UploadFileXls(fFullName);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // The preview is bound before the checks, so it still shows when they fail.
            GridView1.DataSource = dsinfo.Ds.Tables["all"];
            GridView1.DataBind();
            // An empty string from CheckDs means no errors; any other text is shown as HTML in
            // DivErr and stops the import.
            string msg = ZBQuotaBLL.CheckDs(dsinfo.Ds);
            if (msg != string.Empty)
            {
                DivErr.InnerHtml = msg;
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('EXCEL文件存在错误，请查看页面提示的错误信息。')</script>");
                return;
            }
            decimal sum = 0;
            // This sums the "金额" column. For example, rows of 1200.50 and 300 give 1500.50, which
            // is rejected against a remaining 1000, and nothing is parked.
            for (int i = 0; i < dsinfo.Ds.Tables["all"].Rows.Count; i++)
            {
                sum += Convert.ToDecimal(dsinfo.Ds.Tables["all"].Rows[i]["金额"].ToString());
            }
            lbRowsNum1.Text = "EXCEL文件中共有 " + dsinfo.Ds.Tables["all"].Rows.Count + " 行数据,金额合计" + sum + "元。";
            if (sum > Convert.ToDecimal(LbRemain.Text))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('导入项目总金额为" + sum + "元，不应大于" + LbRemain.Text + "元。')</script>");
                return;
            }
            // Parking the set in session is what hands it to BtLoad2Click; the second button
            // becomes visible only here.
            Session["paper"] = dsinfo.Ds;
            btLoad2.Visible = true;
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtLoad2Click(object sender, EventArgs e)
        {
            // The user is reloaded from session because its id and name are passed to UploadQuota.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (!HasQuotaPermission())
            {
                btLoad2.Visible = false;
                // Dropping the parked set means a later click cannot import it without repeating
                // the first step.
                Session.Remove("paper");
                return;
            }
            lbRowsNum1.Text = "";
            btLoad2.Visible = false;
            DataSet ds = (DataSet)Session["paper"];
            dsinfo = ZBQuotaBLL.UploadQuota(ds, Convert.ToInt32(LbYears.Text), LbIouId.Text, mg.MgId, mg.MgName);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                Session.Remove("paper");
                return;
            }
            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('共成功导入 '+'" + dsinfo.DsRowsCount.ToString(mg.Cu()) + "'+' 行。')</script>");
            btLoad2.Visible = false;
            Session.Remove("paper");
            // The remaining amount is recalculated after the write so it reflects the new used
            // total.
            GetRemain();
            //错误数据
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // The first table of the returned set replaces the preview in the grid.
                lbRowsNum1.Text = "导入错误 " + dsinfo.Ds.Tables[0].Rows.Count + " 行。见下表：";
                lbRowsNum1.Attributes.Add("style", "color :Red ; font-weight :bold ; font-size :16px");
                GridView1.DataSource = dsinfo.Ds;
                GridView1.DataBind();
            }
            else
            {
                GridView1.DataSource = null;
                GridView1.DataBind();
                lbRowsNum1.Text = "";
            }
        }

        protected void GridView1RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)
            {
                // On hover, the row's current background is saved in a script variable, and it is
                // restored on leave.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Each cell gets an integer share of the width; for example, 3 cells give 33% each,
            // for 99% in total.
            int fcellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + (fcellWidth).ToString(mg.Cu()) + "%");
            }
        }

        protected void LinkListAddClick(object sender, EventArgs e)
        {
            Response.Redirect("QuotaContent.aspx?IouId=" + LbIouId.Text);
        }
    }
}
