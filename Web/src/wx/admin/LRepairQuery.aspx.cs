/*
 * Code-behind for an admin page that filters repair records and lists them in a grid, where the
 * user can export them to Excel, open a print view, delete checked records, or click a row to see
 * its details and images. Page_Load checks the session and permissions, fills the filter controls
 * on first load and runs the default query. Every query and button reads the same controls:
 * department, staff text, state radio list, repairman and the two date boxes. The data-layer
 * results land in the shared dsinfo/trinfo fields, and a non-null StrException on either aborts
 * the step with a browser alert.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using WX.BLL;
using GARTATRO.Model;

namespace Web.wx.admin 
{
    public partial class LRepairQuery : Page
    {
        readonly WXRepairDetails WX_RepairdetailsBLL = new WXRepairDetails();
        readonly WXSystem wx_systemBLL = new WXSystem();
        readonly WXRepair repairBLL = new WXRepair();
        Mg mg = new Mg();
        readonly LsClass LsC= new LsClass();
        /// <summary>
        /// Shared result holder that each data-layer call overwrites; its value only matters until
        /// the next call in the same request.
        /// </summary>
        DataSetInfo dsinfo = new DataSetInfo();
        TransitInfo trinfo = new TransitInfo();

        string strDepartment;
        string strState = "";
        string strStaff = "";
        string strRepairman = "";
        string strDateStar;
        string strDateEnd;
        /// <summary>
        /// Defaults cover the last day, but BtExcelClick overwrites both from the date boxes before
        /// using them.
        /// </summary>
        DateTime dtDateStar = DateTime.Now.AddDays(-1);
        DateTime dtDateEnd = DateTime.Now;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A page reached without a logged-in Mg object in session is sent back to the admin
            // start page.
            if (Session["mg"] == null) 
            {
                Response.Redirect("/admin/Default.aspx");
            }

            mg = (Mg)Session["mg"];
            // The permission check runs on every request, postbacks included, using the login and
            // rank of the session user.
            LsC.PermissionsAdmin(Page, "维修", mg.MgLogin, mg.MgRank);

            if (!Page.IsPostBack)
            {
                LsC.SetDepAll(ddlDepartment);

                // Only staff in the given category fill the repairman list, with staff names shown
                // and staff ids as values.
                dsinfo = wx_systemBLL.SelectRepairManCategory("维修人员");
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }

                ddlRepairman.DataSource = dsinfo.Ds.Tables[0];
                ddlRepairman.DataTextField = "staff";
                ddlRepairman.DataValueField = "staffid";
                ddlRepairman.DataBind();

                // Items.Insert with a string makes that string both the text and the value, so
                // choosing it passes this literal text as SelectedValue to the queries.
                ddlRepairman.Items.Insert(0, "所有");

                // The default range runs from one month ago to today, formatted with the culture
                // from mg.Cu() so later parsing with the same culture reads it back.
                date1.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd", mg.Cu());
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu());

                ViewList();
          }
        }

        /// <summary>
        /// 查询全部数据 单击
        /// </summary>
        protected void BtnQueryClick(object sender, EventArgs e)
        {
            try
            {
                // TimeSpan.Days drops the fractional day, so a 366-day span passes and a 367-day
                // span is rejected; an end date before the start gives negative days and is not
                // rejected here.
                if (Convert.ToDateTime(date2.Text.Trim(), mg.Cu()).Subtract(Convert.ToDateTime(date1.Text.Trim(), mg.Cu())).Days > 366)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                    return;
                }
            }
            catch (FormatException)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }
            ViewList();
        }

        /// <summary>
        /// 导到Excel 单击
        /// </summary>
        protected void BtExcelClick(object sender, EventArgs e)
        {
            try
            {
                // Parsed values are stored in the fields because SelectRepairOut below takes
                // DateTime arguments rather than the box text.
                dtDateStar = Convert.ToDateTime(date1.Text.Trim(), mg.Cu());
                dtDateEnd = Convert.ToDateTime(date2.Text.Trim(), mg.Cu());
                if (dtDateEnd.Subtract(dtDateStar).Days > 366)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('查询间隔不要超过一年。')</script>");
                    return;
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('时间格式不正确。')</script>");
                return;
            }

            // SelectRepairOut takes the same filters as SelectRepair in ViewList; if it reports an
            // error, nothing is exported and no alert is shown.
            dsinfo = repairBLL.SelectRepairOut(ddlDepartment.Text, tbStaff.Text.Trim(), rbl1.Text, ddlRepairman.SelectedValue, dtDateStar, dtDateEnd);
            if (dsinfo.StrException == null)
            {
                LsC.DtToExcel(dsinfo.Ds.Tables[0],Page);
            }
        }

        /// <summary>
        /// 打印预览 单击
        /// </summary>
        protected void BtPrintViewClick(object sender, EventArgs e)
        {
            strState = rbl1.SelectedValue;
            strRepairman = ddlRepairman.SelectedValue;
            strStaff = tbStaff.Text.Trim();
            strDepartment = ddlDepartment.Text;

            strDateStar = date1.Text.Trim();
            strDateEnd = date2.Text.Trim();

            // The four filter values are URL-encoded; the dates are appended as typed, and
            // PageType tells the print page which list to build.
            string url = "state=" + Server.UrlEncode(strState) + "&man=" + Server.UrlEncode(strRepairman) + "&staff=" + Server.UrlEncode(strStaff) + "&dep=" + Server.UrlEncode(strDepartment) + "&";
            Response.Redirect("LRepairPrint.aspx?" + url + "DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&PageType=repairlist");
        }

        /// <summary>
        /// 查询数据子程序
        /// </summary>
        private void ViewList()
        {
            // Dates are parsed here without a try block, so the callers validate the boxes first
            // (BtnQueryClick) or set them on first load.
            dsinfo = repairBLL.SelectRepair(ddlDepartment.Text, tbStaff.Text.Trim(), rbl1.Text, ddlRepairman.SelectedValue, Convert.ToDateTime( date1.Text.Trim(),mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu()));
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            // The delete, Excel and print buttons are shown only when rows exist, so those actions
            // are never offered on an empty result.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbRowscountview.Text = "共查到" + dsinfo.Ds.Tables[0].Rows.Count + "条记录。";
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

        /// <summary>
        /// 表头复选框发生状态改变时
        /// </summary>
        protected void CheckBox2CheckedChanged(object sender, EventArgs e)
        {
            // Every row's CheckBox1 is set to the header checkbox's new state.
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

        /// <summary>
        /// 删除所有选中  单击
        /// </summary>
        protected void BtDelAllClick(object sender, EventArgs e)
        {
            // Rows are read from the grid as bound last time, and cell 1 is taken as the repair
            // id.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    string repairid = GridView1.Rows[i].Cells[1].Text.Trim();
                    if (!string.IsNullOrWhiteSpace(repairid))
                    {
                        // Order per record: look up the repair to delete its attached file, delete
                        // the repair row, then delete each detail's file and finally the detail
                        // rows; files are removed before their rows so folder and attachment are
                        // still readable.
                        dsinfo = repairBLL.SelectRepairId(repairid);
                        if (dsinfo.StrException == null)
                        {
                            // Reads Rows[0], which assumes the lookup returned the repair; folder
                            // paths are relative under "wx\\".
                            LsC.DelFile("wx\\" + dsinfo.Ds.Tables[0].Rows[0]["folder"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["attachment"].ToString());
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            // On the first failure the loop stops: records handled earlier stay
                            // deleted and ViewList is skipped, so the grid keeps showing them
                            // until the next query.
                            return;
                        }
                        trinfo = repairBLL.DelId(repairid);
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }

                        dsinfo = WX_RepairdetailsBLL.Select(repairid);
                        if (dsinfo.StrException == null)
                        {
                            for (int index = 0; index < dsinfo.Ds.Tables[0].Rows.Count; index++)
                            {
                                LsC.DelFile("wx\\" + dsinfo.Ds.Tables[0].Rows[index]["folder"].ToString(), dsinfo.Ds.Tables[0].Rows[index]["attachment"].ToString());
                            }
                        }
                        else
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            return;
                        }
                        trinfo = WX_RepairdetailsBLL.DelTrouble(repairid);
                        if (trinfo.StrException != null)
                        {
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                            return;
                        }
                    }
                }
            }
            // Rebinds with the current filters so deleted records drop out of the grid.
            ViewList();
        }

        /// <summary>
        /// 绑定数据行时
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Long text in cell 6 is cut to its first 30 characters plus "...", so a
                // 45-character value becomes 33 characters.
                if (e.Row.Cells[6].Text.Length > 30)
                {
                    e.Row.Cells[6].Text = e.Row.Cells[6].Text.Substring(0, 30) + "...";
                }

                e.Row.Cells[6].Attributes.Add("style", "text-align:left");

                // The original background is kept in a page-wide script variable c so mouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // Row.Parent.Parent is the GridView, so clicking anywhere on the row posts back
                // "Select$index" and raises GridView1SelectedIndexChanging for that row.
                e.Row.Attributes["OnClick"] = ClientScript.GetPostBackEventReference(e.Row.Parent.Parent, "Select$" + e.Row.RowIndex);
            }
        }

        /// <summary>
        /// 创建数据行时
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cells 14 and 15 hold the folder and attachment names read by
            // GridView1SelectedIndexChanging; they are hidden from view, which assumes every row
            // has at least 16 cells.
            e.Row.Cells[14].Visible = false;
            e.Row.Cells[15].Visible = false;

            e.Row.Style.Add("word-break", "overflow-wrap");

            // Integer division over all cells, hidden ones included: with 16 cells each gets 100 /
            // 16 = 6 percent.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width + "%");
            }
        }

        /// <summary>
        /// 选中一行单击后
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Emits a call to the client-side doSubmit2 function, defined in the page markup,
            // along with the returned page.
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";

            lbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;

            Label l_Trouble = (Label)GridView1.Rows[e.NewSelectedIndex].Cells[6].FindControl("lb_Trouble");
            lbTrouble.Text = l_Trouble.Text;

            lbDate.Text = GridView1.Rows[e.NewSelectedIndex].Cells[5].Text;

            // Bound cell text is HTML-encoded and an empty cell holds "&nbsp;"; HtmlDecode turns
            // that into a non-breaking space, which Trim removes, so empty cells end up as empty
            // strings.
            string folder = Server.HtmlDecode(GridView1.Rows[e.NewSelectedIndex].Cells[14].Text).Trim();
            string attachment = Server.HtmlDecode(GridView1.Rows[e.NewSelectedIndex].Cells[15].Text).Trim();
            if (!string.IsNullOrWhiteSpace(folder)&& !string.IsNullOrWhiteSpace(attachment))
            {
                Imagetitle.Visible = true;
                // The image goes through /share/img.aspx with the full path built from
                // LsC.FileMappath(), "wx", folder and attachment, URL-encoded as one query value.
                Imagetitle.ImageUrl = "/share/img.aspx?imgurl="
                    + Server.UrlEncode( LsC.FileMappath() + "wx\\" + folder + "\\" + attachment)  ;
            }
            else
            {
                Imagetitle.Visible  = false;
            }
           
            // Runs after lbId is set, since ViewDetails uses that label as the repair id.
            ViewDetails();
        }

        /// <summary>
        /// 取消查看 单击
        /// </summary>
        protected void BtCClick(object sender, EventArgs e)
        {
            // Emits a call to the client-side btnclose function, then clears the detail labels and
            // unbinds the detail list.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";

            lbId.Text = "";
            lbDate.Text = "";
            lbTrouble.Text = "";
            DataList1.DataSource = null;
            DataList1.DataBind();
        }

        /// <summary>
        /// 查看详情
        /// </summary>
        private void ViewDetails()
        {
            // An empty id skips the query, leaving the detail list as it was.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = WX_RepairdetailsBLL.Select(lbId.Text.Trim());
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataList1.DataSource = dsinfo.Ds;
                DataList1.DataBind();
            }
        }

        /// <summary>
        /// 项绑定之后
        /// </summary>
        protected void DataList1ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label folder = (Label)e.Item.FindControl("folder");
            Label attachment = (Label)e.Item.FindControl("attachment");
            Image image1 = (Image)e.Item.FindControl("Image1");
            // Each detail item shows its image only when both its folder and its attachment label
            // are non-blank; otherwise the Image control is hidden.
            if (!string.IsNullOrWhiteSpace(folder.Text)&& !string.IsNullOrWhiteSpace(attachment.Text))
            {
                image1.ImageUrl  = "/share/img.aspx?imgurl=" + 
                    Server.UrlEncode(LsC.FileMappath() + "wx\\" + folder.Text + "\\" + attachment.Text);
            }
            else
            {
                image1.Visible  = false;
            }
        }
    }
}
