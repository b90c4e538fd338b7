/*
 * Lets users who hold the "财务" (finance) permission review payments. The first request checks the
 * session user and that permission, then lists payments from the pay layer. Selecting a row admits
 * only a user recorded as a checker of that item, then shows its check history, payment details
 * and attachments. btTijiao records one decision for the opened payment, and btChecked records one
 * decision for each ticked row; both go through appcheck and then refresh the list. Fields are
 * rebuilt on every request, so handlers reload mg from Session["mg"] before using it, and every
 * business call overwrites dsinfo.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using GARTATRO.Model;

namespace Web.cg.show
{
    public partial class paycheck : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect with only a URL ends the response, so the lines below run
                    // only when a session user exists.
                    Response.Redirect("../../default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
                // A failed lookup and an empty result both lead to the same alert, which also
                // sends the browser to application.aspx.
                if (dsinfo.strException != null)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                // gvshow reads mg.mgid, so mg must be loaded from the session before it runs, and
                // each caller here does that.
                gvshow();
            }
        }

        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        private void gvshow()
        {
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            // Only the first permission row is read. A rank of "10" blocks the list with the same
            // message and redirect as Page_Load, and appcheck later passes this rank to
            // updatecheck.
            if (dsinfo.ds.Tables[0].Rows[0]["rank"].ToString() == "10")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                return;
            }
            
            // The two arguments go to the pay layer unchanged, and its result is bound as
            // returned.
            dsinfo = payBLL.select_state("all", "1");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            // The bulk-decision table is shown only when the list has rows, because it acts on
            // ticked rows.
            if (GridView1.Rows.Count > 0)
                tb_checdedmore.Visible = true;
            else
                tb_checdedmore.Visible = false;
            // Every refresh closes the detail panel, including the refresh that follows a submit.
            Panel1.Visible = false;
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The id is the rendered text of the row's second cell, and btChecked reads the same
            // cell for bulk decisions.
            string strApplicationid = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            dsinfo = checkBLL.selectCheck_iouid(strApplicationid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Access needs one check record whose checker value equals the user's mgid exactly.
            // With checkers "A" and "B", user "B" passes and the loop stops at that row.
            bool bCh = false;
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                if (dsinfo.ds.Tables[0].Rows[i]["checker"].ToString() == mg.mgid)
                {
                    bCh = true;
                    break;
                }
            }
            if (!bCh)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有审核权限')</script>");
                return;
            }
            // GridView2 shows the same check records that were just searched, as the item's
            // history.
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
            table_NoticeView.Visible = true;

            // The list is emptied before loading so a previous item's attachments do not remain,
            // even if the payment lookup below fails or finds nothing.
            BulletedList1.Items.Clear();

            dsinfo = payBLL.select_Payid(strApplicationid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                Panel1.Visible = true;
                DataTable dt = dsinfo.ds.Tables[0];
                viewbiaoti.InnerHtml = dt.Rows[0]["conname"].ToString();
                viewneirong.InnerHtml = Server.HtmlDecode(dt.Rows[0]["contents"].ToString());

                if (dt.Rows[0]["attachment"].ToString().Trim() != "")
                {
                    lbFujian.Visible = true;
                    string[] sArray = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < sArray.Length; i++)
                    {
                        BulletedList1.Items.Add(sArray[i]);
                    }
                }
                else
                {
                    lbFujian.Visible = false;
                }

                // lbPayid keeps this id across postbacks, and btTijiao submits its decision for
                // whatever id the label holds.
                lbPayid.Text = dt.Rows[0]["payid"].ToString();
                lbConid.Text = dt.Rows[0]["conid"].ToString();
                lbMoney.Text = dt.Rows[0]["money"].ToString();
            }
        }

        protected void btTijiao_Click(object sender, EventArgs e)
        {
            // The decision is the value selected in rblAudited, and the note is trimmed. gvshow
            // then rebinds the list and hides the panel.
            appcheck(lbPayid.Text, rblAudited.SelectedValue, tbChecknote.Text.Trim());
            gvshow();
        }

        /// <summary>
        /// Records one decision. It reloads the session user, looks up the user's finance rank from
        /// the first permission row, and passes the id, user, decision, note and rank to
        /// updatecheck. An error shows an alert, success shows nothing, and the caller refreshes
        /// the list.
        /// </summary>
        private void appcheck(string strAppiouid, string strAudited, string strChecknote)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }

            string strRank = dsinfo.ds.Tables[0].Rows[0]["rank"].ToString();

            trinfo = payBLL.updatecheck(strAppiouid, mg.mgid, strAudited, strChecknote, strRank);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // On mouseover the row's colour is saved in the page-global script variable c, and
                // on mouseout it is restored from c.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void btNoPass_Click(object sender, EventArgs e)
        {
        }

        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // The header box CheckBox2 sets every row's CheckBox1 to its own state. This needs a
            // header row and a CheckBox1 in each data row.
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

        protected void btDelAll_Click(object sender, EventArgs e)
        {
        }

        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // Files are read from the cg\application folder under the filemappath root, with the
            // clicked item's text as the name.
            string tPath = lspub.filemappath() + "cg\\application\\" + BulletedList1.Items[e.Index].Text;
            try
            {
                string strextName = "";
                string fileName = BulletedList1.Items[e.Index].Text;
                int extPos = fileName.LastIndexOf(".");
                string ContentType = "";
                if (extPos >= 0)
                {
                    // The extension comes from the last dot and is lowercased, so "scan.JPG" gives
                    // ".jpg" and image/jpeg. A name with no dot leaves ContentType empty, and
                    // unlisted extensions get application/octet-stream.
                    strextName = fileName.Substring(extPos).ToLower();
                    switch (strextName)
                    {
                        case ".doc":
                            ContentType = "application/msword";
                            break;
                        case ".docx":
                            ContentType = "application/msword";
                            break;
                        case ".xls":
                            ContentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            ContentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            ContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            ContentType = "application/pdf";
                            break;
                        case ".jpg":
                            ContentType = "image/jpeg";
                            break;
                        case ".gif":
                            ContentType = "image/gif";
                            break;
                        case ".png":
                            ContentType = "image/png";
                            break;
                        default:
                            ContentType = "application/octet-stream";
                            break;
                    }
                }
                // OpenOrCreate creates the file when it is absent, and in that case zero bytes are
                // sent.
                using (System.IO.FileStream sr = new System.IO.FileStream(tPath, System.IO.FileMode.OpenOrCreate))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = ContentType;
                    byte[] reads = new byte[sr.Length];
                    sr.Read(reads, 0, (int)sr.Length);
                    Response.BinaryWrite(reads);
                    Response.Flush();
                    // Response.End stops the page once the bytes are flushed, so no page markup
                    // follows the file.
                    Response.End();
                    sr.Close();
                    sr.Dispose();
                }
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        protected void Page_Error(object sender, EventArgs e)
        {
            // Only request-validation failures are handled: a message with a back link is written,
            // and ClearError suppresses the default error page. Other errors pass on unchanged.
            Exception exc = Server.GetLastError();
            // Handle specific exception.
            if (HttpContext.Current.Server.GetLastError() is HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        protected void btChecked_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("../../default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Each ticked row's id, read from the second cell, gets the bulk decision with an
            // empty note. appcheck repeats the session and permission lookups for every row, and
            // the list is rebound once after the loop.
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {
                    appcheck(GridView1.Rows[i].Cells[1].Text, rblAudited_more.SelectedValue, "");
                }
            }
            gvshow();
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            // This hides the history table and clears the title and contents. Panel1, the labels
            // and the attachment list keep their values until the next selection or refresh.
            table_NoticeView.Visible = false;
            viewbiaoti.InnerHtml = "";
            viewneirong.InnerHtml = "";
            // An empty string is an empty sequence of characters, so binding it leaves GridView2
            // with no rows.
            GridView2.DataSource = "";
            GridView2.DataBind();
        }
    }
}
