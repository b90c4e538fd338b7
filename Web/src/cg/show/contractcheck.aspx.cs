/*
 * Lets a logged-in staff member review contracts that await their decision. The first load checks
 * the session, compares a value returned by OA01BLL with a fixed string, and requires at least one
 * "合同" permission row before gvshow lists the pending contracts. Selecting a row shows the
 * contract, its attachments and its review trail (showcheck) in pnApplist. btTijiao then submits
 * one decision through appcheck, and btChecked submits the same decision for every ticked row.
 * lbIouid carries the selected contract id across postbacks, and lbCheckerCount must be set before
 * dlCheck binds, because its ItemDataBound handler reads it.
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
using System.IO;
using GARTATRO.Model;

namespace Web.cg.show
{
    public partial class contractcheck : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_OA01 OA01BLL = new GARTATRO.BLL.LS_OA01();
        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        /// <summary>
        /// Shared result holder that every BLL call overwrites, so a method must copy the values it
        /// needs before it makes the next call (GridView1_SelectedIndexChanging reads its row
        /// before showcheck replaces dsinfo).
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        lspublic lspub = new lspublic();
        /// <summary>
        /// Holds an empty instance until an entry point reads Session["mg"], so mg.mgid only means
        /// something after that read.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // These checks and the first list bind run only on the first request; postbacks rely
            // on the grid's view state.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect(string) ends the request by default, so the cast below is
                    // not reached when the session is empty.
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                // Compares the strstaffnum returned by OA01yrfjkyrddeyg59 with a fixed string;
                // when they differ, the session is cleared and a client script sends the parent
                // frame to the quit page.
                if (OA01BLL.OA01yrfjkyrddeyg59().strstaffnum != "lsoafn3s07sd4sk3swk7wafosddaw4ahfcWFF8HGFAW3EAGHAWRdd17asd44d6gf5dfs9x1kfs3sddlg72wrfey8j7023v46g4h4h5frh21b356d7g8dfmr555g2fgg04ls5rre")
                {
                    Session.RemoveAll();
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/share/quit.htm'</script>");
                }

                // Both outcomes without permission (an exception string, or zero "合同" permission
                // rows) show the same alert and send the browser to application.aspx.
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "合同");
                if (dsinfo.strException != null)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    gvshow();
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有审核权限。');window.location.href='application.aspx'</script>");
                    return;
                }
            }
        }
        /// <summary>
        /// Switches to the list panel and loads the current staff member's contracts, passing an
        /// empty string as the second filter. It is called again after a batch review and after
        /// Back, so the list reflects the new states. The batch-review table is shown only when the
        /// grid has rows.
        /// </summary>
        private void gvshow()
        {
            pnApp.Visible = true;
            pnApplist.Visible = false;
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = contractBLL.selectcontract(mg.mgid, "");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
            if (GridView1.Rows.Count > 0)
            {
                tb_checdedmore.Visible = true;
            }
            else
            {
                tb_checdedmore.Visible = false;
            }
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 1 of the grid row holds the contract id; the id is stored in lbIouid so that
            // showcheck and btTijiao can still read it on later postbacks.
            lbIouid.Text = GridView1.Rows[e.NewSelectedIndex].Cells[1].Text;
            dsinfo = contractBLL.selectContract(lbIouid.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                pnApp.Visible = false;
                pnApplist.Visible = true;
                DataTable dt = dsinfo.ds.Tables[0];
                this.lbCompany.Text = dt.Rows[0]["company"].ToString();
                this.lbPrice.Text = dt.Rows[0]["price"].ToString();
                lbBiaoti.Text = dt.Rows[0]["conname"].ToString();
                BulletedList1.Items.Clear();
                // The attachment column holds file names separated by '|', e.g. "a.doc|b.pdf"
                // gives two items; a blank value leaves the list empty, and Split keeps empty
                // entries, so "a.doc||b.pdf" gives three.
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    string[] s = dt.Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int i = 0; i < s.Length; i++)
                    {
                        BulletedList1.Items.Add(s[i]);
                    }
                }
                // The department is kept on the page because appcheck passes it to updatecheck.
                this.lbDepartment.Text = dt.Rows[0]["department"].ToString();
                tableChecking.Visible = true;
                showcheck();
            }
        }
        /// <summary>
        /// Loads the "合同" review rows for the contract in lbIouid. The row count goes into
        /// lbCheckerCount before DataBind because dlCheck_ItemDataBound uses it to find the last
        /// reviewer.
        /// </summary>
        private void showcheck()
        {
            dsinfo = checkBLL.selectCheck(this.lbIouid.Text, "合同");
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbCheckerCount.Text = dsinfo.ds.Tables[0].Rows.Count.ToString();
            this.dlCheck.DataSource = dsinfo.ds;
            this.dlCheck.DataBind();
        }
        protected void btTijiao_Click(object sender, EventArgs e)
        {
            // rblAudited.SelectedValue is an empty string when no option is chosen; the trail is
            // redrawn afterwards so it shows the new decision.
            appcheck(lbIouid.Text, this.rblAudited.SelectedValue, this.tbChecknote.Text.Trim(), this.lbDepartment.Text);
            showcheck();
        }
        /// <summary>
        /// Records one decision: contract id, current staff id, decision, note, the "合同" category
        /// and the department go to updatecheck. On an error it shows an alert, but the review
        /// table is hidden in both cases. btChecked calls it once per ticked row.
        /// </summary>
        private void appcheck(string strAppiouid, string strAudited, string strChecknote, string strDepartment)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            trinfo = contractBLL.updatecheck(strAppiouid, mg.mgid, strAudited, strChecknote, "合同",strDepartment);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
            }
            tableChecking.Visible = false;
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Stores the row's current background in a page-level script variable c, which
                // onmouseout restores.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }

        }
        /// <summary>
        /// Sets CheckBox1 in every grid row to match the header's CheckBox2; each row is expected
        /// to contain a CheckBox1, because the FindControl result is cast and used directly.
        /// </summary>
        protected void CheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            //改变所有记录行上复选框的状态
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

        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // The file is looked up under the folder from filemappath() plus cg\ht\, using the
            // list item's text as the file name.
            string filePath = lspub.filemappath() + "cg" + "\\" + "ht" + "\\" + this.BulletedList1.Items[e.Index].Text;//路径
            try
            {
                string fileextension = "";//扩展名
                string filename_qzy = this.BulletedList1.Items[e.Index].Text;
                // LastIndexOf takes the part after the last dot, e.g. "Plan.V2.DOCX" gives ".docx"
                // and so application/msword; a name with no dot skips the switch and leaves the
                // content type as "".
                int filelen = filename_qzy.LastIndexOf(".");
                string setContentType = "";
                if (filelen >= 0)
                {
                    fileextension = filename_qzy.Substring(filelen).ToLower();
                    switch (fileextension)
                    {
                        case ".doc":
                            setContentType = "application/msword";
                            break;
                        case ".docx":
                            setContentType = "application/msword";
                            break;
                        case ".xls":
                            setContentType = "application/ms-excel";
                            break;
                        case ".xlsx":
                            setContentType = "application/ms-excel";
                            break;
                        case ".ppt":
                            setContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pptx":
                            setContentType = "application/vnd.ms-powerpoint";
                            break;
                        case ".pdf":
                            setContentType = "application/pdf";
                            break;
                        case ".jpg":
                            setContentType = "image/jpeg";
                            break;
                        case ".gif":
                            setContentType = "image/gif";
                            break;
                        case ".png":
                            setContentType = "image/png";
                            break;
                        default:
                            setContentType = "application/octet-stream";
                            break;
                    }
                }


                using (FileStream iStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    Response.Clear();
                    Response.Buffer = true;
                    Response.Charset = "GB2312";
                    // The name is URL-encoded so that non-ASCII file names survive in the
                    // Content-Disposition header.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(this.BulletedList1.Items[e.Index].Text));
                    Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                    Response.ContentType = setContentType;
                    // The whole file is read into one buffer with a single Read, with its length
                    // cast to int.
                    byte[] b = new byte[iStream.Length];
                    iStream.Read(b, 0, (int)iStream.Length);

                    Response.BinaryWrite(b);
                    Response.Flush();
                    Response.End();
                    iStream.Close();
                    iStream.Dispose();
                }
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('下载失败。')</script>");
            }
        }

        /// <summary>
        /// For each ticked row, applies the decision chosen in rblAudited_more with an empty note,
        /// taking the id from cell 1 and the department from cell 6. gvshow then rebinds the list.
        /// </summary>
        protected void btChecked_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            for (int i = 0; i < GridView1.Rows.Count; i++)
            {
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked)
                {                    
                    appcheck(GridView1.Rows[i].Cells[1].Text, rblAudited_more.SelectedValue, "", GridView1.Rows[i].Cells[6].Text);
                }

            }
            gvshow();

        }
        /// <summary>
        /// Returns to the list: clears the detail labels, empties the review trail by binding null,
        /// and reloads the grid.
        /// </summary>
        protected void btBack_Click(object sender, EventArgs e)
        {
            pnApp.Visible = true;
            pnApplist.Visible = false;
            lbIouid.Text = "";
            this.lbCompany.Text = "";
            this.lbPrice.Text = "";
            lbBiaoti.Text = "";
            dlCheck.DataSource = null;
            dlCheck.DataBind();
            gvshow();
        }
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides cell 6 in every created row, the header included; btChecked reads the
            // department from this same cell.
            e.Row.Cells[6].Visible = false;
        }

        /// <summary>
        /// Builds the status line for one reviewer. A decided row reads "name审核：decision，", adds
        /// "审核留言：note" when a note exists, then the review time. A pending row reads "等待name审核".
        /// Every row after the first gets an Image1 connector: shixian.png when decided, xuxian.png
        /// when pending. Image2 and plCheckOver are reset first, so they appear only on the last
        /// row, and only when that row is decided.
        /// </summary>
        protected void dlCheck_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            string shuoming = "";
            Label lbs = (Label)e.Item.FindControl("lbShow");
            Label cn = (Label)e.Item.FindControl("lbcheckername");
            Label cd = (Label)e.Item.FindControl("lbcheckdecided");
            Label cno = (Label)e.Item.FindControl("lbchecknote");
            Label ct = (Label)e.Item.FindControl("lbchecktime");
            Image img1 = (Image)e.Item.FindControl("Image1");
            Image img2 = (Image)e.Item.FindControl("Image2");
            Panel pl = (Panel)e.Item.FindControl("plCheckOver");
            img2.ImageUrl = "";
            pl.Visible = false;

            if (!string.IsNullOrWhiteSpace(cd.Text))
            {
                shuoming = cn.Text + "审核：" + cd.Text + "，";
                if (!string.IsNullOrWhiteSpace(cno.Text))
                {
                    shuoming = shuoming + "审核留言：" + cno.Text + " ";
                }
                shuoming = shuoming + "审核时间：" + ct.Text;
                if (e.Item.ItemIndex > 0)
                {
                    img1.ImageUrl = "/css/images/shixian.png";
                }
                // The last row is ItemIndex == count − 1, e.g. lbCheckerCount "3" means index 2;
                // this needs showcheck to have set the count before binding.
                if (e.Item.ItemIndex == (System.Convert.ToInt16(lbCheckerCount.Text) - 1))
                {
                    img2.ImageUrl = "/css/images/shixian.png";
                    pl.Visible = true;
                }
            }
            else
            {
                shuoming = "等待" + cn.Text + "审核";
                if (e.Item.ItemIndex > 0)
                {
                    img1.ImageUrl = "/css/images/xuxian.png";
                }
            }
            lbs.Text = shuoming;
        }


    }
}
