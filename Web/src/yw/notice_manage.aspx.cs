/*
 * Lists the signed-in user's notices in a paged grid, shows one notice in a detail view, and lets
 * the user create, edit or bulk-delete notices with attachments and a set of departments that may
 * read them. On the first request, Page_Load fills the department checkbox list from the user's
 * permissions and calls viewList to bind the grid; the add and bulk-delete handlers call viewList
 * again after they change data. Editing is started by the grid's Delete command, which loads a
 * notice into the form and puts its id in lbEditId, so btAddNotice_Click updates when that label
 * holds an id and inserts otherwise. Attachment names are stored as one string joined with '|',
 * and department names as one string joined with the full-width comma '，', or the literal "所有"
 * when every department is chosen. When the business layer reports a failure through strException,
 * the handler shows it as a browser alert and stops.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;

using GARTATRO.BLL;

using LS.Common;
using GARTATRO.Model;


namespace Web.yw
{
    public partial class notice_manage : System.Web.UI.Page
    {
        
        private LS_Login_Notice NoticeBLL = new LS_Login_Notice();
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private LS_Departmentandpost DepartmentandPostBLL = new LS_Departmentandpost();
        private LS_Allowpaging Allowpages = new LS_Allowpaging();
        private LS_Permission permissionBLL = new LS_Permission();

        private lspublic lspub = new lspublic();
        private mg mg = new mg();
        /// <summary>
        /// Page number read from the "Page" query string; a missing value converts to 0.
        /// </summary>
        private int nPage;
        /// <summary>
        /// Page size passed both to the notice query and to the pager builder.
        /// </summary>
        private int Record_Per_Page = 10;
        private DataSet ds = new DataSet();
        /// <summary>
        /// These strings are rebuilt on each request, because Web Forms creates a new page instance
        /// for every request; strFileIsSelected collects kept attachment names joined with '|'.
        /// </summary>
        private string strNoticetitle = "";
        private string strNoticecontent = "";
        private string strDepartment = "";
        private string strFileIsSelected = "";

        protected void Page_Load(object sender, EventArgs e)
        {

            // Setup runs only on the first GET. Postbacks rely on view state to keep the
            // department list and the grid.
            if (!Page.IsPostBack)
            {
                // Response.Redirect with one argument ends the response, so the cast below never
                // runs without a session value.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (mg)Session["mg"];

                // Permission rows for the user; their managedepartment column supplies the
                // departments this user may address. A reported error or an empty result sends the
                // user to desk.aspx.
                dsinfo = permissionBLL.selectPermission_staff(mg.mgid, "");
                if (dsinfo.strException != null)
                {
                    Response.Redirect("desk.aspx");
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    DataTable dtins = dsinfo.ds.Tables[0];
                    cblAddDepartment.DataSource = dtins;
                    // Only the text field is set, so each item's value equals its text, which the
                    // edit handler's FindByText lookups depend on.
                    cblAddDepartment.DataTextField = "managedepartment";

                    cblAddDepartment.DataBind();
                    // With exactly one department it is preselected and locked, and the select-all
                    // box is hidden because it would have nothing to choose.
                    if (cblAddDepartment.Items.Count == 1)
                    {
                        cblAddDepartment.Items[0].Selected = true;
                        cblAddDepartment.Enabled = false;
                        cbChoose_Department.Visible = false;
                    }
                    else
                    {
                        cbChoose_Department.Visible = true;
                        cblAddDepartment.Enabled = true;
                    }

                }
                else
                {
                    Response.Redirect("desk.aspx");
                }

                cblFileList.Items.Clear();
                nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());
                viewList();
            }

        }


        protected void btnQuery_Click(object sender, EventArgs e)
        {
            viewList();                 
        }

        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];

            // Title and content are HTML-encoded before storage; the detail view and the edit form
            // decode them again.
            strNoticetitle = Server.HtmlEncode(tbNoticetitle.Text.Trim());
            strNoticecontent = Server.HtmlEncode(content1.InnerText);


            //增加附件上传部分
            string FileLogName = lspub.filemappath() + "notice";
            // Checked uploads are kept and unchecked ones are deleted from the notice folder.
            // Example: a.doc checked, b.pdf unchecked, c.txt checked gives "a.doc|c.txt" and
            // removes b.pdf from disk.
            if (cblFileList.Items.Count > 0 && Directory.Exists(FileLogName))//文件名保存部门，多个文件名用|分割
            {
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        strFileIsSelected += cblFileList.Items[i].Text + "|";

                    }
                    else
                    {
                        File.Delete(FileLogName + "\\" + cblFileList.Items[i].Text);
                    }
                }
                strFileIsSelected = strFileIsSelected.TrimEnd(new char[] { '|' });
            }

            
            int nSelected;
            nSelected = 0;
            StringBuilder strB=new StringBuilder();
            // Joins the checked department texts with '，' and counts them, for the "all
            // departments" test below.
            for (int j = 0; j < cblAddDepartment.Items.Count; j++)
            {
                if(cblAddDepartment.Items[j].Selected)
                {

                    strB.Append(cblAddDepartment.Items[j].Text + "，");
                    nSelected++;
                }
            }
            
            // With no department checked, nothing is saved.
            if (nSelected == 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择可查阅的机构。')</script>");
                return;
            }

            dsinfo = DepartmentandPostBLL.selectdepartment();
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // If the checked count equals the total department count, the notice is stored as "所有"
            // instead of a list. Example: 3 of 3 checked gives "所有"; 2 of 3 gives "A，B".
            if (nSelected == dsinfo.ds.Tables[0].Rows.Count)
            {
                strDepartment = "所有";
            }
            else
            {

                strDepartment =strB.ToString().TrimEnd(new char[]{'，'});
            }



            if (!string.IsNullOrWhiteSpace(strNoticetitle))
            {
                // An empty lbEditId means create mode; otherwise it holds the id loaded by
                // GridView1_RowDeleting, and the row is updated.
                if (string.IsNullOrWhiteSpace(lbEditId.Text))
                {
                    trinfo = NoticeBLL.insnotice( strNoticetitle, strNoticecontent, strDepartment, mg.mgname, mg.mgid, rblView.Text, strFileIsSelected.Trim());
                }
                else
                {
                    trinfo = NoticeBLL.updatenotice( Convert.ToInt32(lbEditId.Text), strNoticetitle, strNoticecontent, strDepartment, mg.mgname, mg.mgid, rblView.Text, strFileIsSelected );
                }
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }

                // A row count of zero is reported as a failure, but the form is still reset below.
                if (trinfo.rowsnum > 0 )
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交成功。')</script>");
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交失败。')</script>");

                }

            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
                return;
            }
            // Rebinds the grid and returns the form to blank create mode; clearing lbEditId makes
            // the next submit an insert.
            viewList();
            tbNoticetitle.Text = "";
            content1.InnerHtml = "";
            lbFileNameList.Visible = false;
            cblFileList.Items.Clear();
            cblAddDepartment.ClearSelection();
            lbEditId.Text = "";
            cblAddDepartment.Enabled = true;
        }


        /// <summary>
        /// Fetches one page of this user's notices and binds them. A pager is built only when the
        /// total row count exceeds 10, and the delete-all button appears only when the grid has
        /// rows.
        /// </summary>
        private void viewList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];

            // Reads the page number again, so btnQuery_Click and the other postback handlers also
            // follow the current query string.
            nPage = Convert.ToInt32(Request.QueryString["Page"], mg.cu());

            dsinfo = NoticeBLL.selectnotice_Release(Record_Per_Page, nPage,mg.mgid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();

            if (dsinfo.dsrowscount > 10)
            {

                // The pager links point back to this page's own file name. Example: 25 rows at 10
                // per page are passed as 25, 10 and the current page.
                string strFrom = Path.GetFileName(Request.Path);
                allowpaging allows = Allowpages.AllowpageList(dsinfo.dsrowscount, Record_Per_Page, nPage, strFrom, "");

                allowpage.InnerHtml = allows.strHtml;
            }
            else
            {
                allowpage.InnerHtml = "";
            }

            if (GridView1.Rows.Count > 0)
            {
                
                    btDelAll.Visible = true;
            }
            else
            {
                btDelAll.Visible = false;
            }
            // Every rebind leaves the list panel showing and hides the detail view.
            Panel3.Visible = true;
            table_NoticeView.Visible = false;
           

        }

        /// <summary>
        /// Returns from the detail view to the list and blanks the detail labels.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            Panel3.Visible = true;
             table_NoticeView.Visible = false;
             lbNoticemanages.Text = "";
             lbNoticedate.Text = "";
             lbDepartment.Text = "";
        }

        /// <summary>
        /// Switches to the detail view for the clicked row. The notice id is taken from cell 1,
        /// which GridView1_RowCreated hides.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            Panel3.Visible = false;
            table_NoticeView.Visible = true;
            BulletedList1.Items.Clear();
            int intid = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString(mg.cu()), mg.cu());
            dsinfo = NoticeBLL.selectnotice(intid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            ds = dsinfo.ds;


            lbNoticemanages.Text = ds.Tables[0].Rows[0]["noticemanages"].ToString();
            lbNoticedate.Text = ds.Tables[0].Rows[0]["noticedate"].ToString();
            lbDepartment.Text = ds.Tables[0].Rows[0]["department"].ToString();
            viewbiaoti.InnerHtml = ds.Tables[0].Rows[0]["noticetitle"].ToString();
            // Content is decoded and set as InnerHtml so its markup renders; the title is shown as
            // stored.
            viewneirong.InnerHtml = Server.HtmlDecode(ds.Tables[0].Rows[0]["noticecontent"].ToString());
            // Each '|'-separated attachment name becomes a bulleted item that BulletedList1_Click
            // downloads.
            if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["attachment"].ToString()))
            {
                lbFujian.Visible = true;
                string[] strAttach = ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                for (int i = 0; i < strAttach.Length; i++)
                {
                    BulletedList1.Items.Add(strAttach[i]);

                }
            }
            else
            {
                lbFujian.Visible = false ;

            }
            
        }




        /// <summary>
        /// Adds a hover highlight that saves the row's colour in a script variable c and restores
        /// it on mouse-out, and left-aligns cell 1.
        /// </summary>
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                e.Row.Cells[1].Attributes.Add("style", "text-align:left");
                
            }
        }


        protected void btUpload_Click(object sender, EventArgs e)
        {
            // Hands the upload control and the file checkbox list to lspub.uploadfile with the
            // folder name "notice", then shows the file list label.
            lspub.uploadfile(FileUpload1, cblFileList, "notice");
            lbFileNameList.Visible = true;
        }

        /// <summary>
        /// Hides cell 1 in every row, header included, so the id stays readable from code without
        /// being displayed.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[1].Visible = false;

        }

        /// <summary>
        /// The header checkbox sets every row's CheckBox1 to its own state.
        /// </summary>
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

        /// <summary>
        /// For each checked row, deletes that notice's attachment files that exist, then its
        /// record. The first reported error alerts and stops the loop, leaving earlier deletions in
        /// place and the grid not rebound.
        /// </summary>
        protected void btDelAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    int intId = Convert.ToInt32(GridView1.Rows[i].Cells[1].Text.Trim(), mg.cu());
                    //删附件
                    dsinfo = NoticeBLL.selectnotice(intId);
                    // Files are removed only when the record exists and has a non-blank attachment
                    // list.
                    if (dsinfo.ds.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                    {
                        string FileDelName = lspub.filemappath() + "notice";
                        if (Directory.Exists(FileDelName))
                        {
                            string[] strAttach = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                            for (int j = 0; j < strAttach.Length; j++)
                            {
                                if (File.Exists(FileDelName + "\\" + strAttach[j]))
                                {
                                    File.Delete(FileDelName + "\\" + strAttach[j]);
                                }

                            }
                            
                        }

                    }
                    trinfo = NoticeBLL.delnotice(intId);
                    if (trinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                }
            }
            viewList();
        }

        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // Downloads the clicked attachment name from the notice folder.
            lspub.DownFile("notice\\", BulletedList1.Items[e.Index].Text, this.Page);
        }




        /// <summary>
        /// Handles request-validation errors, such as markup typed into a text box, by writing a
        /// message with a back link and clearing the error so the default error page is not shown.
        /// Other errors are left unhandled here.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }

        }

        /// <summary>
        /// Serves as the edit command: it loads the notice into the form instead of deleting it.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (mg)Session["mg"];

            dsinfo = NoticeBLL.selectnotice(Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[1].Text.ToString(mg.cu()).Trim(), mg.cu()));
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            ds = dsinfo.ds;
            // Only the notice's own manager may edit it; anyone else gets an alert and the form is
            // left unchanged.
            if (ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0]["managerid"].ToString() != mg.mgid)
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                return;
            }

            lbEditId.Text = ds.Tables[0].Rows[0]["id"].ToString();
            tbNoticetitle.Text = Server.HtmlDecode(ds.Tables[0].Rows[0]["noticetitle"].ToString());
            content1.InnerHtml = Server.HtmlDecode(ds.Tables[0].Rows[0]["noticecontent"].ToString());

            for (int j = 0; j < cblAddDepartment.Items.Count; j++)
            {
                cblAddDepartment.Items[j].Selected = false;
            }

            cblAddDepartment.ClearSelection();

            // "所有" checks every department; otherwise each '，'-separated name is matched by text,
            // and names no longer in the list are skipped.
            if(ds.Tables[0].Rows[0]["department"].ToString() == "所有")
            {
                for (int j = 0; j < cblAddDepartment.Items.Count; j++)
                {
                    cblAddDepartment.Items[j].Selected = true;
                }

            }
            else
            {

                string[] strdepartments = ds.Tables[0].Rows[0]["department"].ToString().Split(new char[] { '，' });
                for (int j = 0; j < strdepartments.Length; j++)
                {
                    if (cblAddDepartment.Items.FindByText(strdepartments[j]) != null)
                    {
                        cblAddDepartment.Items[cblAddDepartment.Items.IndexOf(cblAddDepartment.Items.FindByText(strdepartments[j]))].Selected = true;
                    }
                }
            }

            // Restores the view option from the noviceview column.
            rblView.Text = ds.Tables[0].Rows[0]["noviceview"].ToString();





            //增加附件。

            cblFileList.Items.Clear();
            // Existing attachments are listed already checked, so resubmitting keeps them unless
            // the user unchecks one, which btAddNotice_Click then deletes.
            if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["attachment"].ToString()))
            {
                lbFileNameList.Visible = true;
                string[] strAttach = ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });

                for (int i = 0; i < strAttach.Length; i++)
                {
                    cblFileList.Items.Add(strAttach[i]);
                    cblFileList.Items.FindByValue(strAttach[i]).Selected = true;

                }
            }





            // Puts the cursor in the title box so the loaded notice can be edited at once.
            Page.SetFocus("tbNoticetitle");
        }


        /// <summary>
        /// Select-all box: checking it checks every department and unchecking it clears all of
        /// them.
        /// </summary>
        protected void cbChoose_Department_CheckedChanged(object sender, EventArgs e)
        {
            if (cbChoose_Department.Checked)
            {
                for (int i = 0; i < cblAddDepartment.Items.Count; i++)
                {
                    cblAddDepartment.Items[i].Selected = true;
                }
            }
            else
            {
                cblAddDepartment.ClearSelection();
            }

        }

  

    }
}
