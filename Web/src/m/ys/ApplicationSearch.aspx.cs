/*
 * Lists the signed-in user's print applications and lets them open one to download its file,
 * delete it while it is in an early state, or rate it once printing is finished. On the first
 * request Page_Load checks the session, sets the title and calls ViewApp, which binds DataList1
 * from SelectApplicationOut for the user's MgId. Choosing a row fills the detail labels, the
 * one-item file list and the history in DataList2, then swaps Panelview for PanelEdit. BacList
 * swaps the panels back, clears the labels and rebinds the list. The chosen application id travels
 * between postbacks in lbId.
 */
using System;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using System.Web.UI;
using YS.BLL;

namespace Web.m.ys
{
    //我的文印
    public partial class ApplicationSearch : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the result of the latest query; each handler reassigns it before reading it, so
        /// nothing in it carries over between requests.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Each handler reloads this from Session["mg"], so the value set here is replaced before
        /// it is used.
        /// </summary>
        private GARTATRO.Model.Mg mg = new Mg();

        private readonly YSApplication ys_applicationBLL = new YSApplication();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The list is bound only on the first request; postbacks rely on the controls' saved
            // state, and BacList rebinds it when the user returns to the list.
            if (!Page.IsPostBack)
            {
                // Response.Redirect(string) ends the response, so the cast below runs only when
                // both session values exist.
                if (Session["mg"] == null || Session["company"] == null)
                {
                    Response.Redirect("/m/Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];

                lbbiaoti.Text = Session["company"] + "文印管理系统";

                ViewApp();
            }
        }

        protected void ImgBHomeClick(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        protected void ImgBExitClick(object sender, ImageClickEventArgs e)
        {
            //注销session
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }

        private void ViewApp()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }

            mg = (Mg)Session["mg"];

            // The user's MgId and the state text "完成" choose the rows. There is no row-count
            // check, so an empty result simply shows an empty list.
            dsinfo = ys_applicationBLL.SelectApplicationOut(mg.MgId, "完成");
            if (dsinfo.StrException != null)
            {
                // Every alert on this page uses the same type and the empty key, so within one
                // request only the first one registered reaches the browser.
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DataList1.DataSource = dsinfo.Ds;
            DataList1.DataBind();
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // The item's Value is the folder and file name that DataList1ItemCommand joined with a
            // backslash, and "ys\\" is passed along with it as the folder prefix.
            LsC.DownFile("ys\\", BulletedList1.Items[e.Index].Value, Page);
        }

        private void Viewddetails()
        {
            // With no selected id there is nothing to look up, so DataList2 keeps whatever it was
            // last bound to.
            if (!string.IsNullOrWhiteSpace(lbId.Text)) {
                dsinfo =
                    ys_applicationBLL
                        .SelectOperation(lbId.Text);
                if (dsinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "",
                        "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                DataList2.DataSource = dsinfo.Ds;
                DataList2.DataBind();
            }
        }

        protected void BtBackClick(object sender, EventArgs e)
        {
            BacList();
        }

        /// <summary>
        /// Returns from the detail view to the list and clears the detail labels, so the next
        /// record shown starts from empty fields.
        /// </summary>
        private void BacList()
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
            // Hidden here so that only the next record's state decides whether delete is offered.
            btDel.Visible = false;

            // The list is unbound before ViewApp runs, so if ViewApp stops on an error alert the
            // list stays empty.
            DataList1.DataSource = null;
            DataList1.DataBind();
            ViewApp();
        }

        protected void BtDelClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // Files live under the mapped root plus "ys". With folder "f1" and file "a.doc", the
            // path below becomes root + "ys\\f1\\a.doc".
            var strType = LsC.FileMappath() + "ys";
            if (BulletedList1.Items.Count > 0)
            {
                if (System.IO.Directory.Exists(strType))
                {
                    int i;
                    for (i = 0; i < BulletedList1.Items.Count; i++)
                    {
                        System.IO.File.Delete(strType + @"\" + BulletedList1.Items[i].Value);
                    }
                }
            }
            // Files are removed before the record. If DelId reports an error, the alert shows, the
            // record stays and the detail panel stays open, but the files are already gone.
            trinfo = ys_applicationBLL.DelId(lbId.Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            BacList();
        }

        protected void BtEvaluateClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }
            mg = (Mg)Session["mg"];

            // SelectedValue is an empty string when no rating option is chosen, and that empty
            // value is passed on unchanged.
            trinfo = ys_applicationBLL.UpdateEvaluate(lbId.Text, rblEvaluate.SelectedValue);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            BacList();
        }



        protected void DataList1ItemCommand(object source, DataListCommandEventArgs e)
        {
            // The item template's Labela1 holds the application id. It is stored in lbId so the
            // delete, rate and details code can read it later.
            lbId.Text = ((Label)e.Item.FindControl("Labela1")).Text;
            dsinfo = ys_applicationBLL.SelectApplication(lbId.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                    "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // With zero rows, none of the steps below run and the list panel stays visible.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                lbName.Text = dsinfo.Ds.Tables[0].Rows[0]["name"].ToString();
                lbPagetype.Text = dsinfo.Ds.Tables[0].Rows[0]["pagetype"].ToString();
                lbPagedouble.Text = dsinfo.Ds.Tables[0].Rows[0]["pagedouble"].ToString();
                lbEachnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["eachnumber"].ToString();
                lbCopyiesnumber.Text = dsinfo.Ds.Tables[0].Rows[0]["copyiesnumber"].ToString();
                lbPagenumber.Text = dsinfo.Ds.Tables[0].Rows[0]["pagenumber"].ToString();
                lbState.Text = dsinfo.Ds.Tables[0].Rows[0]["state"].ToString();
                BulletedList1.Items.Clear();
                // The list always holds exactly one file: Value carries the folder-relative path
                // for download or delete, and Text shows only the file name.
                ListItem li = new ListItem
                {
                    Value = dsinfo.Ds.Tables[0].Rows[0]["folder"] + "\\" + dsinfo.Ds.Tables[0].Rows[0]["filename"],
                    Text = dsinfo.Ds.Tables[0].Rows[0]["filename"].ToString()
                };
                BulletedList1.Items.Add(li);


                // Delete is offered only for the exact state texts "已申请", "退回" and "审核退回". The
                // ordinal comparison means any extra whitespace or a different state hides the
                // button.
                if (string.Equals(lbState.Text, "已申请", StringComparison.Ordinal) || string.Equals(lbState.Text, "退回", StringComparison.Ordinal) || string.Equals(lbState.Text, "审核退回", StringComparison.Ordinal))
                {
                    btDel.Visible = true;
                }
                else
                {
                    btDel.Visible = false;
                }

                // Rating controls appear only for the state "印刷完成".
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
                // Runs after lbId has been set above, because Viewddetails reads the id from that
                // label.
                Viewddetails();
                Panelview.Visible = false;
                PanelEdit.Visible = true;
            }
        }
    }
}
