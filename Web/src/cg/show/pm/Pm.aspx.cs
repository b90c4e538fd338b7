/*
 * Lists the notes of one contract, keyed by the "iouid" query value, for staff holding the "采购"
 * permission. Selecting a row stores its id in LbId and fills a pop-up with its title, decoded
 * contents and attachment names; Literal1 carries the script that opens or closes it. Delete, edit
 * and attachment download all act on the id in LbId and the contract in lbConid. Adding and
 * editing happen on PmAdd and PmEdit, reached by redirect.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GARTATRO.Model;
using GARTATRO.BLL;
using System.Data;

namespace Web.cg.show.pm
{
    public partial class Pm : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();
        Mg mg = new Mg();
        readonly CG.BLL.CGPermissioncCategories CGPermissioncCategoriesBLL = new CG.BLL.CGPermissioncCategories();
        readonly CG.BLL.CGPmlist pmlistBLL = new CG.BLL.CGPmlist();
        readonly CG.BLL.CGPmDetails PmdetailsBLL = new CG.BLL.CGPmDetails();
        readonly CgClass CgC = new CgClass();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }
                mg = (Mg)Session["mg"];
                if (!CGPermissioncCategoriesBLL.ExistStaff(mg.MgId, "采购"))
                {
                    ClientScript.RegisterStartupScript(
                       this.GetType(),
                       "",
                       "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>"
                    );
                    return;
                }

                // Without "iouid", lbConid stays empty and GvShow queries with that empty key.
                if (Request.QueryString["iouid"] != null)
                {
                    lbConid.Text = Request.QueryString["iouid"];
                    lbConname.Text = pmlistBLL.GetConName(lbConid.Text);
                }
                
                GvShow();
            }
        }

        private void GvShow()
        {
            GridView1.DataSource = PmdetailsBLL.Select(lbConid.Text);
            GridView1.DataBind();
        }

        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Cell 0 is hidden in GridView1RowCreated and holds the note id.
            LbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;
            DataTable dt = PmdetailsBLL.SelectId(LbId.Text);
            if (dt.Rows.Count > 0)
            { 
                // Emits a call to doSubmit2, a page script that shows the pop-up on the next
                // render.
                Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
                viewbiaoti.InnerHtml = dt.Rows[0]["title"].ToString();   
                // Contents are stored URL-encoded and decoded here before being placed into the
                // pop-up as HTML.
                viewneirong.InnerHtml = HttpUtility.UrlDecode(dt.Rows[0]["contents"].ToString());

                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["attachment"].ToString()))
                {
                    lbFujian.Visible = true;
                    string[] ss = dt.Rows[0]["attachment"].ToString().Trim().Split(new char[] { '|' });
                    BulletedList1.DataSource = ss;
                    BulletedList1.DataBind();
                }
                else
                {
                    lbFujian.Visible = false;
                }
            }
        }
        public string InitialContent
        {
            get;
            set;
        }

        protected void BulletedList1Click(object sender, BulletedListEventArgs e)
        {
            // Downloads the clicked name from the contract's folder, found through GetCgPath.
            LsC.DownFile(CgC.GetCgPath(lbConid.Text), BulletedList1.Items[e.Index].Text, this.Page);
        }

        protected void LinkButton2_Click(object sender, EventArgs e)
        {
            Response.Redirect("PmAdd.aspx?iouid=" + lbConid.Text);
        }

        protected void BtDelClick(object sender, EventArgs e)
        {
            // The stored attachment string is read and its files removed before the row itself is
            // deleted. The pop-up is then closed and the grid rebound.
            LsC.DelFile(CgC.GetCgPath(lbConid.Text), PmdetailsBLL.GetAttachment(LbId.Text));
            PmdetailsBLL.DelId(LbId.Text);
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            GvShow();
        }


        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            int len = 100 / e.Row.Cells.Count; for (int i = 0; i < e.Row.Cells.Count; i++) { e.Row.Cells[i].Attributes.Add("style", "width:" + len.ToString(mg.Cu()) + "%"); }
        }

        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Keeps the row's previous colour in the script variable c so that onmouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void BtEditClick(object sender, EventArgs e)
        {
            // The contract name is HTML-encoded before it goes into the query string.
            Response.Redirect("PmEdit.aspx?id=" + LbId.Text + "&iouid=" + lbConid.Text.Trim() +
                "&conname=" + Server.HtmlEncode(lbConname.Text.Trim()));
        }
    }
}
