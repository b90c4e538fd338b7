/*
 * Edits the check record named by the iouid query value. The user can upload, keep or drop
 * attachment files in a shared folder, add checkers, and save the record. showList fills the form
 * only when the record's managerid equals the session user's mgid, then showChecker binds the
 * checker list by conid. Uploaded files are added to cblFileList as selected. On save, selected
 * names are joined with '|' and unselected files are deleted from disk before updatepmcheck runs.
 * The labels lbCheckappid, lbConid and lbCategories carry the record's ids across postbacks, so
 * saving and adding checkers depend on showList having filled them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

using GARTATRO.BLL;
using GARTATRO.Model;

using CG.BLL;
using CG.Model;

namespace Web.cg.show
{
    public partial class pmcheckededit : System.Web.UI.Page
    {
        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();

        LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        lspublic lspub = new lspublic();

        mg mg = new mg();

        CG_Pmcheck pmcheckBLL = new CG_Pmcheck();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (mg)Session["mg"];

            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "项目");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            if (dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            if (!this.IsPostBack)
            {

                showList();
            }
        }

        protected void btAddNotice_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (mg)Session["mg"];

            // These label values come from showList and are kept across postbacks by the page, not
            // re-read from the database.
            string checkappid = lbCheckappid.Text;
            string conid = lbConid.Text;
            string categories = lbCategories.Text;
            // Title and body are HTML-encoded before storage; showList reverses the body with
            // Server.HtmlDecode when loading it.
            string conname = HttpUtility.HtmlEncode(tbConname.Text.Trim());
            string contents = HttpUtility.HtmlEncode(content1.InnerText);
            string attachment = "";
            // Same folder that btUpload_Click writes to, so list entries and files on disk refer
            // to the same names.
            string filepath = lspub.filemappath() + "cg/ys";
            // Example: items a.doc (checked), b.doc (unchecked), c.doc (checked) give attachment
            // "a.doc|b.doc" minus b, that is "a.doc|c.doc", and b.doc is removed from the folder.
            // With an empty list or a missing folder, attachment stays "".
            if (cblFileList.Items.Count > 0 && Directory.Exists(filepath))
            {
                for (int i = 0; i < cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        attachment = attachment + cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        File.Delete(filepath + "\\" + cblFileList.Items[i].Text);
                    }
                }
                // Removes the trailing separator; if nothing was selected the result is "".
                attachment = attachment.TrimEnd(new char[] { '|' });
            }
            string checkconclusionid = ddlState.Text;
            // The title was trimmed before encoding, so a whitespace-only title becomes "" and is
            // refused with an alert.
            if (conname != "")
            {
                trinfo = pmcheckBLL.updatepmcheck(lbCategories.Text, conname, contents, attachment, checkconclusionid, mg.mgid, mg.mgname, checkappid);
                if (trinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }

                // Leaves for the list page only after a successful update; on failure the form
                // stays as entered.
                Response.Redirect("pmchecked.aspx");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有标题。')</script>");
            }
        }

        private void showList()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (mg)Session["mg"];

            // Value set by pmcheckedadd's redirect after it inserts the record.
            string conid = Request.QueryString["iouid"];
            dsinfo = pmcheckBLL.selectPmcheck(conid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // With no matching record, nothing is filled and no message is shown.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Ownership check: only the manager stored on the record may load it into the
                // form.
                if (dsinfo.ds.Tables[0].Rows[0]["managerid"].ToString() == mg.mgid)
                {
                    lbCheckappid.Text = dsinfo.ds.Tables[0].Rows[0]["checkappid"].ToString();
                    lbConid.Text = dsinfo.ds.Tables[0].Rows[0]["conid"].ToString();
                    lbCategories.Text = dsinfo.ds.Tables[0].Rows[0]["categories"].ToString();
                    tbConname.Text = dsinfo.ds.Tables[0].Rows[0]["conname"].ToString();
                    // Decodes the body that btAddNotice_Click stored encoded.
                    content1.InnerHtml = Server.HtmlDecode(dsinfo.ds.Tables[0].Rows[0]["contents"].ToString());
                    cblFileList.Items.Clear();
                    if (dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim() != "")
                    {
                        lbFileNameList.Visible = true;

                        // Splitting on '|' mirrors the join in btAddNotice_Click. Each stored name
                        // is added already checked, so saving without changes keeps every
                        // attachment.
                        string[] strAttachment = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                        for (int i = 0; i < strAttachment.Length; i++)
                        {
                            cblFileList.Items.Add(strAttachment[i]);
                            cblFileList.Items.FindByValue(strAttachment[i]).Selected = true;
                        }
                    }
                    // The checker list is loaded only for the record's owner, after lbConid has
                    // been set.
                    showChecker();
                }
                else
                {
                    // Non-owners get an alert and are sent to bid.aspx by script; the form stays
                    // empty.
                    this.ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('此项不是您处理，您没有修改权限。');window.location.href='bid.aspx'</script>");
                }
            }
        }

        private void showChecker()
        {
            // Reads lbConid, so it shows nothing useful until showList has filled that label.
            dsinfo = pmcheckBLL.selectPmchecker(lbConid.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }


        protected void btUpload_Click(object sender, EventArgs e)
        {
            string clientFileName = FileUpload1.FileName;
            publicBLL.Filename(clientFileName);
            // The name gets a prefix accurate to the second (yyyyMMddHHmmss), then an underscore
            // and the client name. Two uploads of the same name in the same second therefore map
            // to one path.
            string newFileName = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + clientFileName;
            string filepath = lspub.filemappath() + "cg/ys";
            if (!Directory.Exists(filepath))
            {
                // The folder is created on first upload; btAddNotice_Click skips attachment
                // handling while it does not exist.
                Directory.CreateDirectory(filepath);
            }
            string newfile = filepath + "\\" + newFileName;
            FileUpload1.SaveAs(newfile);
            // Added as selected, so the file is kept on save unless the user unchecks it, in which
            // case it is deleted.
            cblFileList.Items.Add(newFileName);
            cblFileList.Items.FindByValue(newFileName).Selected = true;
            lbFileNameList.Visible = true;
        }

        /// <summary>
        /// Handles only request-validation errors, such as markup posted in a field. It writes a
        /// message with a back link and clears the error; other errors pass through unchanged.
        /// </summary>
        protected void Page_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();

            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            // Adds a checker under lbConid. On success, the list is rebound and the inputs are
            // cleared; on failure the inputs stay so the user can retry.
            trinfo = pmcheckBLL.insPmchecker(lbConid.Text, tbName.Text.Trim(), tbDepartment.Text.Trim(), tbPost.Text.Trim(), tbTel.Text.Trim());
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            showChecker();
            tbName.Text = "";
            tbDepartment.Text = "";
            tbPost.Text = "";
            tbTel.Text = "";
        }

        protected void linkpmcheckappadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("pmcheckappadd.aspx");
        }
        protected void linkpmcheckapplist_Click(object sender, EventArgs e)
        {
            Response.Redirect("pmcheckapplist.aspx");
        }
        protected void Linkpmcheckedadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("pmcheckedadd.aspx");
        }
        protected void Linkpmchecked_Click(object sender, EventArgs e)
        {
            Response.Redirect("pmchecked.aspx");
        }
    }
}
