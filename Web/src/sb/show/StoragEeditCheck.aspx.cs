/*
 * Shows the pending storage-edit records to a user who passes the SelectRows check, and applies
 * one approve or reject decision to all checked rows. GvShow loads and binds the pending list, and
 * it runs again after each audit. BtCheckedClick builds one audit text for the whole batch, then
 * looks up each checked row's edit record by the id in hidden cell 1. For approved picture edits,
 * it also deletes the old image files and moves the new ones into place under sb\s and sb\l before
 * UpdateStorageEdit records the result. Row handlers hide the id column and link picture cells to
 * an image viewer.
 */
using System;
using System.IO;
using System.Web.UI.WebControls;

namespace Web.sb.show{
    public partial class StoragEeditCheck : System.Web.UI.Page{
        private readonly SB.BLL.SBSystem sb_systemBLL = new SB.BLL.SBSystem();
        private readonly SB.BLL.SBStorage storageBLL = new SB.BLL.SBStorage();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Audit text for the current batch, reset to 审核通过 at the start of every BtCheckedClick.
        /// </summary>
        string strAudited = "";

        protected void Page_Load(object sender, EventArgs e){
            if (!Page.IsPostBack){
                if (Session["mg"] == null){
                    Response.Redirect("/Default.aspx");
                }

                mg = (GARTATRO.Model.Mg)Session["mg"];
                // The list is shown only when SelectRows returns a count above zero for this
                // user's MgId. Otherwise the user gets only an alert.
                if (sb_systemBLL.SelectRows(mg.MgId) > 0)  {
                    GvShow();
                }
                else{
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('您没有审核权限。')</script>");
                }
            }
        }

