/*
 * Lets a super administrator list, add, edit, reset passwords for and delete administrator
 * accounts, all against the manager records held by managerBLL. The first load checks the session
 * user and fills the add and edit rank check lists, adding one rank for each module code that
 * lsoa01BLL reports, then binds the grid. Every later handler first calls IsSuperAdmin, which
 * reloads mg from the session, and ends by rebinding the grid from SelectManagerStaff. A super
 * administrator rank is saved on the manager record itself, while any other ranks go to separate
 * rank rows that are written only after the manager row has been saved.
 */
using LS.Common;
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Web.share;

namespace Web.admin
{
    public partial class LManager : Page
    {
        private readonly GARTATRO.BLL.LSOA01 lsoa01BLL = new GARTATRO.BLL.LSOA01();
        private readonly GARTATRO.BLL.LSManager managerBLL = new GARTATRO.BLL.LSManager();

        /// <summary>
        /// Per-request holders that the handlers overwrite with each business-layer result; mg is
        /// replaced with the session user before it is used.
        /// </summary>
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        readonly Password psd = new Password();
        readonly LsClass LsC = new LsClass();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Rank items are added only on the first load, because check box list items survive
            // postbacks through view state and adding them again would duplicate them.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Redirect(string) ends the response, so the cast below never runs with a null
                    // session value.
                    Response.Redirect("Default.aspx");
                }
                mg = (GARTATRO.Model.Mg)Session["mg"];
                if (mg.MgRank != "超级管理员")
                {
                    // Returning here leaves both rank lists empty and the grid unbound while the
                    // browser moves to another page.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('您没有管理权限。');window.location.href='/admin/LAccountInfo.aspx'</script>");
                    return;
                }

                // Both lists get the same texts in the same order, so an item in the edit list
                // matches the same entry in the add list.
                cblAddRank.Items.Add("超级管理员");
                cblEditRank.Items.Add("超级管理员");
                // Each module code in the returned array adds one rank; for example, an array
                // holding only "gz" and "kq" gives the super, wage and attendance administrator
                // ranks.
                string[] combs = lsoa01BLL.ComponentsBL();
                if (combs.Contains("gz"))
                {
                    cblAddRank.Items.Add("工资管理员");
                    cblEditRank.Items.Add("工资管理员");
                }
                if (combs.Contains("sb"))
                {
                    cblAddRank.Items.Add("设备管理员");
                    cblEditRank.Items.Add("设备管理员");
                }
                if (combs.Contains("wx"))
                {
                    cblAddRank.Items.Add("维修管理员");
                    cblEditRank.Items.Add("维修管理员");
                }
                if (combs.Contains("kq"))
                {
                    cblAddRank.Items.Add("考勤管理员");
                    cblEditRank.Items.Add("考勤管理员");
                }
                if (combs.Contains("rl"))
                {
                    cblAddRank.Items.Add("人力资源管理员");
                    cblEditRank.Items.Add("人力资源管理员");
                }
                if (combs.Contains("kh"))
                {
                    cblAddRank.Items.Add("考核管理员");
                    cblEditRank.Items.Add("考核管理员");
                }
                if (combs.Contains("dc"))
                {
                    cblAddRank.Items.Add("问卷管理员");
                    cblEditRank.Items.Add("问卷管理员");
                }
                if (combs.Contains("sy"))
                {
                    cblAddRank.Items.Add("教务管理员");
                    cblEditRank.Items.Add("教务管理员");
                }
                if (combs.Contains("ys"))
                {
                    cblAddRank.Items.Add("文印管理员");
                    cblEditRank.Items.Add("文印管理员");
                }
                if (combs.Contains("cg"))
                {
                    cblAddRank.Items.Add("采购管理员");
                    cblEditRank.Items.Add("采购管理员");
                }
                if (combs.Contains("zb"))
                {
                    cblAddRank.Items.Add("资金指标管理员");
                    cblEditRank.Items.Add("资金指标管理员");
                }
                if (combs.Contains("cms"))
                {
                    cblAddRank.Items.Add("CMS管理员");
                    cblEditRank.Items.Add("CMS管理员");
                }
                if (combs.Contains("dev"))
                {
                    cblAddRank.Items.Add("DEV管理员");
                    cblEditRank.Items.Add("DEV管理员");
                }

