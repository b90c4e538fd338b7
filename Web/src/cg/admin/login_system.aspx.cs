/*
 * Edits three lookup lists (measurement units, years and funding departments) and a single yes/no
 * sharing flag, for users whose session rank contains one of two administrator titles. Each list
 * has an add handler that trims a textbox and a delete handler that takes the dropdown's current
 * text. Both go through CG_System, and when rowsnum is above zero they call the matching view
 * method to rebind the dropdown and rewrite its summary label. The flag button writes the opposite
 * of the label's current text, then showShareCheck reloads it. trinfo and dsinfo are overwritten
 * by each call.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using GARTATRO.Model;
using CG.BLL;
using LS;

namespace Web.cg.admin
{
    public partial class login_system : System.Web.UI.Page
    {
        CG_System cgsystemBLL = new CG_System();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo(); //对象事务信息类
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo(); //对象数据集事务信息类
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect ends the response, so the cast only runs with a session object
            // present.
            if (Session["mg"] == null) Response.Redirect("/admin/default.aspx");
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!mg.mgrank.Contains("超级管理员") && !mg.mgrank.Contains("采购管理员")) { Response.Write("<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>"); Response.End(); return; }

            if (!Page.IsPostBack)
            {
                // All four loaders run only on the first request; on a postback the controls keep
                // their state, and each handler rebinds only the list it changed.
                UnitView();
                YearsView();
                DepartmentView();
                showShareCheck();
            }
        }
        protected void btAddUnit_Click(object sender, EventArgs e)
        {

            string strnew = tbAddUnit.Text.Trim();
            trinfo = cgsystemBLL.insUnit(strnew);
            // Exception text from the BLL is shown as an alert and nothing on the page changes.
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // A rowsnum of zero leaves the textbox as typed and writes no message.
            if (trinfo.rowsnum > 0)
            {
                UnitView();
                lbMessageUnit.Text = "计量单位 " + strnew + " 添加成功！";
                tbAddUnit.Text = "";
                this.Page.SetFocus(tbAddUnit);
            }
        }

        //新增删除单位
        protected void btDelUnit_Click(object sender, EventArgs e)
        {

            // DropDownList.Text returns the selected value; since only DataTextField is set, that
            // value is the displayed unit name.
            string strun = ddlDelUnit.Text;
            trinfo = cgsystemBLL.delUnit(strun);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                UnitView(); lbMessageUnit.Text = "计量单位 " + strun + " 删除成功！";
            }
        }

        private void UnitView()
        {
            // Rebinds the unit dropdown, then builds the summary label from column 0 of the first
            // table.
            dsinfo = cgsystemBLL.selectUnit();
            ddlDelUnit.DataSource = dsinfo.ds.Tables[0];
            ddlDelUnit.DataTextField = "unit";
            ddlDelUnit.DataBind();
            // With no rows the label is left untouched, so it keeps whatever text it had before.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                StringBuilder strB = new StringBuilder();
                strB.Append("计量单位名称列表：");

                // The loop stops one short of the last row so every earlier name gets a trailing
                // separator and the last is appended bare; for example, rows A, B, C give the
                // heading followed by A ，B ，C.
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count - 1; i++)
                {
                    strB.Append(dsinfo.ds.Tables[0].Rows[i][0].ToString() + " ，");
                }
                strB.Append(dsinfo.ds.Tables[0].Rows[dsinfo.ds.Tables[0].Rows.Count - 1][0].ToString());
                lbUnit.Text = strB.ToString();
            }
        }

        private void DepartmentView()
        {
            // This follows the same pattern as UnitView, but it reads the department column by
            // name rather than by position.
            dsinfo = cgsystemBLL.selectDepartment();
            DdlFinance.DataSource = dsinfo.ds.Tables[0];
            DdlFinance.DataTextField = "department";
            DdlFinance.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                StringBuilder strB = new StringBuilder();
                strB.Append("单位名称列表：");

                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count - 1; i++)
                {
                    strB.Append(dsinfo.ds.Tables[0].Rows[i]["department"].ToString() + " ，");
                }
                strB.Append(dsinfo.ds.Tables[0].Rows[dsinfo.ds.Tables[0].Rows.Count - 1]["department"].ToString());
                LbFinance.Text = strB.ToString();
            }
        }

        private void YearsView()
        {
            // This follows the same pattern as UnitView for years, reading column 0.
            dsinfo = cgsystemBLL.selectYears();
            ddlYears.DataSource = dsinfo.ds.Tables[0];
            ddlYears.DataTextField = "years";
            ddlYears.DataBind();
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                StringBuilder strB = new StringBuilder();
                strB.Append("年份列表：");

                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count - 1; i++)
                {
                    strB.Append(dsinfo.ds.Tables[0].Rows[i][0].ToString() + " ，");
                }
                strB.Append(dsinfo.ds.Tables[0].Rows[dsinfo.ds.Tables[0].Rows.Count - 1][0].ToString());
                lbYears.Text = strB.ToString();
            }
        }

        //新增年份
        protected void btAddYears_Click(object sender, EventArgs e)
        {
            string strnew = tbAddYears.Text.Trim();
            trinfo = cgsystemBLL.insYears(strnew);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                YearsView();
                lbMessageYears.Text = "年份 " + strnew + " 添加成功！";
                tbAddYears.Text = "";
                this.Page.SetFocus(tbAddYears);
            }
        }

        //新增删除年份
        protected void btDelYears_Click(object sender, EventArgs e)
        {
            // The year to delete is the selected dropdown text, so the dropdown must have been
            // bound by YearsView.
            string strun = ddlYears.Text;
            trinfo = cgsystemBLL.delYears(strun);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                YearsView(); lbMessageYears.Text = "年份 " + strun + " 删除成功！";
            }
        }

        //删除资金来源机构
        protected void BtDelFinance_Click(object sender, EventArgs e)
        {
            // The department to delete is the selected dropdown text bound by DepartmentView.
            string strun = DdlFinance.Text;
            trinfo = cgsystemBLL.delDepartment(strun);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                DepartmentView();
                LbMessageFinance.Text = "资金来源机构" + strun + " 删除成功！";
            }
        }

        protected void BtAddFinance_Click(object sender, EventArgs e)
        {
            // On success the department list and its label are rebuilt, and the textbox is emptied
            // and refocused for the next entry.
            string strnew = TbFinance.Text.Trim();
            trinfo = cgsystemBLL.InsDepartment(strnew);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            if (trinfo.rowsnum > 0)
            {
                DepartmentView();
                LbMessageFinance.Text = "资金来源机构 " + strnew + " 添加成功！";
                TbFinance.Text = "";
                this.Page.SetFocus(TbFinance);
            }
        }

        protected void BtShareCheck_Click(object sender, EventArgs e)
        {
            string updatestr;
            // The new value is the opposite of what the label shows: 是 becomes 否, and anything
            // else, including the default 否, becomes 是.
            if (string.Equals(lbShareCheck.Text, "是", StringComparison.Ordinal))
            {
                updatestr = "否";
            }
            else
            {
                updatestr = "是";
            }
            trinfo = cgsystemBLL.UpdateShareCheck(updatestr);
            if (trinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                return;
            }
            // The label is reloaded from the database rather than set from updatestr, so it shows
            // what was actually stored.
            showShareCheck();
        }

        private void showShareCheck()
        {
            // Starting at 否 means a failed query leaves the label at 否 without any alert.
            lbShareCheck.Text = "否";
            dsinfo = cgsystemBLL.selectSystem();
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Only an exact ordinal match of 是 in the first row counts; any other value,
                    // an empty one included, shows 否.
                    if (string.Equals(dsinfo.ds.Tables[0].Rows[0]["sharecheck"].ToString(), "是", StringComparison.Ordinal))
                    {
                        lbShareCheck.Text = "是";
                    }
                }
                else
                {
                    // With no system row yet, one is inserted and the label is set to 是 without
                    // re-reading; if the insert fails, an alert is shown and the label stays at 否.
                    trinfo = cgsystemBLL.insSystem();
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                        return;
                    }
                    lbShareCheck.Text = "是";
                }
            }
        }
    }
}
