/*
 * Lists spending-use records for a second review, filtered by year, budget unit, spending and
 * category types, date range, state, amount and checker, and lets a reviewer record a review
 * result on one record. Page_Load fills the filter lists, restores filters and page from the query
 * string, then calls ShowA. ShowA queries one page of rows and the total count, binds GridView1,
 * stores the table in Session["dt1"] and builds pager links that carry the filters. DtSearch
 * narrows the stored table by free text, and BtExcelClick re-queries with the same filters for
 * export. BtSubmitClick sends the result for the row picked in GridView1_SelectedIndexChanging,
 * then reloads the grid and reapplies the text filter. Session["mg"] supplies the user and
 * culture, and DSum carries a running total from the data rows to the footer.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

namespace Web.zb.show.usecheck2
{
    /// <summary>
    /// 资金使用复审
    /// </summary>
    public partial class QuotaUsedSearchCheck : System.Web.UI.Page
    {
        // 定义一个ZbClass对象，用于内部函数调用
        private readonly ZbClass ZbC = new ZbClass();

        // 定义一个TransitInfo对象，用于接收存储过程返回的参数
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();

        // 定义一个LsClass对象，用于内部函数调用
        private readonly LsClass LsC = new LsClass();

        // 定义一个LSPublic类的实例，用于处理与LS相关的公共操作
        private readonly GARTATRO.BLL.LSPublic LsPublicBLL = new GARTATRO.BLL.LSPublic();

        // 定义一个ZBQuota类的实例，用于处理与ZB预算相关的资金使用操作
        private readonly ZB.BLL.ZBQuota ZBQuotaBLL = new ZB.BLL.ZBQuota();

        // 定义一个ZBAgency类的实例，用于处理与ZB主管单位相关的操作
        private readonly ZB.BLL.ZBAgency ZBAgencyBLL = new ZB.BLL.ZBAgency();

        // 定义一个DatasetInfo对象，用于接收存储过程返回的参数
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();

        // 定义一个mg对象，用于接收保存Session值
        private GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();

        // 定义一个decimal对象，用于计算表中列值之和
        private decimal DSum;


        /// <summary>
        /// 页面载入
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The lists are filled and the query runs only on the first request; on a postback the
            // controls keep their restored state and the event handlers do the work.
            if (!this.Page.IsPostBack)
            {
                if (Session["mg"] == null)
                {
                    // Without a logged-in user in Session["mg"] nothing below can run, because the
                    // unit list and the date parsing both need mg.
                    Response.Redirect("/Default.aspx"); return;
                }
                // mg is loaded here so that its MgId and culture are available to the calls below
                // in this request.
                mg = (GARTATRO.Model.Mg)Session["mg"];

                //清除之前保存的Session
                Session.Remove("dt1");

                //调用内部函数加载主管单位
                ShowAgency(mg.MgId);

                //加载年份
                ZbC.ShowYears(DdlYears);

                //加载日期
                ShowDate();

                // This check must follow ShowAgency. The count is zero when the user has no units
                // for review, or when ShowAgency returned early on an exception before filling the
                // list.
                if (DdlAgency.Items.Count == 0)
                {
                    //注册客户端脚本
                    ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script language=javascript>alert('您没有管理权限。');window.location.href='/zb/show/desk.aspx'</script>"); return;
                }

                //财政审核人
                ZbC.ShowChecker(DdlChecker, "审核");

                //支出类型
                ZbC.ShowDisbursetype(DdlDisburseType);

                //经济分类
                ZbC.ShowEconomicCategory(DdlEconomicCategory);

                //功能分类
                ZbC.ShowFunctionalCategory(DdlFunctionalCategory);

                //资金分类
                ZbC.ShowFundCategory(DdlFundCategory);

                // Pn defaults to page 1. A Page value in the query string means the request came
                // from a pager link built in ShowA, and that link carries the Y, A, D, E, Fc, F,
                // Dt1, Dt2, S, M, C and O keys restored below.
                int Pn = 1;
                //判断页数是否为空，当页数不为空时
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Page"]))
                {
                    // The page number is parsed with the user's culture, and a non-numeric Page
                    // value makes Convert.ToInt32 throw.
                    Pn = Convert.ToInt32(Request.QueryString["Page"], mg.Cu());

                    //年份
                    ListItem li1 = DdlYears.Items.FindByValue(Request.QueryString["Y"]);
                    if (li1 != null)
                    {
                        // A value that is missing from the list is ignored, so the list keeps its
                        // default selection.
                        DdlYears.SelectedIndex = DdlYears.Items.IndexOf(li1);
                    }

                    //预算单位
                    ListItem li2 = DdlAgency.Items.FindByValue(Request.QueryString["A"]);
                    if (li2 != null)
                    {
                        DdlAgency.SelectedIndex = DdlAgency.Items.IndexOf(li2);
                    }

                    //支出类型
                    ListItem li3 = DdlDisburseType.Items.FindByValue(Request.QueryString["D"]);
                    if (li3 != null)
                    {
                        DdlDisburseType.SelectedIndex = DdlDisburseType.Items.IndexOf(li3);
                    }

                    //经济分类
                    ListItem li4 = DdlEconomicCategory.Items.FindByValue(Request.QueryString["E"]);
                    if (li4 != null)
                    {
                        DdlEconomicCategory.SelectedIndex = DdlEconomicCategory.Items.IndexOf(li4);
                    }

                    //功能分类
                    ListItem li5 = DdlFunctionalCategory.Items.FindByValue(Request.QueryString["Fc"]);
                    if (li5 != null)
                    {
                        DdlFunctionalCategory.SelectedIndex = DdlFunctionalCategory.Items.IndexOf(li5);
                    }

                    //资金分类
                    ListItem li1A = DdlFundCategory.Items.FindByValue(Request.QueryString["F"]);
                    if (li1A != null)
                    {
                        DdlFundCategory.SelectedIndex = DdlFundCategory.Items.IndexOf(li1A);
                    }

                    //检索日期
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt1"]))
                    {
                        // These dates override the ones ShowDate computed from the default year,
                        // because ShowDate ran before DdlYears was restored.
                        date1.Text = Request.QueryString["Dt1"];
                    }
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["Dt2"]))
                    {
                        date2.Text = Request.QueryString["Dt2"];
                    }

                    //状态
                    ListItem li2A = DdlState.Items.FindByValue(Request.QueryString["S"]);
                    if (li2A != null)
                    {
                        DdlState.SelectedIndex = DdlState.Items.IndexOf(li2A);
                    }

                    //金额
                    if (!string.IsNullOrWhiteSpace(Request.QueryString["M"]))
                    {
                        TbMoney.Text = Request.QueryString["M"];
                    }

                    //财政审核人
                    ListItem li3A = DdlChecker.Items.FindByValue(Request.QueryString["C"]);
                    DdlChecker.SelectedIndex = DdlChecker.Items.IndexOf(li3A);

                    //排序
                    ListItem liO = DdlOrder.Items.FindByValue(Request.QueryString["O"]);
                    if (liO != null)
                    {
                        DdlOrder.SelectedIndex = DdlOrder.Items.IndexOf(liO);
                    }
                }

                //判断行数是否为空，当行数不为空时
                if (!string.IsNullOrWhiteSpace(Request.QueryString["Record_Per_Page"]))
                {
                    //获取接收到的分页行数
                    ListItem li3B = DdlNum.Items.FindByValue(Request.QueryString["Record_Per_Page"]);
                    // Record_Per_Page is read apart from the Page block, so it can set the page
                    // size even when no Page value is given.
                    if (li3B != null)
                    {
                        DdlNum.SelectedIndex = DdlNum.Items.IndexOf(li3B);
                    }
                }

                // The page size always comes from DdlNum, using either the restored value or the
                // default one, and is parsed as a 16-bit integer.
                int Pr;
                //返回下拉列表的当前选中项的值
                Pr = Convert.ToInt16(DdlNum.SelectedItem.Value);

                //将接收到的参数，传到内部方法
                ShowA(Pn, Pr);
            }
        }


        /// <summary>
        /// 加载日期
        /// </summary>
        private void ShowDate()
        {
            // DdlYears must already be filled. For the current year the range runs from Y-01-01 to
            // today. For any other year Y it runs from Y-01-01 to Y-12-31.
            date1.Text = DdlYears.SelectedItem.Value + "-01-01";

            //当前年份为系统当前年份时
            if (DdlYears.SelectedItem.Value == DateTime.Now.Year.ToString())
            {
                date2.Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
            else
            {
                date2.Text = DdlYears.SelectedItem.Value + "-12-31";
            }
        }


        /// <summary>
        /// 显示资金使用信息
        /// </summary>
        /// <param name="PageNum">当前页数</param>
        /// <param name="PageRows">定义行数</param>
        private void ShowA(int PageNum, int PageRows)
        {
            // ShowA is also called from postback handlers where the mg field starts as a new
            // object, so the user is reloaded here for its culture.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx"); return;
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // Example: if "所有预算单位" is selected and DdlAgency holds 4 items, Size is 3 and Aid
            // receives the codes at indexes 1 to 3. With one unit selected, Size stays 1 and Aid
            // holds only that code.
            int Size = 1;

            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                //当主管单位选择为所有预算单位时,赋值主管单位数组的元素个数
                Size = DdlAgency.Items.Count - 1;
            }

            //创建主管单位数组的元素个数
            string[] Aid = new string[Size];
            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                for (int i = 0; i < Size; i++)
                {
                    // The i + 1 offset skips the "所有预算单位" entry, which ShowAgency inserts at index
                    // 0.
                    Aid[i] = DdlAgency.Items[i + 1].Value;
                }
            }
            else
            {
                Aid[0] = DdlAgency.SelectedItem.Value;
            }

            // The same filters are passed to SelectUse for one page of rows and to UseRows for the
            // total count, so the pager and the row-count label match the grid.
            int Rows; DataTable dt;

            //调用业务逻辑层的方法，返回数据表
            dt = ZBQuotaBLL.SelectUse(DdlYears.SelectedItem.Value, Aid
                , DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value
                , DdlFundCategory.SelectedItem.Value
                , Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu())
                , DdlState.SelectedItem.Value, PageNum, PageRows, TbMoney.Text.Trim(), DdlChecker.SelectedItem.Value, DdlOrder.SelectedItem.Value);

            //判断数据行是否大于0行
            if (dt.Rows.Count > 0)
            {
                //将年度预算中的信息导入到Excel中按钮设置为可见
                BtExcel.Visible = true;
                // The free-text search box is shown only when there are at least two rows to
                // narrow down.
                if (dt.Rows.Count > 1)
                {
                    divSearch.Visible = true;
                }
                else
                {
                    divSearch.Visible = false;
                }
            }
            else
            {
                //年度预算导入到Excel按钮设置为不可见
                BtExcel.Visible = false;
                divSearch.Visible = false;
            }

            //保存会话
            Session["dt1"] = dt;

            //绑定数据
            GridView1.DataSource = dt;
            GridView1.DataBind();

            //调用业务逻辑层的方法，返回行数
            Rows = ZBQuotaBLL.UseRows(DdlYears.SelectedItem.Value, Aid
                , DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value
                , DdlFundCategory.SelectedItem.Value, Convert.ToDateTime(date1.Text.Trim(), mg.Cu())
                , Convert.ToDateTime(date2.Text.Trim(), mg.Cu()), DdlState.SelectedItem.Value, TbMoney.Text.Trim(), DdlChecker.SelectedItem.Value);

            //显示总行数
            LbRowSum.Text = "共查到" + Rows.ToString() + "行数据";

            //当总行数大于每页行数时 生成分页
            if (Rows > PageRows)
            {
                //定义一个变量 保存传好的参
                string St = "Y=" + Server.UrlEncode(DdlYears.SelectedItem.Value)
                + "&A=" + Server.UrlEncode(DdlAgency.SelectedItem.Value)
                + "&D=" + Server.UrlEncode(DdlDisburseType.SelectedItem.Value)
                + "&E=" + Server.UrlEncode(DdlEconomicCategory.SelectedItem.Value)
                + "&Fc=" + Server.UrlEncode(DdlFunctionalCategory.SelectedItem.Value)
                + "&F=" + Server.UrlEncode(DdlFundCategory.SelectedItem.Value)
                + "&Dt1=" + Server.UrlEncode(date1.Text.Trim()) + "&Dt2=" + Server.UrlEncode(date2.Text.Trim())
                + "&S=" + Server.UrlEncode(DdlState.SelectedItem.Value)
                + "&M=" + Server.UrlEncode(TbMoney.Text.Trim())
                + "&C=" + Server.UrlEncode(DdlChecker.SelectedItem.Value)
                + "&O=" + Server.UrlEncode(DdlOrder.SelectedItem.Value) + "&";
                // The pager is built only when the total exceeds one page, for example 45 rows at
                // 20 per page. It receives the current file name and St. St ends with "&" so that
                // more name=value pairs can follow, and the Page and Record_Per_Page keys that
                // Page_Load reads are not part of St.
                allowpage.InnerHtml = LsPublicBLL.Allowpage(Rows, PageRows, PageNum, System.IO.Path.GetFileName(Request.Path), St);
            }
            else
            {
                //将分页页码 这个标记总控件清空
                allowpage.InnerHtml = "";
            }
            // allowpage1 mirrors allowpage, so both hold the same links, or both are empty.
            allowpage1.InnerHtml = allowpage.InnerHtml;
        }


        /// <summary>
        /// 加载主管单位
        /// </summary>
        /// <param name="StaffId">人员ID</param>
        private void ShowAgency(string StaffId)
        {
            //调用业务逻辑层的方法，返回数据集
            dsinfo = ZBAgencyBLL.SelectRole("复审", "所有", StaffId);

            //判断异常信息是否为空
            if (dsinfo.StrException != null)
            {
                //注册客户端脚本
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + dsinfo.StrException + "')</script>");
                // On an error the list is left unchanged, which on first load means empty, and
                // Page_Load then shows the no-permission message.
                return;
            }

            //清除所有项
            DdlAgency.Items.Clear();

            //for循环语句
            for (int i = 0; i < dsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                //绑定主管单位列表
                ListItem li = new ListItem
                {
                    Value = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString()
                    //加上主管单位名字
                    ,
                    Text = dsinfo.Ds.Tables[0].Rows[i]["agencycode"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[i]["name"].ToString()
                };
                //添加到主管单位下拉框
                DdlAgency.Items.Add(li);
            }
            // The "所有预算单位" option is added only when there are two or more units. Its text and
            // value are the same string, and ShowA and BtExcelClick compare against that string.
            if (DdlAgency.Items.Count > 1)
            {
                DdlAgency.Items.Insert(0, "所有预算单位");
            }
        }


        /// <summary>
        /// 年度预算WEB表格行绑定执行后
        /// </summary>
        protected void GridView1RowDataBound(object sender, GridViewRowEventArgs e)
        {
            //判断行的数据类型是否为数据行
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The previous background colour is saved in a page-level script variable c so
                // that onmouseout can restore it.
                e.Row.Attributes.Add("onmouseover", "c=this.style.backgroundColor;this.style.backgroundColor='#99CCFF'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=c");
                // The footer reuses DSum, so DSum has to be reset before the grid is bound again, or the
                // footer total counts rows from an earlier bind as well. Column 10 must hold a
                // plain number; an empty or formatted cell makes Convert.ToDecimal throw.
                DSum += Convert.ToDecimal(e.Row.Cells[10].Text);


                // FindControl returns null when the row's template has no LbtEdit, so the
                // visibility switch below is skipped for such rows.
                LinkButton LbtEdit = (LinkButton)e.Row.FindControl("LbtEdit");

                //判断状态是否为待复审
                if (LbtEdit != null)
                {
                    // Cell 14 holds the status text. Only the exact text "待复审" hides the link.
                    if (e.Row.Cells[14].Text == "待复审")
                    {
                        LbtEdit.Visible = false;
                    }
                    else
                    {
                        LbtEdit.Visible = true;
                    }
                }

            }
            else if (e.Row.RowType == DataControlRowType.Footer) //当行的类型是页脚行类型时
            {
                //显示小计
                e.Row.Cells[2].Text = "小计";

                //合计金额
                e.Row.Cells[10].Text = DSum.ToString();
            }
        }


        /// <summary>
        /// 年度预算WEB表格数据行创建时
        /// </summary>
        protected void GridView1RowCreated(object sender, GridViewRowEventArgs e)
        {
            //给WEB表格数据行定义样式
            e.Row.Style.Add("word-break", "overflow-wrap");

            //不显示ID列
            e.Row.Cells[0].Visible = false;

            //网页表格定义列宽
            int width = 100 / e.Row.Cells.Count;
            // The width is integer division, so 15 cells give 100 / 15 = 6 percent each, and the
            // columns add up to 90 percent.
            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                // width is formatted with mg's culture. This relies on mg having been loaded earlier
                // in the same request, because on a plain postback mg is only a new, empty object.
                e.Row.Cells[i].Attributes.Add("style", "width:" + width.ToString(mg.Cu()) + "%");
            }
        }


        /// <summary>
        /// 主管单位下拉框选中项改变时
        /// </summary>
        protected void DdlAgencySelectedIndexChanged(object sender, EventArgs e)
        {
            //调用内部函数，返回查询结果
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));
        }


        /// <summary>
        /// 检索按钮
        /// </summary>
        protected void BtSearchClick(object sender, EventArgs e)
        {
            // The search filters only the rows already stored in the session, so it works on the
            // current page's table and runs no new query.
            DtSearch();
        }


        /// <summary>
        /// 根据输入内容，实现数据表中的全字段检索功能
        /// </summary>
        private void DtSearch()
        {
            //判断检索框中内容是否为空，当输入内容不为空时
            if (!string.IsNullOrWhiteSpace(tbSearch.Text))
            {
                // Session["dt1"] must have been stored by ShowA. Because the filtered result
                // overwrites it, repeated searches keep narrowing the same rows until ShowA
                // reloads the table.
                DataTable dt = LsPublicBLL.DtSearch((DataTable)Session["dt1"], tbSearch.Text.Trim());

                //重新保存会话
                Session["dt1"] = dt;

                // DSum is cleared before binding, so the footer total covers only the filtered
                // rows.
                DSum = 0;

                //绑定数据
                GridView1.DataSource = dt;
                GridView1.DataBind();

                // Unlike ShowA, this shows the search box whenever at least one row remains.
                if (GridView1.Rows.Count > 0)
                {
                    BtExcel.Visible = true;
                    divSearch.Visible = true;
                }
                else
                {
                    BtExcel.Visible = false;
                    divSearch.Visible = false;
                }
            }
        }


        /// <summary>  
        /// 预算指标以Excel格式导出  
        /// </summary>  
        protected void BtExcelClick(object sender, EventArgs e)
        {
            // The export runs on a postback, so the user is reloaded for its culture before the
            // dates are parsed.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx"); return;
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];

            // The unit list is built the same way as in ShowA, so a change to either method must
            // be mirrored in the other to keep the export and the grid in step.
            int Size = 1;

            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                //当主管单位选择为所有预算单位时,赋值主管单位数组的元素个数
                Size = DdlAgency.Items.Count - 1;
            }

            //创建主管单位数组的元素个数
            string[] Aid = new string[Size];
            if (DdlAgency.SelectedItem.Value == "所有预算单位")
            {
                for (int i = 0; i < Size; i++)
                {
                    Aid[i] = DdlAgency.Items[i + 1].Value;
                }
            }
            else
            {
                Aid[0] = DdlAgency.SelectedItem.Value;
            }

            // SelectUse receives the same filters as in ShowA but 0 for the page number and page
            // size. The export reflects the query filters, not any free-text search applied to the
            // grid.
            DataTable dt;

            //调用业务逻辑层的方法，返回数据表
            dt = ZBQuotaBLL.SelectUse(DdlYears.SelectedItem.Value, Aid
                , DdlDisburseType.SelectedItem.Value, DdlEconomicCategory.SelectedItem.Value, DdlFunctionalCategory.SelectedItem.Value
                , DdlFundCategory.SelectedItem.Value
                , Convert.ToDateTime(date1.Text.Trim(), mg.Cu()), Convert.ToDateTime(date2.Text.Trim(), mg.Cu())
                , DdlState.SelectedItem.Value, 0, 0, TbMoney.Text.Trim(), DdlChecker.SelectedItem.Value, DdlOrder.SelectedItem.Value);

            //调用内部方法 导出excel
            LsC.DtToExcel(dt, this.Page);
        }


        /// <summary>
        /// 提交按钮
        /// </summary>
        protected void BtSubmitClick(object sender, EventArgs e)
        {
            // The reviewer's MgId and MgName from the session are recorded with the review result.
            if (Session["mg"] == null)
            {
                Response.Redirect("/Default.aspx"); return;
            }
            mg = (GARTATRO.Model.Mg)Session["mg"];
            // SelectedIndex is -1 when no result is chosen. After a successful save, ShowA must
            // run before DtSearch, because ShowA stores the fresh table in Session["dt1"] and
            // DtSearch then reapplies the text filter to it.
            if (RblState.SelectedIndex > -1)
            {
                //调用数据处理层方法 接收执行存储过程后的结果
                trinfo = ZBQuotaBLL.CheckQuotaUse(LbId.Text, RblState.SelectedItem.Value, mg.MgId, mg.MgName);

                // On an error the method returns before reloading, so the alert shows and the grid
                // stays as it was.
                if (trinfo.StrException != null)
                {
                    //注册客户端脚本
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "",
                        "<script>alert('" + trinfo.StrException + "')</script>");
                    return;
                }
            }
            else
            {
                //注册客户端脚本
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('请选择复审状态')</script>");
                return;
            }

            //调用内部函数，返回查询结果
            ShowA(1, Convert.ToInt16(DdlNum.SelectedItem.Value));

            //执行 检索
            DtSearch();
        }


        /// <summary>
        /// 指标表中索引即将更改
        /// </summary>
        protected void GridView1_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            //获取GridView的索引为Status列的内容,并赋给声明好的变量
            string Status = GridView1.Rows[e.NewSelectedIndex].Cells[14].Text;

            // The selection is cleared first, so any status other than the two matched below
            // leaves no result preselected.
            RblState.ClearSelection();
            if (Status == "复审通过")
            {
                // RblState item 1 stands for the passed status and item 0 for the failed status,
                // so the order of the list items must match these indexes.
                RblState.Items[1].Selected = true;
            }
            else if (Status == "不通过")
            {
                RblState.Items[0].Selected = true;
            }

            //获取GridView的索引为0列的内容,并赋给弹窗的文本框
            LbId.Text = GridView1.Rows[e.NewSelectedIndex].Cells[0].Text;

            //获取GridView的索引为2列的内容,并赋给弹窗的文本框
            LbAgency.Text = GridView1.Rows[e.NewSelectedIndex].Cells[2].Text;

            //获取GridView的索引为3列 、4列、5列的内容,并赋给弹窗的文本框回显
            LbProject.Text = GridView1.Rows[e.NewSelectedIndex].Cells[3].Text + " " + GridView1.Rows[e.NewSelectedIndex].Cells[4].Text +
                             " " + GridView1.Rows[e.NewSelectedIndex].Cells[5].Text;

            //获取GridView的索引为10列的内容,并赋给弹窗的文本框
            LbSum.Text = GridView1.Rows[e.NewSelectedIndex].Cells[10].Text;

            //声明一个定义弹窗样式的 字符串
            string Script = @" 
                    <script type='text/javascript'>
                        showDialog();
                    </script>";
            // The script runs on page load and opens the dialog, which now holds the record id
            // from hidden column 0 that BtSubmitClick sends back.
            ClientScript.RegisterStartupScript(this.GetType(), "ShowPopupScript", Script);
        }
    }
}
