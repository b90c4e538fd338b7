/*
 * Lists the logged-in staff member's archival-data edit requests and lets pending ones be deleted.
 * GridView1 shows requests whose status is "未审核", and GridView2 shows requests filtered by the
 * status picked in rbl1. The user comes from Session "mg", and each list method redirects to
 * /default.aspx when it is missing. A delete first re-reads the record by the id in hidden cell 5.
 * It then removes the attachment from both the "l" and "s" subfolders of the project folder,
 * deletes the row through the business layer and rebinds GridView1. A non-null strException from
 * any business call is shown as an alert and ends that step.
 */
using System;
using System.Data;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using RL.BLL;
using System.IO;

namespace Web.rl.show
{
    public partial class edit_archivaldata : System.Web.UI.Page
    {
        private RL_Achivaldata rl_achivaldataBLL = new RL_Achivaldata();
        /// <summary>
        /// Shared by every query in the page and overwritten by each one, so it must be read
        /// straight after the call that filled it.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private lspublic lspub = new lspublic();
        private mg mg = new mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binds only on first load; after that GridView1 keeps its rows through view state
            // until the delete handler rebinds it.
            if (!this.Page.IsPostBack)
            { vieweditlist(); }
        }

        /// <summary>
        /// Reads the row's id from hidden cell 5, so cell 5 must keep its text even though
        /// RowCreated hides it.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            //先查数据，确定无误后才能删除，需要删除的信息需要事先查到，防止主键更换，导致直接删除失败。
            dsinfo = rl_achivaldataBLL.selecteditarchivaldata_id(GridView1.Rows[e.RowIndex].Cells[5].Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // When no row matches, an alert says the record does not exist. When the row exists
            // but is no longer pending, nothing is deleted and no message is shown.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                //未审核的才能删除
                if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["checked"].ToString().Trim(), "未审核", StringComparison.Ordinal))
                {
                    //删除带附件的记录前，附件被删除
                    if (dsinfo.ds.Tables[0].Rows[0]["picname"].ToString().Trim().Length > 0)
                    {
                        // The large ("l") and small ("s") copies share one file name. For projetid
                        // P1 and picname a.jpg the paths are filemappath()+"rl\P1\l\a.jpg" and the
                        // same with "s".
                        string deletepath = lspub.filemappath() + "rl\\" + dsinfo.ds.Tables[0].Rows[0]["projetid"].ToString().Trim() + "\\" + "l\\" + dsinfo.ds.Tables[0].Rows[0]["picname"].ToString().Trim();
                        string deletepath1 = lspub.filemappath() + "rl\\" + dsinfo.ds.Tables[0].Rows[0]["projetid"].ToString().Trim() + "\\" + "s\\" + dsinfo.ds.Tables[0].Rows[0]["picname"].ToString().Trim();

                        // Each copy is checked separately, so one missing copy does not stop the
                        // other from being deleted.
                        if (System.IO.File.Exists(deletepath))
                        {
                            System.IO.File.Delete(deletepath);
                        }

                        if (System.IO.File.Exists(deletepath1))
                        {
                            System.IO.File.Delete(deletepath1);
                        }
                    }

                    //删除记录
                    trinfo = rl_achivaldataBLL.deleditarchivaldata(dsinfo.ds.Tables[0].Rows[0]["id"].ToString().Trim());
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    // A call with no exception that affects zero rows shows no message. The list
                    // is still rebound below.
                    if (trinfo.rowsnum > 0)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除成功。')</script>");
                    }                   
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('记录不存在，无须删除。')</script>");
            }

            // Runs on every path that reaches here, including a record that was no longer pending,
            // so the grid reflects the current data.
            vieweditlist();
        }

        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cell 5 holds the record id used for deletion and cell 6 the project id used to build
            // the image link. They are hidden from the user but their text is still read on the
            // server.
            e.Row.Cells[6].Visible = false;
            e.Row.Cells[5].Visible = false;
        }

        private void vieweditlist()
        {
            // Response.Redirect ends the response by default, so the cast below runs only when a
            // session user exists.
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (mg)Session["mg"];
            dsinfo = rl_achivaldataBLL.selecteditarchivaldata_staff(mg.mgid, "未审核");
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }



        protected void rbl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (mg)Session["mg"];
            // The selected radio value is passed directly as the status filter, so the list values
            // must match the stored status strings.
            dsinfo = rl_achivaldataBLL.selecteditarchivaldata_staff(mg.mgid, rbl1.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.ds;
            GridView2.DataBind();
        }





        protected void GridView2_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        /// <summary>
        /// Only cell 6 is hidden here. GridView2 has no delete handler, so it needs no hidden id
        /// column.
        /// </summary>
        protected void GridView2_RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[6].Visible = false;
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");

                HyperLink urlHl = (HyperLink)e.Row.FindControl("HyperLink1");
                // Points at the large copy in the "l" folder, named by the link's own text. For
                // project P1 and text a.jpg, the encoded path filemappath()+"rl\P1\l\a.jpg" is
                // passed to imgshow.aspx.
                urlHl.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "rl\\" + e.Row.Cells[6].Text.Trim() + "\\" + "l\\" + urlHl.Text);
            }
        }

    }
}
