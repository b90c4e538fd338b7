/*
 * Builds the procurement side menu for a front-end user on the first request. After reading the
 * session user, and only when a project name is stored, it toggles items in order: first by
 * project name, then by a staff permission check, then by the role rows returned for the user,
 * where each role turns on its own item. Last, a department list filled for the user decides
 * whether the apply-on-behalf item shows. The role and department steps only turn items on, so
 * DivCha can show through a role even when the permission check fails. Quit clears the session and
 * moves the parent window to /Default.aspx.
 */
using CG.BLL;
using GARTATRO.BLL;
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Web.navigation.cg.show
{
    public partial class Left : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl LiApplyBehalf;
        protected System.Web.UI.HtmlControls.HtmlGenericControl appcheck;
        protected System.Web.UI.HtmlControls.HtmlGenericControl bidcheck;
        protected System.Web.UI.HtmlControls.HtmlGenericControl bid;
        protected System.Web.UI.HtmlControls.HtmlGenericControl contract;
        protected System.Web.UI.HtmlControls.HtmlGenericControl pay;
        protected System.Web.UI.HtmlControls.HtmlGenericControl AppCheck1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl bidcheck1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl conM;
        protected System.Web.UI.HtmlControls.HtmlGenericControl cwgl;
        protected System.Web.UI.HtmlControls.HtmlGenericControl cwjd;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DivCha;
        protected System.Web.UI.HtmlControls.HtmlGenericControl g3;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ul03;
        protected System.Web.UI.HtmlControls.HtmlGenericControl u102;
        protected System.Web.UI.HtmlControls.HtmlGenericControl back;
        protected System.Web.UI.WebControls.LinkButton LinkButton1;

        /// <summary>
        /// Used only to fill a throwaway department list whose item count decides whether
        /// LiApplyBehalf shows.
        /// </summary>
        CgClass CgC = new CgClass();

        GARTATRO.BLL.LSPermission lsPBLL = new GARTATRO.BLL.LSPermission();
        CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();

        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        /// <summary>
        /// Receives the role lookup. Ds is read only when StrException is null, and its first table
        /// supplies one "role" value per row.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Menu visibility is computed only on the first request; postbacks skip it.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // The one-argument Redirect ends the response, so every later use of mg refers
                    // to the session user.
                    Response.Redirect("/Default.aspx");
                }
                else
                {
                    mg = (GARTATRO.Model.Mg)Session["mg"];
                }

                // The back link starts hidden; only the project-name branch below can show it.
                back.Visible = false;

                // Everything that follows, including the role and department steps, sits inside
                // this test. Without a stored project name, only the hiding of back takes effect.
                if (Session["OA_projectA"] != null)
                {
                    if (Session["OA_projectA"].ToString() == "数据管理系统")
                    {
                        // In this branch the menu collapses to the back link, with u102 and ul03
                        // hidden whatever the permissions.
                        u102.Visible = false;
                        back.Visible = true;
                        ul03.Visible = false;
                    }
                    else
                    {
                        u102.Visible = true;
                        back.Visible = false;
                        // ul03 shows only when this check passes; otherwise it keeps its markup
                        // visibility.
                        if (lsPBLL.ExistStaff(mg.MgId, "采购"))//是否有采购权限
                        {
                            ul03.Visible = true;
                        }
                    }

                    // This runs for both project branches and sets DivCha and g3 explicitly either
                    // way. The role checks below can still turn DivCha back on.
                    if (lsPBLL.ExistStaff(mg.MgId, "采购"))//是否有采购权限
                    {
                        DivCha.Visible = true;
                        g3.Visible = true;
                    }
                    else
                    {
                        DivCha.Visible = false;
                        g3.Visible = false;
                    }

                    dsinfo = permissioncategoriesBLL.SelectStaff(mg.MgId);

                    DropDownList dep;
                    // A non-null StrException skips every role item, leaving each at its markup
                    // visibility.
                    if (dsinfo.StrException == null)
                    {
                        // With zero role rows the array is never built and no role item changes.
                        if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                        {
                            // The role column is copied into an array, and LINQ Contains on it
                            // compares whole strings. For example, a user whose only role is
                            // "合同管理" gets conM but not contract, even though that value contains
                            // "合同" as a substring.
                            string[] GroupArray = new string[dsinfo.Ds.Tables[0].Rows.Count];
                            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
                            {
                                GroupArray[i] = dsinfo.Ds.Tables[0].Rows[i]["role"].ToString();
                            }
                            // Each role is tested on its own, so duplicate rows change nothing and
                            // several items can show at once.
                            if (GroupArray.Contains("申请"))//申请
                            {
                                appcheck.Visible = true;
                            }
                            // The purchasing role and the three finance roles also force DivCha
                            // visible, overriding a false set by the permission check.
                            if (GroupArray.Contains("采购"))//采购
                            {
                                bid.Visible = true;
                                DivCha.Visible = true;
                            }
                            if (GroupArray.Contains("竞争性采购"))//竞争性采购
                            {
                                bidcheck.Visible = true;
                            }
                            if (GroupArray.Contains("合同"))//合同
                            {
                                contract.Visible = true;
                            }
                            if (GroupArray.Contains("财务"))//财务
                            {
                                pay.Visible = true;
                                DivCha.Visible = true;
                            }
                            if (GroupArray.Contains("申请管理"))//申请管理
                            {
                                AppCheck1.Visible = true;
                            }
                            if (GroupArray.Contains("竞争性采购管理"))//竞争性采购管理
                            {
                                bidcheck1.Visible = true;
                            }
                            if (GroupArray.Contains("合同管理"))//合同管理
                            {
                                conM.Visible = true;
                            }
                            if (GroupArray.Contains("财务管理"))//财务管理
                            {
                                cwgl.Visible = true;
                                DivCha.Visible = true;
                            }
                            if (GroupArray.Contains("财务监督"))//财务监督
                            {
                                cwjd.Visible = true;
                                DivCha.Visible = true;
                            }

                        }
                    }

                    // A new list is made on each load and filled for the user. More than one entry
                    // is required, so two entries show the apply-on-behalf item while a single
                    // entry leaves it hidden.
                    dep = new DropDownList();
                    CgC.SetDepM(dep, mg.MgId);//代申请
                    if (dep.Items.Count > 1)
                    {
                        LiApplyBehalf.Visible = true;
                    }
                }
            }
        }

        protected void LbQuitClick(object sender, EventArgs e)
        {
            Session.Clear();

            // Uses window.parent so the root login page replaces the parent frame, not this side
            // frame.
            ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>window.parent.location.href='/Default.aspx'</script>");
        }
    }
}
