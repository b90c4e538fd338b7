/*
 * Lists applications for users holding the 财务 permission category, filtered by a department taken
 * from their permission rows and by a state choice. From the list they can open an application in
 * SupplementCheckView.aspx or delete it with its dependent records. Deletion works from the
 * dependent records back to the application itself, removing each stage's attachment files before
 * the rows that name them. Each step stops at the first reported error, and the grid reloads only
 * after the application row is gone. The first grid cell of each row carries the id that both
 * actions use.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.show
{
    public partial class SupplementCheck : System.Web.UI.Page
    {
        CG_Application applicationBLL = new CG_Application();
        CG_Permissioncategories permissioncategoriesBLL = new CG_Permissioncategories();

        CgSupplementCheck CgSupplementCheckBLL = new CgSupplementCheck();
        CG_Bidlist bidlistBLL = new CG_Bidlist();
        CG_Contract contractBLL = new CG_Contract();
        CG_Pmcheck pmcheckBLL = new CG_Pmcheck();
        CG_Pay payBLL = new CG_Pay();
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        lspublic lspub = new lspublic();
        mg mg = new mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // The permission query runs on every request. On first load its rows also fill the
            // department list from their managedepartment column, so a user is offered only
            // departments named in their own permission rows.
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            if (dsinfo.strException != null)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
            // An empty permission result ends the response with the no-permission alert.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!Page.IsPostBack)
                {
                    ddlDepartment.DataSource = dsinfo.ds;
                    ddlDepartment.DataTextField = "managedepartment";
                    ddlDepartment.DataBind();
                    gvshow();
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                Response.End();
            }
        }

        //读取标准数据
        void gvshow()
        {
            // Filters by the selected department text and the selected state value. An error shows
            // its message and leaves the grid as it was.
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

        //选中单行，确认选中
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            // Selecting a row leaves this page, passing the first cell's text as Iouid to the
            // detail page.
            Response.Redirect("SupplementCheckView.aspx?Iouid=" + GridView1.Rows[e.NewSelectedIndex].Cells[0].Text);
        }
        //删除
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Permission is checked again before deleting. A query error and an empty result both
            // refuse the delete.
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
                return;
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "财务");
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='application.aspx'</script>");
                return;
            }
            // xh, the first cell's text, is the application id used by every delete and lookup
            // below.
            String xh = GridView1.Rows[e.RowIndex].Cells[0].Text;
            // The result of DelIouid goes through OlderInfo.Old to become the transitinfo checked
            // next.
            trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(CgSupplementCheckBLL.DelIouid(xh));
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            trinfo = payBLL.delPayIouid(xh);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Each pmcheck row names at most one file in its attachment column. These files are
            // removed before delPmcheckIouid deletes the rows that name them.
            dsinfo = pmcheckBLL.selectpmcheck_iouid(xh);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            for (int p = 0; p < dsinfo.ds.Tables[0].Rows.Count; p++)
            {
                String filename1 = dsinfo.ds.Tables[0].Rows[p]["attachment"].ToString();
                if (!String.IsNullOrWhiteSpace(filename1))
                {
                    String docPath = lspub.filemappath() + @"cg/pmcheck\" + filename1;
                    if (IsPlainFileName(filename1) && File.Exists(docPath))
                    {
                        File.Delete(docPath);
                    }
                }
            }
            trinfo = pmcheckBLL.delPmcheckIouid(xh);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // For the contract, only the first row's '|'-separated list is used. For
            // "a.pdf|b.png", both files are deleted from cg/ht before the contract rows go.
            dsinfo = contractBLL.selectContract(xh);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    String[] filelist8 = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int p = 0; p < filelist8.Length; p++)
                    {
                        String docPath = lspub.filemappath() + @"cg/ht\" + filelist8[p];
                        if (IsPlainFileName(filelist8[p]) && File.Exists(docPath))
                        {
                            File.Delete(docPath);
                        }
                    }
                }
            }

            trinfo = contractBLL.delContractIouid(xh);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The bid row holds two lists, bid files in cg/bid and win-bid files in cg/winbid.
            // Both sets of files are deleted before delBidIouid.
            dsinfo = bidlistBLL.selectBidlist(xh);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    String[] filelist = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int f = 0; f < filelist.Length; f++)
                    {
                        String docPath = lspub.filemappath() + @"cg/bid\" + filelist[f];
                        if (IsPlainFileName(filelist[f]) && File.Exists(docPath))
                        {
                            File.Delete(docPath);
                        }
                    }
                }

                if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["winattachment"].ToString()))
                {
                    String[] winfilelist = dsinfo.ds.Tables[0].Rows[0]["winattachment"].ToString().Trim().Split('|');
                    for (int w = 0; w < winfilelist.Length; w++)
                    {
                        String docPath = lspub.filemappath() + @"cg/winbid\" + winfilelist[w];
                        if (IsPlainFileName(winfilelist[w]) && File.Exists(docPath))
                        {
                            File.Delete(docPath);
                        }
                    }
                }
            }
            trinfo = bidlistBLL.delBidIouid(xh);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // Each step returns on error, so a failure partway leaves the earlier stages deleted
            // and the later ones in place.
            trinfo = applicationBLL.delApplistIouid(xh);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }

            // The application row is read after delApplistIouid and before delapplication. Its
            // attachment names are therefore still available, and its files are deleted from
            // cg/application before the row itself is removed.
            dsinfo = applicationBLL.selectapplication_appiouid(xh);
            if (dsinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (!String.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString()))
                {
                    String[] filelist2 = dsinfo.ds.Tables[0].Rows[0]["attachment"].ToString().Trim().Split('|');
                    for (int p = 0; p < filelist2.Length; p++)
                    {
                        String docPath = lspub.filemappath() + @"cg/application\" + filelist2[p];
                        if (IsPlainFileName(filelist2[p]) && File.Exists(docPath))
                        {
                            File.Delete(docPath);
                        }
                    }
                }
            }

            trinfo = applicationBLL.delapplication(xh);
            if (trinfo.strException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // Reloads with the current filters so the deleted row drops out of the grid.
            gvshow();
        }

        private static bool IsPlainFileName(String name)
        {
            // A name is used for deletion only when it is non-blank, has no invalid file-name
            // characters, and is not . or ..; any other name leaves its file on disk.
            return !String.IsNullOrWhiteSpace(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name != "." && name != "..";
        }

        protected void btCha_Click(object sender, EventArgs e)
        {
            // Runs the query again with the current department and state choices.
            gvshow();
        }

        protected void linklistadd_Click(object sender, EventArgs e)
        {
            Response.Redirect("SupplementCheckSearch.aspx");
        }
    }
}
