/*
 * Lets an administrator assign stock of one device to several use locations at once. Page_Load
 * loads the manager from session, checks access and fills the list of all locations on first load
 * only; the four move buttons shift locations between lbPost1 (available) and lbPost2 (chosen) and
 * keep the chosen count and div1 in step. BtSelectClick runs only once div1 is shown, looks up the
 * typed device and shows div2 only after the category, stock and inspection checks pass.
 * BtTijiaoClick then re-reads the stock and writes one record per chosen location under a shared
 * id.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace Web.sb.admin
{
    public partial class LKeeping : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a manager in session the request is sent to the admin login page; the cast
            // below depends on this check.
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            // mg is loaded on every request. BtTijiaoClick reloads it from the session itself
            // before using the manager's name.
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // Access is checked against the "设备" module with the manager's login and rank before
            // any control is touched.
            LsC.PermissionsAdmin(this.Page, "设备", mg.MgLogin, mg.MgRank);
            // Only the first request fills the lists; on postbacks the lists keep the moves the
            // user made, and refilling here would undo them.
            if (!Page.IsPostBack)
            {
                ViewUserLocation();
            }
        }

        /// <summary>
        /// 分配到使用地点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbXianshiClick(object sender, EventArgs e)
        {
            plPost.Visible = true;
        }

        /// <summary>
        /// 使用地点列表
        /// </summary>
        private void ViewUserLocation()
        {
            // Both lists are cleared before binding, so the chosen list always starts empty and
            // every location starts as available.
            plPost.Visible = true;
            lbPost1.Items.Clear();
            lbPost2.Items.Clear();
            dsinfo =  SBLocationUsercsBLL.SelectLocation();
            // A non-null StrException means the lookup failed; its text is shown in an alert and
            // the lists stay empty.
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Each item shows the location column as text and carries locationid as its value,
            // which BtTijiaoClick later passes on for each chosen location.
            lbPost1.DataSource = dsinfo.Ds;
            lbPost1.DataTextField = "location";
            lbPost1.DataValueField = "locationid";
            lbPost1.DataBind();
        }



        /// <summary>
        /// 关闭地点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LbYincangClick(object sender, EventArgs e)
        {
            plPost.Visible = false;
        }

        /// <summary>
        /// 全部选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtPostAllselectClick(object sender, EventArgs e)
        {
            // Moves every available location into the chosen list, then empties the available
            // list.
            for (int i = 0; i < lbPost1.Items.Count; i++)
            {
                lbPost2.Items.Add(lbPost1.Items[i]);
            }
            lbPost1.Items.Clear();
            // The count is written as text and parsed back to decide visibility; div1 appears as
            // soon as one location is chosen, and when none are, div2 is hidden as well.
            lbLocationnum.Text = lbPost2.Items.Count.ToString(mg.Cu());
            if (Convert.ToInt16(lbLocationnum.Text, mg.Cu()) > 0)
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
        /// 单项选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtPostselectClick(object sender, EventArgs e)
        {
            // Moves only the selected items; after RemoveAt(i) the next item shifts into index i,
            // so i-- makes the loop check it too. With A and B selected and C not, A moves at i=0,
            // B then sits at 0 and moves, and C stays.
            for (int i = 0; i < lbPost1.Items.Count; i++)
            {
                if (lbPost1.Items[i].Selected == true)
                {
                    lbPost2.Items.Add(lbPost1.Items[i]);
                    lbPost1.Items.RemoveAt(i);
                    i--;
                }
            }
            // The first remaining item is selected again so the next click has a default choice.
            if (lbPost1.Items.Count > 0)
            {
                lbPost1.Items[0].Selected = true;
            }
            lbLocationnum.Text = lbPost2.Items.Count.ToString(mg.Cu());
            if (Convert.ToInt16(lbLocationnum.Text, mg.Cu()) > 0)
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
        /// 单项取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtPostdelClick(object sender, EventArgs e)
        {
            // Mirror of BtPostselectClick: selected chosen locations go back to the available
            // list, with the same i-- step after each removal.
            for (int i = 0; i < lbPost2.Items.Count; i++)
            {
                if (lbPost2.Items[i].Selected == true)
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
            lbLocationnum.Text = lbPost2.Items.Count.ToString(mg.Cu());
            if (Convert.ToInt16(lbLocationnum.Text, mg.Cu()) > 0)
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
        /// 全部取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtPostAlldelClick(object sender, EventArgs e)
        {
            // Moves all chosen locations back; the count is set straight to "0" because the chosen
            // list is now empty.
            for (int i = 0; i < lbPost2.Items.Count; i++)
            {
                lbPost1.Items.Add(lbPost2.Items[i]);
            }
            lbPost2.Items.Clear();
            lbLocationnum.Text = "0";
            div1.Visible = false;
            div2.Visible = false;
        }


        /// <summary>
        /// 显示设备信息 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtSelectClick(object sender, EventArgs e)
        {
            // div1 is only visible while at least one location is chosen, so this stops device
            // lookups before any location is picked.
            if (div1.Visible == false)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请先选择使用地点。')</script>");
                return;
            }
            SbClass ls = new SbClass();
            string sbid = tbNumber.Text;
            // The typed number is passed through GetDeviceNumber and written back, so the text box
            // and the lookup below use the same value.
            sbid = ls.GetDeviceNumber(sbid);
            tbNumber.Text = sbid;
            dsinfo = storageBLL.SelectStorageDevicenumber(tbNumber.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            // Only the first returned row is used for all fields below.
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                plXiangqing.Visible = true;
                DataTable dttemp = dsinfo.Ds.Tables[0];
                lbDevicenumber.Text = dttemp.Rows[0]["devicenumber"].ToString();
                // The device number is copied to a second label; BtTijiaoClick reads
                // lbDevicenumber0 to look the device up again.
                lbDevicenumber0.Text = dttemp.Rows[0]["devicenumber"].ToString();
                lbDevicename.Text = dttemp.Rows[0]["devicename"].ToString();
                lbDevicename0.Text = dttemp.Rows[0]["devicename"].ToString();
                lbConfiguration.Text = dttemp.Rows[0]["configuration"].ToString();
                lbCategories.Text = dttemp.Rows[0]["categories"].ToString();
                lbSn.Text = dttemp.Rows[0]["sn"].ToString();
                lbType.Text = dttemp.Rows[0]["type"].ToString();
                lbUnit.Text = dttemp.Rows[0]["unit"].ToString();
                lbUnit0.Text = dttemp.Rows[0]["unit"].ToString();
                lbInitialinventory.Text = dttemp.Rows[0]["actualinventory"].ToString();
                lbLocation.Text = dttemp.Rows[0]["location"].ToString();
                lbState.Text = dttemp.Rows[0]["state"].ToString();
                string imgurl = dttemp.Rows[0]["picurl"].ToString().Trim();
                // The file name goes through Img.aspx under the "sb\\s\\" folder; AlternateText
                // keeps the bare file name so ImgBtClick can build the large-image path.
                if (!string.IsNullOrWhiteSpace(imgurl))
                {
                    imgBt.Visible = true;
                    imgBt.ImageUrl = "/share/Img.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\s\\" + imgurl);
                    imgBt.AlternateText = imgurl;
                }
                else
                {
                    imgBt.Visible = false;
                    imgBt.ImageUrl = "";
                    imgBt.AlternateText = imgurl;
                }
                decimal actualinventory;
                int testingdays;
                try
                {
                    // Both values must parse or the lookup stops with an alert; stock is parsed as
                    // decimal, and the inspection period as an integer after trimming.
                    actualinventory = Convert.ToDecimal(dttemp.Rows[0]["actualinventory"].ToString(), mg.Cu());
                    testingdays = Convert.ToInt32(dttemp.Rows[0]["testingdays"].ToString().Trim(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备库存或检测周期不为数字格式，请联系管理员处理。')</script>");
                    return;
                }
                // Only devices whose category maps to "借用" in systemBLL.GetType may be assigned to
                // locations.
                if (systemBLL.GetType(dttemp.Rows[0]["categories"].ToString()) != "借用")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备不支持分配到使用地点。')</script>");
                    return;
                }
                // No stock clears the device number and puts focus back in the box for a new
                // entry.
                if (actualinventory > 0)
                {
                    // A period of 0 or less, or an empty last inspection date, skips the
                    // inspection check.
                    if (testingdays > 0)
                    {
                        string date = testingBLL.GetTestingTime(tbNumber.Text);
                        if (date != string.Empty)
                        {
                            TimeSpan ts1 = DateTime.Now - Convert.ToDateTime(date, mg.Cu());
                            // Whole days since the last inspection are compared with the period.
                            // With a 30-day period, 30 or more elapsed days blocks the device;
                            // 28.6 days truncates to 28, leaving 2 days, which is below 3 and only
                            // warns.
                            if (Math.Truncate(ts1.TotalDays) >= testingdays)
                            {
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备为强制检测设备，并且已经到达检测期，不可分配到使用地点。')</script>");
                                return;
                            }
                            else if (testingdays - Math.Truncate(ts1.TotalDays) < 3)
                            {
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备距检测期不足3天，请确认是否需要分配到使用地点。')</script>");
                            }
                        }
                    }
                    // div2 is reached after the inspection block passes or is skipped, including
                    // the near-due warning case, and only for devices with stock.
                    div2.Visible = true;
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('此设备没有库存。')</script>");
                    tbNumber.Text = "";
                    Page.SetFocus(tbNumber);
                }
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('没有此设备，请核查设备编号再进行操作。')</script>");
                tbNumber.Text = "";
                Page.SetFocus(tbNumber);
            }

        }
        /// <summary>
        /// 提交
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void BtTijiaoClick(object sender, EventArgs e)
        {
            if (Session["mg"] == null)
            {
                Response.Redirect("/admin/Default.aspx");
            }
            // The manager is loaded again here because its name is written into every assignment
            // record.
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // The requested total is the number of chosen locations times the quantity per
            // location.
            int locationnum = lbPost2.Items.Count;
            int shuliang;
            try
            {
                shuliang = Convert.ToInt32(tbshuliang.Text.Trim(), mg.Cu());
            }
            catch
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('平均每个地点设备数量格式不规范。')</script>");
                return;
            }
            if (locationnum == 0)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择使用地点。')</script>");
                return;
            }
            // Stock is read again by device number rather than taken from the label, so the check
            // below uses the current stored value.
            dsinfo = storageBLL.SelectStorageDevicenumber(lbDevicenumber0.Text);
            if (dsinfo.StrException != null)
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                return;
            }
            if (dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                decimal actualinventory;
                DataTable dttemp = dsinfo.Ds.Tables[0];
                try
                {
                    actualinventory = Convert.ToDecimal(dttemp.Rows[0]["actualinventory"].ToString(), mg.Cu());
                }
                catch
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('库存中设备数量格式不规范。')</script>");
                    return;
                }
                // For example, 3 locations at 5 each need 15 units; with 12 in stock the whole
                // assignment is refused and nothing is written.
                if (locationnum * shuliang > actualinventory)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('库存数量无法满足此次分配需求。')</script>");
                    return;
                }
                // One id is generated before the loop so every location's record for this
                // submission shares it.
                string iouid = sb_LendandreturnBLL.Iouid();
                for (int i = 0; i < lbPost2.Items.Count; i++)
                {
                    // Each chosen location gets its own record with the same quantity; a failing
                    // record raises an alert but the loop goes on with the rest.
                    trinfo = sb_LendandreturnBLL.LendKeeping(dttemp.Rows[0]["devicenumber"].ToString(), shuliang, mg.MgName, lbPost2.Items[i].Value, iouid);
                    if (trinfo.StrException != null)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
                    }
                }
                // The shown stock is refreshed after the writes and div2 is hidden, so another
                // assignment needs a new device lookup.
                lbInitialinventory.Text = storageBLL.GetActualinventory(lbDevicenumber0.Text).ToString();
                div2.Visible = false;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('分配完成。')</script>");
            }
        }

        /// <summary>
        /// 点击查看大图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ImgBtClick(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Opens the large image from the "sb\\l\\" folder, using the file name that
            // BtSelectClick stored in AlternateText.
            string weburl = "/share/ImgShow.aspx?imgurl=" + Server.UrlEncode(LsC.FileMappath() + "sb\\l\\" + imgBt.AlternateText);
            Response.Write("<script>window.open('" + weburl + "','_blank')</script>");
        }

        /// <summary>
        /// A new page object is built for each request, so these fields hold nothing across
        /// postbacks; dsinfo and trinfo are overwritten by each call.
        /// </summary>
        private readonly SB.BLL.SBStorage storageBLL = new SB.BLL.SBStorage();
        private readonly SB.BLL.SBLendandreturn sb_LendandreturnBLL = new SB.BLL.SBLendandreturn();
        private readonly SB.BLL.SBSystem systemBLL = new SB.BLL.SBSystem();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        readonly SB.BLL.SBTesting testingBLL = new SB.BLL.SBTesting();
        /// <summary>
        /// Replaced by the session manager in Page_Load; mg.Cu() supplies the culture used for
        /// every number and date conversion on the page.
        /// </summary>
        GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
        private readonly SB.BLL.SBLocationUsercs SBLocationUsercsBLL = new SB.BLL.SBLocationUsercs();
        private readonly LsClass LsC = new LsClass();
    }
}
