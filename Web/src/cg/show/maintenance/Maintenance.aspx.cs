/*
 * Shows one maintenance record, whose id comes from the "iouid" query string and is kept in
 * lbConid, and lists its detail entries in GridView1. Selecting a row switches from the add table
 * (tableAdd) to the view table (tableView), which shows that entry's title, content and attachment
 * links. The add form uploads files into cblFileList through cg_class. It saves a new entry whose
 * attachments are the checked files joined with "|", and the unchecked files are deleted. gvshow
 * always switches back to the add table, so each reload or save ends in the add view.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.cg.show.maintenance
{
    public partial class Maintenance : System.Web.UI.Page
    {
        lspublic lspub = new lspublic();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Maintenance maintenanceBLL = new CG.BLL.CG_Maintenance();
        CG.BLL.CG_Maintenancedetails MaintenancedetailsBLL = new CG.BLL.CG_Maintenancedetails();
        cg_class cg_class = new cg_class();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Without an id, the page only alerts and redirects to MaintenanceAdd. The title
                // and grid are never loaded.
                if (!string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    lbConid.Text = Request.QueryString["iouid"];
                    viewTitle();
                    gvshow();
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据读取异常');window.location.href='/cg/show/maintenance/MaintenanceAdd.aspx'</script>");
                }
            }
        }

        void viewTitle()
        {
            // The first row's title goes into lbConname. If there are no rows, the label keeps its
            // markup value.
            dsinfo = maintenanceBLL.selectMaintenance(lbConid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbConname.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
            }
        }

        void gvshow()
        {
            // The details are read by the record id held in lbConid, which persists across
            // postbacks.
            dsinfo = MaintenancedetailsBLL.selectMaintenancedetails(lbConid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            tableAdd.Visible = true;
            tableView.Visible = false;
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The first cell holds the detail id. RowCreated hides that column, but its text can
            // still be read here.
            string iouid = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = MaintenancedetailsBLL.selectMaintenancedetails_id(iouid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                tableView.Visible = true;
                tableAdd.Visible = false;
                BulletedList1.Items.Clear();
                DataTable dt = dsinfo.ds.Tables[0];
                viewbiaoti.InnerHtml = dt.Rows[0]["title"].ToString();
                // btAddNotice_Click stores the contents HTML-encoded, so they are decoded here
                // before being put into the div as markup.
                viewneirong.InnerHtml = Server.HtmlDecode(dt.Rows[0]["contents"].ToString());
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    // Attachments are stored as one "|"-joined string, as built in
                    // btAddNotice_Click. For example, "a.doc|b.pdf" becomes two list items.
                    string[] f = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < f.Length; i++)
                    {
                        BulletedList1.Items.Add(f[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
            }
        }

        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // The clicked file name is resolved inside the folder that cg_class.GetCgPath gives
            // for this record.
            lspub.DownFile(cg_class.GetCgPath(lbConid.Text), BulletedList1.Items[e.Index].Text, Page);
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the id column in every row type, including the header.
            e.Row.Cells[0].Visible = false;
        }

        /// <summary>
        /// Returns to the add form and clears the content shown for the previous entry.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            tableAdd.Visible = true;
            tableView.Visible = false;
            viewbiaoti.InnerHtml = "";
            viewneirong.InnerHtml = "";
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        string FileType = "wb";
        protected void btUpload_Click(object sender, EventArgs e)
        {
            // The uploaded file is added to cblFileList. The file list label is shown only once at
            // least one file is listed.
            cg_class.uploadfile(FileUpload1, cblFileList, lbConid.Text, FileType);
            if (cblFileList.Items.Count > 0)
            {
                lbFileNameList.Visible = true;
            }
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();
            // Only request validation errors are handled. Clearing the error lets the message and
            // back link stand in place of the error page, and every other exception is left
            // untouched.
            if (Context.Server.GetLastError() is HttpRequestValidationException)
            {
                Context.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                Context.Server.ClearError();
            }
        }

        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            string title = tbTitle.Text.Trim();
            // The title and content are HTML-encoded before saving. The view decodes only the
            // content.
            title = HttpUtility.HtmlEncode(title);
            string contest = content1.InnerText;
            contest = HttpUtility.HtmlEncode(contest);
            string Files = "";
            // A file that was chosen but not uploaded with btUpload is uploaded now, but only when
            // no file is listed yet.
            if (!string.IsNullOrWhiteSpace(FileUpload1.FileName) && cblFileList.Items.Count == 0)
            {
                cg_class.uploadfile(FileUpload1, cblFileList, lbConid.Text, FileType);
            }
            if (cblFileList.Items.Count > 0)
            {
                // Checked files are kept and joined with "|", while unchecked files are deleted.
                // For example, checked "a.doc" and "b.pdf" give "a.doc|b.pdf" after TrimEnd. This
                // runs before the title check below, so the deletions happen even when the insert
                // is refused.
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        Files += cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        cg_class.delFile(lbConid.Text, cblFileList.Items[i].Text);
                    }
                }
                Files = Files.TrimEnd('|');
            }
            // An entry is saved only when it has a non-blank title and a record id.
            if (!string.IsNullOrWhiteSpace(title) && !string.IsNullOrWhiteSpace(lbConid.Text))
            {
                trinfo = MaintenancedetailsBLL.insMaintenancedetails(lbConid.Text, title, contest, Files.Trim(), mg.mgid, mg.mgname);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }

                // The file list is cleared so the next entry starts without attachments. gvshow
                // then reloads the grid and shows the add form.
                cblFileList.Items.Clear();
                gvshow();
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有标题。')</script>");
                return;
            }

        }

        protected void ddlPm_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvshow();
        }

        protected void linkmaintenanceadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("MaintenanceAdd.aspx");
        }
    }
}
