/*
 * Business layer over a project's wage table. Most methods first resolve the project's table name
 * through projectDAO.selectTableName, then use gz_wageDAO to add or drop wage-item columns, query,
 * upload or delete wage rows. Query results come back as datasetinfo. Their amount cells are
 * passed through configstringDAO.DecryDatasting with the byte array from Decryppassting, and
 * several queries append a blank row and a "合计" row of column sums. selectWage_sum builds
 * per-staff sums on top of the five-argument selectWage, and selectWage_ave divides those sums by
 * a month count. Status travels in nException: any value above zero stops a method early and is
 * returned to the caller.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace GZ.BLL
{
    /// <summary>
    /// 工资主表业务处理类
    /// </summary>
    public class GZ_Wage
    {
        /// <summary>
        /// DAO for the wage table itself: column checks, column add and drop, row queries, uploads
        /// and deletes.
        /// </summary>
        private GZ.DAL_SQL.gz_wageDAO wageDAO = new GZ.DAL_SQL.gz_wageDAO();
        /// <summary>
        /// Shared status object that insproject, delData, delDataId and delproject overwrite and
        /// return. A caller holding an earlier result may see it replaced by a later call on the
        /// same instance.
        /// </summary>
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Maps a project name to its wage table name (strTable), and supplies the project's
        /// settings row used by ds_decry.
        /// </summary>
        private GZ.DAL_SQL.gz_projectDAO projectDAO = new GZ.DAL_SQL.gz_projectDAO();
        /// <summary>
        /// Shared result object for the query methods. Each query first sets nException to -1 on
        /// whatever object this field holds, then usually replaces the field with the DAO's result.
        /// </summary>
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Exception log; the date-parsing catch blocks write the method name and exception message
        /// here before returning nException 1.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Looked up by ID number (证件号) to fill the phone column in selectWage with strXiangmu and
        /// in selectWageSms.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_staffDAO staffDAO = new GARTATRO.DAL_SQL.ls_staffDAO();
        /// <summary>
        /// Supplies the byte array (Decryppassting) and the per-cell conversion (DecryDatasting)
        /// applied to every amount cell read from the wage table.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        /// Used only by delproject, to check after the drop whether the item column still exists.
        /// </summary>
        private GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();

        public GZ_Wage() { }

        /// <summary>
        /// 新建一个工资项目
        /// </summary>
        /// <param name="strProjectA">项目名称【物业】</param>
        /// <param name="strproject">工资项目【保底工资】</param>
        /// <returns>0正常 >天为可连接 1>重1>不连接</returns>
        public GARTATRO.Model.transitinfo insproject(string strProjectA, string strproject)
        {
            // Reset on the shared object; on the early return below, t is returned instead, so
            // this value only matters if later steps leave it untouched.
            this.trinfo.nException = -1;
            // Every table operation needs the physical table name, so the project lookup comes
            // first; its failure object is returned unchanged.
            GARTATRO.Model.transitinfo t = this.projectDAO.selectTableName(strProjectA);	//strTable
            if (t.nException > 0) { return t; }
            string strtable = t.strTable;

            // First existence check: columnscount above zero means the wage item already exists as
            // a column, and that result is returned as-is so the caller sees a duplicate.
            this.trinfo = this.wageDAO.selectconn(strtable, strproject);				//rowscount columnscount 
            if ((this.trinfo.nException > 0) || (this.trinfo.columnscount > 0))
            { return this.trinfo; }

            // Adds the item as a new column on the resolved table; the next step then applies the
            // default.
            this.trinfo = wageDAO.insproject(strtable, strproject);						//新建一个项目工资列  工资主表
            if (this.trinfo.nException > 0) { return this.trinfo; }
            this.trinfo = null;

            this.trinfo = wageDAO.editAdddefault(strtable, strproject);					//工资主表  凸显列
            if (this.trinfo.nException > 0) { return this.trinfo; }
            this.trinfo = null;

            // Re-checks after insertion to confirm the column now exists before reporting success.
            this.trinfo = wageDAO.selectconn(strtable, strproject);
            if (this.trinfo.nException > 0) { return this.trinfo; }

            // Rewrites the success case into the caller's signal: columnscount 0 and columnsnum 1
            // mean "created". If the re-check finds no column, the DAO's counts are returned
            // unchanged and columnsnum is not set here.
            if (this.trinfo.columnscount > 0)
            {
                this.trinfo.columnscount = 0;
                this.trinfo.columnsnum = 1;
            }
            return this.trinfo;
        }

        /// <summary>
        /// 工资明细 key 查指定员工的记录 是否需要脱密 2012
        /// </summary>
        /// <param name="strUnit">员工代号</param>
        /// <param name="strProjectA">项目名称</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectWage(string strProjectA, string strStaff)
        {
            // This overload passes the project name straight to the DAO without resolving a table
            // name, and adds no total rows.
            this.dsinfo = this.wageDAO.selectwage(strProjectA, strStaff);
            if (this.dsinfo.ds != null)
            {
                // The byte array is fetched once and reused for every cell in the loops below.
                byte[] pasint = this.configstringDAO.Decryppassting();
                if (this.dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < this.dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // Columns 0 to 5 are left as stored; only columns from index 6 on are
                        // converted, in place, for every row.
                        for (int j = 6; j < this.dsinfo.ds.Tables[0].Columns.Count; j++)
                        {
                            this.dsinfo.ds.Tables[0].Rows[i][j] = this.configstringDAO.DecryDatasting(this.dsinfo.ds.Tables[0].Rows[i][j].ToString(), pasint);
                        }
                    }
                }
            }

            return this.dsinfo;
        }
        /// <summary>
        /// 按条件查工资记录
        /// </summary>
        /// <param name="strunitpoint">员工代号</param>
        /// <param name="strDateStar">开班时间</param>
        /// <param name="strDateEnd">结束时间</param>
        /// <param name="strProjectA">项目名</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectwage(string strStaff, string strDateStar, string strDateEnd, string strProjectA)
        {
            // Marks the shared object as "not yet finished"; a date-parsing failure below returns
            // this same object with nException 1.
            this.dsinfo.nException = -1;

            int intDateStar;
            int intDateEnd;
            try
            {
                // Dates arrive as dash-separated text, and removing the dashes gives a sortable
                // integer, e.g. "yyyy-MM-dd" becomes yyyyMMdd. Any other character, or an empty
                // string, makes Convert.ToInt32 throw, which is caught below.
                intDateStar = Convert.ToInt32(strDateStar.Replace("-", ""));
                intDateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""));
            }
            catch (Exception ex)
            {
                this.exlog.insexception("GZ_Wage.cs selectWage", ex.Message);
                this.dsinfo.nException = 1;
                return this.dsinfo;
            }

            // The project name goes to the DAO without a table-name lookup. ds_decry then uses it
            // again to read the project's view setting.
            this.dsinfo = this.wageDAO.selectwage(strStaff, intDateStar, intDateEnd, strProjectA);
            // Copies rowscount from the shared trinfo, so the value is whatever the last
            // trinfo-producing call on this instance left there.
            this.dsinfo.dsrowscount = this.trinfo.rowscount;

            // Converts the amounts, adds the blank and "合计" rows, and may hide columns, depending
            // on the project's view0 setting.
            this.dsinfo = this.ds_decry(this.dsinfo, strProjectA);

            return this.dsinfo;
        }
        /// <summary>
        /// 查询分页
        /// </summary>
        /// <param name="strProjectA">项目名称【物业】</param>
        /// <param name="strStaff">员工代号</param>
        /// <param name="strDepartment">部门代号</param>
        /// <param name="strDateStar">开班时间</param>
        /// <param name="strDateEnd">结束时间</param>
        /// <returns>头+内容(按分页)</returns>
        public GARTATRO.Model.datasetinfo selectWage(string strProjectA, string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            this.dsinfo.nException = -1;

            int intDateStar;		//数字日期
            int intDateEnd;			//数字日期
            try
            {
                intDateStar = Convert.ToInt32(strDateStar.Replace("-", ""));
                intDateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""));
            }
            catch (Exception ex)
            {
                this.exlog.insexception("GZ_Wage.cs selectWage", ex.Message);
                this.dsinfo.nException = 1;
                return this.dsinfo;
            }

            // Resolves the physical table; on failure its nException code is copied into dsinfo so
            // callers only ever inspect dsinfo.
            GARTATRO.Model.transitinfo t = this.projectDAO.selectTableName(strProjectA);	//strTable
            if (t.nException > 0) { this.dsinfo.nException = t.nException; return this.dsinfo; }
            string strtable = t.strTable;

            // The DAO takes both the resolved table and the project name; the resulting rows have
            // five leading non-amount columns, which ds5_decry relies on.
            this.dsinfo = this.wageDAO.selectwage(strStaff, strDepartment, intDateStar, intDateEnd, strtable, strProjectA);
            this.dsinfo.dsrowscount = this.trinfo.rowscount;

            // Adds a blank row and a "合计" row; selectWage_sum depends on these being exactly the
            // last two rows.
            this.dsinfo = this.ds5_decry(this.dsinfo);
            return this.dsinfo;
        }

        /// <summary>
        /// 工资查询(按员工代号与日期区间)
        /// </summary>
        /// <param name="Record_Per_Page">Record_Per_Page</param>
        /// <param name="nPage">第几页(1...n)</param>
        /// <param name="strProjectA">项目名称【物业】</param>
        /// <param name="strStaff">员工代号</param>
        /// <param name="strDepartment">部门代号</param>
        /// <param name="strDateStar">开班时间</param>
        /// <param name="strDateEnd">结束时间</param>
        /// <returns>0正常 >天为可连接 1>重1>不连接</returns>
        public GARTATRO.Model.datasetinfo selectWage(string strProjectA, int Record_Per_Page, int nPage, string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            this.dsinfo.nException = -1;

            int intDateStar;
            int intDateEnd;
            try
            {
                intDateStar = Convert.ToInt32(strDateStar.Replace("-", ""));
                intDateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""));
            }
            catch (Exception ex)
            {
                this.exlog.insexception("GZ_Wage.cs selectWage", ex.Message);
                this.dsinfo.nException = 1;
                return this.dsinfo;
            }

            GARTATRO.Model.transitinfo t = this.projectDAO.selectTableName(strProjectA);	//strTable
            if (t.nException > 0) { this.dsinfo.nException = t.nException; return this.dsinfo; }
            string strtable = t.strTable;

            // Counts matching rows first, because the pager needs the total to work out the start
            // offset for the requested page.
            GARTATRO.Model.transitinfo tconn = wageDAO.selectconn(strStaff, strDepartment, intDateStar, intDateEnd, strtable);//行数  0正常 1重 2不连接
            if (tconn.nException > 0) { this.dsinfo.nException = tconn.nException; return this.dsinfo; }

            GARTATRO.BLL.LS_Allowpaging apage = new GARTATRO.BLL.LS_Allowpaging();
            // Allowpage turns (total rows, rows per page, page number) into nPageStart; a paging
            // error is reported through dsinfo without querying rows.
            GARTATRO.Model.allowpaging allowpage = apage.Allowpage(tconn.rowscount, Record_Per_Page, nPage);//行数及指针设置
            if (allowpage.nException > 0) { this.dsinfo.nException = allowpage.nException; return this.dsinfo; }

            // Fetches only the requested page, starting at nPageStart and taking Record_Per_Page
            // rows.
            this.dsinfo = this.wageDAO.selectwage(allowpage.nPageStart, Record_Per_Page, strStaff, strDepartment, intDateStar, intDateEnd, strtable, strProjectA); //内容
            // dsrowscount carries the total across all pages, not the number of rows on this page,
            // so the caller can draw the pager.
            this.dsinfo.dsrowscount = tconn.rowscount;

            // The "合计" row added here sums only the rows of the current page.
            this.dsinfo = this.ds6_decry(this.dsinfo);

            return this.dsinfo;
        }
        /// <summary>
        /// 员工工资历史--每条记录求和
        /// </summary>
        /// <param name="ds5"></param>
        /// <returns></returns>
        private GARTATRO.Model.datasetinfo ds_decry(GARTATRO.Model.datasetinfo dsinfo, string strProjectA)
        {
            // ds5 keeps the wage rows while the dsinfo parameter is reused for the project
            // settings query.
            DataSet ds5;
            string viewper;
            if (dsinfo.ds != null)
            {
                ds5 = dsinfo.ds;
                // Replaces dsinfo with the project's settings result. The object returned at the
                // end is therefore this one, with its ds swapped for the wage rows, and its
                // nException comes from this query.
                dsinfo = this.projectDAO.selectProjectAll(strProjectA); //查权限,
                if (dsinfo.nException > 0) { return dsinfo; }
                // Reads view0 from the first settings row; the value "否" switches on the column
                // hiding below.
                viewper = dsinfo.ds.Tables[0].Rows[0]["view0"].ToString().Trim();  //否//是
                // Three helper rows: drempty stays blank as a separator, drplus accumulates sums,
                // and dre marks columns holding any non-zero value.
                DataRow drempty = ds5.Tables[0].NewRow();		//空行
                DataRow drplus = ds5.Tables[0].NewRow();		//加行总
                DataRow dre = ds5.Tables[0].NewRow();			//减行:0 为是数字  null 摘要 其他为非数字
                byte[] pasint = this.configstringDAO.Decryppassting();
                if (ds5.Tables[0].Rows.Count > 0)
                {
                    // Columns 0 to 4 are descriptive; amounts start at index 5, so a table with
                    // five or fewer columns gets no totals.
                    if (ds5.Tables[0].Columns.Count > 5)
                    {
                        drplus[1] = "合计";
                        for (int j = 5; j < ds5.Tables[0].Columns.Count; j++)
                            drplus[j] = 0;
                        for (int i = 0; i < ds5.Tables[0].Rows.Count; i++)
                        {
                            for (int j = 5; j < ds5.Tables[0].Columns.Count; j++)
                            {
                                // The converted text replaces the stored value in place before it
                                // is summed.
                                ds5.Tables[0].Rows[i][j] = this.configstringDAO.DecryDatasting(ds5.Tables[0].Rows[i][j].ToString(), pasint);
                                if (ds5.Tables[0].Rows[i][j].ToString() != "")
                                {
                                    drplus[j] = (Convert.ToDouble(drplus[j]) + Convert.ToDouble(ds5.Tables[0].Rows[i][j].ToString())).ToString();
                                    // Flags the column once any row has a value other than "0";
                                    // columns with only empty or "0" cells stay unflagged.
                                    if (ds5.Tables[0].Rows[i][j].ToString() != "0") { dre[j] = 1; }
                                }
                            }
                        }
                        ds5.Tables[0].Rows.Add(drempty);
                        ds5.Tables[0].Rows.Add(drplus);
                        // dre is added as the last row so the hiding loop can read the flags at
                        // index Rows.Count - 1.
                        ds5.Tables[0].Rows.Add(dre);
                        if (viewper == "否")
                        {
                            // The index only advances when no column is removed. After RemoveAt(j)
                            // the next column slides into position j, so j-- followed by j++
                            // re-examines that same position.
                            for (int j = 5; j < ds5.Tables[0].Columns.Count; )
                            {
                                // A column stays visible only if its flag cell reads "1". For
                                // example, a column whose values are all "0" or empty is removed
                                // when view0 is "否".
                                if (ds5.Tables[0].Rows[ds5.Tables[0].Rows.Count - 1][j].ToString() != "1")//0加减
                                {
                                    ds5.Tables[0].Columns.RemoveAt(j);
                                    j--;
                                }
                                j++;
                            }
                        }
                        // Removes the flag row, leaving the wage rows followed by the blank row
                        // and the "合计" row.
                        ds5.Tables[0].Rows.RemoveAt(ds5.Tables[0].Rows.Count - 1);//删除辅助行
                    }
                }
                // Attaches the processed wage table to the returned settings object. If there were
                // no rows, ds5 is attached unchanged, without extra rows.
                dsinfo.ds = ds5;
            }
            return dsinfo;

        }
        /// <summary>
        /// 工资明细--求和
        /// </summary>
        /// <param name="ds5"></param>
        /// <returns></returns>
        private GARTATRO.Model.datasetinfo ds5_decry(GARTATRO.Model.datasetinfo dsinfo)
        {
            if (dsinfo.ds != null)
            {
                // Same summing as ds_decry but with no view check and no column hiding; amounts
                // start at column index 5.
                DataRow drempty = dsinfo.ds.Tables[0].NewRow();
                DataRow drplus = dsinfo.ds.Tables[0].NewRow();
                byte[] pasint = this.configstringDAO.Decryppassting();
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Needs at least one amount column past the five leading ones. Otherwise the
                    // rows are returned without total rows, and their cells are not converted.
                    if (dsinfo.ds.Tables[0].Columns.Count > 5)
                    {
                        drplus[1] = "合计";
                        for (int j = 5; j < dsinfo.ds.Tables[0].Columns.Count; j++)
                        {
                            drplus[j] = 0;
                        }
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            for (int j = 5; j < dsinfo.ds.Tables[0].Columns.Count; j++)
                            {
                                // Conversion happens only inside the totals branch, so cells are
                                // converted only when both the row and column checks pass.
                                dsinfo.ds.Tables[0].Rows[i][j] = this.configstringDAO.DecryDatasting(dsinfo.ds.Tables[0].Rows[i][j].ToString(), pasint);
                                if (dsinfo.ds.Tables[0].Rows[i][j].ToString() != "")
                                {
                                    // The running total is kept as text and re-parsed on each
                                    // addition. Example: 200 then "80" stores "280".
                                    drplus[j] = (Convert.ToDouble(drplus[j]) + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i][j].ToString())).ToString();
                                }
                            }
                        }
                        // Order matters: the blank row then the "合计" row become the last two rows,
                        // which selectWage_sum and selectWage_ave skip with Rows.Count - 2.
                        dsinfo.ds.Tables[0].Rows.Add(drempty);
                        dsinfo.ds.Tables[0].Rows.Add(drplus);
                    }
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Same as ds5_decry but for the paged query, whose rows carry six leading non-amount
        /// columns, so conversion and summing start at index 6.
        /// </summary>
        private GARTATRO.Model.datasetinfo ds6_decry(GARTATRO.Model.datasetinfo dsinfo)
        {
            if (dsinfo.ds != null)
            {
                DataRow drempty = dsinfo.ds.Tables[0].NewRow();
                DataRow drplus = dsinfo.ds.Tables[0].NewRow();
                byte[] pasint = this.configstringDAO.Decryppassting();
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Requires at least one column past index 5; otherwise no rows are added and
                    // no cells are converted.
                    if (dsinfo.ds.Tables[0].Columns.Count > 6)
                    {
                        drplus[1] = "合计";
                        for (int j = 6; j < dsinfo.ds.Tables[0].Columns.Count; j++)
                        {
                            drplus[j] = 0;
                        }
                        for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                        {
                            for (int j = 6; j < dsinfo.ds.Tables[0].Columns.Count; j++)
                            {
                                dsinfo.ds.Tables[0].Rows[i][j] = this.configstringDAO.DecryDatasting(dsinfo.ds.Tables[0].Rows[i][j].ToString(), pasint);
                                if (dsinfo.ds.Tables[0].Rows[i][j].ToString() != "")
                                {
                                    drplus[j] = (Convert.ToDouble(drplus[j]) + Convert.ToDouble(dsinfo.ds.Tables[0].Rows[i][j].ToString())).ToString();
                                }
                            }
                        }
                        dsinfo.ds.Tables[0].Rows.Add(drempty);
                        dsinfo.ds.Tables[0].Rows.Add(drplus);
                    }
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 工资表统计(按员工代号与日期区间)
        /// </summary>
        /// <param name="strProjectA">项目名称【物业】</param>
        /// <param name="strStaff">员工代号</param>
        /// <param name="strDepartment">部门代号</param>
        /// <param name="strDateStar">开班时间</param>
        /// <param name="strDateEnd">结束时间</param>
        /// <returns>0正常 >天为可连接 1>重1>不连接</returns>
        public GARTATRO.Model.datasetinfo selectWage_sum(string strProjectA, string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            // Marks the shared object in progress; a parse failure below returns it with
            // nException 1.
            this.dsinfo.nException = -1;

            int intDateStar;
            int intDateEnd;
            try
            {
                intDateStar = Convert.ToInt32(strDateStar.Replace("-", ""));
                intDateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""));
            }
            catch (Exception ex)
            {
                this.exlog.insexception("GZ_Wage.cs selectWage_sum", ex.Message);
                this.dsinfo.nException = 1;
                return this.dsinfo;
            }
            GARTATRO.Model.transitinfo t = this.projectDAO.selectTableName(strProjectA);	//strTable
            if (t.nException > 0) { this.dsinfo.nException = t.nException; return this.dsinfo; }
            string strtable = t.strTable;

            // First query: one row per staff member in range, read later by the "证件号" and "姓名"
            // columns, giving the list of people to total.
            this.dsinfo = this.wageDAO.selectwage_staff(strStaff, strDepartment, intDateStar, intDateEnd, strtable,strProjectA);
            if (this.dsinfo.nException > 0) { return this.dsinfo; }
            // Unlike the other queries, this count is taken from the returned table itself; with
            // zero rows the method returns that empty result as-is.
            this.dsinfo.dsrowscount = this.dsinfo.ds.Tables[0].Rows.Count;

            if (this.dsinfo.dsrowscount >0)
            {
                // Keeping the table reference lets it be read after the data set's table
                // collection is cleared just below.
                DataTable dt_namebirth = this.dsinfo.ds.Tables[0];		//证件号 //姓名 //生日
                this.dsinfo.ds.Tables.Clear();
                // Reuses the five-argument detail query, so the rows end with the blank row and
                // the "合计" row and have text amounts.
                this.dsinfo = this.selectWage(strProjectA, strStaff, strDepartment, strDateStar, strDateEnd);
                if (this.dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // Drops the non-summable text columns, leaving two identity columns (0 and 1)
                    // followed by the amount columns from index 2.
                    this.dsinfo.ds.Tables[0].Columns.Remove("部门");
                    this.dsinfo.ds.Tables[0].Columns.Remove("日期");
                    this.dsinfo.ds.Tables[0].Columns.Remove("摘要");
                    // Clone copies only the schema, so the amount columns can be retyped to Double
                    // before any data is added.
                    DataTable dt_empty = this.dsinfo.ds.Tables[0].Clone();     //清空数据
                    for (int j = 2; j < dt_empty.Columns.Count; j++)			//尾行为 5合计
                    {
                        dt_empty.Columns[j].DataType = Type.GetType("System.Double");
                    }
                    // Adds as many empty rows as the source has, including the two trailing ones,
                    // which stay unfilled and so contribute nothing to the sums.
                    for (int i = 0; i < this.dsinfo.ds.Tables[0].Rows.Count; i++)	//2浮点
                    {
                        DataRow dr=dt_empty.Rows.Add();
                    }
                    // Copies all but the last two source rows (blank and "合计"), so the detail
                    // total is not counted a second time.
                    for (int i = 0; i < this.dsinfo.ds.Tables[0].Rows.Count - 2; i++)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            dt_empty.Rows[i][j] = this.dsinfo.ds.Tables[0].Rows[i][j].ToString();
                        }
                        for (int j = 2; j < this.dsinfo.ds.Tables[0].Columns.Count; j++)
                        {
                            if (this.dsinfo.ds.Tables[0].Rows[i][j].ToString() != "")
                            {
                                dt_empty.Rows[i][j] = Convert.ToDouble(this.dsinfo.ds.Tables[0].Rows[i][j].ToString());
                            }
                            else
                            {
                                // Empty amounts become 0 so every copied row has a number in each
                                // Double column.
                                dt_empty.Rows[i][j] = 0;
                            }
                        }
                    }
                    // dt_sum has the same typed schema and receives one row per staff member from
                    // the first query.
                    DataTable dt_sum = dt_empty.Clone();
                    for (int i = 0; i < dt_namebirth.Rows.Count; i++)			//证号行 行
                    {
                        DataRow dr=dt_sum.NewRow();
                        dr[0]=dt_namebirth.Rows[i]["证件号"].ToString();
                        dr[1]=dt_namebirth.Rows[i]["姓名"].ToString();
                        for (int j = 2; j < dt_sum.Columns.Count; j++)		//列
                        {
                            // Sums each amount column over the detail rows whose 证件号 matches this
                            // person. Single quotes in the ID are doubled so they do not end the
                            // string literal in the filter expression.
                            dr[j]=dt_empty.Compute("sum(["+dt_empty.Columns[j].ColumnName+"])","证件号='"+dr[0].ToString().Replace("'", "''")+"'");
                        }
                        dt_sum.Rows.Add(dr);		
                    }
                    // The blank separator and the grand total go last, matching the
                    // two-trailing-row layout the detail queries use.
                    DataRow dr2=dt_sum.NewRow();			//为空行
                    dt_sum.Rows.Add(dr2);
                    DataRow dr3=dt_sum.NewRow();			//为总计
                    dr3[1]="合计";
                    for (int j = 2; j < dt_sum.Columns.Count; j++)
                    {
                        // The filter "true" selects every row in dt_sum, so the grand total adds
                        // up the per-staff rows.
                        dr3[j]=dt_sum.Compute("sum(["+dt_sum.Columns[j].ColumnName+"])","true");
                    }
                    dt_sum.Rows.Add(dr3);
                    // The data set now holds only the summary table, and the detail table is
                    // dropped.
                    this.dsinfo.ds.Tables.Clear();
                    this.dsinfo.ds.Tables.Add(dt_sum);
                }
            }
            return this.dsinfo;
        }

        /// <summary>
        /// 工资表平均值(按员工代号与日期区间)
        /// </summary>
        /// <param name="strProjectA">项目名称【物业】</param>
        /// <param name="strStaff">员工代号</param>
        /// <param name="strDepartment">部门代号</param>
        /// <param name="strDateStar">开班时间</param>
        /// <param name="strDateEnd">结束时间</param>
        /// <returns>0正常 >天为可连接 1>重1>不连接</returns>
        public GARTATRO.Model.datasetinfo selectWage_ave(string strProjectA, string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
		// Marks the shared object in progress; a date parse failure below returns it with
		// nException 1.
		this.dsinfo.nException = -1;

            //计算周期
            int intAversTime;						//计算周期 2006年10月到2007年1月  4个月
            try
            {
                DateTime dtD = Convert.ToDateTime(strDateEnd);
                DateTime dtD1 = Convert.ToDateTime(strDateStar);
                int intNDate = dtD.Year;
                int intNDate1 = dtD1.Year;
                int intMonth = dtD.Month;				//data10
                int intMonth1 = dtD1.Month;
                // Counts calendar months inclusively. Example: start in month 11 and end in month
                // 2 of the next year gives (1)*12 + 2 - 11 + 1 = 4 months.
                intAversTime = (intNDate - intNDate1) * 12 + intMonth - intMonth1 + 1;	//相减
            }
            catch (Exception ex)
            {
                this.exlog.insexception("GZ_Wage.cs selectWage_ave", ex.Message);
                this.dsinfo.nException = 1;
                return this.dsinfo;
            }

            // Starts from the per-staff sums, whose last two rows are the blank row and the grand
            // total.
            this.dsinfo = this.selectWage_sum(strProjectA, strStaff, strDepartment, strDateStar, strDateEnd);
            if (this.dsinfo.nException > 0) { return this.dsinfo; }

            if (this.dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Turns each staff row's sums into a monthly average rounded to two decimals.
                // Example: 1200 over 4 months gives 300.
                for (int i = 0; i < this.dsinfo.ds.Tables[0].Rows.Count - 2; i++)
                {
                    for (int j = 2; j < this.dsinfo.ds.Tables[0].Columns.Count; j++)
                    {
                        if (this.dsinfo.ds.Tables[0].Rows[i][j].ToString() != "")
                        {
                            this.dsinfo.ds.Tables[0].Rows[i][j] = System.Math.Round( Convert.ToDouble(this.dsinfo.ds.Tables[0].Rows[i][j].ToString())/ intAversTime,2);
                        }
                    }
                }
                // Relabels the grand-total row; its value is turned into a per-person monthly
                // average next.
                this.dsinfo.ds.Tables[0].Rows[this.dsinfo.ds.Tables[0].Rows.Count - 1][1] = "总平均";   //总平均
                for (int j = 2; j < this.dsinfo.ds.Tables[0].Columns.Count; j++)
                {
                    if (this.dsinfo.ds.Tables[0].Rows[this.dsinfo.ds.Tables[0].Rows.Count - 1][j].ToString() != "")
                    {
                       // Divides the grand total by the month count and by the staff row count
                       // (all rows minus the blank and total rows). Example: 1200 over 4 months
                       // and 3 staff gives 100.
                       this.dsinfo.ds.Tables[0].Rows[this.dsinfo.ds.Tables[0].Rows.Count - 1][j] = System.Math.Round( Convert.ToDouble(this.dsinfo.ds.Tables[0].Rows[this.dsinfo.ds.Tables[0].Rows.Count - 1][j].ToString())/intAversTime/(this.dsinfo.ds.Tables[0].Rows.Count-2),2);
                    }
                }
            }
            return this.dsinfo;
        }

        /// <summary>
        /// datatable插人数据库
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="strDepartment"></param>
        /// <param name="strUnit"></param>
        /// <param name="intdate"></param>
        /// <param name="strProjectA"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo upload(DataSet ds, string strDepartment, string strProjectA)
        {
            // Passes the data set straight to the DAO; any conversion or validation happens there.
            this.dsinfo = wageDAO.upload(ds, strDepartment, strProjectA);
            return this.dsinfo;
        }


        /// <summary>
        /// 工资查询(按员工代号与日期区间)--分页--工资主表
        /// </summary>
        /// <param name="Record_Per_Page">Record_Per_Page</param>
        /// <param name="nPage">第几页(1...n)</param>
        /// <param name="strProjectA">项目名称(=GZ_Project)--总数100To00</param>
        /// <param name="strStaff">员工代号</param>
        /// <param name="strDepartment">部门代号</param>
        /// <param name="strDateStar">开班时间</param>
        /// <param name="strDateEnd">结束时间</param>
        /// <returns>0正常 >天为可连接 1>重1>不连接</returns>
        public GARTATRO.Model.allowpaging PageHtml(int Record_Per_Page, int nPage, string strPageName, string strcodeStaff, string strcodeDepartment, string strDateStar, string strDateEnd, string strcodeProjectA)
        {
            // The incoming codes may carry "^" characters. They are stripped for the database
            // queries, while the original coded values go into the link parameters below.
            string strProjectA = strcodeProjectA.Replace("^", "");			//100To00
            string strDepartment = strcodeDepartment.Replace("^", "");
            string strStaff = strcodeStaff.Replace("^", "");

            GARTATRO.Model.allowpaging ap = new GARTATRO.Model.allowpaging();
            ap.nException = -1;
            // These conversions are not inside a try block, so a badly formed date makes this
            // method throw.
            int intDateStar = Convert.ToInt32(strDateStar.Replace("-", ""));    //数字日期
            int intDateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""));      //数字日期

            GARTATRO.Model.transitinfo gz = this.projectDAO.selectTableName(strProjectA);	//strTable
            if (gz.nException > 0) { ap.nException = gz.nException; return ap; }
            string strtable = gz.strTable;						//从项目中查表名称

            GARTATRO.Model.transitinfo tconn = this.wageDAO.selectconn(strStaff, strDepartment, intDateStar, intDateEnd, strtable);//行数  0正常 1重 2不连接
            // Any counting failure is reported as 1, whatever code the DAO returned.
            if (tconn.nException > 0) { ap.nException = 1; return ap; }

            // Builds the query-string tail that the pager appends to each page link, so every page
            // repeats the same filter.
            string strKey = "ProjectA=" + strcodeProjectA + "&" + "Department=" + strcodeDepartment + "&" + "key=" + strcodeStaff + "&DateStar=" + strDateStar + "&DateEnd=" + strDateEnd + "&";//日期时间
            GARTATRO.BLL.LS_Allowpaging apage = new GARTATRO.BLL.LS_Allowpaging();
            GARTATRO.Model.allowpaging allowpage = apage.AllowpageList(tconn.rowscount, Record_Per_Page, nPage, strPageName, strKey);//行数及指针设置

            // Only the generated HTML is copied; on success ap.nException stays at -1, and the
            // pager's own nException is not read.
            ap.strHtml = allowpage.strHtml;
            return ap;
        }
        /// <summary>
        /// 按月删除工资--2006.7.1到2006.7.30
        /// </summary>
        /// <param name="strDate">2006.7.17</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delData(string strProjectA, string strDate)
        {
            GARTATRO.Model.transitinfo gz = this.projectDAO.selectTableName(strProjectA);	//strTable
            // On lookup failure, the shared trinfo is returned with nException 1 rather than the
            // lookup's own code.
            if (gz.nException > 0) { this.trinfo.nException = 1; return this.trinfo; }
            string strtable = gz.strTable;						//从项目中查表名称

            // Converts the date to the same integer form used by the queries and hands it to the
            // DAO delete.
            int intDate = Convert.ToInt32(strDate.Replace("-", ""));    			//数字日期
            this.trinfo = wageDAO.delData(strtable, intDate);
            return this.trinfo;
        }
        /// <summary>
        /// 按编号删除工资--1...n
        /// </summary>
        /// <param name="strDate">2006.7.17</param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delDataId(string strProjectA, string strId)
        {
            GARTATRO.Model.transitinfo gz = this.projectDAO.selectTableName(strProjectA);	//strTable
            if (gz.nException > 0) { this.trinfo.nException = 1; return this.trinfo; }

            // Passes the id text unchanged to the DAO along with the resolved table name.
            this.trinfo = wageDAO.delDataId(gz.strTable, strId);
            return this.trinfo;
        }
        /// <summary>
        /// 删除工资项目
        /// </summary>
        /// <param name="strProjectA">项目名称【物业】</param>
        /// <param name="strProject">工资项目【保底工资】</param>
        /// <returns>0正常 >天为可连接 1>重1>不连接</returns>
        public GARTATRO.Model.transitinfo delproject(string strProjectA, string strProject)
        {
            this.trinfo.nException = -1;
            GARTATRO.Model.transitinfo t = this.projectDAO.selectTableName(strProjectA);	//strTable
            // Lookup failure returns the lookup result itself, with its own code.
            if (t.nException > 0) { return t; }

            this.trinfo = this.wageDAO.delproject(t.strTable, strProject);            //删除一个项目工资列 --从主表
            if (this.trinfo.nException > 0) { return this.trinfo; }

            // Checks whether the column is still present after the drop.
            this.trinfo = this.publicclassDAO.selectproject(t.strTable, strProject);	//rowscount columnscount 
            if (this.trinfo.nException > 0) { return this.trinfo; }

            if (this.trinfo.columnscount > 0)//不存在false
            {
                // columnsnum is the caller's flag: 1 means the column is gone, 0 means it still
                // exists. columnscount is then cleared in both cases.
                this.trinfo.columnsnum = 0;
            }
            else
            {
                this.trinfo.columnsnum = 1;
            }
            this.trinfo.columnscount = 0;
            return this.trinfo;
        }
        /// <summary>
        /// 按日期区间查询--项目工资
        /// </summary>
        /// <param name="strUnit">员工代号--可为''</param>
        /// <param name="strProject">项目名称--不可为''</param>
        /// <param name="strDateStar">开始时间</param>
        /// <param name="strDateEnd">结束时间</param>
        /// <param name="strProjectA">项目名称</param>
        /// <param name="strXiangmu">项目</param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectWage(string strProjectA, string strStaff, string strDepartment, string strDateStar, string strDateEnd, string strXiangmu)
        {
            this.dsinfo.nException = -1;

            int intDateStar;
            int intDateEnd;
            try
            {
                intDateStar = Convert.ToInt32(strDateStar.Replace("-", ""));
                intDateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""));
            }
            catch (Exception ex)
            {
                this.exlog.insexception("GZ_Wage.cs selectWage", ex.Message);
                this.dsinfo.nException = 1;
                return this.dsinfo;
            }

            GARTATRO.Model.transitinfo t = this.projectDAO.selectTableName(strProjectA);	//strTable
            // Lookup failure is reported as 1, whatever code the lookup returned.
            if (t.nException > 0) { this.dsinfo.nException = 1; return this.dsinfo; }
            string strtable = t.strTable;

            this.dsinfo = this.wageDAO.selectwage(strStaff, strDepartment, intDateStar, intDateEnd, strtable,strProjectA, strXiangmu);

            // Kept in a local because this.dsinfo is overwritten by each staff lookup in the loop
            // below. Afterwards the returned object is the last lookup's result with ds set back
            // to these rows.
            DataSet ds5 = this.dsinfo.ds;
            // The summary column is renamed and reused to carry each staff member's phone number.
            ds5.Tables[0].Columns["摘要"].ColumnName = "电话";
            for (int i = 0; i < ds5.Tables[0].Rows.Count; i++)//每行取值，而已所以每次循环
            {
                // One lookup per row by ID number; the first failing lookup ends the method and
                // returns that lookup's result.
                this.dsinfo = this.staffDAO.selectstaff_zhengjian(ds5.Tables[0].Rows[i]["证件号"].ToString());
                if (this.dsinfo.nException > 0) { return this.dsinfo; }
                // If no staff record matches, the renamed column keeps its original summary value
                // for that row.
                if (this.dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    ds5.Tables[0].Rows[i]["电话"] = this.dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                }
            }
            byte[] pasint = this.configstringDAO.Decryppassting();
            if (ds5.Tables[0].Rows.Count > 0)
            {
                // Only column 3 is converted here. No total rows are added.
                for (int i = 0; i < ds5.Tables[0].Rows.Count; i++)
                    ds5.Tables[0].Rows[i][3] = this.configstringDAO.DecryDatasting(ds5.Tables[0].Rows[i][3].ToString(), pasint);
            }

            this.dsinfo.ds = ds5;
            return this.dsinfo;
        }

        public GARTATRO.Model.datasetinfo upload(DataSet ds, string strDepartment, string strProjectA,string strEXCEL,string strSQL)
        {
            // Same pass-through as the three-argument upload, with two more strings forwarded
            // unchanged to the DAO.
            this.dsinfo = wageDAO.upload(ds, strDepartment, strProjectA,strEXCEL,strSQL);
            return this.dsinfo;
        }

        /// <summary>
        /// 工资查询(短消息)
        /// </summary>
        /// <param name="strProjectA">项目名称【物业】</param>
        /// <param name="strStaff">员工代号</param>
        /// <param name="strDepartment">部门代号</param>
        /// <param name="strDateStar">开班时间</param>
        /// <param name="strDateEnd">结束时间</param>
        /// <returns>0正常 >天为可连接 1>重1>不连接</returns>
        public GARTATRO.Model.datasetinfo selectWageSms(string strProjectA, string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            this.dsinfo.nException = -1;

            int intDateStar;
            int intDateEnd;
            try
            {
                intDateStar = Convert.ToInt32(strDateStar.Replace("-", ""));
                intDateEnd = Convert.ToInt32(strDateEnd.Replace("-", ""));
            }
            catch (Exception ex)
            {
                this.exlog.insexception("GZ_Wage.cs selectWage", ex.Message);
                this.dsinfo.nException = 1;
                return this.dsinfo;
            }

            GARTATRO.Model.transitinfo t = this.projectDAO.selectTableName(strProjectA);	//strTable
            if (t.nException > 0) { this.dsinfo.nException = t.nException; return this.dsinfo; }
            string strtable = t.strTable;

            // Amount columns start at index 5 here, and they are converted before the phone
            // lookups begin.
            this.dsinfo = this.wageDAO.selectwage(strStaff, strDepartment, intDateStar, intDateEnd, strtable,strProjectA);
            byte[] pasint = this.configstringDAO.Decryppassting();
            if (this.dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < this.dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    for (int j = 5; j < this.dsinfo.ds.Tables[0].Columns.Count; j++)
                    {
                        this.dsinfo.ds.Tables[0].Rows[i][j] = this.configstringDAO.DecryDatasting(this.dsinfo.ds.Tables[0].Rows[i][j].ToString(), pasint);
                    }
                }
            }

            // Kept in a local for the same reason as in the strXiangmu overload: the lookups below
            // replace this.dsinfo.
            DataSet ds5 = this.dsinfo.ds;
            ds5.Tables[0].Columns["摘要"].ColumnName = "电话";
            for (int i = 0; i < ds5.Tables[0].Rows.Count; i++)//每行取值，而已所以每次循环
            {
                // A failed lookup returns that lookup's result, and the converted rows are not
                // returned.
                this.dsinfo = this.staffDAO.selectstaff_zhengjian(ds5.Tables[0].Rows[i]["证件号"].ToString());
                if (this.dsinfo.nException > 0) { return this.dsinfo; }
                if (this.dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    ds5.Tables[0].Rows[i]["电话"] = this.dsinfo.ds.Tables[0].Rows[0]["电话"].ToString();
                }
            }

            this.dsinfo.ds = ds5;
            return this.dsinfo;
        }

        /// <summary>
        /// 删除某日期的工资（同新版 GZWage.DelDataDate）
        /// </summary>
        public GARTATRO.Model.transitinfo delDataDate(string strProjectA, string strDate)
        {
            // Delegates to GZWage.DelDataDate and converts its result into the transitinfo type
            // through OlderInfo.Old.
            return GARTATRO.DAL_SQL.OlderInfo.Old(new GZWage().DelDataDate(strProjectA, strDate));
        }

        /// <summary>
        /// 删除两个日期之间的工资（同新版 GZWage.DelDataDate）
        /// </summary>
        public GARTATRO.Model.transitinfo delDataDate(string strProjectA, string strDateA, string strDateB)
        {
            // Range form of the same delegation; both dates are passed through as text to
            // GZWage.DelDataDate.
            return GARTATRO.DAL_SQL.OlderInfo.Old(new GZWage().DelDataDate(strProjectA, strDateA, strDateB));
        }
    }
}
