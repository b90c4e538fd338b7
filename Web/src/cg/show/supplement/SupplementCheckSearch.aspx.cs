/*
 * Two pages list supplement check records for the signed-in user, filtered by year. Each reads the
 * session entry "mg" and asks selectPermission_staff whether mg.mgid holds a permission category.
 * Only when that returns rows does it, on the first request, fill ddlYears and then bind
 * GridView1; later postbacks rebind only when the year changes. Choosing a grid row redirects to a
 * view page, passing that row's second cell as Iouid. The two classes differ only in the category
 * ("财务" or "财务管理"), the role string given to SelectListChecker ("审核人员" or "复核人员") and the target
 * page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CG.BLL;
using GARTATRO.Model;

namespace Web.cg.show.supplement
{
    public partial class SupplementCheckSearch : Page
    {
        CG_System cgsystemBLL = new CG_System();
        CgSupplementCheck CgSupplementCheckBLL = new CgSupplementCheck();
        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();

        /// <summary>
        /// Holds the result of whichever query ran last; Page_Load, showyears and gvshow each
        /// overwrite it, so it carries nothing from one to the next.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        mg mg = new mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without the "mg" session entry the user is sent to the start page; Response.Redirect
            // with one argument ends the response, so the cast below is not reached.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }

            mg = (mg)Session["mg"];
            //权限验证
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            // A failed permission query is handled like a missing permission: an alert, a
            // client-side jump to the application page, and the response ends.
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            // Any returned row means the user holds the category; zero rows falls through to the
            // same refusal below.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // showyears appends to whatever items the list already holds, so it runs only on
                // the first request. It must run before gvshow, which filters by
                // ddlYears.SelectedValue.
                if (!Page.IsPostBack)
                {
                    showyears();
                    gvshow();
                }
                return;
            }
            Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
            Response.End();
        }

        void showyears()
        {
            dsinfo = cgsystemBLL.selectYears();
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Each row's years value becomes the item value and, with 年 appended, its
                    // text; a value N gives text "N年" and value "N".
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        ListItem item = new ListItem();
                        item.Text = dsinfo.ds.Tables[0].Rows[i]["years"].ToString() + "年";
                        item.Value = dsinfo.ds.Tables[0].Rows[i]["years"].ToString();
                        ddlYears.Items.Add(item);
                    }
                }
            }
            // When the query fails or returns no rows, the current year is added, so the list is
            // never empty and gvshow always has a year to filter on.
            if (ddlYears.Items.Count == 0)
            {
                ListItem item = new ListItem();
                item.Text = DateTime.Now.Year.ToString(mg.cu()) + "年";
                item.Value = DateTime.Now.Year.ToString(mg.cu());
                ddlYears.Items.Add(item);
            }
        }

        void gvshow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }

            mg = (mg)Session["mg"];

            // Lists this user's records for the "审核人员" role and the chosen year; with no explicit
            // selection the dropdown reports its first item's value.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.SelectListChecker(mg.mgid, "审核人员", ddlYears.SelectedValue));
            if (dsinfo.strException != null)
            {
                // On error the message is escaped for a JavaScript string and shown as an alert;
                // the grid keeps its previous rows.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // The second column's text is taken as the Iouid, so the grid's column order must keep
            // the id in that position.
            Response.Redirect("SupplementCheckView.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text);
        }

        protected void ddlYears_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebinds the grid for the newly chosen year without touching the year list.
            gvshow();
        }
    }
    public partial class SupplementCheckSearchM : Page
    {
        CG_System cgsystemBLL = new CG_System();
        CgSupplementCheck CgSupplementCheckBLL = new CgSupplementCheck();
        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();

        datasetinfo dsinfo = new datasetinfo();
        mg mg = new mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }

            // Same flow as SupplementCheckSearch, but the permission check below uses the "财务管理"
            // category.
            mg = (mg)Session["mg"];
            //权限验证
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务管理");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!Page.IsPostBack)
                {
                    showyears();
                    gvshow();
                }
                return;
            }
            Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
            Response.End();
        }

        void showyears()
        {
            dsinfo = cgsystemBLL.selectYears();
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        ListItem item = new ListItem();
                        item.Text = dsinfo.ds.Tables[0].Rows[i]["years"].ToString() + "年";
                        item.Value = dsinfo.ds.Tables[0].Rows[i]["years"].ToString();
                        ddlYears.Items.Add(item);
                    }
                }
            }
            if (ddlYears.Items.Count == 0)
            {
                ListItem item = new ListItem();
                item.Text = DateTime.Now.Year.ToString(mg.cu()) + "年";
                item.Value = DateTime.Now.Year.ToString(mg.cu());
                ddlYears.Items.Add(item);
            }
        }

        void gvshow()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }

            mg = (mg)Session["mg"];

            // Same query as the first class but with the "复核人员" role string.
            dsinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.SelectListChecker(mg.mgid, "复核人员", ddlYears.SelectedValue));
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(dsinfo.strException) + "')</script>");
                return;
            }

            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Opens SupplementCheckViewM rather than SupplementCheckView, again with the second
            // cell as Iouid.
            Response.Redirect("SupplementCheckViewM.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[1].Text);
        }

        protected void ddlYears_SelectedIndexChanged(object sender, EventArgs e)
        {
            gvshow();
        }
    }
}
