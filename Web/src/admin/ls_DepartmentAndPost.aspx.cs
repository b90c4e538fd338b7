/*
 * Lists departments in a grid and lets a session whose MgRank is the super-administrator string
 * (超级管理员) add, rename and delete them through the LSDepartment BLL. Each changing handler first
 * redirects to Default.aspx when no "mg" session value exists, then checks the rank, then calls
 * the BLL. ViewDepartment then rebinds the grid by hand, because no data source control is
 * attached; after an add, this happens only on success. The transit result and the session object
 * are kept in fields that each handler overwrites.
 */
using System;
using GARTATRO.Model;

namespace Web.admin
{
    ///<summary>
    ///编辑机构的类。
    ///</summary>
    public partial class LDepartmentAndPost : System.Web.UI.Page
    {
        private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
        private readonly GARTATRO.BLL.LSDepartment departBLL = new GARTATRO.BLL.LSDepartment();

        /// <summary>
        /// Holds the result of the latest BLL call; each handler overwrites it, and its
        /// StrException and SuccessRows decide which alert or refresh follows.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private Mg mg = new Mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Binds only on the first request; on postbacks the grid comes back from view state
            // and each handler rebinds after its own change.
            if (!Page.IsPostBack)
            {
                ViewDepartment();
            }
        }

        protected void BtAddDepartmentClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                // Redirect ends the response, so the cast below only runs when a session value
                // exists.
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Any rank other than the super-administrator string gets an alert and nothing is
            // inserted.
            if (mg.MgRank != "超级管理员")
            {
                ClientScript.RegisterStartupScript(GetType(), "",
                    "<script language=javascript>alert('您没有修改权限。')" + "</script>");
                return;
            }
            string vdepartment = tbAddDepartment.Text.Trim();
            trinfo = departBLL.Ins(vdepartment);
            // A BLL error is alerted and the text box keeps its input for another try.
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "",
                   "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // On success the grid is rebuilt, the box cleared and focused for the next name; zero
            // affected rows leaves the page as it was.
            if (trinfo.SuccessRows > 0)
            {
                ViewDepartment();
                tbAddDepartment.Text = "";
                Page.SetFocus(tbAddDepartment);
            }
        }


        private void ViewDepartment()
        {
            GridView1.DataSource = departBLL.SelectDepartment();
            GridView1.DataBind();
        }
        protected void GridView1RowDeleting(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // Other ranks skip straight to the rebind below with nothing deleted.
            if (mg.MgRank == "超级管理员")
            {
                // The department name comes from the Vdep label inside the second cell of the row
                // being deleted.
                string vdep = ((System.Web.UI.WebControls.Label)GridView1.Rows[e.RowIndex].Cells[1].FindControl("Vdep")).Text;
                trinfo = departBLL.Del(vdep);
                if (trinfo.StrException == null)
                {
                    // After a successful delete, the 未设置 department is inserted again when
                    // ExistValue reports that value in the 所属机构 column of ls_staff.
                    if (LSPublicBLL.ExistValue("ls_staff", "所属机构", "未设置"))
                    {
                        trinfo = departBLL.Ins("未设置");
                    }
                }
            }
            ViewDepartment();
        }
        protected void GridView1_RowEditing(object sender, System.Web.UI.WebControls.GridViewEditEventArgs e)
        {
            // Setting EditIndex alone does not show the edit template; the grid must be rebound
            // because it is bound manually.
            GridView1.EditIndex = e.NewEditIndex;
            ViewDepartment();
        }
        protected void GridView1_RowCancelingEdit(object sender, System.Web.UI.WebControls.GridViewCancelEditEventArgs e)
        {
            // -1 means no row is in edit mode.
            GridView1.EditIndex = -1;
            ViewDepartment();
        }
        protected void GridView1_RowUpdating(object sender, System.Web.UI.WebControls.GridViewUpdateEventArgs e)
        {
            System.Web.UI.WebControls.TextBox tbRemarks = (System.Web.UI.WebControls.TextBox)GridView1.Rows[e.RowIndex].FindControl("tbTitle");
            System.Web.UI.WebControls.TextBox eRemarks = (System.Web.UI.WebControls.TextBox)GridView1.Rows[e.RowIndex].FindControl("etbRemarks");
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            mg = (Mg)Session["mg"];
            if (mg.MgRank == "超级管理员")
            {
                // The old name comes from the lbEdep label and the new one from the tbEdep box of
                // the edited row, passed to Up in that order; other ranks fall through without an
                // update.
                string vdep = ((System.Web.UI.WebControls.Label)GridView1.Rows[e.RowIndex].FindControl("lbEdep")).Text;
                string eVdep = ((System.Web.UI.WebControls.TextBox)GridView1.Rows[e.RowIndex].FindControl("tbEdep")).Text;
                trinfo = departBLL.Up(vdep, eVdep);
            }
            // Edit mode is left and the grid rebound whether or not the update ran.
            GridView1.EditIndex = -1;
            ViewDepartment();
        }
        protected void GridView1RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            ///手机分辨率，gridview自动单元格宽度。
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Runs for every row the grid creates, header included; integer division splits the
            // width, so 3 cells give 100 / 3 = 33 and each cell is styled width:33%.
            int width = 100 / e.Row.Cells.Count;
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }

    }
}
