/*
 * Backs an admin page that lists manager accounts in GridView1 and lets the session user add,
 * edit, change the password of, and delete them through managerBLL. Every handler that changes
 * data first reads the session "mg" object and sends the browser to default.aspx when it is
 * missing. Each then checks mgrank for "超级管理员" before it calls the business layer. Results come
 * back in the shared dsinfo or trinfo holders, whose strException, rowscount and rowsnum fields
 * decide which alert is registered. Several paths end by calling viewList to rebind the grid, and
 * the edit paths swap the visibility of Panel2 and Panel3.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.admin
{
    /// <summary>
    /// 系统管理员管理的功能
    /// </summary>
    public partial class login_manager : System.Web.UI.Page
    {
        /// <summary>
        /// One business-layer instance per page object, used for every query and update this page
        /// runs.
        /// </summary>
        GARTATRO.BLL.LS_Manager managerBLL = new GARTATRO.BLL.LS_Manager();
        /// <summary>
        /// Reused result holder for queries; the code reads its ds tables and treats a non-null
        /// strException as failure before touching ds.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Reused result holder for writes: strException signals an error, rowscount &gt; 0 is read
        /// as a duplicate or refusal, and rowsnum counts affected rows.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo= new GARTATRO.Model.transitinfo();
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        password psd = new password();
        lspublic lspublic = new lspublic();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Rank lists are bound only on the first request; on postbacks the checkbox items and
            // their selections come back from view state, so rebinding here would wipe the user's
            // ticks.
            if (!Page.IsPostBack)
            {
                dsinfo = managerBLL.ManagerRankSelect();
                cblAddRank.DataSource = dsinfo.ds.Tables[0];
                cblAddRank.DataTextField = "rank";
                cblAddRank.DataBind();

                cblEditRank.DataSource = dsinfo.ds.Tables[0];
                cblEditRank.DataTextField = "rank";
                cblEditRank.DataBind();
                viewList();                
            }
        }
        protected void tijiao_Click(object sender, EventArgs e)
        {
            viewList();
        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)//鼠标经过时，行背景色变
            {
                // Saves the row's current color in a page-level script variable c so the
                // onmouseout handler can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        /// <summary>
        /// Loads the chosen row into the edit form. A non-super manager may open only the row whose
        /// login name (cell 1) matches their own.
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            //判断管理权限
            if (Session["mg"] == null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //如果不是超级管理员且不是修改本人的资料，返回
            if (!string.Equals(mg.mgrank, "超级管理员", StringComparison.Ordinal) && !string.Equals(mg.mglogin, GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString(mg.cu()), StringComparison.Ordinal))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>"); return;
            }

            Panel3.Visible = false;
            Panel2.Visible = true;
            // The id comes from cell 0, which RowCreated hides from the browser but which still
            // keeps its Text on the server.
            int id = Convert.ToInt32(GridView1.Rows[e.NewSelectedIndex].Cells[0].Text.ToString(mg.cu()), mg.cu());
            dsinfo = managerBLL.selectmanager(id);
            // On a query error the alert is shown and the form is left half set up, with Panel2
            // already visible.
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
            }

            lbEditId.Text = dsinfo.ds.Tables[0].Rows[0]["id"].ToString();
            tbEditLoginName.Text = dsinfo.ds.Tables[0].Rows[0]["managersloginname"].ToString();
            tbEditManagerName.Text = dsinfo.ds.Tables[0].Rows[0]["managersname"].ToString();
            tbEditManagerId.Text = dsinfo.ds.Tables[0].Rows[0]["shenfenzheng"].ToString();

            string rank = dsinfo.ds.Tables[0].Rows[0]["rank"].ToString();
            cblEditRank.ClearSelection();
            // Ticks every rank item whose text occurs as a substring of the stored rank string, so
            // a stored value listing several ranks checks each of them.
            for (int i = 0; i < cblEditRank.Items.Count; i++)
            {
                if (rank.Contains(cblEditRank.Items[i].Text))
                {
                    cblEditRank.Items[i].Selected = true;
                }
            }

            // If the stored status is not one of the dropdown's items, the dropdown keeps its
            // current value and the label shows the original status instead.
            if (ddlEditZhuangtai.Items.FindByText(dsinfo.ds.Tables[0].Rows[0]["zhuangtai"].ToString()) != null)
            {
                ddlEditZhuangtai.Text = dsinfo.ds.Tables[0].Rows[0]["zhuangtai"].ToString();
                lbEditZhuangtai.Text = "";
            }
            else
            {
                lbEditZhuangtai.Text = "原状态是：" + dsinfo.ds.Tables[0].Rows[0]["zhuangtai"].ToString();
            }
            //如果不是超级管理员修改自己的信息则不能保存
            if (mg.mglogin == GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString(mg.cu()) && !mg.mgrank.Contains("超级管理员"))
            {
                this.Button2.Enabled = false;
            }
            else
            {
                this.Button2.Enabled = true;
            }
        }
        protected void Button2_Click(object sender, EventArgs e)
        {
            //判断管理权限
            if (Session["mg"] == null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //不是系统管理员访问，返回
            if (!mg.mgrank.Contains("超级管理员"))
            { ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>"); return; }
            Int32 _id = Convert.ToInt32(lbEditId.Text, mg.cu());
            string _login = tbEditLoginName.Text.Trim();
            string _name = tbEditManagerName.Text.Trim();
            string _shenfenzheng = tbEditManagerId.Text.Trim();
            string zhuangtai = ddlEditZhuangtai.Text;

            // The ticked ranks are joined by lspublic into one string; nothing ticked leaves it
            // blank and the save stops.
            string rank = lspublic.MultipleSelectiontoString(this.cblEditRank);
            if (string.IsNullOrWhiteSpace(rank)) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择管理员等级')</script>"); return; }
            // Any selection that includes "超级管理员" is reduced to just that rank, and the other
            // ticks are dropped.
            if (rank.Contains("超级管理员"))
            { rank = "超级管理员"; }
            //如果修改成非系统管理员和禁用则检查是否是最后一个系统管理员
            if (!string.Equals(rank, "超级管理员", StringComparison.Ordinal) || !string.Equals(zhuangtai, "正常", StringComparison.Ordinal))
            {
                dsinfo = managerBLL.selectrank("超级管理员");
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
                }
                // Example: if the only "超级管理员" row has id 7 and lbEditId is "7", the save is
                // refused; with two such rows, or a different id, it goes ahead.
                if (dsinfo.ds.Tables[0].Rows.Count == 1 && string.Equals(lbEditId.Text, dsinfo.ds.Tables[0].Rows[0]["id"].ToString(), StringComparison.Ordinal))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请至少保留一个超级管理员，且保持正常账号状态，否则无法登录和管理。')</script>"); return;
                }
            }
            trinfo = managerBLL.updatemanager(_id, _login, _name, _shenfenzheng, rank, zhuangtai);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return;
            }
            // A positive rowscount from updatemanager is reported as a clash of login name or
            // staff id, and the form stays open.
            if (trinfo.rowscount > 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名或人员编号已经存在。不能重复添加。')</script>"); return;
            }

            Panel2.Visible = false;
            Panel3.Visible = true;
            // The list view returns even when no row changed, so a zero rowsnum only raises an
            // alert.
            if (trinfo.rowsnum == 0) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改失败。')</script>"); }
            viewList();
        }
        protected void btEditPasswordOK_Click(object sender, EventArgs e)
        {
            //判断管理权限
            if (Session["mg"] == null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            // Both entries are trimmed before they are compared, so surrounding spaces never count
            // as a mismatch.
            if (!string.Equals(tbEditPassword1.Text.Trim(), tbEditPassword2.Text.Trim(), StringComparison.Ordinal))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('两次输入密码不一致。')</script>"); return;
            }

            Int32 _id = Convert.ToInt32(lbEditId.Text, mg.cu());
            //如果不是超级管理员且不是修改本人的密码，返回
            if (!mg.mgrank.Contains("超级管理员"))
            {
                dsinfo = managerBLL.selectmanager(_id);
                if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0 || !string.Equals(mg.mglogin, dsinfo.ds.Tables[0].Rows[0]["managersloginname"].ToString(), StringComparison.Ordinal))
                { ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>"); return; }
            }
            // The stored value is built by psd from the login name now in the edit box plus the
            // new password, and the same pairing is used when an account is added.
            string _password = psd.strPassword_m(tbEditLoginName.Text.Trim(), tbEditPassword1.Text.Trim());
            trinfo= managerBLL.updatemanager(_id, _password);
            Panel2.Visible = false;
            Panel3.Visible = true;
            if (trinfo.rowsnum > 0) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改成功。')</script>"); }
            else { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改失败。')</script>"); }

        }
        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            //判断管理权限
            if (Session["mg"] == null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            //不是系统管理员访问，返回
            if (!mg.mgrank.Contains("超级管理员"))
            { ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>"); return; }
            Int32 _id = Convert.ToInt32(GridView1.Rows[e.RowIndex].Cells[0].Text.ToString(mg.cu()), mg.cu());
            trinfo = managerBLL.delmanager(_id);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return;
            }
            // All alerts here use the same type and an empty key, and ClientScript keeps only the
            // first script registered for a given pair. The refusal message therefore hides the
            // success or failure alert that follows.
            if (trinfo.rowscount > 0) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您至少保留一个超级管理员，否则无法登录和管理')</script>"); }
            if (trinfo.rowsnum > 0) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除成功。')</script>"); }
            else { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除失败。')</script>"); }
            viewList();
        }
        protected void btAdd_Click(object sender, EventArgs e)
        {
            //判断管理权限
            if (Session["mg"] == null)
            {
                Response.Redirect("default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];

            //不是系统管理员访问，返回
            if (!mg.mgrank.Contains("超级管理员"))
            { ClientScript.RegisterStartupScript(this.GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>"); return; }
            string _login = tbAddLoginName.Text.Trim();
            // Hashing happens before the rank check, so an empty rank returns after this work has
            // been done.
            string _password = psd.strPassword_m(_login, tbAddPassword.Text.Trim());
            string _name = tbAddManagerName.Text.Trim();
            string _shenfenzheng = tbAddManagerId.Text.Trim();
            string zhuangtai = ddlAddZhuangtai.Text;

            string rank = lspublic.MultipleSelectiontoString(this.cblAddRank);
            if (string.IsNullOrWhiteSpace(rank)) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择管理员等级')</script>"); return; }
            if (rank.Contains("超级管理员")) { rank = "超级管理员"; }

            trinfo = managerBLL.inssmanager(_login, _password, _name, _shenfenzheng, rank, zhuangtai);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>"); return;
            }
            // A duplicate login name or staff id stops here and keeps the typed values for
            // correction.
            if (trinfo.rowscount > 0) { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('登录名或人员编号已经存在。不能重复添加。')</script>"); return; }

            if (trinfo.rowsnum > 0)
            {
                // Inputs are cleared only after a successful insert. The status dropdown is not
                // reset, so it keeps its last choice for the next add.
                tbAddLoginName.Text = ""; tbAddPassword.Text = ""; tbAddManagerName.Text = ""; tbAddManagerId.Text = "";
                cblAddRank.ClearSelection();
            }
            else { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('添加失败。')</script>"); }
            viewList();
        }
        /// <summary>
        /// Only reveals the password panel; nothing is changed until btEditPasswordOK is clicked.
        /// </summary>
        protected void btEditPassword_Click(object sender, EventArgs e)
        {
            pnPassword.Visible = true;

        }
        /// <summary>
        /// Rebinds the grid from selectmanager_staff. On error it alerts and leaves the previous
        /// grid contents in place.
        /// </summary>
        private void viewList()
        {
            dsinfo = managerBLL.selectmanager_staff();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>"); return;
            }
            // The whole DataSet is bound, and with no DataMember set the GridView uses its first
            // table.
            GridView1.DataSource = dsinfo.ds;
            GridView1.DataBind();
        }
        /// <summary>
        /// Runs for every row, header included, so the id column is hidden in the header and in
        /// each data row alike.
        /// </summary>
        protected void GridView1_RowCreated(object sender, GridViewRowEventArgs e)
        {
            //隐藏编号列，方便后台调取编号
            e.Row.Cells[0].Visible = false;
        }
    }
}
