/*
 * Lets a signed-in user edit one purchase application, named by the iouid query value, and then
 * manage its line items. The first load checks the session user and fills the unit list. When an
 * iouid is given, it also fills the title and attachment checkboxes through show(), but only if
 * the stored staffid matches that user. Uploads save files under cg/application and list them
 * checked. Saving the title stores the checked names, deletes the files of unchecked ones, and
 * swaps to the item panel. Adding an item, deleting one and the final submit each re-read the
 * stored state and act only while it equals "编辑". showAppList recomputes the total kept in
 * lbCount.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GARTATRO.BLL;
using GARTATRO.Model;
using Model = GARTATRO.Model;

namespace Web.cg.show
{
    public partial class applicationedit : System.Web.UI.Page
    {
        private CG.BLL.CG_System cgsystemBLL = new CG.BLL.CG_System();
        private CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();
        /// <summary>
        /// dsinfo and trinfo are overwritten by each query or update call, and callers check
        /// strException before reading ds or rowsnum.
        /// </summary>
        private Model.datasetinfo dsinfo = new Model.datasetinfo();
        private Model.transitinfo trinfo = new Model.transitinfo();
        private LS_Public publicBLL = new LS_Public();
        private lspublic lspub = new lspublic();
        /// <summary>
        /// Holds the session user. It is set in Page_Load on the first load and in
        /// btAddNotice_Click, and show() reads mg.mgid, so show() must run after that assignment.
        /// </summary>
        private Model.mg mg = new Model.mg();
        /// <summary>
        /// Starts empty on each request, because each request gets a new page instance;
        /// btAddNotice_Click appends the checked file names to it.
        /// </summary>
        private string strFileIsSelected = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first GET. Postbacks keep the title, the checkbox list and the
            // labels through view state, including lbAppiouid, which later handlers use as the
            // application key.
            if (Page.IsPostBack == false)
            {

                //判断session是否已经丢失，丢失则跳转到登陆页面
                if (Session["mg"] == null)
                {
                    // Redirect ends the request here, so the cast below only runs when there is a
                    // session user.
                    Response.Redirect("/default.aspx");
                }
                //实例化用户
                mg = (Model.mg)Session["mg"];

                if (!string.IsNullOrWhiteSpace(Request.QueryString["iouid"]))
                {
                    lbAppiouid.Text = Request.QueryString["iouid"];
                    show();
                }
                else
                {
                    // No application data is loaded without an iouid, but showunit still runs
                    // below before the browser script navigates away.
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('数据读取异常');window.location.href='desk.aspx'</script>");
                }
                showunit();
            }
        }

        private void show()
        {
            // Loads the application row for lbAppiouid; if the query reports an error, it is shown
            // as an alert and no control is filled.
            dsinfo = applicationBLL.selectapplication_appiouid(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // If another staffid owns the row, a redirecting script is written and
                // Response.End stops the page, so that row's title and files are never rendered.
                if (dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString() != mg.mgid)
                {
                    Response.Write("<script>alert('这不是您的申请。');window.location.href='applicationserch.aspx'</script>");
                    Response.End();
                }
                tbTitle.Text = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                cblFileList.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    lbFileNameList.Visible = true;
                    // The attachment column is a '|'-joined list; for example "a.doc|b.pdf" gives
                    // two items, each added checked, so by default every file is kept.
                    string[] aFile = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < aFile.Length; i++)
                    {
                        cblFileList.Items.Add(aFile[i]);
                        // Items.Add(string) sets the same text and value, so FindByValue finds the
                        // new item; for a repeated name it returns the first match.
                        cblFileList.Items.FindByValue(aFile[i]).Selected = true;
                    }
                }
            }
        }

        protected void btAddNotice_Click(object sender, EventArgs e)
        {

            //判断session是否已经丢失，丢失则跳转到登陆页面
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (Model.mg)Session["mg"];

            // This is the same folder btUpload_Click writes to, with its root taken from
            // lspub.filemappath().
            string fileFolder = lspub.filemappath() + "cg/application";
            if (cblFileList.Items.Count > 0 && Directory.Exists(fileFolder))
            {
                for (int i = 0; i < cblFileList.Items.Count; i++)//添加文件名到字符串中的循环体部分 
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        strFileIsSelected += cblFileList.Items[i].Text + "|";
                    }
                }
                // Checked "a.doc" and "b.pdf" give "a.doc|b.pdf|", which is trimmed to
                // "a.doc|b.pdf". If nothing is checked, or the folder is missing, the list stays
                // empty and the stored attachment list is saved as empty.
                strFileIsSelected = strFileIsSelected.TrimEnd('|');
            }

            if (!string.IsNullOrWhiteSpace(tbTitle.Text))
            {
                // The state is read from storage on each click, so a request that arrives after
                // the application has left edit state is turned away.
                if (!string.Equals(applicationBLL.getState(lbAppiouid.Text), "编辑", StringComparison.Ordinal))
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('申请不是编辑状态。');window.location.href='applicationserch.aspx'</script>");
                    return;
                }

                // This three-argument overload stores the title and the attachment list for this
                // application.
                trinfo = applicationBLL.updateapplication(tbTitle.Text.Trim(), strFileIsSelected.Trim(), lbAppiouid.Text);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                // Files are deleted only after the update reports changed rows, so a failed save
                // leaves every file on disk.
                if (trinfo.rowsnum > 0)
                {
                    for (int i = 0; i < cblFileList.Items.Count; i++)
                    {
                        if (!cblFileList.Items[i].Selected && Directory.Exists(fileFolder))//删除文件系统中的文件
                        {
                            // The file of every unchecked item is removed, including files
                            // uploaded in this session and then unchecked.
                            File.Delete(fileFolder + "\\" + cblFileList.Items[i].Text);
                        }
                    }
                    // Hides the header form and shows the line-item panel, then fills that panel.
                    tbApp.Visible = false;
                    pnList.Visible = true;
                    lbTitle.Text = tbTitle.Text.Trim();
                    showAppList();
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('提交失败。')</script>");
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填入采购事由。')</script>");
            }
        }

        protected void btUpload_Click(object sender, EventArgs e)
        {
            string fileName3 = FileUpload1.FileName;
            publicBLL.Filename(fileName3);
            // Prefixes the client file name with the current time to the second, as
            // yyyyMMddHHmmss_, so "x.doc" uploaded in two different seconds gets two distinct
            // names.
            string lj = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + fileName3;
            string fileFolder = lspub.filemappath() + "cg/application";
            // The folder is created on demand, and btAddNotice_Click skips collecting names while
            // it does not exist.
            if (!Directory.Exists(fileFolder))
            {
                Directory.CreateDirectory(fileFolder);
            }
            string filePath = fileFolder + "\\" + lj;
            FileUpload1.SaveAs(filePath);
            // The new file appears checked, but the stored attachment list changes only when
            // btAddNotice_Click saves it.
            cblFileList.Items.Add(lj);
            cblFileList.Items.FindByValue(lj).Selected = true;
            lbFileNameList.Visible = true;
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();
            // Only request-validation failures, raised when posted input looks like markup, are
            // answered here. Clearing the error stops further error handling, and any other
            // exception passes on unchanged.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        private void showAppList()
        {
            double count = 0;
            dsinfo = applicationBLL.selectApplist(lbAppiouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                // Sums the total column of every item row; for example, totals of 12.5 and 30 give
                // 42.5. btCheck_Click reads the amount only from lbCount.
                count += Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i]["total"].ToString());
            }
            lbCount.Text = count.ToString();
            gvList.DataSource = dsinfo.ds;
            gvList.DataBind();
        }

        protected void btCheck_Click(object sender, EventArgs e)
        {
            if (!string.Equals(applicationBLL.getState(lbAppiouid.Text), "编辑", StringComparison.Ordinal))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('申请不是编辑状态。');window.location.href='applicationserch.aspx'</script>");
                return;
            }

            // Parses the amount last written by showAppList, which lbCount keeps across postbacks.
            // A sum of zero, as with no items, is refused below.
            double count = Convert.ToDouble(lbCount.Text);
            if (count > 0)
            {
                // This two-argument overload records the total for this application; on success
                // the user returns to the search page.
                trinfo = applicationBLL.updateapplication(lbAppiouid.Text, count);
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
                Response.Redirect("applicationserch.aspx");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('采购预估金额须大于0。')</script>");
            }
        }

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            if (!string.Equals(applicationBLL.getState(lbAppiouid.Text), "编辑", StringComparison.Ordinal))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('申请不是编辑状态。');window.location.href='applicationserch.aspx'</script>");
                return;
            }

            double number = 0;
            double price = 0;
            try
            {
                // Both values are parsed inside one try, so a bad value in either field shows one
                // message and inserts nothing.
                number = Convert.ToDouble(tbNumber.Text.Trim());
                price = Convert.ToDouble(tbPrice.Text.Trim());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('单价和数量请填入数字。')</script>");
                return;
            }

            // The unit comes from the drop-down that showunit fills.
            trinfo = applicationBLL.insapplist(lbAppiouid.Text, tbProject.Text.Trim(),
                    number, price, ddlUnit.Text, tbUser.Text.Trim());
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The inputs are cleared only after a successful insert, so a failed insert leaves
            // them in place for correction.
            tbProject.Text = "";
            tbNumber.Text = "";
            tbPrice.Text = "";
            tbUser.Text = "";
            showAppList();
        }

        protected void gvList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (!string.Equals(applicationBLL.getState(lbAppiouid.Text), "编辑", StringComparison.Ordinal))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('申请不是编辑状态。');window.location.href='applicationserch.aspx'</script>");
                return;
            }

            // The id of the row to delete is read from its first cell, which gvList_RowCreated
            // hides from display.
            trinfo = applicationBLL.delapplist(gvList.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            showAppList();
        }

        private void showunit()
        {
            // Lists units from the unit column. If the query fails or returns no rows, one default
            // unit is added, so the drop-down is never empty when btTijiao_Click reads it.
            dsinfo = cgsystemBLL.selectUnit();
            if (dsinfo.strException == null)
            {
                ddlUnit.DataSource = dsinfo.ds.Tables[0];
                ddlUnit.DataTextField = "unit";
                ddlUnit.DataBind();
            }
            if (ddlUnit.Items.Count == 0)
            {
                ddlUnit.Items.Add("个");
            }
        }

        protected void gvList_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Runs for every row type, header included, so the id column stays out of view on each
            // row.
            e.Row.Cells[0].Visible = false;
        }
    }
}
