/*
 * Maintains the list of places. The first request checks the session and LsC.PermissionsAdmin and
 * shows the grid. A text box adds a place and the grid's delete removes one. Each change reloads
 * through ShowPlace, which rebinds GridView1 only when the lookup reports no error.
 */
using System;
using GARTATRO.Model;
using System.Web.UI.WebControls;
using YS.BLL;

namespace Web.ys.admin
{
    public partial class LPlace : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private Mg mg = new Mg();
        private readonly YSSystem ys_systemBLL = new YSSystem();

        protected void Page_Load(object sender, EventArgs e)
        {
            // On postbacks mg is not read from the session, so GridView1RowCreated then uses the
            // field's initial new Mg().
            if (Page.IsPostBack) return;
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg) Session["mg"];
            LsC.PermissionsAdmin(Page, "文印", mg.MgLogin, mg.MgRank);
            ShowPlace();
        }

        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The row's first cell supplies the key passed to DelPlace; the grid reloads after any
            // result without an error.
            trinfo = ys_systemBLL.DelPlace(GridView1.Rows[e.RowIndex].Cells[0].Text);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            ShowPlace();
        }

        private void ShowPlace()
        {
            dsinfo = ys_systemBLL.SelectPlace();
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }

        protected void BtPlaceClick(object sender, EventArgs e)
        {
            // Blank input is ignored without a message.
            if (!string.IsNullOrWhiteSpace(tbPlace.Text))
            {
                trinfo = ys_systemBLL.InsPlace(tbPlace.Text.Trim());
                if (trinfo.StrException != null)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
                // Only a real insert clears the box and reloads; zero affected rows keeps the
                // typed name.
                if (trinfo.SuccessRows > 0)
                {
                    tbPlace.Text = "";
                    ShowPlace();
                    Page.SetFocus(tbPlace);
                }
            }
        }

        /// <summary>
        ///     设置列模板
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            //自动换行
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division, e.g. 2 cells give 50% each, 7 give 14%.
            int num = 100/e.Row.Cells.Count; //计算列宽百分比
            for (int i = 0; i < e.Row.Cells.Count; i++) //遍历每一列，设置宽度 
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + num.ToString(mg.Cu()) + "%");
            }
        }
    }
}
