/*
 * Maintains four admin lookup settings through one CG.BLL.CGSystem instance: measurement units,
 * query years, funding-source bodies and a single share-check flag. The first non-postback request
 * fills all three lists and the flag. Each add or delete handler calls the BLL and behaves the
 * same way: if StrException is set, it alerts and stops; otherwise it rebinds its own list only
 * when SuccessRows is positive. UnitView, YearsView and FinanceView each bind a drop-down, build a
 * comma-joined label from the same data, and show the delete panel only when at least one item
 * came back.
 */
using System;
using System.Text;
using System.Web;

using GARTATRO.Model;
using CG.BLL;

namespace Web.cg.admin
{

    public partial class CGSystem : System.Web.UI.Page
    {
        readonly LsClass LsC = new LsClass();

        readonly CG.BLL.CGSystem cgsystemBLL = new CG.BLL.CGSystem();

        /// <summary>
        /// Result holders shared by every handler; each BLL call replaces them, so a value means
        /// something only right after the call that set it.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced by the session object in Page_Load; Response.Redirect with one argument ends
        /// the response, so the cast there runs only when the session holds a value.
        /// </summary>
        Mg mg = new Mg();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {

                Response.Redirect("/admin/Default.aspx");
            }
            mg = (Mg)Session["mg"];
            // The permission check runs on every request, postbacks included, before any click
            // handler, using the "采购" section name and the session's login and rank.
            LsC.PermissionsAdmin(Page, "采购", mg.MgLogin, mg.MgRank);

