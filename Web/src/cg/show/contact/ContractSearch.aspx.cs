/*
 * Lets a signed-in user search contracts by name, company, year, department and manager, and shows
 * the matches in GridView1. On first load it fills the year list, preselects the current year, and
 * builds the department list from the user's rows in the permission categories. If there are none
 * it uses the user's "采购" rows from LS_Permission instead, and users with neither are sent back to
 * the application page. ViewManager then fills the manager list for the selected department and
 * calls gvshow, which queries contracts with all five filters. Every postback checks the session
 * and permissions again before any handler runs. The dsinfo field is overwritten by each query, so
 * each method reads it only right after its own call.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Web.cg.show.contact
{
    public partial class ContractSearch : System.Web.UI.Page
    {
        GARTATRO.BLL.LS_Permission lsPBLL = new GARTATRO.BLL.LS_Permission();
        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        CG.BLL.CG_System cgsystemBLL = new CG.BLL.CG_System();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        CG.BLL.CG_Contract contractBLL = new CG.BLL.CG_Contract();
        lspublic lspub = new lspublic();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        GARTATRO.BLL.LS_Departmentandpost departBLL = new GARTATRO.BLL.LS_Departmentandpost();

        protected void Page_Load(object sender, EventArgs e)
        {
            #region
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                // mg must be set here before showyears runs, because the fallback year in
                // showyears is formatted with mg.cu().
                mg = (GARTATRO.Model.mg)Session["mg"];
                showyears();
                // Year items carry "年" in their text, so the lookup adds it: in 2025 it looks for
                // "2025年". If that item is absent, the first year stays selected.
                ListItem mlist = ddlYears.Items.FindByText(DateTime.Now.Year.ToString() + "年");
                if (mlist != null)
                {
                    ddlYears.SelectedIndex = ddlYears.Items.IndexOf(mlist);
                }

                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid);
                if (dsinfo.strException != null)
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    return;
                }

                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // One dropdown item is added per managed department. The first "所有" row throws
                    // those items away and lists every department instead.
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        if (string.Equals(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString(), "所有"))
                        {
                            DdlDepartment.Items.Clear();
                            // This reassigns dsinfo to the department table that the loop is
                            // iterating over. The break right after it is what stops the loop from
                            // reading "managedepartment" from the wrong table.
                            dsinfo = departBLL.selectdepartment();
                            DdlDepartment.DataSource = dsinfo.ds;
                            DdlDepartment.DataTextField = "department";
                            DdlDepartment.DataBind();
                            // "所有" is added after the bound departments, so it ends up last, and
                            // its value equals its text.
                            DdlDepartment.Items.Add("所有");
                            break;
                        }
                        else
                        {
                            DdlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString());
                        }
                    }
                    // DdlDepartment's first item is selected by default, so the manager list is
                    // built for that department.
                    ViewManager();
                }
                else
                {
                    // This is the fallback for users without category rows; an LS_Permission "采购"
                    // row with a managed department grants search access.
                    dsinfo = lsPBLL.selectPermission_staff(mg.mgid, "采购");
                    if (dsinfo.strException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                        return;
                    }

                    if (dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            if (string.Equals(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString(), "所有"))
                            {
                                DdlDepartment.Items.Clear();
                                dsinfo = departBLL.selectdepartment();
                                DdlDepartment.DataSource = dsinfo.ds;
                                DdlDepartment.DataTextField = "department";
                                DdlDepartment.DataBind();
                                DdlDepartment.Items.Add("所有");
                                break;
                            }
                            else
                            {
                                DdlDepartment.Items.Add(dsinfo.ds.Tables[0].Rows[i]["managedepartment"].ToString());
                            }
                        }
                        ViewManager();
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                        return;
                    }
                }

                // Binds the grid again with the final year, department and manager selections. It
                // is reached only when neither permission branch returned early.
                gvshow();
            }
            else
            {
                // On a postback, the user and permissions are checked again before the click or
                // change handler runs. Response.End stops the request, so no handler runs for a
                // user who fails the check.
                if (Session["mg"] == null)
                {
                    Response.Redirect("/default.aspx");
                }
                mg = (GARTATRO.Model.mg)Session["mg"];
                dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid);
                if (dsinfo.strException != null)
                {
                    Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                    Response.End();
                }
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    dsinfo = lsPBLL.selectPermission_staff(mg.mgid, "采购");
                    // The exception test comes first, so the row count is read only when the query
                    // reported no exception.
                    if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)
                    {
                        Response.Write("<script language=javascript>alert('您没有查询权限。');window.location.href='/cg/show/application/Application.aspx'</script>");
                        Response.End();
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 年份
        /// </summary>
        private void showyears()
        {
            // Each "years" row becomes one item whose value is the year and whose text has "年"
            // appended; for example, 2023 becomes value "2023" and text "2023年".
            dsinfo = cgsystemBLL.selectYears();
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        ListItem myear = new ListItem();
                        myear.Text = dsinfo.ds.Tables[0].Rows[i]["years"].ToString() + "年";
                        myear.Value = dsinfo.ds.Tables[0].Rows[i]["years"].ToString();
                        ddlYears.Items.Add(myear);
                    }
                }
            }
            // This applies when the query failed or returned no rows: the current year alone is
            // offered, so the list is never left without a year.
            if (ddlYears.Items.Count == 0)
            {
                ListItem myear = new ListItem();
                myear.Text = DateTime.Now.Year.ToString(mg.cu()) + "年";
                myear.Value = DateTime.Now.Year.ToString(mg.cu());
                ddlYears.Items.Add(myear);
            }
            // "所有" is always added last as the no-year-filter choice. Its value is that same text,
            // and it is passed through to selectContractM as is.
            ddlYears.Items.Add("所有");
        }

        // 显示合同
        private void gvshow()
        {
            // Both text boxes are trimmed before use. Any "所有" selection is passed as a literal
            // value, and an empty ddlManager gives an empty SelectedValue.
            dsinfo = contractBLL.selectContractM(tbName.Text.Trim(), tbCom.Text.Trim(), ddlYears.SelectedValue, ddlManager.SelectedValue, DdlDepartment.SelectedValue);

            if (dsinfo.strException != null)
            {
                // When the query fails, the alert is shown and the grid keeps its previous
                // binding.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Only data rows get the hover effect. The row's previous colour is kept in the
                // page-level script variable c, so mouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }

        protected void btnQuery2_Click(object sender, EventArgs e)
        {
            gvshow();
        }
        /// <summary>
        /// One handler serves both attachment lists. The sender's ID picks the folder, and any
        /// other ID leaves strPath empty.
        /// </summary>
        protected void blFujian_Click(object sender, BulletedListEventArgs e)
        {
            string strPath = "";
            BulletedList bl = (BulletedList)sender;
            if (bl != null)
            {
                switch (bl.ID)
                {
                    case "blPlan":
                        strPath = "cg\\htplan\\";
                        break;
                    case "blFujian":
                        strPath = "cg\\ht\\";
                        break;
                }
                // The clicked item's text is used as the file name inside the chosen folder.
                lspub.DownFile(strPath, bl.Items[e.Index].Text, Page);
            }

        }
        protected void DdlDepartment_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the department rebuilds the manager list, and ViewManager then refreshes
            // the grid.
            ViewManager();
        }
        /// <summary>
        /// Fills ddlManager according to the user's permission rows and the selected department,
        /// then rebinds the grid so the new manager choices take effect.
        /// </summary>
        private void ViewManager()
        {
            #region
            if (Session["mg"] == null)
            {
                Response.Redirect("/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            // The list is cleared first. If neither permission check below adds items, it stays
            // empty and no manager filter value is sent.
            ddlManager.Items.Clear();
            #region 显示科管人员
            dsinfo = permissioncategoriesBLL.selectPermission_staff(mg.mgid, "");
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)//设置过权限的采购数据管理员
                {
                    // A user whose only category row has the role "采购" (an ordinal comparison) may
                    // search only their own contracts, so the list holds just their id and name,
                    // with the id as the value.
                    if (dsinfo.ds.Tables[0].Rows.Count == 1 && string.Equals(dsinfo.ds.Tables[0].Rows[0]["role"].ToString(), "采购", StringComparison.Ordinal))
                    {
                        ddlManager.Items.Clear();
                        ListItem mli = new ListItem();
                        mli.Text = mg.mgid + " " + mg.mgname;
                        mli.Value = mg.mgid;
                        ddlManager.Items.Add(mli);
                    }
                    else
                    {
                        // Every other category user sees all "采购" permission holders in the
                        // selected department. DdlDepartment.Text is the selected value, so "所有"
                        // is passed as is.
                        dsinfo = permissioncategoriesBLL.selectPermission("采购", DdlDepartment.Text);
                        if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                            {
                                ListItem mli = new ListItem();
                                mli.Text = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString() + " " + dsinfo.ds.Tables[0].Rows[i]["staff"].ToString();
                                mli.Value = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString();
                                ddlManager.Items.Add(mli);
                            }
                        }
                        // "所有" is inserted at index 0, so it is the default selection even when
                        // the staff query returned nothing.
                        ddlManager.Items.Insert(0, "所有");
                    }
                }
                else
                {
                    // Users without category rows but with an LS_Permission "采购" row get the same
                    // department-wide manager list.
                    dsinfo = lsPBLL.selectPermission_staff(mg.mgid, "采购");
                    if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        ddlManager.Items.Clear();
                        dsinfo = permissioncategoriesBLL.selectPermission("采购", DdlDepartment.Text);
                        if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                            {
                                ListItem mli = new ListItem();
                                mli.Text = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString() + " " + dsinfo.ds.Tables[0].Rows[i]["staff"].ToString();
                                mli.Value = dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString();
                                ddlManager.Items.Add(mli);
                            }
                        }
                        ddlManager.Items.Insert(0, "所有");
                    }
                }
            }

            #endregion
            // The grid is refreshed here so it matches the rebuilt manager list.
            gvshow();
            #endregion
        }

    }
}
