/*
 * This code-behind drives one plan page, keyed by the query-string id that Show stores in
 * lbId.Text; every later query and update is keyed by that value. On first load it fills the page
 * from the plan row, and the plan's state decides whether the preparation text can still be edited
 * or whether the lab booking section is shown. After that it lists either the existing booking or
 * the lab, date and free-period selector. Button handlers move the plan to the "器材确认" state, book
 * a period, and keep two attachment lists stored as '|'-joined file names. The dsinfo field is
 * overwritten by each query, and strFileIsSelected builds a list within one postback.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Linq;
using System.Globalization;


namespace Web.sy.show
{
	/// <summary>
	/// 学生实验计划
	/// </summary>
	public partial class StPlanDetails : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by every query method and overwritten on each call, so a row's values must be
		/// read before the next query; ShowLabPlan chains three queries through it.
		/// </summary>
		private GARTATRO.Model.DataSetInfo dsinfo=new GARTATRO.Model.DataSetInfo();
		private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
		readonly LsClass LsC = new LsClass();
		GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
		SY.BLL.SYPlan sy_planBLL = new SY.BLL.SYPlan();
		SY.BLL.SYLab sy_labBLL = new SY.BLL.SYLab();
		SY.BLL.SYLabPlan sy_labplanBLL = new SY.BLL.SYLabPlan();
		SY.BLL.SYCoursegrade coursegradeBLL = new SY.BLL.SYCoursegrade();
		GARTATRO.BLL.LSStaff staffBLL = new GARTATRO.BLL.LSStaff();

		/// <summary>
		/// Collects the '|'-joined attachment list during a single delete or upload postback. A new
		/// page instance serves each request, so it starts empty every time.
		/// </summary>
		string strFileIsSelected = "";
		/// <summary>
		/// Holds the URL-decoded plan content loaded by Show. When a submit fails, it is reset from
		/// HiddenField1 so the posted content stays available on this property.
		/// </summary>
		public string InitialContent { get; set; }
		protected void Page_Load(object sender, EventArgs e)
		{
			// Runs only on the first GET. Postbacks are handled by the button and grid events.
			if (!this.Page.IsPostBack)
			{
				if (Session["mg"] == null)
				{
					Response.Redirect("/Default.aspx");
				}
				else
				{
					mg = (GARTATRO.Model.Mg)Session["mg"];
					Show();
					// Defaults the booking date to tomorrow, because ShowClass and BtChaClick only
					// accept dates strictly after today.
					tbDate.Text = DateTime.Now.AddDays(1).Date.ToString("yyyy-MM-dd");
					// A disabled tbZhunbei means Show found the state "器材确认" or "完成". Only then is
					// the booking information loaded.
					if (!tbZhunbei.Enabled)
					{
						ShowLabPlan();
						// ShowLabPlan leaves divclassid visible only when no booking exists. Only
						// in that case is the lab list filled for choosing.
						if (divclassid.Visible)
						{
							ShowLab();
						}
					}
				}
			}
		}
		private void Show()
		{
			// Both the raw and the URL-decoded id must be non-blank. Otherwise nothing is loaded
			// and every control keeps its markup default.
			if (!string.IsNullOrWhiteSpace(Server.UrlDecode(Request.QueryString["id"]))
				&& !string.IsNullOrWhiteSpace(Request.QueryString["id"]))
			{
				this.lbId.Text = Request.QueryString["id"];
				dsinfo = sy_planBLL.SelectSemester(lbId.Text);
				if (dsinfo.StrException != null)
				{
					this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
				}
				else
				{
					if (dsinfo.Ds.Tables[0].Rows.Count > 0)
					{
						lbTitle.Text = dsinfo.Ds.Tables[0].Rows[0]["planname"].ToString();
						hlYulan.NavigateUrl = "StPlanDetailsViewSy.aspx?id=" + lbId.Text;
                        tbZhunbei.Text = dsinfo.Ds.Tables[0].Rows[0]["syzhunbei"].ToString();
                        lbCourse.Text = dsinfo.Ds.Tables[0].Rows[0]["coursename"].ToString().Trim();
                        lbCoursecode.Text = dsinfo.Ds.Tables[0].Rows[0]["coursecode"].ToString().Trim();
                        lbSemestername.Text = dsinfo.Ds.Tables[0].Rows[0]["semestername"].ToString().Trim();
                        // The state sets what can still be done. "器材确认" locks the preparation text
                        // and hides submit. "完成" also hides the save button. Any other state
                        // leaves both editable.
                        switch (dsinfo.Ds.Tables[0].Rows[0]["state"].ToString())
						{
							case "器材确认":
								tbZhunbei.Enabled = false;
								BtAdd.Visible = false;
                                break;
                            case "完成":
								tbZhunbei.Enabled = false;
								BtAdd.Visible = false;
								btAddNotice.Visible = false;
								break;
							default:
								tbZhunbei.Enabled = true;
								BtAdd.Visible = true;
								break;
						}
						// The plan content is stored URL-encoded and is decoded here before it is
						// exposed through InitialContent.
						InitialContent = HttpUtility.UrlDecode(dsinfo.Ds.Tables[0].Rows[0]["sycontents"].ToString());
						ShowSyAtt();
					}
				}
			}
		}



		/// <summary>
		/// Saves the preparation text and HiddenField1's content without a state argument. A
		/// reported row count above zero counts as success.
		/// </summary>
		protected void BtAddNoticeClick(object sender, EventArgs e)
		{
			string strZb = tbZhunbei.Text.Trim();
			///内容
			trinfo = sy_planBLL.UpdateStateSyAtt(this.lbId.Text, HiddenField1.Value, strZb);
			if (trinfo.StrException != null)
			{
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
			}
			else
			{
				if (trinfo.SuccessRows > 0)
				{
					this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存成功。')</script>");
				}
				else
				{
					this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('保存失败。')</script>");
				}
			}
		}

		private void ShowLab()
		{
			ddlLab.Items.Clear();
			// Depends on lbSemestername and lbCoursecode, which Show fills, so Show must run
			// first.
			dsinfo = coursegradeBLL.SelectCourseGrade(lbSemestername.Text, lbCoursecode.Text);
			if (dsinfo.StrException != null)
			{
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
			}
			else
			{
				if (dsinfo.Ds.Tables[0].Rows.Count > 0)
				{
					if (dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString().Trim() != "")
					{
						// Lab names are separated by '、'. For example, "A、B" adds the two dropdown
						// items A and B.
						string[] labnames = dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString().Trim().Split('、');
						for (int i = 0; i < labnames.Length; i++)
						{
							ddlLab.Items.Add(labnames[i]);
						}
					}
					else
					{
						// If the course has no lab configured, the script alerts and sends the
						// browser to Plan.aspx.
						ClientScript.RegisterStartupScript(GetType(), "", "<script language=javascript>alert('尚未设置实验室。');window.location.href='Plan.aspx'</script>");
					}
				}
			}
		}

		protected void BtTijiaoClick(object sender, EventArgs e)
		{
			DateTime d;
			// An unparsable date is rejected before any lookup, using mg.Cu() as the format
			// provider.
			if (!DateTime.TryParse(tbDate.Text.Trim(), mg.Cu(), DateTimeStyles.None, out d))
			{
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
				return;
			}
			// The chosen period is captured first, because ShowClass clears the list and selects
			// its first free item.
			string classid = rblClaaid.SelectedValue;
			// Rebuilds the free periods for the current lab and date. A period booked since the
			// list was shown no longer appears, so FindByValue returns null and the booking is
			// refused.
			ShowClass();
			ListItem item = rblClaaid.Items.FindByValue(classid);
			if (string.IsNullOrEmpty(classid) || item == null)
			{
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('选定节次不可用。')</script>");
				return;
			}
			// Restores the user's own choice in place of the first item that ShowClass selected.
			rblClaaid.ClearSelection();
			item.Selected = true;
			trinfo = sy_labplanBLL.Ins(ddlLab.Text, d, classid, this.lbId.Text);
			if (trinfo.StrException != null)
			{
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
			}
			else
			{
				// Reloads the plan and the booking. Once a booking row exists, ShowLabPlan hides
				// the selector and shows the booking text instead.
				Show();
				ShowLabPlan();
			}

		}

		/// <summary>
		/// 显示已经安排的实验室计划
		/// </summary>
		private void ShowLabPlan()
		{
			// Only the first booking row is used. Each later lookup runs only if the previous one
			// returned rows: the lab row for the manager's name and id, then the staff row for a
			// phone number.
			dsinfo = sy_labplanBLL.Select(lbId.Text);
			if (dsinfo.StrException != null)
			{
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
			}
			else
			{
				if(dsinfo.Ds.Tables[0].Rows.Count>0)
				{
					divclassid.Visible = false;
					// Builds the lab name, the date formatted as yyyy-MM-dd and the period number
					// into one sentence.
					lbClassid.Text = "本实验安排在" + dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString() + "， "
						+ Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["labdate"].ToString(), mg.Cu()).ToString("yyyy-MM-dd")
						+ "第" + dsinfo.Ds.Tables[0].Rows[0]["classid"].ToString() + "节";
					// The argument is read from the booking row before dsinfo is overwritten with
					// the lab row.
					dsinfo = sy_labBLL.SelectLabB(dsinfo.Ds.Tables[0].Rows[0]["labname"].ToString());
					if (dsinfo.StrException != null)
					{
						this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
					}
					else
					{
						if (dsinfo.Ds.Tables[0].Rows.Count > 0)
						{
							lbClassid.Text += "，  实验员：" + dsinfo.Ds.Tables[0].Rows[0]["labmanagername"].ToString();
							dsinfo = staffBLL.GetStaffStaffId(dsinfo.Ds.Tables[0].Rows[0]["labmanagerid"].ToString());
							if (dsinfo.StrException != null)
							{
								this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
							}
							else
							{
								if (dsinfo.Ds.Tables[0].Rows.Count > 0)
								{
									// The phone is appended only when the staff row has a
									// non-blank value.
									if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString()))
									{
										lbClassid.Text += "，  电话：" + dsinfo.Ds.Tables[0].Rows[0]["电话"].ToString();
									}
									
								}
							}
						}
					}
				}
				else
				{
					// With no booking yet, the lab, date and period selector is shown.
					divclassid.Visible = true;
				}
			}
		}

		/// <summary>
		/// 显示可用节次
		/// </summary>
		private void ShowClass()
		{
			// Lists the free periods of the selected lab on the entered date. A period is free
			// when the lab offers it, the date is after today and falls on an opening weekday, and
			// no booking uses it.
			rblClaaid.Items.Clear();
			if (ddlLab.Items.Count > 0 && !string.IsNullOrWhiteSpace(tbDate.Text))
			{
				dsinfo = sy_labBLL.SelectLabB(ddlLab.Text);
				if (dsinfo.StrException != null)
				{
					this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
				}
				else
				{
					// Both lab fields are '、'-separated lists taken from the first lab row: the
					// periods offered and the opening weekdays.
					string[] labclassnums = dsinfo.Ds.Tables[0].Rows[0]["labclassnum"].ToString().Split('、');
					string[] days = dsinfo.Ds.Tables[0].Rows[0]["days"].ToString().Split('、');
					// If the date text cannot be converted, the check falls back to tomorrow.
					DateTime labdate = DateTime.Now.AddDays(1);
					try
					{
						labdate = Convert.ToDateTime(tbDate.Text.Trim(), mg.Cu());
					}
					catch
					{

					}
					// Only calendar dates are compared. A value of Days > 0 means strictly after
					// today, so booking on the same day gives no periods.
					TimeSpan ts2 = labdate.Date - DateTime.Now.Date;
					if (ts2.Days > 0)
					{
						// DayOfWeek.ToString gives English names, so Saturday becomes "saturday".
						// The days field must therefore hold lowercase English weekday names to
						// match exactly.
						string week = labdate.DayOfWeek.ToString();
						if (days.Contains(week.ToLower()))
						{
							dsinfo = sy_labplanBLL.Select(ddlLab.Text, labdate.Date);
							if (dsinfo.StrException != null)
							{
								this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
							}
							else
							{
								// Holds the period ids already booked for this lab on this date.
								string[] classtr = new string[dsinfo.Ds.Tables[0].Rows.Count];
								for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
								{
									classtr[i] = dsinfo.Ds.Tables[0].Rows[i]["classid"].ToString();
								}
								// For example, if the lab offers "1、2、3" and period 2 is booked,
								// the items are 第1节 and 第3节. Blank entries are skipped.
								for (int i = 0; i < labclassnums.Length; i++)
								{
									if (!string.IsNullOrWhiteSpace(labclassnums[i])
										&& !classtr.Contains(labclassnums[i]))
									{
										ListItem li = new ListItem
										{
											Text = "第" + labclassnums[i] + "节",
											Value = labclassnums[i]
										};
										rblClaaid.Items.Add(li);
									}
								}
							}
						}
					}
				}
			}
			// The first free period is preselected. The submit button appears only when at least
			// one period is free.
			if (rblClaaid.Items.Count > 0)
			{
				rblClaaid.Items[0].Selected = true;
				btTiaojiao.Visible = true;
			}
			else
			{
				btTiaojiao.Visible = false;
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('选定日期无可用节次。')</script>");
			}
		}

		/// <summary>
		/// Saves the content and moves the state to "器材确认". On success it applies the same locks
		/// Show applies for that state, then loads the booking view.
		/// </summary>
		protected void BtAddClick(object sender, EventArgs e)
		{
			string strZb = tbZhunbei.Text.Trim();
			///内容
			trinfo = sy_planBLL.UpdateState(this.lbId.Text, HiddenField1.Value, strZb,"器材确认");
			if (trinfo.StrException != null)
			{
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
				// Keeps the posted content on InitialContent, since the save did not go through.
				InitialContent = HiddenField1.Value;
			}
			else
			{
				if (trinfo.SuccessRows > 0)
				{
					tbZhunbei.Enabled = false;
					BtAdd.Visible = false;
					ShowLabPlan();
					ShowLab();
				}
				else
				{
					this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('提交失败。')</script>");
					InitialContent = HiddenField1.Value;
				}
			}
		}

		/// <summary>
		/// Handles request-validation rejections of posted input by writing a message with a back
		/// link. ClearError stops the normal error page; other errors pass through unchanged.
		/// </summary>
		protected void Page_Error(object sender, EventArgs e)
		{
			Server.GetLastError();
			if ((Server.GetLastError() as HttpRequestValidationException) != null)
			{
				HttpContext.Current.Response.Write("请输入合法字符。" + "<a href=\"javascript:history.back(0);\">返回</a>");
				HttpContext.Current.Server.ClearError();
			}

		}

		protected void BtChaClick(object sender, EventArgs e)
		{
			if (string.IsNullOrWhiteSpace(tbDate.Text))
			{
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请输入日期。')</script>");
			}
			else
			{
				try
				{
					DateTime labdate = Convert.ToDateTime(tbDate.Text.Trim(), mg.Cu());
				}
				catch
				{
					this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('输入日期格式不正确。')</script>");
					return;
				}
				TimeSpan ts2 = Convert.ToDateTime(tbDate.Text.Trim(), mg.Cu()).Date - DateTime.Now.Date;
				if (ts2.Days > 0)
				{
					ShowClass();
				}
				else
				{
					this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请提前一天预定。')</script>");
					return;
				}
				this.Page.SetFocus(rblClaaid);
			}
		}

		protected void GridView1RowDeleting(object sender, GridViewDeleteEventArgs e)
		{
			LinkButton lb = (LinkButton)this.GridView1.Rows[e.RowIndex].FindControl("filename");
			// The folder is the first six characters of the stored name. Uploads prefix names with
			// yyyyMMddHHmmss, so those characters give the yyyyMM folder used by BtUploadClick.
			string filePath = LsC.FileMappath() + "sy\\attachment\\" + lb.Text.Substring(0, 6) + "\\" + lb.Text.Trim();
			//文件是否存在
			if (File.Exists(filePath))
			{
				File.Delete(filePath);
			}
			// Keeps every row whose trimmed name differs from the deleted one. If the same name
			// appears twice, both copies are dropped.
			for (int i = 0; i < GridView1.Rows.Count; i++)
			{
				LinkButton lb2 = (LinkButton)this.GridView1.Rows[i].FindControl("filename");
				if (lb2.Text.Trim() != lb.Text.Trim())
				{
					strFileIsSelected += lb2.Text.Trim() + "|";
				}
			}

			// Removes the trailing separator left by the loop.
			strFileIsSelected = strFileIsSelected.TrimEnd('|');
			// Writes only the new attachment list, then rebinds the grid from the stored value.
			trinfo = sy_planBLL.UpdateStateSyAtt(this.lbId.Text, strFileIsSelected.Trim());
			ShowSyAtt();
		}
		protected void GridView1SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
		{
			LinkButton lb = (LinkButton)this.GridView1.Rows[e.NewSelectedIndex].FindControl("filename");
			// The length check guards Substring(0, 6), which is used to get the folder.
			if (lb.Text.Length >= 6)
			{
				string strFilePath = LsC.FileMappath() + "sy\\attachment\\" + lb.Text.Substring(0, 6) + "\\";
				DownSyAtt(strFilePath, lb.Text);
			}
		}

		/// <summary>
		/// 下载附件
		/// </summary>
		/// <param name="strPath"></param>
		/// <param name="strFilename"></param>
		private void DownSyAtt(string strPath, string strFilename)
		{
			// The extension, lowercased, picks the content type; unknown extensions get
			// application/octet-stream. A name without a dot leaves the content type as an empty
			// string.
			try
			{
				string extname = "";
				int extnameIndex = strFilename.LastIndexOf(".");
				string extname2 = "";
				if (extnameIndex >= 0)
				{
					extname = strFilename.Substring(extnameIndex).ToLower();
					switch (extname)
					{
						case ".doc":
							extname2 = "application/msword";
							break;
						case ".docx":
							extname2 = "application/msword";
							break;
						case ".xls":
							extname2 = "application/ms-excel";
							break;
						case ".xlsx":
							extname2 = "application/ms-excel";
							break;
						case ".ppt":
							extname2 = "application/vnd.ms-powerpoint";
							break;
						case ".pptx":
							extname2 = "application/vnd.ms-powerpoint";
							break;
						case ".pdf":
							extname2 = "application/pdf";
							break;
						case ".jpg":
							extname2 = "image/jpeg";
							break;
						case ".gif":
							extname2 = "image/gif";
							break;
						case ".png":
							extname2 = "image/png";
							break;
						default: extname2 = "application/octet-stream"; break;
					}
				}

				// A missing or unreadable file throws here and falls through to the
				// download-failed alert.
				using (FileStream fs = new FileStream(strPath + strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					Response.Clear();
					Response.Buffer = true;
					Response.Charset = "GB2312";
					// The file name is URL-encoded so that non-ASCII names survive in the header.
					Response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(strFilename));
					Response.ContentEncoding = Encoding.GetEncoding("GB2312");
					Response.ContentType = extname2;
					// The whole file is read into one buffer sized from the stream length.
					byte[] bytes = new byte[fs.Length];
					fs.Read(bytes, 0, (int)fs.Length);
					Response.BinaryWrite(bytes);
					Response.Flush();
					Response.SuppressContent = true; // Mono's End() may return without aborting the page
					Response.End();
					fs.Close();
					fs.Dispose();
				}

			}
			catch
			{
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('下载失败。')</script>");
			}
		}

		/// <summary>
		/// 显示实验附件
		/// </summary>
		private void ShowSyAtt()
		{
			// syattachment fills GridView1 and syattachment_bbs fills GridView_bbs. Both are
			// '|'-separated with blank entries skipped, so "a.doc||b.pdf" gives two rows. A blank
			// field binds null, which empties the grid.
			dsinfo = sy_planBLL.SelectSyatt(lbId.Text);
			if (dsinfo.StrException != null)
			{
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
			}
			else
			{
				if (dsinfo.Ds.Tables[0].Rows.Count > 0)
				{
					#region 附件
					if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim()))
					{
						DataTable dt = new DataTable();
						dt.Columns.Add("filename");

						string[] fj = dsinfo.Ds.Tables[0].Rows[0]["syattachment"].ToString().Trim().Split('|');
						for (int i = 0; i < fj.Length; i++)
						{
							if (!string.IsNullOrWhiteSpace(fj[i]))
							{
								DataRow dr = dt.NewRow();
								dr[0] = fj[i];
								dt.Rows.Add(dr);
							}
						}
						this.GridView1.DataSource = dt;
						this.GridView1.DataBind();
					}
					else
					{
						this.GridView1.DataSource = null;
						this.GridView1.DataBind();
					}
					#endregion

					if (dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim() != "")
					{
						DataTable dt = new DataTable();
						dt.Columns.Add("filename");
						string[] fj2 = dsinfo.Ds.Tables[0].Rows[0]["syattachment_bbs"].ToString().Trim().Split('|');
						for (int i = 0; i < fj2.Length; i++)
						{
							if (!string.IsNullOrWhiteSpace(fj2[i]))
							{
								DataRow dr = dt.NewRow();
								dr[0] = fj2[i];
								dt.Rows.Add(dr);
							}
						}
						this.GridView_bbs.DataSource = dt;
						this.GridView_bbs.DataBind();
					}
					else
					{
						this.GridView_bbs.DataSource = null;
						this.GridView_bbs.DataBind();
					}

				}
			}
		}

		/// <summary>
		/// The upload gets a yyyyMMddHHmmss_ prefix and goes into a yyyyMM folder, which DownSyAtt
		/// and the delete handler rebuild from the name's first six characters.
		/// </summary>
		protected void BtUploadClick(object sender, EventArgs e)
		{
			if (!FileUpload1.HasFile)
			{
				return;
			}
			string uploadfilename = DateTime.Now.ToString("yyyyMMddHHmmss") + "_";
			LsC.UploadFile(FileUpload1, "sy/attachment/" + DateTime.Now.ToString("yyyyMM"), uploadfilename + System.IO.Path.GetFileNameWithoutExtension(FileUpload1.FileName));
			// The existing grid entries are kept in order, and the new file is appended last.
			for (int i = 0; i < GridView1.Rows.Count; i++)
			{
				LinkButton lb2 = (LinkButton)this.GridView1.Rows[i].FindControl("filename");
				strFileIsSelected += lb2.Text + "|";
			}
			// The list entry uses the prefix plus the full uploaded name, including its extension.
			strFileIsSelected += uploadfilename + FileUpload1.FileName;

			trinfo=sy_planBLL.UpdateStateSyAtt(lbId.Text, strFileIsSelected.Trim());
			if (trinfo.StrException != null)
			{
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + trinfo.StrException + "')</script>");
			}
			else
			{
				ShowSyAtt();
			}
		}



		/// <summary>
		/// Removes the entry only from syattachment_bbs; this handler deletes no file on disk.
		/// </summary>
		protected void GridView_bbs_RowDeleting(object sender, GridViewDeleteEventArgs e)
		{
			LinkButton lb = (LinkButton)this.GridView_bbs.Rows[e.RowIndex].FindControl("filename");

			for (int i = 0; i < GridView_bbs.Rows.Count; i++)
			{
				LinkButton lb2 = (LinkButton)this.GridView_bbs.Rows[i].FindControl("filename");
				if (lb2.Text.Trim() != lb.Text.Trim())
				{
					strFileIsSelected += lb2.Text.Trim() + "|";
				}
			}

			strFileIsSelected = strFileIsSelected.TrimEnd('|');
			trinfo = sy_planBLL.UpdateStateSyAttBbs(lbId.Text, strFileIsSelected.Trim());
			ShowSyAtt();
		}
		/// <summary>
		/// Uses the same yyyyMM folder scheme as GridView1, with the same guard on name length.
		/// </summary>
		protected void GridView_bbs_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
		{
			LinkButton lb = (LinkButton)this.GridView_bbs.Rows[e.NewSelectedIndex].FindControl("filename");
			if (lb.Text.Length >= 6)
			{
				string strFilePath = LsC.FileMappath() + "sy\\attachment\\" + lb.Text.Substring(0, 6) + "\\";
				DownSyAtt(strFilePath, lb.Text);
			}
		}
	}
}
