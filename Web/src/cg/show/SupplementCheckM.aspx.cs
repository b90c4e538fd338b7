/*
 * Lists purchase applications filtered by department and state, and lets a user who holds the
 * "财务管理" permission delete one application together with its dependent records and uploaded files.
 * Page_Load checks the session and the permission, and on first load builds the department list
 * from the permission rows before calling gvshow. gvshow feeds the dropdown text and radio value
 * into applicationBLL and binds the result to GridView1. GridView1_RowDeleting reads the key from
 * column 0 and removes records in a fixed order. Each query reads attachment names before the
 * matching rows are deleted. The shared dsinfo and trinfo fields are overwritten by every call.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CG.BLL;

namespace Web.cg.show 
{
    public class SupplementCheckM : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm fom;
        protected System.Web.UI.HtmlControls.HtmlGenericControl zong;
        protected System.Web.UI.WebControls.LinkButton linklist;
        
        CgSupplementCheck CgSupplementCheckBLL = new CgSupplementCheck();
        CG_System CgSystemBLL = new CG_System();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();
        /// <summary>
        /// Shared result holder: every query replaces it, so each result must be checked and used
        /// before the next query runs.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        CG_Bidlist bidlistBLL = new CG_Bidlist();
        CG_Contract contractBLL = new CG_Contract();
        CG_Pmcheck pmcheckBLL = new CG_Pmcheck();
        CG_Pay payBLL = new CG_Pay();
        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();
        protected System.Web.UI.WebControls.DropDownList ddlDepartment;
        protected System.Web.UI.WebControls.RadioButtonList rblState;
        protected System.Web.UI.WebControls.GridView GridView1;
        CG_Application applicationBLL = new CG_Application();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Set only after the permission check passes, because Response.End stops the request
        /// otherwise; GridView1_RowDeleting refuses to run while it is false.
        /// </summary>
        bool hasPermission = false;


        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect ends the request by default, so the cast below only runs when a
            // session entry exists.
            if (Session["mg"] == null) Response.Redirect("/default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Each returned row grants one managed department through its managedepartment column,
            // which the dropdown is built from below.
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid,"财务管理");
            // A query error and an empty result both count as no permission: the script alerts and
            // sends the browser to application.aspx, and Response.End stops all further page
            // processing.
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                    Response.End();
                    
                }
            hasPermission = true;
            // The dropdown is filled only on the first load; on postback view state keeps its
            // items, so ddlDepartment.Text still holds the user's choice.
            if (!Page.IsPostBack)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // One "所有" row overrides all the others: with rows "A" then "所有", "A" is
                        // added by the else branch, then cleared here and replaced by the full
                        // list.
                        if (dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString() == "所有")
                        {
                            // dsinfo is replaced here while the loop still iterates over it; the
                            // break below stops the loop from reading the new table.
                            dsinfo = departBLL.selectdepartment();
                            ddlDepartment.Items.Clear();
                            ddlDepartment.DataSource = dsinfo.ds;
                            ddlDepartment.DataTextField = "department";
                            ddlDepartment.DataBind();

                            // A second department source is appended after the bound items; if
                            // this query fails, it is skipped and only the first list remains.
                            dsinfo = CgSystemBLL.selectDepartment();
                            if (dsinfo.strException == null)
                            {
                                for (int j = 0; j < dsinfo.ds.Tables[0].Rows.Count; j++)
                                {
                                    ddlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[j]["department"].ToString());
                                }
                            }
                            // Index 0 makes "所有" the default selection, which gvshow passes as the
                            // department filter.
                            ddlDepartment.Items.Insert(0, "所有");

                            break;
                        }
                        else
                        {
                            // A restricted user gets one item per permission row, in row order,
                            // and the first item becomes the default filter.
                            ddlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString()); 
                        }
                    }
                   
                    gvshow();
                }
                else
                {
                     ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");

                    
                }
            }
        }

        /// <summary>
        /// Filters by the dropdown's text and the radio list's value; on error it shows the message
        /// in an alert and returns without rebinding, so the grid keeps its previous contents.
        /// </summary>
        private void gvshow()
        {
            dsinfo = applicationBLL.SelectApplicationDepart(ddlDepartment.Text, rblState.SelectedValue);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {

        }

        /// <summary>
        /// Column 0 must hold the application key, and the delete handler relies on the same
        /// column.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            Response.Redirect("SupplementCheckViewM.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
        }

        /// <summary>
        /// Deletes in this order: DelIouid result, pay, pmcheck, contract, bid, applist,
        /// application. Each step that has files reads their names before deleting its rows,
        /// because the names live only in those rows. The first failing step shows an alert and
        /// returns, so earlier steps stay done, later ones are skipped, and the grid is not
        /// rebound.
        /// </summary>
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (!hasPermission) return;
            string iouid = GridView1.Rows[e.RowIndex].Cells[0].Text;

            //请款
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.DelIouid(iouid));
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            //请款付款
            trinfo = payBLL.delPayIouid(iouid);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            //验收
            dsinfo = pmcheckBLL.selectpmcheck_iouid(iouid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Each pmcheck row holds a single file name, with no '|' splitting, stored under the
            // cg/pmcheck folder.
            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
            {
                string attachment = dsinfo.ds.Tables[0].Rows[i]["attachment"].ToString();
                if (!string.IsNullOrWhiteSpace(attachment))
                {
                    // The path is built by plain concatenation: the prefix from
                    // lspub.filemappath(), then "cg/pmcheck\", then the name, so name "a.doc" ends
                    // in "cg/pmcheck\a.doc". The Exists check skips names with no file on disk.
                    string fileroute = lspub.filemappath() + "cg/pmcheck\\" + attachment;
                    if (System.IO.File.Exists(fileroute))
                    {
                        System.IO.File.Delete(fileroute);
                    }
                }
            }
            trinfo = pmcheckBLL.delPmcheckIouid(iouid);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            //合同
            dsinfo = contractBLL.selectContract(iouid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Only the first contract row's attachments are removed.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    // The attachment column is a '|'-separated list: "a.pdf|b.pdf" yields two
                    // deletions under cg/ht. A trailing '|' yields an empty name, whose path is
                    // the folder itself, so File.Exists is false and it is skipped.
                    string[] fileNames = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int a = 0; a < fileNames.Length; a++)
                    {
                        string fileRoute = lspub.filemappath() + "cg/ht\\" + fileNames[a];
                        if (File.Exists(fileRoute))
                        {
                            File.Delete(fileRoute);
                        }
                    }
                }
            }
            trinfo = contractBLL.delContractIouid(iouid);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            //招标
            dsinfo = bidlistBLL.selectBidlist(iouid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // Only the first bid row is read; its two columns go to different folders, attachment
            // to cg/bid and winattachment to cg/winbid.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    string[] fileNames = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int a = 0; a < fileNames.Length; a++)
                    {
                        string fileRoute = lspub.filemappath() + "cg/bid\\" + fileNames[a];
                        if (File.Exists(fileRoute))
                        {
                            File.Delete(fileRoute);
                        }
                    }
                }
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["winattachment"].ToString()))
                {
                    string[] fileNames1 = dsinfo.ds.Tables[0].Rows[0]["winattachment"].ToString().Trim().Split('|');
                    for (int a = 0; a < fileNames1.Length; a++)
                    {
                        string fileRoute = lspub.filemappath() + "cg/winbid\\" + fileNames1[a];
                        if (File.Exists(fileRoute))
                        {
                            File.Delete(fileRoute);
                        }
                    }
                }
            }
            trinfo = bidlistBLL.delBidIouid(iouid);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            //申请审批
            trinfo = applicationBLL.delApplistIouid(iouid);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(),"","<script>alert('"+trinfo.strException+"')</script>" );
                return;
            }

            // The application row is read after delApplistIouid but before delapplication, so its
            // attachment names are still available for file removal.
            dsinfo = applicationBLL.selectapplication_appiouid(iouid);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    string[] fileNames = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int a = 0; a < fileNames.Length; a++)
                    {
                        string fileRoute = lspub.filemappath() + "cg/application\\" + fileNames[a];
                        if (File.Exists(fileRoute))
                        {
                            File.Delete(fileRoute);
                        }
                    }
                }
            }

            trinfo = applicationBLL.delapplication(iouid);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // Rebinds with the current filters only after every step has succeeded.
            gvshow();
        }

        /// <summary>
        /// Reruns the query with the current department and state selections.
        /// </summary>
        protected void btCha_Click(object sender, System.EventArgs e)
        {
            gvshow();
        }

        protected void linklistadd_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("SupplementCheckSearchM.aspx");
        }

    }
}