        private void GvShow(){
            dsinfo = storageBLL.SelectStorageEdit();
            if (dsinfo.StrException != null){
                // The exception text is shown in an alert and the grid is left unbound.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();

            // The bulk-audit table is shown only when there are rows to act on.
            if (GridView1.Rows.Count > 0){
                tb_checdedmore.Visible = true;
                lbMessage.Text = string.Empty;
            }
            else{
                tb_checdedmore.Visible = false;
                lbMessage.Text = "没有待审核的库存修改记录";
            }
        }

        protected void CheckBox2CheckedChanged(object sender, EventArgs e){
            // The header checkbox sets every row's CheckBox1 to its own state.
            if (((CheckBox)GridView1.HeaderRow.FindControl("CheckBox2")).Checked){
                for (int i = 0; i < GridView1.Rows.Count; i++){
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = true;
                }
            }
            else{
                for (int i = 0; i < GridView1.Rows.Count; i++){
                    ((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked = false;
                }
            }
        }

        protected void BtCheckedClick(object sender, EventArgs e){
            if (Session["mg"] == null){
                Response.Redirect("/Default.aspx");
            }

            // Fields are rebuilt on every request and Page_Load fills mg only on first load, so
            // this handler reads mg from the session again.
            mg = (GARTATRO.Model.Mg)Session["mg"];
            strAudited = "审核通过";
            // A rejection must have a reason. Without one, the handler alerts and updates nothing.
            if (rblAudited_more.SelectedValue == "审核未通过"){
                if (string.IsNullOrWhiteSpace(tbNoChecktext.Text)){
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请填写审核未通过原因。')</script>");
                    return;

                }
                // For example, the reason X gives "审核未通过，原因是：X".
                strAudited = rblAudited_more.SelectedValue + "，原因是：" + tbNoChecktext.Text.Trim();
            }
            for (int i = 0; i < GridView1.Rows.Count; i++){
                // Cell 1 holds the edit record id. Cell 2 is passed first to UpdateStorageEdit.
                // Cell 4 names the edited item, and 设备图片 marks a picture edit.
                if (((CheckBox)GridView1.Rows[i].FindControl("CheckBox1")).Checked){
                    string picturesNew = "";
                    if (GridView1.Rows[i].Cells[4].Text.Trim() == "设备图片"){
                        dsinfo = storageBLL.SelectStorageEditId(GridView1.Rows[i].Cells[1].Text.Trim());
                        if (dsinfo.StrException != null){
                            Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                            // Returning here skips the rest of the loop and GvShow. Rows already
                            // processed keep their updates.
                            return;
                        }
                        // Files move only when the batch is approved and the record is not already
                        // 审核通过, so approving it a second time does not repeat the file work.
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0 && strAudited == "审核通过" && !string.Equals(dsinfo.Ds.Tables[0].Rows[0]["checked"].ToString().Trim() , "审核通过", StringComparison.Ordinal)){
                            // The old image name is deleted from both the sb\s and sb\l folders.
                            LsC.DelFile("sb\\s", dsinfo.Ds.Tables[0].Rows[0]["projectcontentold"].ToString().Trim());
                            LsC.DelFile("sb\\l", dsinfo.Ds.Tables[0].Rows[0]["projectcontentold"].ToString().Trim());

                            string filenameS = LsC.FileMappath() + "sb\\s\\" + dsinfo.Ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim();
                            string filenameJ = LsC.FileMappath() + "sb\\l\\" + dsinfo.Ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim();
                            // Removes the character just before the last '_' or '.' in the new
                            // file name. For example, "p1.jpg" has its '.' at index 2, so index 1
                            // is removed, giving "p.jpg".
                            picturesNew = dsinfo.Ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim().Remove(dsinfo.Ds.Tables[0].Rows[0]["projectcontentnew"].ToString().Trim().LastIndexOfAny("_.".ToCharArray()) - 1, 1);
                            // The staged file is moved only if it exists. DelFile is called on the
                            // target name first because FileInfo.MoveTo throws when the
                            // destination already exists.
                            if (File.Exists(filenameS)){
                                LsC.DelFile("sb\\s", picturesNew);
                                FileInfo fiS = new FileInfo(filenameS);
                                fiS.MoveTo(LsC.FileMappath() + "sb\\s\\" + picturesNew);
                            }

                            if (File.Exists(filenameJ)){
                                LsC.DelFile("sb\\l", picturesNew);
                                FileInfo fiS = new FileInfo(filenameJ);
                                fiS.MoveTo(LsC.FileMappath() + "sb\\l\\" + picturesNew);
                            }

                        }
                    }
                    else{
                        // The grid shows category/location names; the stored new value (number/id) is applied.
                        dsinfo = storageBLL.SelectStorageEditId(GridView1.Rows[i].Cells[1].Text.Trim());
                        if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0){
                            picturesNew = dsinfo.Ds.Tables[0].Rows[0]["projectcontentnew"].ToString();
                        }
                    }

                    // For picture edits whose files were not moved (rejected or already approved),
                    // picturesNew is still "". For other edits it holds the stored new value, or
                    // "" if the lookup failed.
                    storageBLL.UpdateStorageEdit(GridView1.Rows[i].Cells[2].Text.Trim(), GridView1.Rows[i].Cells[4].Text.Trim(), picturesNew,
                        strAudited, mg.MgId, mg.MgName, GridView1.Rows[i].Cells[1].Text.Trim());
                }
            }

            // Reloads the pending list so the rows just audited drop out of view.
            GvShow();
        }

        /// <summary>
        /// 隐藏第二列编号并设置列宽。
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e){
            // Hides cell 1, the record id, in every row including the header. BtCheckedClick reads
            // that cell's text.
            e.Row.Cells[1].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // For example, 8 cells give 100 / 8 = 12, so each cell gets width 12%.
            int span = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++){
                e.Row.Cells[i].Attributes.Add("style", "width:" + span.ToString(mg.Cu()) + "%");
            }
        }

        protected void RblAuditedMoreSelectedIndexChanged(object sender, EventArgs e){
            // The reason label and box are hidden only when the selected value is 通过.
            if (rblAudited_more.SelectedValue == "通过"){
                lbNochecktext.Visible = false;
                tbNoChecktext.Visible = false;
            }
            else{
                lbNochecktext.Visible = true;
                tbNoChecktext.Visible = true;
            }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e){
            if (e.Row.RowType == DataControlRowType.DataRow){
                // Cells 5 and 6 hold the hyperlinks whose text is an image file name.
                HyperLink HyperLink1 = (HyperLink)e.Row.Cells[5].FindControl("HyperLink1");
                HyperLink HyperLink2 = (HyperLink)e.Row.Cells[6].FindControl("HyperLink2");
                if (e.Row.Cells[4].Text == "设备图片"){
                    if (!string.IsNullOrWhiteSpace(HyperLink1.Text)){
                        // For picture rows, each non-blank link points to ImgShow.aspx with the
                        // URL-encoded physical path under sb\l. Blank names get no link.
                        HyperLink1.NavigateUrl = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + HyperLink1.Text);
                    }

                    if (!string.IsNullOrWhiteSpace(HyperLink2.Text)){
                        HyperLink2.NavigateUrl = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + HyperLink2.Text);
                    }
                }
            }
        }

        protected void LinkButton3Click(object sender, EventArgs e){
            // Switches to the search page for storage edits.
            Response.Redirect("StorageEditSearch.aspx");
        }
    }
}