                GridView1.DataSource = managerBLL.SelectManagerStaff();
                GridView1.DataBind();
            }
        }

        /// <summary>
        /// 未登录时转到登录页；不是超级管理员时提示并返回 false。
        /// </summary>
        private bool IsSuperAdmin()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("Default.aspx");
            }
            // Refreshes the mg field so later steps in the same handler can use the session user,
            // as RowDeleting does with mg.Cu().
            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (mg.MgRank != "超级管理员")
            {
                ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('您没有修改权限。')</script>");
                return false;
            }
            return true;
        }

        protected void TijiaoClick(object sender, EventArgs e)
        {
            // Rebinds the grid from the current manager list and changes nothing else.
            GridView1.DataSource = managerBLL.SelectManagerStaff();
            GridView1.DataBind();
        }

        #region GridView
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The row's current background is saved in a page-global variable c on mouseover
                // and put back from it on mouseout.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
            }
        }
        protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            if (!IsSuperAdmin()) return;
            // Column 1 holds the login name used as the lookup key; column 0 is hidden in
            // RowCreated.
            dsinfo = managerBLL.SelectManagerLoginName(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString());
            if (dsinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            Literal1.Text = "<script language='javascript'>doSubmit2();</script>";
            // Only the first returned row is read, so the lookup is expected to return at least
            // one row for the selected login.
            lbEditId.Text = dsinfo.Ds.Tables[0].Rows[0]["id"].ToString();
            LbEditLoginName.Text = dsinfo.Ds.Tables[0].Rows[0]["managersloginname"].ToString();
            tbEditManagerName.Text = dsinfo.Ds.Tables[0].Rows[0]["managersname"].ToString();
            tbEditManagerId.Text = dsinfo.Ds.Tables[0].Rows[0]["shenfenzheng"].ToString();

            // Clears ticks left from a previously edited account, since the list keeps its
            // selection across postbacks.
            cblEditRank.ClearSelection();
            if (dsinfo.Ds.Tables[0].Rows[0]["rank"].ToString() == "超级管理员")
            {
                var li = cblEditRank.Items.FindByText("超级管理员");
                if (li != null)
                {
                    cblEditRank.SelectedIndex = cblEditRank.Items.IndexOf(li);
                }
            }
            else
            {
                // Rank rows are read only for accounts that are not super administrators, matching
                // how Button2Click and BtAddClick store them.
                string[] rankarr = managerBLL.SelectRankArr(GridView1.Rows[e.NewSelectedIndex].Cells[1].Text.ToString());
                if (rankarr != null)
                {
                    for (int i = 0; i < rankarr.Length; i++)
                    {
                        var li = cblEditRank.Items.FindByValue(rankarr[i]);
                        if (li != null)
                        {
                            cblEditRank.Items[cblAddRank.Items.IndexOf(li)].Selected = true;
                        }
                    }
                }
            }

            // If the stored state is not one of the dropdown's options, the dropdown keeps its
            // current value and the label shows the original state so it is not lost unseen.
            if (ddlEditZhuangtai.Items.FindByText(dsinfo.Ds.Tables[0].Rows[0]["zhuangtai"].ToString()) != null)
            {
                ddlEditZhuangtai.Text = dsinfo.Ds.Tables[0].Rows[0]["zhuangtai"].ToString();
                lbEditZhuangtai.Text = "";
            }
            else
            {
                lbEditZhuangtai.Text = "原状态是：" + dsinfo.Ds.Tables[0].Rows[0]["zhuangtai"].ToString();
            }
        }
        protected void Button2Click(object sender, EventArgs e)
        {
            if (!IsSuperAdmin()) return;
            string rankzu = "";
            string[] managerrank = LsC.MultipleSelectiontoString(cblEditRank);
            if (managerrank.Length == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择管理员等级')</script>");
                return;
            }
            // A super administrator rank must be the only one ticked; it is stored as rankzu, and
            // any other set leaves rankzu empty.
            if (managerrank.Contains("超级管理员"))
            {
                if (managerrank.Length > 1)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('不能同时选择“超级管理员”和其他权限')</script>");
                    return;
                }
                rankzu = "超级管理员";
            }

            // Runs when the edited account will no longer be a super administrator in the "正常"
            // state. Example: if id 5 is the only super administrator and is being changed to wage
            // administrator, the query returns one row with id 5 and the save is refused.
            if (rankzu != "超级管理员" || ddlEditZhuangtai.Text != "正常")
            {
                dsinfo = managerBLL.SelectRank("超级管理员");
                if (dsinfo.StrException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                    return;
                }
                if (dsinfo.Ds.Tables[0].Rows.Count == 1 && lbEditId.Text == dsinfo.Ds.Tables[0].Rows[0]["id"].ToString())
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请至少保留一个超级管理员，且保持正常账号状态，否则无法登录和管理。')</script>");
                    return;
                }
            }
            // The id stored for the displayed login name must equal the id loaded into the dialog;
            // otherwise nothing is saved.
            if (managerBLL.GetId(LbEditLoginName.Text) != lbEditId.Text)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('证件号冲突。')</script>");
                return;
            }
            trinfo = managerBLL.UpdateManager(lbEditId.Text, LbEditLoginName.Text.Trim(), tbEditManagerName.Text.Trim(), tbEditManagerId.Text.Trim(), rankzu, ddlEditZhuangtai.Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            // Individual rank rows are replaced only after the manager row was updated and only
            // for non-super ranks.
            if (trinfo.SuccessRows > 0 && string.IsNullOrWhiteSpace(rankzu))
            {
                managerBLL.UpRank(LbEditLoginName.Text, managerrank);
            }
            // Writes a startup call to btnclose into the page, then shows the refreshed list.
            Literal1.Text = "<script language='javascript'>btnclose();</script>";
            GridView1.DataSource = managerBLL.SelectManagerStaff();
            GridView1.DataBind();
        }
        [System.Obsolete]
        protected void BtEditPasswordOKClick(object sender, EventArgs e)
        {
            if (!IsSuperAdmin()) return;
            string passwordvalue = tbEditPassword1.Text.Trim();
            // Values shorter than 32 characters are rejected before any hashing or comparison with
            // the repeated entry.
            if(passwordvalue.Length < 32)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请规范输入密码。')</script>");
                return;
            }
            if(passwordvalue != tbEditPassword2.Text.Trim())
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('两次输入密码不一致。')</script>");
                return;
            }
            // The login name is passed to PasswordM together with the entered value, and the
            // result is what gets stored.
            string hashpassword = psd.PasswordM(LbEditLoginName.Text.Trim(), passwordvalue);
            trinfo = managerBLL.UpdateManager(lbEditId.Text, hashpassword);
            if (trinfo.SuccessRows > 0)
            {
                // Records the reset in the manager log with the current local time as a string.
                managerBLL.InsManagerLog(LbEditLoginName.Text.Trim(), DateTime.Now.ToString(), "", "密码重置");
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改成功。')</script>");
                return;
            }
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改失败。')</script>");
        }
        protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            if (!IsSuperAdmin()) return;
            // string.ToString with a format provider returns the same text, so the login name from
            // column 1 is passed unchanged.
            trinfo = managerBLL.DelManager(GridView1.Rows[e.RowIndex].Cells[1].Text.ToString(mg.Cu()));
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                // Rank rows are removed only when the manager row itself was deleted.
                managerBLL.DelRank(GridView1.Rows[e.RowIndex].Cells[1].Text.ToString(mg.Cu()));
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除成功。')</script>");
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('删除失败。')</script>");
            }
            GridView1.DataSource = managerBLL.SelectManagerStaff();
            GridView1.DataBind();
        }
        [Obsolete]
        protected void BtAddClick(object sender, EventArgs e)
        {
            if (!IsSuperAdmin()) return;

            string passwordvalue = tbAddPassword.Text.Trim();
            if (passwordvalue.Length < 32)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请规范输入密码。')</script>");
                return;
            }
            string managerslogin = tbAddLoginName.Text.Trim();
            // The hash is computed from the trimmed login name before the rank selection is
            // checked.
            string hashpassword = psd.PasswordM(managerslogin, passwordvalue);

            string rankzu = "";
            string[] managerrank = LsC.MultipleSelectiontoString(cblAddRank);
            if (managerrank.Length == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择管理员等级')</script>");
                return;
            }
            if (managerrank.Contains("超级管理员"))
            {
                if (managerrank.Length > 1)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('不能同时选择“超级管理员”和其他权限')</script>");
                    return;
                }
                rankzu = "超级管理员";
            }

            trinfo = managerBLL.InsManager(managerslogin, hashpassword, tbAddManagerName.Text.Trim(), tbAddManagerId.Text.Trim(), rankzu, ddlAddZhuangtai.Text);
            if (trinfo.StrException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                return;
            }
            if (trinfo.SuccessRows > 0)
            {
                if (string.IsNullOrWhiteSpace(rankzu))
                {
                    // Separate rank rows are inserted only for non-super accounts, after the
                    // manager row exists.
                    managerBLL.InsRank(managerslogin, managerrank);
                }
                // The input fields and rank ticks are cleared only on success, so a failed add
                // keeps what was typed; the state dropdown is not reset.
                tbAddLoginName.Text = "";
                tbAddPassword.Text = "";
                tbAddManagerName.Text = "";
                tbAddManagerId.Text = "";
                cblAddRank.ClearSelection();
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('添加失败。')</script>");
            }
            GridView1.DataSource = managerBLL.SelectManagerStaff();
            GridView1.DataBind();
        }
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            // Hides the first column on header, data and footer rows alike, since this runs for
            // every row created.
            e.Row.Cells[0].Visible = false;
            e.Row.Style.Add("word-break", "overflow-wrap");
            // Integer division spreads the width evenly over all cells, the hidden one included.
            // Example: 7 cells give 100 / 7 = 14, so each cell is 14% wide and 2% stays
            // unassigned.
            int p = 100 / (e.Row.Cells.Count);
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                e.Row.Cells[i].Attributes.Add("style", "width:" + p.ToString(mg.Cu()) + "%");
            }
        }
        #endregion
    }
}
