/*
 * Shows a dashboard of counts for the signed-in user, each in its own panel that is shown only
 * when its count is above zero. On the first GET it checks the session, shows the staff, notice
 * and guestbook images when Session["OA_projectA"] is set and differs from "数据管理系统", then runs the
 * six ShowCheck methods and ShowAppProcessing, and finally ShowTitle. ShowTitle has to come last
 * because it reads the Visible flags the others set. The image-button handlers only navigate away.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Web.cg.show
{
    public partial class Desk : Page
    {
        private readonly LsClass LsC = new LsClass();
        /// <summary>
        /// Starts empty and is replaced from the session in each method that needs the user id.
        /// </summary>
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly CG.BLL.CGApplication applicationBLL = new CG.BLL.CGApplication();
        private readonly CG.BLL.CGContract contractBLL = new CG.BLL.CGContract();
        private readonly CG.BLL.CGPermissioncCategories permissioncategoriesBLL = new CG.BLL.CGPermissioncCategories();
        private readonly CG.BLL.CGBidlist bidlistBLL = new CG.BLL.CGBidlist();
        private readonly CG.BLL.CGMaintenance maintenanceBLL = new CG.BLL.CGMaintenance();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The session check and all counts run only on the first GET, not on postbacks.
            if (!Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    Response.Redirect("/Default.aspx");
                }

                mg = (GARTATRO.Model.Mg)Session["mg"];

                //如果项目归属OA，就显示员工资料、通知通告、留言板
                if (Session["OA_projectA"] != null && !string.Equals(Session["OA_projectA"].ToString(), "数据管理系统", StringComparison.Ordinal))
                {
                    divImgStaff.Visible = true;
                    divImgNotice.Visible = true;
                    divImgGuestbook.Visible = true;
                }

                ShowCheck();
                ShowCheck2();
                ShowCheck3();

                ShowCheck4();
                ShowCheck5();
                ShowCheck6();

                ShowAppProcessing();

                ShowTitle();
            }
        }

        protected void ImageBtnClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Image buttons sharing this handler are told apart by their ID, which is passed with
            // the page to LsC.Tiaozhuan.
            ImageButton iB = (ImageButton)sender;
            LsC.Tiaozhuan(iB.ID, Page);
        }
        protected void ImageButton1Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/cg/show/application/Application.aspx");
        }

        protected void ImageButton4Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("/cg/show/application/ApplicationSerch.aspx");
        }
        /// <summary>
        /// 申请待审核
        /// </summary>
        private void ShowCheck()
        {
            // Each method repeats the session check so it can run on its own; Redirect ends the
            // response when no user is stored.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Counts this user's "申请" items in the "待审核" state; unlike the later checks, this one
            // and ShowCheck2 need no permission.
            int applicationnumber = applicationBLL.Rows(mg.MgId, "待审核", "申请");

            // The panel shows only when at least one item waits, so a zero count hides it.
            lbChecknumber.Text = applicationnumber.ToString(mg.Cu());
            if (applicationnumber > 0)
            {
                divCheck.Visible = true;
            }
            else
            {
                divCheck.Visible = false;
            }
        }
        /// <summary>
        /// 申请待审批
        /// </summary>
        private void ShowCheck2()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            int applicationnumber = applicationBLL.Rows(mg.MgId, "待审批", "申请");

            lbChecknumber2.Text = applicationnumber.ToString(mg.Cu());
            if (applicationnumber > 0)
            {
                divCheck2.Visible = true;
            }
            else
            {
                divCheck2.Visible = false;
            }
        }
        /// <summary>
        /// 竞争性采购待审核
        /// </summary>
        private void ShowCheck3()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Without the "竞争性采购" permission the label and the panel's visibility are left as the
            // markup sets them.
            if (permissioncategoriesBLL.ExistStaff(mg.MgId, "竞争性采购"))
            {
                int applicationnumber = applicationBLL.Rows(mg.MgId, "待审核", "竞争性采购");
                lbChecknumber3.Text = applicationnumber.ToString(mg.Cu());

                if (applicationnumber > 0)
                {
                    divCheck3.Visible = true;
                }
                else
                {
                    divCheck3.Visible = false;
                }
            }
        }
        /// <summary>
        /// 竞争性采购待审批
        /// </summary>
        private void ShowCheck4()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            // This count needs "竞争性采购管理", a separate permission from the one ShowCheck3 checks.
            if (permissioncategoriesBLL.ExistStaff(mg.MgId, "竞争性采购管理"))
            {
                int applicationnumber = applicationBLL.Rows(mg.MgId, "待审批", "竞争性采购");

                lbChecknumber4.Text = applicationnumber.ToString(mg.Cu());
                if (applicationnumber > 0)
                {
                    divCheck4.Visible = true;
                }
                else
                {
                    divCheck4.Visible = false;
                }
            }
        }
        /// <summary>
        /// 合同待审核
        /// </summary>
        private void ShowCheck5()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Contract counts follow the same pattern: "合同" gates pending checks here, "合同管理"
            // gates pending approvals in ShowCheck6.
            if (permissioncategoriesBLL.ExistStaff(mg.MgId, "合同"))
            {
                int applicationnumber = applicationBLL.Rows(mg.MgId, "待审核", "合同");

                lbChecknumber5.Text = applicationnumber.ToString(mg.Cu());
                if (applicationnumber > 0)
                {
                    divCheck5.Visible = true;
                }
                else
                {
                    divCheck5.Visible = false;
                }
            }
        }
        /// <summary>
        /// 合同待审批
        /// </summary>
        private void ShowCheck6()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            if (permissioncategoriesBLL.ExistStaff(mg.MgId, "合同管理"))
            {
                int applicationnumber = applicationBLL.Rows(mg.MgId, "待审批", "合同");

                lbChecknumber6.Text = applicationnumber.ToString(mg.Cu());
                if (applicationnumber > 0)
                {
                    divCheck6.Visible = true;
                }
                else
                {
                    divCheck6.Visible = false;
                }
            }
        }
        /// <summary>
        /// 采购事项统计
        /// </summary>
        private void ShowAppProcessing()
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx");
            }

            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Everything in this block needs the "采购" permission; the finished-contract, payment
            // and maintenance counts below run for every user.
            if (permissioncategoriesBLL.ExistStaff(mg.MgId, "采购"))
            {
                int processingnumber = applicationBLL.SelectApplicationRoleCount(mg.MgId, "审批通过");
                lbAppprocessingnumber.Text = processingnumber.ToString(mg.Cu());
                if (processingnumber > 0)
                {
                    divAppprocessing.Visible = true;
                }
                else
                {
                    divAppprocessing.Visible = false;
                }

                int biddingadd = applicationBLL.SelectApplicationRoleCount(mg.MgId, "竞争性采购", "是", "采购中");
                lbBidAdd.Text = biddingadd.ToString(mg.Cu());
                if (biddingadd > 0)
                {
                    divBidAdd.Visible = true;
                }
                else
                {
                    divBidAdd.Visible = false;
                }

                int bidlist = bidlistBLL.Rows(mg.MgId, "编辑");
                lbBid.Text = bidlist.ToString(mg.Cu());
                if (bidlist > 0)
                {
                    divBid.Visible = true;
                }
                else
                {
                    divBid.Visible = false;
                }


                int bidding = bidlistBLL.Rows(mg.MgId, "审批通过");
                lbBidChecked.Text = bidding.ToString(mg.Cu());
                if (bidding > 0)
                {
                    divBidChecked.Visible = true;
                }
                else
                {
                    divBidChecked.Visible = false;
                }

                // Two counts are summed, from bid lists and from applications; for example 2 and 1
                // give 3. This label is filled with ToString() without mg.Cu(), and a zero writes
                // "0" explicitly.
                int contracts = bidlistBLL.RowsContract(mg.MgId) + applicationBLL.RowsContractAdd(mg.MgId);

                if (contracts > 0)
                {
                    divContractAdd.Visible = true;
                    lbContractAdd.Text = contracts.ToString();
                }
                else
                {
                    divContractAdd.Visible = false;
                    lbContractAdd.Text = "0";
                }

                int contractedit = contractBLL.Rows(mg.MgId, "编辑");
                lbContractEdit.Text = contractedit.ToString(mg.Cu());
                if (contractedit > 0)
                {
                    divContractEdit.Visible = true;
                }
                else
                {
                    divContractEdit.Visible = false;
                }
            }

            //有采购权限，或者不是采购人，都可以查看成交供方数量
            int finish = contractBLL.Rows(mg.MgId, "审批通过");
            lbContractFinishNumber.Text = finish.ToString(mg.Cu());
            if (finish > 0)
            {
                divContractFinish.Visible = true;
            }
            else
            {
                divContractFinish.Visible = false;
            }

            //由于付款期
            int ap = applicationBLL.Rows(mg.MgId, System.DateTime.Now.AddMonths(3));
            // The cutoff is the current local time plus three months, computed afresh on each
            // load.
            lbPay.Text = ap.ToString();
            if (ap > 0)
            {
                divPay.Visible = true;
            }
            else
            {
                divPay.Visible = false;
            }

            //维保中
            int maintenancenumber = maintenanceBLL.Rows(mg.MgId, "维保中", System.DateTime.Now);
            // Counts maintenance records in the "维保中" state, passing the current time.
            lbMaintenance.Text = maintenancenumber.ToString(mg.Cu());
            if (maintenancenumber > 0)
            {
                divMaintenance.Visible = true;
            }
            else
            {
                divMaintenance.Visible = false;
            }
        }

        /// <summary>
        /// 显示title
        /// </summary>
        private void ShowTitle()
        {
            //判断是否该隐藏标题
            if (divCheck.Visible || divCheck2.Visible || divCheck3.Visible || divCheck4.Visible || divCheck5.Visible || divCheck6.Visible
            || divAppprocessing.Visible || divBidAdd.Visible || divBid.Visible || divContractAdd.Visible || divContractEdit.Visible ||
            divContractFinish.Visible || divPay.Visible || divMaintenance.Visible)
            {
                // The heading shows when any of the fourteen panels in the condition is visible,
                // including panels that ShowCheck3 to ShowCheck6 leave at their markup default.
                divTitle.Visible = true;
            }
            else
            {
                divTitle.Visible = false;
            }
        }
    }
}
