/*
 * Lets a signed-in staff member search contracts by name, company, year, manager and department,
 * open one contract's details with its attachments and check trail, and download an attachment.
 * Page_Load requires the "mg" session entry and the user's permission rows. On the first request
 * it fills the year, department and manager lists, and then gvshow runs the search with the
 * current filter values. ViewManager rebuilds the manager list for the chosen department and ends
 * by calling gvshow, so changing the department refreshes the grid. Selecting a grid row fills
 * Panel1 and binds dlCheck. dlCheck_ItemDataBound depends on lbCheckerCount being set before that
 * bind.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show
{
    public partial class contractsearch : System.Web.UI.Page
    {
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_System cgsystemBLL = new CG.BLL.CG_System();
        /// <summary>
        /// Holds the result of the most recent business-layer call. Every method reassigns it, so
        /// its contents are only meaningful right after the call that set it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The year list is built only once. On postbacks, view state keeps its items and
            // selection.
            if (!Page.IsPostBack)
            {
                showyears();
                // The match is by display text, so it depends on the "年" suffix that showyears
                // appends. If the current year is not listed, the first item stays selected.
                ListItem li = ddlYears.Items.FindByText(DateTime.Now.Year.ToString() + "年");
                if (li != null)
                {
                    this.ddlYears.SelectedIndex = this.ddlYears.Items.IndexOf(li);//"默认选中"项  
                }
            }
            // This runs on every request, including postbacks. Response.Redirect ends the request,
            // so no code below runs without a session.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid);
            // A failed permission lookup is treated as having no permission: the user sees an
            // alert and is sent to application.aspx.
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!Page.IsPostBack)
                {
                    // Each permission row adds the department it manages. A row with "所有" replaces
                    // the whole list with every department plus an "所有" item. For example, rows
                    // "A" then "所有" first add A, and then the list is cleared and rebuilt.
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        if (dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString() == "所有")
                        {
                            DdlDepartment.Items.Clear();
                            // This overwrites dsinfo with the department table, so the break below
                            // is required. Without it, the loop would go on reading department
                            // rows as if they were permission rows.
                            dsinfo = departBLL.selectdepartment();
                            DdlDepartment.DataSource = dsinfo.ds;
                            DdlDepartment.DataTextField = "department";
                            DdlDepartment.DataBind();
                            DdlDepartment.Items.Add("所有");
                            break;
                        }
                        DdlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString());
                    }
                    // ViewManager must run before the search, because ddlManager.SelectedValue is
                    // one of the search filters.
                    ViewManager();
                    gvshow();
                }
            }
            else
            {
                // Reached when the permission query succeeds but returns no rows.
                Response.Write("<script language=javascript>alert('您没有查询权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
        }
        /// <summary>
        /// Each year row becomes an item with text "&lt;year&gt;年" and value "&lt;year&gt;". The
        /// list is never left empty.
        /// </summary>
        private void showyears()
        {
            dsinfo = cgsystemBLL.selectYears();

            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        ListItem newli = new ListItem();
                        newli.Text = dsinfo.ds.Tables[0].Rows[i]["years"].ToString() + "年";
                        newli.Value = dsinfo.ds.Tables[0].Rows[i]["years"].ToString();
                        this.ddlYears.Items.Add(newli);
                    }
                }
            }
            // If the query fails or returns no years, the current year is offered as the only
            // year.
            if (ddlYears.Items.Count == 0)
            {
                ListItem newli = new ListItem();
                newli.Text = DateTime.Now.Year.ToString() + "年";
                newli.Value = DateTime.Now.Year.ToString();
                this.ddlYears.Items.Add(newli);
            }
            // Add(string) sets both text and value to "所有". That value is passed as the year
            // filter when this item is selected.
            this.ddlYears.Items.Add("所有");
        }
        private void gvshow()
        {
            tbName.Text.Trim();
            // The search uses the trimmed name and company boxes plus the selected values of the
            // three drop-downs. If ddlManager is empty, its SelectedValue is "".
            dsinfo = contractBLL.selectContractM(tbName.Text.Trim(), tbCom.Text.Trim(), ddlYears.SelectedValue, ddlManager.SelectedValue, DdlDepartment.SelectedValue);
            // On failure the grid keeps its previous binding, and the exception text is shown in a
            // script alert.
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // An empty result is still bound, which clears the grid, and then an alert is added.
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没查到合同。')</script>");
            }
            // Hides the details panel so a contract from an earlier search is not shown next to
            // the new results.
            Panel1.Visible = false;
        }
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The contract id comes from the text of the row's first cell, so column 0 of the grid
            // must be the id column.
            string conid = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            dsinfo = contractBLL.selectContract(conid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // If no contract is found, the panel and labels stay as they were.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                DataTable dt = dsinfo.ds.Tables[0];
                lbid.Text = dt.Rows[0]["conid"].ToString();
                lbTitle.Text = dt.Rows[0]["conname"].ToString();
                lbOtherid.Text = dt.Rows[0]["conotherid"].ToString();
                lbCompany.Text = dt.Rows[0]["company"].ToString();
                lbCorporate.Text = dt.Rows[0]["corporate"].ToString();
                lbConsigner.Text = dt.Rows[0]["consigner"].ToString();
                lbAddress.Text = dt.Rows[0]["address"].ToString();
                lbTel.Text = dt.Rows[0]["tel"].ToString();
                lbEmail.Text = dt.Rows[0]["email"].ToString();
                lbDepositbank.Text = dt.Rows[0]["depositbank"].ToString();
                lbBankaccount.Text = dt.Rows[0]["bankaccount"].ToString();
                lbBusinesslicense.Text = dt.Rows[0]["businesslicense"].ToString();
                // Cleared first so attachments from the previously viewed contract do not pile up.
                blFujian.Items.Clear();
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    // The attachment column stores file names joined by '|'. For example,
                    // "a.pdf|b.doc" gives two list items.
                    string[] flArr = dt.Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                    for (int i = 0; i < flArr.Length; i++)
                    {
                        blFujian.Items.Add(flArr[i]);
                    }
                }
                lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbSignname.Text = dt.Rows[0]["signname"].ToString();
                lbSigndate.Text = dt.Rows[0]["signdate"].ToString();
                lbEnddate.Text = dt.Rows[0]["enddate"].ToString();
                lbState.Text = dt.Rows[0]["state"].ToString();
                lbManager.Text = dt.Rows[0]["managerid"].ToString();
                lbManagername.Text = dt.Rows[0]["managername"].ToString();
                lbManagertime.Text = dt.Rows[0]["managerdate"].ToString();

                // Looks up the check records for this contract under the type "合同".
                dsinfo = checkBLL.selectCheck(conid, "合同");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // This must be set before dlCheck.DataBind, because dlCheck_ItemDataBound reads it
                // to find the last check step.
                lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
                dlCheck.DataSource = dsinfo.ds;
                dlCheck.DataBind();
            }
        }
        /// <summary>
        /// Only data rows get the hover effect. The old background is saved in the page-global
        /// JavaScript variable c and restored on mouseout.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        /// <summary>
        /// Hides the details panel and blanks every field. Binding a null source empties the check
        /// list.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {

            Panel1.Visible = false;
            lbid.Text = "";
            lbTitle.Text = "";
            lbOtherid.Text = "";
            lbCompany.Text = "";
            lbCorporate.Text = "";
            lbConsigner.Text = "";
            lbAddress.Text = "";
            lbTel.Text = "";
            lbEmail.Text = "";
            lbDepositbank.Text = "";
            lbBankaccount.Text = "";
            lbBusinesslicense.Text = "";
            blFujian.Items.Clear();
            lbPrice.Text = "";
            lbSignname.Text = "";
            lbSigndate.Text = "";
            lbEnddate.Text = "";
            lbState.Text = "";
            lbManager.Text = "";
            lbManagername.Text = "";
            lbManagertime.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
        }
        /// <summary>
        /// Re-runs the search with the current filters without rebuilding the manager list.
        /// </summary>
        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            gvshow();
        }
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            // The file path is the mapped root plus cg\ht\ plus the clicked item's text, which is
            // the stored attachment name.
            string htfj = lspub.filemappath() + @"cg\ht\" + blFujian.Items[e.Index].Text;
            try
            {
                string extension = "";
                string longfile = blFujian.Items[e.Index].Text;
                // The extension runs from the last dot and is lowercased. For example,
                // "Plan.v2.DOCX" gives ".docx" and "application/msword". A name with no dot leaves
                // the content type as an empty string.
                int i1 = longfile.LastIndexOf(".");
                string filetype = "";
                if (i1 >= 0)
                {
                    extension = longfile.Substring(i1).ToLower();
                    switch (extension)
                    {

                        case ".doc":
                            filetype = "application/msword";
                            break;
                        case ".docx":
                            filetype = "application/msword";
                            break;
                        case ".xls":
                            filetype = "application/ms-excel";
                            break;
                        case ".xlsx":
                            filetype = "application/ms-excel";
                            break;
                        case ".ppt":
                            filetype = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            filetype = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            filetype = "application/pdf";
                            break;
                        case ".jpg":
                            filetype = "image/jpeg";
                            break;
                        case ".gif":
                            filetype = "image/gif";
                            break;
                        case ".png":
                            filetype = "image/png";
                            break;
                        default:
                            filetype = "application/octet-stream";
                            break;
                    }
                }
                // The whole file is read into one buffer sized to its length before it is written
                // to the response.
                using (FileStream fs = new FileStream(htfj, FileMode.OpenOrCreate))    //using,保证出错后可以关闭文档
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded so non-ASCII names survive in the header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(blFujian.Items[e.Index].Text));
                    Response.ContentEncoding = Encoding.GetEncoding("GB2312");
                    Response.ContentType = filetype;
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, (int)fs.Length);
                    Response.BinaryWrite(buffer);
                    Response.Flush();
                    // Ends the page so no page markup follows the file bytes.
                    Response.End();
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch
            {
                // Any failure while opening or sending the file registers a "download failed"
                // alert.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        /// <summary>
        /// Builds each check step's text and its connector images. Decided steps read
        /// "name审核：decision，", an optional note, and then the time. Pending steps read "等待name审核".
        /// </summary>
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string checktext = "";
            Label lbShow = (Label)e.Item.FindControl("lbShow");
            Label lbcheckername = (Label)e.Item.FindControl("lbcheckername");
            Label lbcheckdecided = (Label)e.Item.FindControl("lbcheckdecided");
            Label lbchecknote = (Label)e.Item.FindControl("lbchecknote");
            Label lbchecktime = (Label)e.Item.FindControl("lbchecktime");
            Image Image1 = (Image)e.Item.FindControl("Image1");
            Image Image2 = (Image)e.Item.FindControl("Image2");
            Panel plCheckOver = (Panel)e.Item.FindControl("plCheckOver");
            // Reset for every item so that only the last decided step shows the trailing image and
            // plCheckOver.
            Image2.ImageUrl = "";
            plCheckOver.Visible = false;
            if (!string.IsNullOrWhiteSpace(lbcheckdecided.Text))
            {
                checktext = lbcheckername.Text + "审核：" + lbcheckdecided.Text + "，";
                if (!string.IsNullOrWhiteSpace(lbchecknote.Text))
                {
                    checktext = checktext + "审核留言：" + lbchecknote.Text + " ";
                }
                checktext = checktext + "审核时间：" + lbchecktime.Text;
                // The first step has no incoming connector, so Image1 is set only from index 1
                // onward.
                if (e.Item.ItemIndex > 0)
                {
                    Image1.ImageUrl = "/css/images/shixian.png";
                }
                // The last item has index count − 1. For example, with 3 checks, index 2 gets the
                // trailing image and plCheckOver, but only if that step is decided.
                if (e.Item.ItemIndex == Convert.ToInt16(lbCheckerCount.Text) - 1)
                {
                    Image2.ImageUrl = "/css/images/shixian.png";
                    plCheckOver.Visible = true;
                }
            }
            else
            {
                checktext = "等待" + lbcheckername.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    // A pending step uses xuxian.png as its incoming connector instead of
                    // shixian.png.
                    Image1.ImageUrl = "/css/images/xuxian.png";
                }
            }
            lbShow.Text = checktext;
        }
        /// <summary>
        /// Rebuilds the manager list for the new department. ViewManager also re-runs the search.
        /// </summary>
        protected void DdlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewManager();
        }

        private void ViewManager()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // If this query for the user and the selected department returns rows, the list offers
            // every staff member holding the "采购" permission in that department. Otherwise it
            // offers only the current user.
            dsinfo = permissioncategoriesBLL.selectPermissionAllStaff(mg.mgid, DdlDepartment.Text);
            if (dsinfo.strException == null)
            {
                // Cleared only when the first query succeeds. If it fails, the previous items
                // remain and the search below uses them.
                ddlManager.Items.Clear();
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo = permissioncategoriesBLL.selectPermission("采购", DdlDepartment.Text);
                    if (dsinfo.strException == null)
                    {
                        if (dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                            {
                                ListItem newli = new ListItem();
                                newli.Text = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString() + " " + dsinfo.ds.Tables[0].Rows[i]["staff"].ToString();
                                newli.Value = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString();
                                this.ddlManager.Items.Add(newli);
                            }
                            // "所有" is inserted at index 0, so it becomes the default selection. If
                            // no staff are returned, the list stays empty.
                            ddlManager.Items.Insert(0, "所有");
                        }
                    }
                }
                else
                {
                    // With no rows, the only manager choice is the current user, with text "id
                    // name" and value "id".
                    ListItem newli = new ListItem();
                    newli.Text = mg.mgid + " " + mg.mgname;
                    newli.Value = mg.mgid;
                    this.ddlManager.Items.Add(newli);
                }
            }
            // The grid is refreshed even when the permission queries fail.
            gvshow();
        }
    }
}
