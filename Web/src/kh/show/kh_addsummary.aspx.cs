/*
 * Lets the logged-in user (the session "mg" object) pick an open evaluation period, view the
 * summary they saved for it, and add or edit one with attached files. On first load, viewddlDate
 * fills the period drop-down and then viewContent reads the summary for the selected period; the
 * order matters because viewContent does nothing while the list is empty. Edit copies the shown
 * text and attachment names into the text box and a checklist. Upload stores files in the period's
 * kh/zongjie folder. Add keeps the checked files, deletes the unchecked ones from disk, saves the
 * summary with a '|'-joined attachment list and redisplays it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using GARTATRO.BLL;
using GARTATRO.Model;
using KH.BLL;
using System.IO;

namespace Web.kh.show
{
    public partial class kh_addsummary : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        LsClass lspub = new LsClass();
        KH.BLL.KH_Evaluation evaluationBLL = new KH.BLL.KH_Evaluation();
        KH.BLL.KH_Summary summaryBLL = new KH.BLL.KH_Summary();
        /// <summary>
        /// strContent and strFileIsSelected are set in btAdd_Click and read by addSummary within
        /// the same request; page fields are not kept across postbacks.
        /// </summary>
        string strContent ="",strFileIsSelected="",strPath="";
        GARTATRO.BLL.LS_Public publicBLL = new GARTATRO.BLL.LS_Public();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Filling the list only on first load keeps the user's drop-down choice on postbacks;
            // rebinding here would reset ddlDate to its first item.
            if (!this.Page.IsPostBack)
            {
                viewddlDate();
                viewContent();
            }
        }
        #region viewddlDate()
        private void viewddlDate()
        {
            dsinfo = evaluationBLL.selectevaluationdate_lock("未锁");
            // On a query error the message is shown as an alert and the drop-down keeps whatever
            // items it already had.
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                this.ddlDate.Items.Clear();
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    // Only rows whose scope equals one of these two values become items, so the
                    // list can stay empty even though rows were returned.
                    if (dsinfo.ds.Tables[0].Rows[i]["scope"].ToString() == "所有" || dsinfo.ds.Tables[0].Rows[i]["scope"].ToString() == "所属机构")
                    {
                        this.ddlDate.Items.Add(dsinfo.ds.Tables[0].Rows[i]["evaluationdate"].ToString());
                    }
                }
            }
            else
            {                
                // Reached only when the query returned no rows at all; the alert is followed by a
                // browser redirect to kh.aspx.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有开放考核评价。');window.location.href='kh.aspx'</script>");
            }
        }
        #endregion
        #region viewContent()
        private void viewContent()
        {
            if ((Session["mg"] == null))
            {
                // Response.Redirect with one argument ends the request, so the session cast below
                // is not reached without a login.
                Response.Redirect("/default.aspx");
            }
            mg = new GARTATRO.Model.mg { mgid = ((Mg)Session["mg"]).MgId, mgname = ((Mg)Session["mg"]).MgName, mgdep = ((Mg)Session["mg"]).MgdDep, mgrank = ((Mg)Session["mg"]).MgRank };
            // With an empty drop-down no query runs and the labels keep their previous text.
            if (this.ddlDate.Items.Count > 0)
            {
                dsinfo = summaryBLL.selectEvaluation(mg.mgid, this.ddlDate.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Cleared before binding so attachments of a previously viewed period do not
                // linger.
                this.BulletedList1.Items.Clear();
                //绑定数据
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first returned row is displayed.
                    lbEvaluationdate.Text = dsinfo.ds.Tables[0].Rows[0]["evaluationdate"].ToString();
                    lbSummarydate.Text = dsinfo.ds.Tables[0].Rows[0]["summarydatime"].ToString();
                    lbContent.Text = dsinfo.ds.Tables[0].Rows[0]["summarycontent"].ToString();
                    if (dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim() != "")
                    {
                        string[] strFileName;
                        // Attachments are stored as names joined by '|', so "a.doc|b.pdf" yields
                        // two bullet items; whitespace-only means none.
                        strFileName = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                        for (int i = 0; i < strFileName.Length; i++)
                        {
                            this.BulletedList1.Items.Add(strFileName[i]);
                        }
                    }
                }
                else
                {
                    lbEvaluationdate.Text="";
                    lbSummarydate.Text ="";
                    lbContent.Text ="";
                }
            }
        }
        #endregion
        protected void btAdd_Click(object sender, EventArgs e)
        {
            // The text is HTML-encoded before storing; lbContent later shows the stored text as
            // is.
            strContent = System.Web.HttpUtility.HtmlEncode(this.tbAddContent.Text.Trim());
            // Same per-period folder that btUpload_Click writes into, under the mapped root.
            strPath = lspub.FileMappath() + "kh\\zongjie\\" + ddlDate.Text;
            strFileIsSelected = "";
            // If the checklist is empty or the folder is missing, strFileIsSelected stays "" and
            // the summary is saved with no attachments.
            if (cblFileList.Items.Count > 0 && Directory.Exists(strPath))
            {
                for (int i = 0; i < this.cblFileList.Items.Count; i++)
                {
                    if (cblFileList.Items[i].Selected)
                    {
                        // Checked names get a trailing '|' and unchecked files are removed from
                        // disk; checking a and c of a, b, c gives "a|c" after the TrimEnd and
                        // deletes b.
                        strFileIsSelected += cblFileList.Items[i].Text + "|";
                    }
                    else
                    {
                        File.Delete(strPath+"\\"+cblFileList.Items[i].Text);
                    }
                }
                strFileIsSelected = strFileIsSelected.TrimEnd('|');
            }
            // Saving before viewContent lets the display show the new record; the form is reset
            // even if addSummary showed an error.
            addSummary();
            viewContent();
            lbFileNameList.Visible = false;
            this.cblFileList.Items.Clear();
            tbAddContent.Text = "";
        }
        #region  addSummary()
        private void addSummary()
        {
            if ((Session["mg"] == null))
            {
                Response.Redirect("/default.aspx");
            }
            mg = new GARTATRO.Model.mg { mgid = ((Mg)Session["mg"]).MgId, mgname = ((Mg)Session["mg"]).MgName, mgdep = ((Mg)Session["mg"]).MgdDep, mgrank = ((Mg)Session["mg"]).MgRank };            
            // Empty content means no insert, only an alert.
            if (strContent != "")
            {
                trinfo = summaryBLL.ins(this.ddlDate.Text, strContent, mg.mgid, mg.mgname, strFileIsSelected.Trim());
                if (trinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    return;
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('请输入内容。')</script>");
                return;
            }
        }
        #endregion

        protected void btViewEdit_Click(object sender, EventArgs e)
        {
            // lbEvaluationdate is non-empty only after viewContent found a saved summary.
            if (lbEvaluationdate.Text.Trim() != "")
            {
                tbAddContent.Text = lbContent.Text;
                // Switching the drop-down to the summary's period makes a later save and the file
                // folder match that period.
                this.ddlDate.Text = lbEvaluationdate.Text;
                this.cblFileList.Items.Clear();
                if (this.BulletedList1.Items.Count > 0)
                {
                    lbFileNameList.Visible = true;
                    for (int i = 0; i < this.BulletedList1.Items.Count; i++)
                    {
                        cblFileList.Items.Add(this.BulletedList1.Items[i].Text);
                        // Items added from text alone have value equal to text, so FindByValue
                        // finds the new item; every existing file starts checked, so saving
                        // unchanged keeps them all.
                        cblFileList.Items.FindByValue(this.BulletedList1.Items[i].Text).Selected = true;
                    }
                }
                Page.SetFocus("tbAddContent");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('没有内容。')</script>");
            }
        }
        protected void btUpload_Click(object sender, EventArgs e)
        {
            if ((Session["mg"] == null))
            {
                Response.Redirect("/default.aspx");
            }
            mg = new GARTATRO.Model.mg { mgid = ((Mg)Session["mg"]).MgId, mgname = ((Mg)Session["mg"]).MgName, mgdep = ((Mg)Session["mg"]).MgdDep, mgrank = ((Mg)Session["mg"]).MgRank };
            // The file type is checked by name before anything is written.
            if (!publicBLL.InFileList(FileUpload1.FileName))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('系统只允许上传txt/doc/docx/xls/xlsx/ppt/pptx/pdf/jpg/gif/png类型的文件。')</script>");
                return;
            }
            // The stored name is the user id, an underscore and a 14-digit timestamp to the
            // second, e.g. "7_" followed by those digits.
            string strFileName =mg.mgid +"_"+ DateTime.Now.ToString("yyyyMMddHHmmss");
            lspub.UploadFile(FileUpload1, cblFileList, "kh/zongjie/" + ddlDate.Text, strFileName);
            lbFileNameList.Visible = true;
        }

        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // The download comes from the folder of the period currently selected in ddlDate, not
            // necessarily the period the list was loaded for.
            lspub.DownFile("kh\\zongjie\\" + ddlDate.Text + "\\", BulletedList1.Items[e.Index].Text, Page);
        }
        protected void Page_Error(object sender, EventArgs e)
        {

            Exception exc = Server.GetLastError();
            // Only request-validation failures, such as markup typed into the text box, are
            // handled: a message with a back link is written and the error cleared; other errors
            // propagate.
            if (HttpContext.Current.Server.GetLastError() is System.Web.HttpRequestValidationException)
            {
                HttpContext.Current.Response.Write("请输入合法字符。<a href=\"javascript:history.back(0);\">返回</a>");
                HttpContext.Current.Server.ClearError();
            }
        }
        protected void ddlDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-reads the summary for the newly chosen period.
            viewContent();
        }
    }
}
