/*
 * Lets a user whose session rank contains "超级管理员" or "设备管理员" spread one stocked device across
 * several usage locations. On first load, lbPost1 is filled with locations, and the four move
 * buttons shift items between lbPost1 and lbPost2. lbLocationnum mirrors the lbPost2 count, and
 * div1 is shown only while that count is positive. btSelect_Click looks up the device and checks
 * its category type, stock and testing period, then reveals div2. btTiaojiao_Click re-reads the
 * stock and, if the number of locations times the per-location quantity fits, writes one
 * LendKeeping record per chosen location under a single shared Iouid. The visibility of div1 and
 * div2 gates the steps, so they must run in order: locations, then device lookup, then submit.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SB.BLL;
using GARTATRO.Model;

namespace Web.sb.admin
{
    public partial class login_keeping : System.Web.UI.Page
    {
        SB.BLL.SB_Storage storageBLL = new SB_Storage();
        SB.BLL.SB_Lendandreturn sb_LendandreturnBLL = new SB_Lendandreturn();
        SB.BLL.SB_System systemBLL = new SB_System();
        /// <summary>
        /// Reused for every query result; each handler overwrites it, so any read refers to the
        /// most recent query.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        SB.BLL.SB_Testing testingBLL = new SB_Testing();

        /// <summary>
        /// Replaced by Session["mg"] only in Page_Load's first-load branch and in btTiaojiao_Click;
        /// every other handler works with the freshly constructed instance.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        SB.BLL.SB_Userlocation userlocationBLL = new SB.BLL.SB_Userlocation();
        lspublic lspub = new lspublic();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session object the request is sent to the admin login page before any rank
            // check.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            // The rank check and location loading run only on the first request; postbacks depend
            // on view state to keep both list boxes' items.
            if (!Page.IsPostBack)
            {
                mg = (GARTATRO.Model.mg)Session["mg"];
                // mgrank must contain either literal as a substring; otherwise a startup alert
                // sends the parent window back to the navigation main page.
                if (!(mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("设备管理员")))
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "",
                       "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                    return;
                }
                viewUserlocation();
            }
        }

        /// <summary>
        /// Only shows the location panel; neither list is changed.
        /// </summary>
        protected void lbXianshi_Click(object sender, EventArgs e)
        {
            plPost.Visible = true;
        }

        #region 使用地点
        /// <summary>
        /// Clears both list boxes and rebinds lbPost1 from selectLocation, with column A2 as the
        /// shown text and A1 as the item value that btTiaojiao_Click later passes to LendKeeping.
        /// On a query error it alerts strException and leaves both lists empty.
        /// </summary>
        void viewUserlocation()
        {
            plPost.Visible = true;
            lbPost1.Items.Clear();
            lbPost2.Items.Clear();
            dsinfo = userlocationBLL.selectLocation();
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            lbPost1.DataSource = dsinfo.ds;
            lbPost1.DataTextField = "A2";
            lbPost1.DataValueField = "A1";
            lbPost1.DataBind();
        }
        #endregion

        #region 使用地选择

        protected void lbYincang_Click(object sender, EventArgs e)
        {
            plPost.Visible = false;
        }

        /// <summary>
        /// Items are appended inside the loop and lbPost1 is cleared only afterwards, so the
        /// indexes stay valid while iterating.
        /// </summary>
        protected void btPostAllselect_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lbPost1.Items.Count; i++)
            {
                lbPost2.Items.Add(lbPost1.Items[i]);
            }
            lbPost1.Items.Clear();
            lbLocationnum.Text = lbPost2.Items.Count.ToString(mg.cu());
            // Parses back the count that was just written. For example, 3 chosen locations give
            // "3", which is greater than 0 and shows div1; zero hides div2 as well.
            if (Convert.ToInt16(lbLocationnum.Text, mg.cu()) > 0)
            {
                div1.Visible = true;
            }
            else
            {
                div1.Visible = false;
                div2.Visible = false;
            }
        }

        protected void btPostselect_Click(object sender, EventArgs e)
        {
            // After RemoveAt(i), the next item slides into index i, so i-- makes the loop revisit
            // that slot. Example: with items 1 and 2 selected, item 1 moves and i returns to 1;
            // the former item 2 now sits at 1 and moves too.
            for (int i = 0; i < lbPost1.Items.Count; i++)
            {
                if (lbPost1.Items[i].Selected)
                {
                    lbPost2.Items.Add(lbPost1.Items[i]);
                    lbPost1.Items.RemoveAt(i);
                    i--;
                }
            }
            // Selects the first remaining item so that lbPost1 keeps a current selection after the
            // move.
            if (lbPost1.Items.Count > 0)
            {
                lbPost1.Items[0].Selected = true;
            }
            lbLocationnum.Text = lbPost2.Items.Count.ToString(mg.cu());
            if (Convert.ToInt16(lbLocationnum.Text, mg.cu()) > 0)
            {
                div1.Visible = true;
            }
            else
            {
                div1.Visible = false;
                div2.Visible = false;
            }
        }

        /// <summary>
        /// Same forward walk with i-- as the add button, in the opposite direction, so adjacent
        /// selected items are all moved back.
        /// </summary>
        protected void btPostdel_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lbPost2.Items.Count; i++)
            {
                if (lbPost2.Items[i].Selected)
                {
                    lbPost1.Items.Add(lbPost2.Items[i]);
                    lbPost2.Items.RemoveAt(i);
                    i--;
                }
            }
            if (lbPost2.Items.Count > 0)
            {
                lbPost2.Items[0].Selected = true;
            }
            lbLocationnum.Text = lbPost2.Items.Count.ToString(mg.cu());
            if (Convert.ToInt16(lbLocationnum.Text, mg.cu()) > 0)
            {
                div1.Visible = true;
            }
            else
            {
                div1.Visible = false;
                div2.Visible = false;
            }
        }

        /// <summary>
        /// Moves everything back; the count is known to be zero, so the label is set directly and
        /// both divs are hidden.
        /// </summary>
        protected void btPostAlldel_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lbPost2.Items.Count; i++)
            {
                lbPost1.Items.Add(lbPost2.Items[i]);
            }
            lbPost2.Items.Clear();
            lbLocationnum.Text = "0";
            div1.Visible = false;
            div2.Visible = false;
        }
        #endregion

        #region 查询设备信息
        /// <summary>
        /// Runs the eligibility checks in a fixed order: the device exists; stock and testing days
        /// are numeric; the category type equals "借用"; stock is positive; the testing window is
        /// still open. Only a device passing all of them shows div2, and each failure alerts and
        /// returns.
        /// </summary>
        protected void btSelect_Click(object sender, EventArgs e)
        {
            // div1 is visible only while lbPost2 holds at least one location, so locations must be
            // chosen before a device can be looked up.
            if (!div1.Visible)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先选择使用地点。')</script>");
                return;
            }

            #region  处理设备编号

            //处理设备编号，将大写符号改为小写符号
            Web.sbClass SbClass = new Web.sbClass();
            // tbNumber is overwritten with the processed number, so the storage and testing
            // lookups below, and what the user sees, use the same value.
            tbNumber.Text = SbClass.GetDeviceNumber(tbNumber.Text);
            #endregion

            dsinfo = storageBLL.select_storage_Devicenumber(tbNumber.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            // If several rows match, only the first one is used.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                plXiangqing.Visible = true;
                // mytable keeps the storage row after dsinfo is overwritten by the category and
                // testing queries below.
                System.Data.DataTable mytable = dsinfo.ds.Tables[0];
                lbDevicenumber.Text = mytable.Rows[0]["devicenumber"].ToString();
                // The 0-suffixed labels are the copy that btTiaojiao_Click reads back on submit,
                // so the number shown there is the one that gets distributed.
                lbDevicenumber0.Text = mytable.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = mytable.Rows[0]["devicename"].ToString();
                lbDevicename0.Text = mytable.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = mytable.Rows[0]["configuration"].ToString();
                lbCategories.Text = mytable.Rows[0]["categories"].ToString();
                lbSn.Text = mytable.Rows[0]["sn"].ToString();
                lbType.Text = mytable.Rows[0]["type"].ToString();
                lbUnit.Text = mytable.Rows[0]["unit"].ToString();
                lbUnit0.Text = mytable.Rows[0]["unit"].ToString();
                lbInitialinventory.Text = mytable.Rows[0]["actualinventory"].ToString();
                lbLocation.Text = mytable.Rows[0]["location"].ToString();
                lbState.Text = mytable.Rows[0]["state"].ToString();
                string strPo = mytable.Rows[0]["picurl"].ToString().Trim();
                // The thumbnail path joins lspub.filemappath(), sb\s\ and the file name,
                // URL-encoded into img.aspx's query. The file name is also stored in AlternateText
                // because imgBt_Click rebuilds the large-image path from it.
                if (!string.IsNullOrWhiteSpace(strPo))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/img.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath() + "sb\\s\\" + strPo);
                    imgBt.AlternateText = strPo;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = strPo;
                }
                int intActualinventory = 0;
                int intTestingdays = 0;

                //设备库存、检测周期
                try
                {
                    // Both values must parse as Int32, and a blank or non-numeric value in either
                    // aborts with an alert. Only testingdays is trimmed before parsing.
                    intActualinventory = System.Convert.ToInt32(mytable.Rows[0]["actualinventory"].ToString(), mg.cu());
                    intTestingdays = System.Convert.ToInt32(mytable.Rows[0]["testingdays"].ToString().Trim(), mg.cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备库存或检测周期不为数字格式，请联系管理员处理。')</script>");
                    return;
                }

                //详细参数
                dsinfo = systemBLL.selectCategories(mytable.Rows[0]["categories"].ToString());
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                // Only the first category row's type is checked; any value other than "借用" blocks
                // distribution.
                if (dsinfo.ds.Tables[0].Rows[0]["type"].ToString() != "借用")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备不支持分配到使用地点。')</script>");
                    return;
                }

                //判断1：设备库存，判断2：设备最近检测日期，如果已到检测期，则报错，距检测期不足3天则发出警告。
                if (intActualinventory > 0)
                {
                    // A testing period of zero or less skips the testing-date checks, and div2 is
                    // shown directly.
                    if (intTestingdays > 0)
                    {
                        //获取检测对象信息
                        dsinfo = testingBLL.select_testing_devicenumber(tbNumber.Text);
                        if (dsinfo.strException != null)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                            return;
                        }
                        // A device with no testing record passes without a date check.
                        if (dsinfo.ds.Tables[0].Rows.Count == 0)
                        {
                            div2.Visible = true;
                            return;
                        }
                        //检测日期换算
                        TimeSpan Usedtime = DateTime.Now - Convert.ToDateTime(dsinfo.ds.Tables[0].Rows[0]["testingtime"].ToString(), mg.cu());
                        // Elapsed days are truncated. Example: period 30, last tested 28.6 days
                        // ago gives 28; 28 >= 30 is false, and 30 - 28 = 2 < 3, so the warning
                        // alerts but div2 still shows. At 30.2 days, 30 >= 30 blocks the device.
                        if (Math.Truncate(Usedtime.TotalDays) >= intTestingdays)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备为强制检测设备，并且已经到达检测期，不可分配到使用地点。')</script>");
                            return;
                        }
                        // The warning does not return; execution falls through to show div2.
                        if (Math.Truncate(intTestingdays - Math.Truncate(Usedtime.TotalDays)) < 3)
                        {
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备距检测期不足3天，请确认是否需要分配到使用地点。')</script>");
                        }
                    }
                    div2.Visible = true;
                    return;
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备没有库存。')</script>");
                    // Clears the number box and puts focus back on it so the next entry starts
                    // empty; the not-found branch below does the same.
                    tbNumber.Text = "";
                    this.Page.SetFocus(tbNumber);
                    return;
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有此设备，请核查设备编号再进行操作。')</script>");
                tbNumber.Text = "";
                this.Page.SetFocus(tbNumber);
            }
        }

        /// <summary>
        /// Repeats the session and rank checks because this handler runs on a postback, where
        /// Page_Load skipped them. It then validates the quantity and location count, re-reads the
        /// current stock instead of trusting the label, and writes one lend record per location.
        /// </summary>
        protected void btTiaojiao_Click(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/default.aspx");
            }
            mg = (GARTATRO.Model.mg)Session["mg"];
            if (!(mg.mgrank.Contains("超级管理员") || mg.mgrank.Contains("设备管理员")))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "",
                   "<script language=javascript>alert('您没有管理权限。');window.parent.location.href='/navigation/admin/main.aspx'</script>");
                return;
            }

            #region 获取信息
            int LocationNumber = lbPost2.Items.Count;
            int DeviceNumber_actualinventory = 0;//设备数量
            int NumberRequired = 0; //领用数量
            try
            {
                // tbshuliang is the quantity per location; non-numeric input aborts, while any
                // Int32 value passes, including zero or negative.
                NumberRequired = System.Convert.ToInt32(tbshuliang.Text.Trim(), mg.cu());
            }
            catch
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('平均每个地点设备数量格式不规范。')</script>");
                return;
            }
            if (LocationNumber == 0)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择使用地点。')</script>");
                return;
            }
            #endregion
            // The stock is re-read using lbDevicenumber0, the number captured at lookup, so the
            // check uses the stock as it stands at submit.
            dsinfo = storageBLL.select_storage_Devicenumber(lbDevicenumber0.Text);
            if (dsinfo.strException != null)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                return;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                System.Data.DataTable mytable = dsinfo.ds.Tables[0];
                try
                {
                    DeviceNumber_actualinventory = System.Convert.ToInt32(mytable.Rows[0]["actualinventory"].ToString(), mg.cu());
                }
                catch
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('库存中设备数量格式不规范。')</script>");
                    return;
                }
                // Total demand is locations times quantity. Example: 4 locations at 3 each need
                // 12; with actualinventory 10 the alert fires and nothing is written.
                if ((LocationNumber * NumberRequired) > DeviceNumber_actualinventory)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('库存数量无法满足此次分配需求。')</script>");
                    return;
                }
                // A single Iouid is generated before the loop so that every location's record
                // shares it.
                string strIouid = new SB.BLL.SBLendandreturn().Iouid();
                for (int i = 0; i < lbPost2.Items.Count; i++)
                {
                    // Each item's value, the A1 column from the location query, identifies the
                    // target location; a failing location alerts, but the loop goes on with the
                    // rest.
                    trinfo = GARTATRO.DAL_SQL.OlderInfo.Old(new SB.BLL.SBLendandreturn().LendKeeping(mytable.Rows[0]["devicenumber"].ToString(),
                        NumberRequired, mg.mgname, lbPost2.Items[i].Value, strIouid));
                    if (trinfo.strException != null)
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.strException + "')</script>");
                    }
                }
                // The stock is fetched again after writing so that the label shows what remains
                // after the lend calls.
                dsinfo = storageBLL.select_storage_Devicenumber(lbDevicenumber0.Text);
                if (dsinfo.strException != null)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.strException + "')</script>");
                    return;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    lbInitialinventory.Text = dsinfo.ds.Tables[0].Rows[0]["actualinventory"].ToString();
                }
                // Hiding div2 forces a new device lookup before another distribution; the chosen
                // locations stay in lbPost2.
                div2.Visible = false;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('分配完成。')</script>");
            }
        }

        #endregion

        protected void imgBt_Click(object sender, ImageClickEventArgs e)
        {
            // Uses the file name saved in AlternateText at lookup, but under sb\l\ instead of
            // sb\s\, and opens it in a new window through imgshow.aspx.
            string strImg =  "/share/imgshow.aspx?imgurl=" + Server.UrlEncode(lspub.filemappath()+ "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + strImg + "','_blank')</script>");
        }
    }
}
