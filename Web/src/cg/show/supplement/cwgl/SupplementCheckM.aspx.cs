/*
 * Lists applications for finance staff, filtered by department and state, and lets them open one
 * or delete it together with its dependent records. The department drop-down holds the entries
 * from LsC.SetDep plus the departments from SelectFinance, and gets an all-departments item when
 * it has more than one entry. GvShow rebinds the grid from the current drop-down and radio values;
 * it runs on first load, on search and after each delete. A delete removes records in a fixed
 * order, ending with the application itself and its files, and stops at the first failure.
 */
namespace Web.cg.show.supplement.cwgl
{
    using System;


    using GARTATRO.BLL;
    using CG.BLL;
    using GARTATRO.Model;
    using System.Web.UI.WebControls;

    public partial class SupplementCheckM : System.Web.UI.Page
    {
        private readonly LsClass LsC = new LsClass();
        private readonly CgClass cgClass = new CgClass();

        private readonly CgSupplementCheck CgSupplementCheckBLL = new CgSupplementCheck();
        private readonly CGSystem CgSystemBLL = new CGSystem();

        private readonly CGBidlist bidlistBLL = new CGBidlist();
        private readonly CGContract contractBLL = new CGContract();
        private readonly CGPmCheck pmcheckBLL = new CGPmCheck();
        private readonly CGPay payBLL = new CGPay();

        private readonly CGPermissioncCategories permissioncategoriesBLL = new CGPermissioncCategories();
        private readonly CGApplication applicationBLL = new CGApplication();


        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        /// <summary>
        /// The permission check and the first binding happen only on the first request; later
        /// postbacks rely on ViewState.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                mg = (GARTATRO.Model.Mg)Session["mg"];
                if (!permissioncategoriesBLL.ExistStaff(mg.MgId, "财务管理"))
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }

                ShowDepAll();
                GvShow();
            }
        }


        /// <summary>
        /// 加载部门
        /// </summary>
        private void ShowDepAll()
        {
            // The finance departments are appended after whatever SetDep placed in the list. If
            // SelectFinance fails, the error is skipped silently and only the SetDep entries
            // remain.
            LsC.SetDep(DdlDepartment);

            dsinfo = CgSystemBLL.SelectFinance();
            if (dsinfo.StrException == null)
            {

                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                {
                    DdlDepartment.Items.Add(dsinfo.Ds.Tables[0].Rows[i]["department"].ToString());
                }
            }
            //如果下拉菜单记录超过一条则显示所有机构列表
            if (DdlDepartment.Items.Count > 1)
            {
                // The value differs from the text: GvShow sends the value "所有", not the displayed
                // text.
                ListItem lst = new ListItem
                {
                    Text = "所有机构",
                    Value = "所有"
                };
                DdlDepartment.Items.Insert(0, lst);
            }
        }


        /// <summary>
        /// 加载GridView
        /// </summary>
        private void GvShow()
        {
            
            // DdlDepartment.Text returns the selected item's value, so the all-departments choice
            // passes "所有" to the query together with the chosen state.
            dsinfo = applicationBLL.SelectApplicationDepart(DdlDepartment.Text, rblState.SelectedValue);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.Ds;
            GridView1.DataBind();
        }


        /// <summary>
        /// Column 0 of the grid must hold the Iouid; changing the column order changes what is
        /// opened here.
        /// </summary>
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            Response.Redirect("SupplementCheckViewM.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
        }

        /// <summary>
        /// The session and permission checks are repeated because this runs on a postback. The
        /// steps then run check, pay, pm-check, contract, bid list, application list and finally
        /// the application. A failure stops the chain: rows removed by earlier steps stay removed,
        /// and later steps do not run.
        /// </summary>
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
                return;
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (!permissioncategoriesBLL.ExistStaff(mg.MgId, "财务管理"))
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                return;
            }
            string ioiuid = GridView1.Rows[e.RowIndex].Cells[0].Text;

            trinfo = CgSupplementCheckBLL.DelIouid(ioiuid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            trinfo = payBLL.DelId(ioiuid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            trinfo = pmcheckBLL.Del(ioiuid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            trinfo = contractBLL.Del(ioiuid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            trinfo = bidlistBLL.DelBidIouid(ioiuid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            trinfo = applicationBLL.DelAppListIouid(ioiuid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            trinfo = applicationBLL.DelApplication(ioiuid);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }

            // Once every record is gone, the stored files for the Iouid are removed and the grid
            // is rebound so the row disappears.
            cgClass.DelPath(ioiuid);
            GvShow();
        }

        protected void BtChaClick(object sender, EventArgs e)
        {
            GvShow();
        }

        protected void LinkListAddClick(object sender, EventArgs e)
        {
            Response.Redirect("SupplementCheckSearchM.aspx");
        }

        /// <summary>
        /// Gives every cell an equal percentage width using integer division: with 7 cells, 100 / 7
        /// = 14, so each cell gets 14% and the row totals 98%.
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            e.Row.Style.Add("word-break", "overflow-wrap");
            int w = 100 / (e.Row.Cells.Count);
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + (w).ToString(mg.Cu()) + "%");
            }
        }
    }
}