            // Lists and flag are loaded only on the first request; after that, only a handler that
            // changed a list rebinds it.
            if (!Page.IsPostBack)
            {
                //设置单位
                UnitView();

                //设置年份
                YearsView();

                //设置资金来源
                FinanceView();


                ShowShareCheck();
            }
        }
        protected void BtAddUnitClick(object sender, System.EventArgs e)
        {

            string str = tbAddUnit.Text.Trim();

            trinfo = cgsystemBLL.InsUnit(str);
            if (trinfo.StrException != null)
            {
                // The exception text is JavaScript-encoded so that quotes or line breaks in it
                // cannot end the alert's string literal.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return;
            }

            // With no exception but zero rows, the list, textbox and message are all left
            // unchanged.
            if (trinfo.SuccessRows > 0)
            {
                UnitView();
                // The name is HTML-encoded because it is user input written into a label.
                lbMessageUnit.Text = "计量单位 " + HttpUtility.HtmlEncode(str) + " 添加成功！";
                tbAddUnit.Text = "";
                Page.SetFocus(tbAddUnit);
            }
        }
        protected void BtDelUnitClick(object sender, System.EventArgs e)
        {
            // No value field is bound, so the selected value equals the displayed unit name, and
            // that name is what DelUnit receives.
            string str = ddlDelUnit.Text;
            trinfo = cgsystemBLL.DelUnit(str);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return;
            }
            if (trinfo.SuccessRows > 0)
            {
                UnitView();
                lbMessageUnit.Text = "计量单位 " + HttpUtility.HtmlEncode(str) + " 删除成功！";
            }
        }


        /// <summary>
        /// Binds the "unit" column from SelectUnit, then builds the label from the bound drop-down
        /// items rather than from the data source.
        /// </summary>
        private void UnitView()
        {

            ddlDelUnit.DataSource = cgsystemBLL.SelectUnit();
            ddlDelUnit.DataTextField = "unit";
            ddlDelUnit.DataBind();

            if (ddlDelUnit.Items.Count > 0)
            {
                DivDelUnit.Visible = true;
                StringBuilder strTemp = new StringBuilder();
                strTemp.Append("计量单位名称列表：");
                // The loop stops one short of the last item so separators fall only between names.
                // For example, A, B, C gives "A ，B ，C". The Count > 0 guard keeps index Count - 1
                // valid.
                for (int i = 0; i < ddlDelUnit.Items.Count - 1; i++)
                {
                    strTemp.Append(HttpUtility.HtmlEncode(ddlDelUnit.Items[i].Text) + " ，"); ;
                }
                strTemp.Append(HttpUtility.HtmlEncode(ddlDelUnit.Items[(ddlDelUnit.Items.Count - 1)].Text));
                lbUnit.Text = strTemp.ToString();
            }
            else
            {
                // With no units there is nothing to delete, so the delete panel is hidden and the
                // label cleared.
                DivDelUnit.Visible = false;
                lbUnit.Text = string.Empty;
            }
        }

        protected void BtAddFinanceClick(object sender, EventArgs e)
        {

            string str = TbFinance.Text.Trim();

            // Funding-source names are added through InsDepartment, removed through DelDepartment,
            // and read back by FinanceView from the "department" column.
            trinfo = cgsystemBLL.InsDepartment(str);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return;
            }

            if (trinfo.SuccessRows > 0)
            {
                FinanceView();
                LbMessageFinance.Text = "资金来源机构 " + HttpUtility.HtmlEncode(str) + " 添加成功！";
                TbFinance.Text = "";
                Page.SetFocus(TbFinance);
            }
        }

        protected void BtDelFinanceClick(object sender, EventArgs e)
        {
            string str = DdlFinance.Text;
            trinfo = cgsystemBLL.DelDepartment(str);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return;
            }
            if (trinfo.SuccessRows > 0)
            {
                FinanceView();
                LbMessageFinance.Text = "资金来源机构 " + HttpUtility.HtmlEncode(str) + " 删除成功！";
            }
        }

        /// <summary>
        /// Reads the first table of the returned DataSet both for binding and for the label; each
        /// row becomes one drop-down item, so the loop bounds match the item count checked below.
        /// </summary>
        private void FinanceView()
        {
            dsinfo = cgsystemBLL.SelectFinance();

            DdlFinance.DataSource = dsinfo.Ds.Tables[0];
            DdlFinance.DataTextField = "department";
            DdlFinance.DataBind();

            if (DdlFinance.Items.Count > 0)
            {
                DivDelFinance.Visible = true;
                StringBuilder strTemp = new StringBuilder();
                strTemp.Append("资金来源机构列表：");
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count - 1; i++)
                {
                    strTemp.Append(HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[i]["department"].ToString()) + " ，"); ;
                }
                // The last row is appended without a separator, the same way as in UnitView.
                strTemp.Append(HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[dsinfo.Ds.Tables[0].Rows.Count - 1]["department"].ToString()));
                LbFinance.Text = strTemp.ToString();
            }
            else
            {
                DivDelFinance.Visible = false;
                LbFinance.Text = string.Empty;
            }
        }

        protected void BtAddYearsClick(object sender, System.EventArgs e)
        {

            string str = tbAddYears.Text.Trim();

            trinfo = cgsystemBLL.InsYears(str);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return;
            }

            if (trinfo.SuccessRows > 0)
            {
                YearsView();
                lbMessageYears.Text = "年份 " + HttpUtility.HtmlEncode(str) + " 添加成功！";
                tbAddYears.Text = "";
                Page.SetFocus(tbAddYears);
            }
        }
        protected void BtDelYearsClick(object sender, System.EventArgs e)
        {
            // As with units, the deleted year is the selected item's displayed text.
            string str = ddlYears.Text;
            trinfo = cgsystemBLL.DelYears(str);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return;
            }
            if (trinfo.SuccessRows > 0)
            {
                YearsView();
                lbMessageYears.Text = "年份 " + HttpUtility.HtmlEncode(str) + " 删除成功！";
            }
        }

        private void YearsView()
        {
            dsinfo = cgsystemBLL.SelectYears();

            ddlYears.DataSource = dsinfo.Ds.Tables[0];
            // The drop-down binds the "years" column, while the label below reads column index 0
            // of each row.
            ddlYears.DataTextField = "years";
            ddlYears.DataBind();

            if (ddlYears.Items.Count > 0)
            {
                DivDelYears.Visible = true;
                StringBuilder strTemp = new StringBuilder();
                strTemp.Append("查询年份列表：");
                for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count - 1; i++)
                {
                    strTemp.Append(HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[i][0].ToString()) + " ，"); ;
                }
                strTemp.Append(HttpUtility.HtmlEncode(dsinfo.Ds.Tables[0].Rows[dsinfo.Ds.Tables[0].Rows.Count - 1][0].ToString()));
                lbYears.Text = strTemp.ToString();
            }
            else
            {
                DivDelYears.Visible = false;
                lbYears.Text = string.Empty;
            }
        }

        /// <summary>
        /// Flips the flag by reading the label rather than storage: "是" becomes "否", and any other
        /// text becomes "是". ShowShareCheck then rereads the stored value instead of keeping the
        /// flipped one.
        /// </summary>
        protected void BtShareCheckClick(object sender, EventArgs e)
        {
            string str;
            if (lbShareCheck.Text.Equals("是"))
            {
                str = "否";
            }
            else
            {
                str = "是";
            }
            trinfo = cgsystemBLL.UpdateShareCheck(str);
            if (trinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return;
            }

            ShowShareCheck();
        }

        /// <summary>
        /// The label starts as "否", so it stays "否" when SelectSystem reports an exception or the
        /// stored value is anything but "是".
        /// </summary>
        private void ShowShareCheck()
        {
            lbShareCheck.Text = "否";
            dsinfo = cgsystemBLL.SelectSystem();
            if (dsinfo.StrException == null)
            {
                if (dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    if (dsinfo.Ds.Tables[0].Rows[0]["sharecheck"].ToString().Equals("是"))
                    {
                        lbShareCheck.Text = "是";
                    }
                }
                else
                {
                    // When no system row exists, one is inserted. The label is then set to "是"
                    // without reading the new row back, so the first visit creates the row.
                    trinfo = cgsystemBLL.InsSystem();
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>alert('" + HttpUtility.JavaScriptStringEncode(trinfo.StrException) + "')</script>"); return;
                    }
                    lbShareCheck.Text = "是";
                }
            }
        }
    }
}
