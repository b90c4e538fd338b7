/*
 * Every request, postbacks included, first requires "mg" in the session and at least one row from
 * SelectRole("审核", "所有", MgId). Otherwise the page writes an alert-and-redirect script and ends
 * the response. On first load it fills the agency list from that same role query and the year list
 * through ZbC.ShowYears. It then loads the projects for the chosen year and agency, headed by
 * "所有", and Show binds the SelectQuota result for year, agency and project to dlShow. The
 * row-bound handler keeps running totals in DSum and DRemain and writes them into the footer row.
 */
using System;
using System.Web.UI.WebControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using ZB.BLL;


namespace Web.m.zb.use
{
    public partial class QuotaSearch : System.Web.UI.Page
    {
        #region 声明公共变量
        private readonly ZBQuota ZBQuotaBLL = new ZBQuota();
        private readonly ZBAgency ZBAgencyBLL = new ZBAgency();
        private DataSetInfo dsinfo = new DataSetInfo();        
        private Mg mg = new Mg();
        private readonly ZbClass ZbC = new ZbClass();
        /// <summary>
        /// These running totals live on the page instance, so they start at zero each request.
        /// </summary>
        private decimal DSum;
        private decimal DRemain;
        #endregion

        /// <summary>
        /// 加载设置。
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/m/Default.aspx");
            }

            mg = (Mg)Session["mg"];               
            dsinfo = ZBAgencyBLL.SelectRole("审核", "所有", mg.MgId);
            // The rights check runs before the IsPostBack test, so it repeats on every postback.
            // Response.End stops the rest of the request.
            if (dsinfo.StrException != null || dsinfo.Ds.Tables[0].Rows.Count == 0)
            {
                Response.Write("<script language=javascript>alert('您没有管理权限。');window.location.href='/m/Main.aspx'</script>");
                Response.End();
            }
            if (!Page.IsPostBack)
            {
                ShowAgency(mg.MgId);
                ZbC.ShowYears(DdlYears);
                // An empty agency list skips the project and quota queries, since both read
                // DdlAgency.SelectedItem.
                if (DdlAgency.Items.Count > 0)
                {
                    ShowQuotaProjectA();
                    Show();
                }
                else
                {
                    ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有管理权限。');window.location.href='/m/Main.aspx'</script>");
                }
            }
        }

        /// <summary>
        /// 显示查询数据。
        /// </summary>
        private void Show()
        {
            // Each list's selected Value is passed. For the inserted "所有" item the value equals
            // its text, because that item is created from a string only.
            dsinfo = ZBQuotaBLL.SelectQuota(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value,  DdlQuotaProjectA.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            dlShow.DataSource = dsinfo.Ds;
            dlShow.DataBind();
            // The item count is checked after binding, so an empty result shows the "未查到数据" alert.
            if (dlShow.Items.Count == 0)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('未查到数据。')</script>");
            }
        }

        /// <summary>
        /// 显示机构。
        /// </summary>
        private void ShowAgency(string StaffId)
        {
            dsinfo = ZBAgencyBLL.SelectRole("审核", "所有", StaffId);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            DdlAgency.Items.Clear();
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                ListItem li1 = new ListItem();
                li1.Value = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString();
                // The item's value is the agency code alone. Its display text is the code and the
                // name separated by a space.
                li1.Text = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["name"].ToString();
                DdlAgency.Items.Add(li1);
            }
        }


        /// <summary>
        /// 显示项目。
        /// </summary>
        private void ShowQuotaProjectA()
        {
            // The list is cleared before the query. If the query reports an exception, the list
            // stays empty.
            DdlQuotaProjectA.Items.Clear();
            dsinfo = ZBQuotaBLL.SelectQuotaProjectA(DdlYears.SelectedItem.Value, DdlAgency.SelectedItem.Value);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                ListItem li1 = new ListItem();
                li1.Text = dsinfo.Ds.Tables[0].Rows[i]["title"].ToString();
                li1.Value = dsinfo.Ds.Tables[0].Rows[i]["iouid"].ToString();
                DdlQuotaProjectA.Items.Add(li1);
            }
            // "所有" is inserted at position 0 after the loop, so it comes first and is selected
            // after a reload.
            DdlQuotaProjectA.Items.Insert(0, "所有");
        }

        /// <summary>
        /// 显示查询数据。
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {           
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Mouse-over stores the current background in a page-level script variable c, and
                // mouse-out restores it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                LinkButton LbDel = (LinkButton)e.Row.FindControl("LbDel");                                            
                // The ninth and tenth cells of each data row are added to the totals. The footer
                // row is bound after the data rows, so it sees complete sums. For example, rows
                // 100/40 and 50/10 give a footer of 150/50.
                DSum += Convert.ToDecimal(e.Row.Cells[8].Text);
                DRemain += Convert.ToDecimal(e.Row.Cells[9].Text);
            }
            else if (e.Row.RowType == DataControlRowType.Footer)
            {
                e.Row.Cells[0].Text = "小计";
                e.Row.Cells[8].Text =DSum.ToString();
                e.Row.Cells[9].Text = DRemain.ToString();
            }
        }


        /// <summary>
        /// 机构改变时。
        /// </summary>
        protected void DdlAgencySelectedIndexChanged(object sender, EventArgs e)
        {
            // Projects are reloaded before querying because the project list depends on the year
            // and agency.
            ShowQuotaProjectA();
            Show();
        }

        /// <summary>
        /// 项目改变时。
        /// </summary>
        protected void DdlQuotaProjectASelectedIndexChanged(object sender, EventArgs e)
        {
            Show();
        }

        /// <summary>
        /// 返扩主页面
        /// </summary>
        protected void ImgBHomeClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect("/m/Main.aspx");
        }

        /// <summary>
        /// 退出系统。
        /// </summary>
        protected void ImgBExitClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Session.RemoveAll();
            Response.Redirect("/m/Default.aspx");
        }

        /// <summary>
        /// This reruns the quota query with the current year, agency and project selections and
        /// does not rebuild the project list.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            Show();
        }
    }
}
