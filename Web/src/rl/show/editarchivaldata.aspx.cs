/*
 * Lists the signed-in staff member's pending archival-data change requests in GridView1 and lets
 * them delete one. It also shows the requests with a status picked in rbl1 in GridView2. Every
 * query is filtered by MgId from the object in Session["mg"], and a missing session value sends
 * the user to /Default.aspx. A delete looks the request up by the key in the row's hidden cell,
 * removes its large and small picture copies and the record, then rebinds GridView1 through
 * ViewEditList. Errors returned in StrException are shown in a client alert and end the handler.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
using System.Data.OleDb;


namespace Web.rl.show
{
    public class EditArchivalData : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected GridView GridView1;
        protected RadioButtonList rbl1;
        protected GridView GridView2;

        readonly RL.BLL.RLAchivalData rl_achivaldataBLL = new RL.BLL.RLAchivalData();
        /// <summary>
        /// Reassigned by every query, so each handler reads StrException and Ds only from the
        /// result of its own latest call.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        readonly LsClass LsC = new LsClass();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                ViewEditList();
            }
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Cells[5] is hidden by GridView1RowCreated and holds the request key. The row is
            // re-read from the database instead of relying on the grid's other cells.
            dsinfo = rl_achivaldataBLL.SelectEditArchivalDataId(GridView1.Rows[e.RowIndex].Cells[5].Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                // Only a request still carrying the 未审核 status is deleted. A request with any
                // other status is left alone, no alert is shown, and the grid is just rebound.
                if (dsinfo.Ds.Tables[0].Rows[0]["checked"].ToString().Trim().Equals("未审核"))
                {
                    //删除图片
                    if (dsinfo.Ds.Tables[0].Rows[0]["picname"].ToString().Trim().Length > 0)
                    {
                        //大拷贝图
                        LsC.DelFile("rl\\" + dsinfo.Ds.Tables[0].Rows[0]["projetid"].ToString().Trim() + "\\l", dsinfo.Ds.Tables[0].Rows[0]["picname"].ToString().Trim());
                        //小拷贝图
                        LsC.DelFile("rl\\" + dsinfo.Ds.Tables[0].Rows[0]["projetid"].ToString().Trim() + "\\s", dsinfo.Ds.Tables[0].Rows[0]["picname"].ToString().Trim());
                    }
                    // The picture files are removed before the record. If this delete reports an
                    // error, the files are already gone.
                    trinfo = rl_achivaldataBLL.DelEditArchivalData(dsinfo.Ds.Tables[0].Rows[0]["id"].ToString().Trim());
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                        return;
                    }
                    if (trinfo.SuccessRows > 0)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('删除成功。')</script>");
                    }
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('记录不存在，无须删除。')</script>");
            }
            // Reached unless an error alert returned early, so a delete attempt ends with
            // GridView1 showing the current pending list.
            ViewEditList();
        }

        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Cells 5 and 6 stay in the row so the delete handler and GridView1RowDataBound can
            // read the key and project id, but they are not rendered.
            e.Row.Cells[6].Visible = false;
            e.Row.Cells[5].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division counts hidden cells too. With 7 cells each gets 100/7 = 14%, so the
            // widths total 98%.
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }

        private void ViewEditList()
        {
            // Response.Redirect with only a URL ends the request, so the cast below runs only when
            // a session value exists.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            dsinfo = rl_achivaldataBLL.SelectEditArchivalDataStaff(mg.MgId, "未审核");
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void Rbl1SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // rbl1.Text is the selected item's value, so GridView2 lists this staff member's
            // requests with whichever status is chosen.
            dsinfo = rl_achivaldataBLL.SelectEditArchivalDataStaff(mg.MgId, rbl1.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView2.DataSource = dsinfo.Ds;
            GridView2.DataBind();
        }

        protected void GridView2RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void GridView2RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[6].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int cellWidth = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + cellWidth.ToString(mg.Cu()) + "%");
            }
        }
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                HyperLink h = (HyperLink)e.Row.FindControl("HyperLink1");
                // Cell 6 holds the project id. For id P1 and link text a.jpg, the encoded path is
                // FileMappath() + rl\P1\l\a.jpg, the large copy that the delete handler also
                // removes.
                h.NavigateUrl = "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "rl\\" + e.Row.Cells[6].Text.Trim() + "\\l\\" + h.Text);
            }
        }
    }
}
