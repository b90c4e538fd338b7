/*
 * Lets logged-in staff request a change to one item of their other-info record. The page shows the
 * current record read-only in dvOtherinfo and fills ddlList with the editable items. On submit,
 * the new text is stored as a pending ("未审核") archival-data entry, unless a pending entry for the
 * same item already exists. saveinfo reports its outcome in a three-slot string array, and
 * btTijiao_Click turns that array into one alert.
 */
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GARTATRO.BLL;
using GARTATRO.Model;
using RL.Model;
using RL.BLL;

namespace Web.rl.show
{
    public partial class editqita : System.Web.UI.Page
    {
        private RL_Otherinfo rl_otherinfoBLL = new RL_Otherinfo();
        private RL_ProjectB projectB = new RL_ProjectB();
        private RL_Achivaldata rl_achivaldataBLL = new RL_Achivaldata();
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private mg mg = new mg();


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                { Response.Redirect("/default.aspx"); }
                mg = (mg)Session["mg"];

                // Runs only on first load. ddlList keeps its items through view state, so
                // SelectedItem is still available when the submit button posts back.
                viewqita();
            }
        }


        /// <summary>
        /// Takes the item's display name, its column key and the new text. It fills at most one
        /// slot: slot 0 on insert, slot 1 on a duplicate, or slot 2 set to "err" on any
        /// business-layer exception.
        /// </summary>
        private string[] saveinfo(string projet, string projetid, string newcontent)
        {
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (mg)Session["mg"];

            string[] returnstr = { "", "", "" };//三个：成功提交修改的项目名，重复提交的项目名，异常标记

            //在未审核的列表中查询是项目是否已存在，若存在则取消保存，如不存在则新增下一审核记录
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (mg)Session["mg"];

            // The duplicate check is limited to this staff member, pending status and this column
            // key. Entries for other items or in other statuses do not block a new one.
            dsinfo = rl_achivaldataBLL.selecteditarchivaldata_staff(mg.mgid, "未审核", projetid);
            if (dsinfo.strException != null)
            {
                returnstr[2] = "err";
                return returnstr;
            }
            // An existing pending entry returns the project name in slot 1 without inserting, so
            // one item never has two pending requests from the same user.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                returnstr[1] = projet;
                return returnstr;
            }


            // The two empty-string arguments sit in the same positions as the attachment fields
            // the archival-data page reads. The new entry starts as "未审核", which makes it
            // deletable on that page.
            trinfo = rl_achivaldataBLL.inseditarchivaldata(mg.mgid, mg.mgname, mg.mgdep, projet, projetid, newcontent, "", "", "未审核");
            if (trinfo.strException != null)
            {
                returnstr[2] = "err";
                return returnstr;
            }
            returnstr[0] = projet;
            return returnstr;
        }

        private void viewqita()
        {
            if (Session["mg"] == null)
            { Response.Redirect("/default.aspx"); }
            mg = (mg)Session["mg"];
            dsinfo = rl_otherinfoBLL.selectListA1(mg.mgid);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            dvOtherinfo.DataSource = dsinfo.ds;
            dvOtherinfo.DataBind();
            // Forces read-only mode after binding, so the current values are shown but cannot be
            // edited in place.
            dvOtherinfo.ChangeMode(DetailsViewMode.ReadOnly);//显示内容改为可读
            
            //项目列表,和附件分开提交，附件每次可添加多个
            dsinfo = projectB.selectFieldList();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            ddlList.DataSource = dsinfo.ds;
            // The value is the column name used as projetid, and the text is the project name.
            // saveinfo receives both from the selected item.
            ddlList.DataValueField = "columnname";
            ddlList.DataTextField = "project";
            ddlList.DataBind();
            
        }


        protected void btTijiao_Click(object sender, EventArgs e)
        {
            string[] returnstr = saveinfo(ddlList.SelectedItem.Text, ddlList.SelectedItem.Value, tbJiben1.Text.Trim());

            // Errors are checked first, because an error leaves slots 0 and 1 empty.
            if (!string.IsNullOrWhiteSpace(returnstr[2]))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('修改异常')</script>");
                return;
            }
            
            string secces_container = "", notsecces_container = "";

            // else-if is enough, since saveinfo never fills both slot 0 and slot 1.
            if (!string.IsNullOrWhiteSpace(returnstr[0]))
            {
                secces_container = "成功提交修改的项目有" + returnstr[0];
            }
            else if (!string.IsNullOrWhiteSpace(returnstr[1]))
            {
                notsecces_container = "重复提交的项目有" + returnstr[1];
            }

            if (!string.IsNullOrWhiteSpace(secces_container + notsecces_container))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + secces_container + notsecces_container + "，详情请查看修改记录')</script>");
                return;
            }

            // Reached when no slot holds non-blank text. For example, an item whose text is blank
            // is inserted or counted as a duplicate, but the blank name yields no message.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('未作任何修改')</script>");
        }




    }
}
