/*
 * A list, open and delete page for applications, gated on the "财务管理" permission and leading to the
 * M variants of the view and search pages. The department list is built from the permission rows.
 * A row whose managedepartment is "所有" replaces that list with the departments from two sources,
 * headed by "所有". gvshow queries by the chosen department text and state, and deleting a row
 * removes all records for its Iouid in a fixed order before rebinding.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show.supplement
{
    public partial class SupplementCheckM : System.Web.UI.Page
    {

        cg_class cgClass = new cg_class();

        CG.BLL.CgSupplementCheck CgSupplementCheckBLL = new CG.BLL.CgSupplementCheck();

        CG.BLL.CG_System CgSystemBLL = new CG.BLL.CG_System();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        CG.BLL.CG_Bidlist bidlistBLL = new CG.BLL.CG_Bidlist();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        CG.BLL.CG_Pmcheck pmcheckBLL = new CG.BLL.CG_Pmcheck();
        CG.BLL.CG_Pay payBLL = new CG.BLL.CG_Pay();

        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_Application applicationBLL = new CG.BLL.CG_Application();

        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        protected void Page_Load(object sender, EventArgs e)
        {

            if (Session["mg"] == null) { Response.Redirect("/default.aspx"); }
            mg = (GARTATRO.Model.mg)Session["mg"];


            //修改权限判断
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
                    // Rows are added one by one until a "所有" row appears. For rows A, B, 所有, the
                    // loop first adds A and B, then clears and rebuilds the list, so those earlier
                    // entries do not remain.
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        //所有部门的
                        if (dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString() == "所有")
                        {
                            // dsinfo is reused for the department queries here, which is why the
                            // loop must break right after. Otherwise its condition would read the
                            // department table instead of the permission rows.
                            dsinfo = departBLL.selectdepartment();
                            ddlDepartment.Items.Clear();
                            ddlDepartment.DataSource = dsinfo.ds;
                            ddlDepartment.DataTextField = "department";
                            ddlDepartment.DataBind();

                            // Extra departments from CgSystemBLL are appended after the bound
                            // ones. If that query fails, they are simply left out.
                            dsinfo = CgSystemBLL.selectDepartment();
                            if (dsinfo.strException == null)
                            {

                                for (int k = 0; k < dsinfo.ds.Tables[0].Rows.Count; k++)
                                { 
                                    ddlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[k]["department"].ToString());
                                }
                            }

                            // Inserted at index 0, so 所有 is the selection gvshow uses on first
                            // load in this case.
                            ddlDepartment.Items.Insert(0, "所有");
                            break;
                        }
                        else
                        {
                           ddlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString());
                        }
                    }

                    gvshow();

                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                Response.End();
            }

        }

        /// <summary>
        /// Passes the department text exactly as shown, including 所有, to SelectApplicationDepart
        /// together with the selected state.
        /// </summary>
        private void gvshow()
        {
            dsinfo = applicationBLL.SelectApplicationDepart(ddlDepartment.Text, rblState.SelectedValue);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        /// <summary>
        /// The first grid column must hold the Iouid, because its cell text becomes the query
        /// value.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            Response.Redirect("SupplementCheckViewM.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
        }
        /// <summary>
        /// Deletes in this order: supplement check record, payments, pm checks, contract, bid list,
        /// application list, application, and then the Iouid's stored files. Any failure shows an
        /// alert and stops, skipping the later steps and the grid refresh.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            string iouid = GridView1.Rows[e.RowIndex].Cells[0].Text;

            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.DelIouid(iouid));
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = payBLL.delPayIouid(iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = pmcheckBLL.delPmcheckIouid(iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = contractBLL.delContractIouid(iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = bidlistBLL.delBidIouid(iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = applicationBLL.delApplistIouid(iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            trinfo = applicationBLL.delapplication(iouid);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            cgClass.delPath(iouid);

            gvshow();
        }

        /// <summary>
        /// Runs the query again with the current department and state choices.
        /// </summary>
        protected void btCha_Click(object sender, EventArgs e)
        {
            gvshow();
        }

        /// <summary>
        /// Opens the M variant of the search page.
        /// </summary>
        protected void linklistadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("SupplementCheckSearchM.aspx");
        }
    }
}
