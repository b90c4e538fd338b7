/*
 * Mobile page where the signed-in mg user browses their own print applications, opens one,
 * downloads its file, deletes it while it is in an early state, or submits an evaluation once
 * printing is done. Only the first, non-postback load checks Session["mg"] and binds the list
 * through viewapp. DataList1_ItemCommand copies the chosen record's id and fields into labels,
 * shows or hides the action buttons by state, and swaps Panelview for PanelEdit. Those labels keep
 * their text across postbacks, and btDel_Click, btEvaluate_Click and the download handler read
 * them. The delete, evaluate and back paths end in backlist, which clears the details, restores
 * the list panel and rebinds it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

using GARTATRO.Model;
using YS.BLL;

namespace Web.m.ys
{
    public partial class applicationsearch : System.Web.UI.Page
    {
        /// <summary>
        /// The page object is created fresh for each request, so this instance is replaced from
        /// Session["mg"] on each path that needs the id or name.
        /// </summary>
        mg mg = new mg();
        YS_Application ys_applicationBLL = new YS_Application();
        /// <summary>
        /// Holders for the latest BLL result: a non-null strException is how each call signals
        /// failure, and it is checked before ds is used.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();

        lspublic lspub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first GET checks the session and binds the list; postbacks rely on view
            // state, so event handlers cannot assume Page_Load reloaded anything.
            if (Page.IsPostBack != true)
            {
                if (Session["mg"] == null)
                {
                    // Response.Redirect(string) ends the response, so the cast below is not
                    // reached when there is no session.
                    Response.Redirect("/m/default.aspx");
                }
                mg = (mg)Session["mg"];
                lbbiaoti.Text = Session["company"].ToString() + "文印管理系统";

                viewapp();
            }
        }
        protected void imgBHome_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/main.aspx");
        }
        protected void imgBExit_Click(object sender, ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/m/default.aspx");
        }
        private void viewapp()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (mg)Session["mg"];
            // Lists this mg user's applications through selectapplication_out, with the literal
            // "完成" as the second argument; on error an alert is shown and DataList1 is left
            // unbound.
            dsinfo = ys_applicationBLL.selectapplication_out(mg.mgid, "完成");
            if (dsinfo.strException != null)
            {
                // JavaScriptStringEncode escapes quotes and line breaks, so the message stays
                // inside the alert's string literal.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.ds;
            DataList1.DataBind();
        }
        protected void BulletedList1_Click(object sender, BulletedListEventArgs e)
        {
            // e.Index picks the clicked item; its Value is the "folder\filename" path built in
            // DataList1_ItemCommand, passed with the "ys\\" prefix and this page to
            // lspub.DownFile.
            lspub.DownFile("ys\\", BulletedList1.Items[e.Index].Value, this.Page);
        }
        private void viewdetails()
        {
            // A blank lbId, for example after backlist emptied it, skips the history query, and
            // DataList2 keeps what it had.
            if (!string.IsNullOrWhiteSpace(lbId.Text))
            {
                dsinfo = ys_applicationBLL.selectoperation(lbId.Text);
                if (dsinfo.strException != null)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                    return;
                }
                DataList2.DataSource = dsinfo.ds;
                DataList2.DataBind();
            }
        }
        protected void btBack_Click(object sender, EventArgs e)
        {
            backlist();
        }
        /// <summary>
        /// Clears every detail label and hides btDel, so a stale id or button does not carry into
        /// the next selection. It then re-queries the list so a deletion or evaluation is
        /// reflected.
        /// </summary>
        private void backlist()
        {
            Panelview.Visible = true;
            PanelEdit.Visible = false;
            lbId.Text = "";
            lbId.Text = "";
            lbName.Text = "";
            lbPagetype.Text = "";
            lbPagedouble.Text = "";
            lbEachnumber.Text = "";
            lbCopyiesnumber.Text = "";
            lbPagenumber.Text = "";
            lbState.Text = "";
            btDel.Visible = false;
            // Unbinding first means that if viewapp returns early on an error, the list shows
            // nothing rather than the old rows.
            DataList1.DataSource = null;
            DataList1.DataBind();
            viewapp();
        }
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (mg)Session["mg"];

            //清文件
            string folder = lspub.filemappath() + "ys";

            // Each file path is filemappath() + "ys" + "\\" + item value; for example, folder "a"
            // and filename "b.pdf" give ...ys\a\b.pdf. Files are removed only when the list has
            // items and the ys directory exists, and this happens before the record is deleted.
            if (BulletedList1.Items.Count > 0 && Directory.Exists(folder))
            {
                for (int j = 0; j < BulletedList1.Items.Count; j++)
                {
                    File.Delete(folder + "\\" + BulletedList1.Items[j].Value);
                }
            }
            // Deletes the record by the id held in lbId since the selection step; on failure the
            // alert shows and the detail view stays open.
            trinfo = ys_applicationBLL.delid(lbId.Text);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            backlist();
        }
       
       
        protected void btEvaluate_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/default.aspx");
            }
            mg = (mg)Session["mg"];

            // Saves the chosen rblEvaluate value for lbId along with the acting mg id and name.
            // The button is only visible in state "印刷完成", as set in DataList1_ItemCommand.
            trinfo = ys_applicationBLL.updateevaluate(lbId.Text, rblEvaluate.SelectedValue, mg.mgid, mg.mgname);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.strException) + "')</script>");
                return;
            }
            backlist();
        }
        protected void DataList1_ItemCommand(object source, DataListCommandEventArgs e)
        {
            Label txtidsl;
            // Labela1 inside the clicked item's template carries the application id, and any
            // command raised by the item arrives here.
            txtidsl = (Label)e.Item.FindControl("Labela1");
            lbId.Text = txtidsl.Text;

            dsinfo = ys_applicationBLL.selectapplication(lbId.Text);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }
            // Only the first row is used; with no rows nothing changes and the list stays visible.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                lbName.Text = dsinfo.ds.Tables[0].Rows[0]["name"].ToString();
                lbPagetype.Text = dsinfo.ds.Tables[0].Rows[0]["pagetype"].ToString();
                lbPagedouble.Text = dsinfo.ds.Tables[0].Rows[0]["pagedouble"].ToString();
                lbEachnumber.Text = dsinfo.ds.Tables[0].Rows[0]["eachnumber"].ToString();
                lbCopyiesnumber.Text = dsinfo.ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                lbPagenumber.Text = dsinfo.ds.Tables[0].Rows[0]["pagenumber"].ToString();
                lbState.Text = dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                BulletedList1.Items.Clear();
                ListItem item = new ListItem();                  
                // Value holds the relative path that download and delete use, while Text shows
                // only the file name.
                item.Value = dsinfo.ds.Tables[0].Rows[0]["folder"].ToString() + "\\" + dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                item.Text = dsinfo.ds.Tables[0].Rows[0]["filename"].ToString();
                BulletedList1.Items.Add(item);

                // Deletion is offered only in these three states, and the ordinal comparison means
                // the text must match exactly.
                if (string.Equals(lbState.Text, "已申请", StringComparison.Ordinal) || string.Equals(lbState.Text, "退回", StringComparison.Ordinal) || string.Equals(lbState.Text, "审核退回", StringComparison.Ordinal))
                {
                    btDel.Visible = true;
                }
                else
                {
                    btDel.Visible = false;
                }
                if (string.Equals(lbState.Text, "印刷完成", StringComparison.Ordinal))
                {
                    rblEvaluate.Visible = true;
                    btEvaluate.Visible = true;
                }
                else
                {
                    rblEvaluate.Visible = false;
                    btEvaluate.Visible = false;
                }
                
                // History is loaded before the panels swap, so an error alert there still leaves
                // the detail panel shown with its fields filled.
                viewdetails();
                Panelview.Visible = false;
                PanelEdit.Visible = true;
            }
        }
    }
}
