/*
 * Lets a staff member holding "项目" permission review pending acceptance applications. Page_Load
 * checks the session user and their permission row, then gvshow lists the applications in state
 * "1" for that row's categoriesid. Selecting a row checks that the user is a listed checker and
 * shows the application, its checker rows and its attachment names. A review is saved through
 * appcheck, either for the shown application or for every ticked row, and the list is rebuilt
 * afterwards. Every handler copies Session["mg"] into the shared mg field before gvshow or
 * appcheck read mg.mgid.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Text;
namespace Web.cg.show
{
    public partial class pmcheckappcheck : System.Web.UI.Page
    {
        
        /// <summary>
        /// Supplies the checker rows of type "验收" for an application; the user must be among them
        /// to open it.
        /// </summary>
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        /// <summary>
        /// One result holder shared by every query on the page; each call replaces it, so its
        /// strException and ds must be read right after the call that filled them.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Holds the result of the review update written by appcheck.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        lspublic lspub = new lspublic();
        /// <summary>
        /// A blank instance until a handler copies Session["mg"] into it; gvshow uses mg.mgid
        /// without reloading, so every path into gvshow sets this first.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        CG.BLL.CG_Pmcheckapp pmcheckappBLL = new CG.BLL.CG_Pmcheckapp();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs only on the first request; postbacks keep the grid through view state and
            // rebuild it only after an update.
            if (!Page.IsPostBack)
            {
                // Response.Redirect(url) ends the response, so the code below runs only when a
                // session user exists.
                if (Session["mg"] == null)
                {
                    Response.Redirect("../../default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Looks up the user's permission rows for the "项目" category; both a lookup error
                // and an empty result send the user back to application.aspx with the same alert.
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "项目");
                if (dsinfo.strException != null)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                gvshow();
            }
        }

        /// <summary>
        /// Rebuilds the pending list from the user's first permission row and shows the batch
        /// approval table only when that list has rows.
        /// </summary>
        private void gvshow()
        {
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "项目");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Only the first permission row counts, and its rank is compared as text, so exactly
            // "10" blocks reviewing here.
            if (dsinfo.ds.Tables[0].Rows[0]["rank"].ToString() == "10")
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                return;
            }
            // Asks for the applications of the user's category in state "1"; the grid lists
            // whatever this returns.
            dsinfo = pmcheckappBLL.select_state(dsinfo.ds.Tables[0].Rows[0]["categoriesid"].ToString(), "1");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // With no rows the batch table is hidden, so the bulk review button can't be used on
            // an empty list.
            if (GridView1.Rows.Count > 0)
            {
                tb_checdedmore.Visible = true;
            }
            else
            {
                tb_checdedmore.Visible = false;
            }
        }
        /// <summary>
        /// Cells[1] must hold the application id, so this depends on the column order in the grid
        /// markup.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            
            string strIouid = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            dsinfo = checkBLL.selectCheck_iouid(strIouid, "验收");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            bool flag = false;
            // Scans the checker rows and stops at the first whose checker equals the user's mgid;
            // no match means no access to this application.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.ds.Tables[0].Rows[i]["checker"].ToString() == mg.mgid)
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有审核权限')</script>");
                return;
            }
            // Binds the checker rows found above to the lower grid before the application details
            // load.
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            // Cleared first so the attachment names of an earlier selection are not left in the
            // list.
            BulletedList1.Items.Clear();
            dsinfo = pmcheckappBLL.selectPmcheckapp(strIouid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // When no application row comes back, the details panel keeps the visibility it
            // already had.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                DataTable dt = dsinfo.ds.Tables[0];
                lbCheckappid.Text = dt.Rows[0]["checkappid"].ToString();
                lbIouid.Text = dt.Rows[0]["conid"].ToString();
                lbCategories.Text = dt.Rows[0]["categories"].ToString();
                viewbiaoti.InnerHtml = dt.Rows[0]["conname"].ToString();
                // The stored contents are HTML-decoded and assigned as inner HTML, so they render
                // as markup rather than as text.
                viewneirong.InnerHtml = Server.HtmlDecode(dt.Rows[0]["contents"].ToString());
                if (dt.Rows[0]["attachment"].ToString().Trim() != "")
                {
                    lbFujian.Visible = true;
                    // Attachment names are kept as one '|'-separated string; for example
                    // "a.doc|b.pdf" gives two list items.
                    string[] names = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < names.Length; i++)
                    {
                        this.BulletedList1.Items.Add(names[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }
            }
        }
        /// <summary>
        /// Saves the review first, then rebinds the checker grid and the pending list, so both show
        /// the state after the update.
        /// </summary>
        protected void btTijiao_Click(object sender, EventArgs e)
        {
            appcheck(lbCheckappid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim());
            dsinfo = checkBLL.selectCheck_iouid(lbCheckappid.Text, "验收");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            gvshow();
        }
        /// <summary>
        /// A lookup or update error shows an alert and returns without throwing, so a caller
        /// looping over several rows goes on to the next one.
        /// </summary>
        private void appcheck(string strAppiouid,string strAudited,string strChecknote)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "项目");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // The rank from the first permission row is sent with every update.
            string strRank = dsinfo.ds.Tables[0].Rows[0]["rank"].ToString();
            trinfo = pmcheckappBLL.updatecheck(strAppiouid, mg.mgid, strAudited, strChecknote,strRank);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's previous colour is kept in the page-wide script variable c so
                // onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void btNoPass_Click(object sender, EventArgs e)
        {
           
        }
        /// <summary>
        /// The header checkbox sets CheckBox1 in every data row to its own state on postback.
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
        /// Streams the clicked attachment from the "cg\application\" folder under
        /// lspub.filemappath() and picks the content type from the file extension.
        /// </summary>
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            string path = lspub.filemappath() + "cg\\application\\" + BulletedList1.Items[e.Index].Text;
            try
            {
                string extension = "";
                string fileName = BulletedList1.Items[e.Index].Text;
                // LastIndexOf takes the final dot, so "plan.v2.pdf" gives ".pdf"; a name without a
                // dot leaves type empty.
                int index = fileName.LastIndexOf(".");
                string type = "";//存放MIME类型;

                if (index >= 0)
                {
                    // Lowercased so that ".PDF" and ".pdf" match the same case.
                    extension = fileName.Substring(index).ToLower();
                    switch (extension)
                    {
                        case ".doc":
                            type = "application/msword";
                            break;
                        case ".docx":
                            type = "application/msword";
                            break;
                        case ".xls":
                            type = "application/ms-excel";
                            break;
                        case ".xlsx":
                            type = "application/ms-excel";
                            break;
                        case ".ppt":
                            type = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            type = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            type = "application/pdf";
                            break;
                        case ".jpg":
                            type = "image/jpeg";
                            break;
                        case ".gif":
                            type = "image/gif";
                            break;
                        case ".png":
                            type = "image/png";
                            break;
                        default:
                            //其它二进制文件
                            type = "application/octet-stream";
                            break;
                    }
                }

                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Clears the page output already buffered so that only the file bytes are
                    // sent.
                    Response.Clear();
                    Response.Buffer = true;//存放在缓冲区
                    Response.Charset = "GB2312";
                    // The file name is URL-encoded so that it fits in the header value.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));

                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = type;       // 报头文件的 HTTP 内容类型
                    // The whole file is read into one array, whose length comes from the stream
                    // length cast to int.
                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                    Response.BinaryWrite(bytes);
                    Response.Flush();
                    Response.End();
                    fs.Close();
                    fs.Dispose();

                }
            }
            catch
            {
                // A missing file or any other failure in the block ends here with a single failure
                // alert.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }
        /// <summary>
        /// A request rejected by request validation, such as markup typed into the note box,
        /// becomes a short message with a back link; ClearError keeps the default error page from
        /// showing, and other errors pass through unchanged.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception LastError = Server.GetLastError();
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        /// <summary>
        /// Applies the choice in rblAudited_more with an empty note to each ticked row; each row
        /// goes through appcheck and its own permission lookup, and the details panel is hidden
        /// after the list is rebuilt.
        /// </summary>
        protected void btChecked_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    appcheck(GridView1.Rows[i].Cells[1].Text, rblAudited_more.SelectedValue,"");
                }
            }
            gvshow();
            Panel1.Visible = false;
        }
        /// <summary>
        /// Clears the details view; binding GridView2 to an empty string gives zero rows, which
        /// empties the checker grid.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            Panel1.Visible = false;
            lbIouid.Text = "";
            lbCategories.Text = "";
            lbCheckappid.Text = "";
            viewbiaoti.InnerHtml="";
            viewneirong.InnerHtml="";
            GridView2.DataSource = "";
            GridView2.DataBind();
        }
        
    }
}
