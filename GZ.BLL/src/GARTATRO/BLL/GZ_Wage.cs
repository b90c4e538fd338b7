/*
 * Wage project and query operations. Each call resolves the ProjectA value to a table name through
 * gz_projectDAO.selectTableName, hands the work to gz_wageDAO, and returns a transitinfo or
 * datasetinfo in which a positive nException marks failure. The project methods call selectconn
 * before and after each change and fold the outcome into the columnscount and columnsnum pair. The
 * query methods turn hyphenated date text into integers, fetch rows, then append a blank row and a
 * 合计 (total) row filled from a separate sum query. All methods share one trinfo and one dsinfo
 * field, so a later call can change nException on an object that an earlier call returned.
 */
using System;
using System.Data;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;


namespace GARTATRO.BLL
{
    public class GZ_Wage
    {
        /// <summary>
        /// A positive columnscount from the first selectconn returns at once with that count left
        /// in place, and nothing is inserted. Otherwise insproject and editAdddefault run, and a
        /// second selectconn confirms the result. Success is reported as columnscount 0 with
        /// columnsnum 1, and a non-positive count after the insert is returned as the DAO gave it.
        /// A failed table lookup returns the lookup's own result instead.
        /// </summary>
        public transitinfo insproject(string strProjectA, string strproject)
        {
            trinfo.nException = -1;

            transitinfo trtable = projectDAO.selectTableName(strProjectA);

            if (trtable.nException > 0)
            {
                return trtable;
            }
            string strTable = trtable.strTable;

            trinfo = wageDAO.selectconn(strTable, strproject);
            if (trinfo.nException > 0 || trinfo.columnscount > 0)
            {
                return trinfo;
            }
            trinfo = wageDAO.insproject(strTable, strproject);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = wageDAO.editAdddefault(strTable, strproject);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = null;
            trinfo = wageDAO.selectconn(strTable, strproject);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.columnscount <= 0)
            {
                return trinfo;
            }
            trinfo.columnscount = 0;
            trinfo.columnsnum = 1;

            return trinfo;
        }
        /// <summary>
        /// After delproject, selectconn looks the name up again. A positive columnscount gives
        /// columnsnum 0, and no match gives columnsnum 1. columnscount is zeroed on this path so
        /// that only columnsnum carries the outcome.
        /// </summary>
        public transitinfo delproject(string strProjectA,string strProject)
        {
            trinfo.nException = -1;
            transitinfo trtable = projectDAO.selectTableName(strProjectA);

            if (trtable.nException > 0)
            {
                return trtable;
            }
            trinfo = wageDAO.delproject(trtable.strTable, strProject);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = wageDAO.selectconn(trtable.strTable, strProject);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.columnscount > 0)
            {
                trinfo.columnsnum = 0;
            }
            else
            {
                trinfo.columnsnum = 1;
            }
            trinfo.columnscount = 0;
            return trinfo;
        }
        /// <summary>
        /// The new name is checked first, and a positive columnscount returns before any update.
        /// After updateproject, the new name is looked up again, and only a positive count becomes
        /// columnscount 0 with columnsnum 1. The DAO call takes the table name as its last
        /// argument, unlike the other DAO calls here.
        /// </summary>
        public transitinfo updateproject(string oldstrproject, string newstrproject, string strProjectA)
        {
            trinfo.nException = -1;
            transitinfo trtable = projectDAO.selectTableName(strProjectA);

            if (trtable.nException > 0)
            {
                return trtable;
            }
            trinfo = wageDAO.selectconn(trtable.strTable, newstrproject);
            if (trinfo.nException > 0 || trinfo.columnscount > 0)
            {
                return trinfo;
            }
            trinfo = wageDAO.updateproject(oldstrproject, newstrproject, trtable.strTable);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            trinfo = wageDAO.selectconn(trtable.strTable, newstrproject);
            if (trinfo.nException > 0)
            {
                return trinfo;
            }
            if (trinfo.columnscount > 0)
            {
                trinfo.columnscount = 0;
                trinfo.columnsnum = 1;
            }
            return trinfo;
        }
        /// <summary>
        /// Passes ProjectA and staff straight to the DAO, with no table lookup, no date filter and
        /// no appended rows.
        /// </summary>
        public datasetinfo selectWage(string strProjectA, string strStaff)
        {
            dsinfo = wageDAO.selectwage(strProjectA, strStaff);
            return dsinfo;
        }
        //查询全部,员工薪资查询用
        public datasetinfo selectwage(string strStaff, string strDateStar, string strDateEnd, string strProjectA)
        {
            // The -1 is written into the shared field. Only the parse-failure path below returns
            // that object, with nException set to 1.
            dsinfo.nException = -1;
            int nDateStar;
            int nDateEnd;

            try
            {
                // Hyphens are removed and the rest is read as an int, so text of the form
                // YYYY-MM-DD becomes YYYYMMDD, which sorts like the date. Non-digit text, overflow
                // or a null string throws into the catch, which logs the error and returns
                // nException 1.
                nDateStar = System.Convert.ToInt32(strDateStar.Replace("-", ""));
                nDateEnd = System.Convert.ToInt32(strDateEnd.Replace("-", ""));

            }
            catch (Exception e)
            {
                exlog.insexception("GZ_Wage.cs selectWage", e.Message);
                dsinfo.nException = 1;
                return dsinfo;
            }
            // This overload passes the ProjectA value itself, not a resolved table name, to the
            // DAO.
            dsinfo = wageDAO.selectwage(strStaff, nDateStar, nDateEnd, strProjectA);
            if (dsinfo.nException > 0)
            {
                return dsinfo;
            }

            DataSet ds = dsinfo.ds;
            // The DAO result object is let go here. Only its DataSet is kept and wrapped in a new
            // datasetinfo, so a successful DAO result's nException is not passed on.
            dsinfo = null;
            DataRow dr;
            if (ds != null)
            {
                // Only a non-empty result is padded: first a blank row, then either a total row or
                // a second blank row. Callers therefore always see two extra rows after the data.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    dr = ds.Tables[0].NewRow();
                    ds.Tables[0].Rows.Add(dr);
                    // Data columns start at index 6, and the sum query's first row starts at its
                    // column 0, so data column i takes sum column i-6. With 9 columns, sum columns
                    // 0 to 2 fill columns 6 to 8. Column 1 holds the 合计 label, and columns 0 and 2
                    // to 5 stay empty.
                    if (ds.Tables[0].Columns.Count > 6)
                    {
                        datasetinfo dtinfo = wageDAO.selectwagesum(strStaff, nDateStar, nDateEnd, strProjectA);
                        DataSet dssum = dtinfo.ds;
                        dtinfo = null;
                        DataRow drsum;
                        drsum = ds.Tables[0].NewRow();
                        drsum[1] = "合计";
                        for (int i = 6; i < ds.Tables[0].Columns.Count; i++)
                        {
                            drsum[i] = dssum.Tables[0].Rows[0][i - 6].ToString();

                        }
                        ds.Tables[0].Rows.Add(drsum);
                    }
                    else
                    {
                        DataRow drsumc;
                        drsumc = ds.Tables[0].NewRow();
                        ds.Tables[0].Rows.Add(drsumc);
                    }
                }

            }
            // This overload leaves dsrowscount unset, unlike the department overloads below.
            dsinfo = new datasetinfo();
            dsinfo.ds = ds;
            return dsinfo;
        }

        /// <summary>
        /// Unpaged department query. Dates are parsed as in the overload above, the table name is
        /// resolved, and all matching rows are fetched and padded the same way.
        /// </summary>
        public datasetinfo selectWage(string strProjectA, string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {

            dsinfo.nException = -1;
            int nDateStar;
            int nDateEnd;
            try
            {
                nDateStar = System.Convert.ToInt32(strDateStar.Replace("-", ""));
                nDateEnd = System.Convert.ToInt32(strDateEnd.Replace("-", ""));

            }
            catch (Exception e)
            {
                exlog.insexception("GZ_Wage.cs selectWage", e.Message);
                dsinfo.nException = 1;
                return dsinfo;
            }

            transitinfo trtable = projectDAO.selectTableName(strProjectA);

            if (trtable.nException > 0)
            {
                // Only the lookup's error code is copied into the shared dsinfo, which is then
                // returned.
                dsinfo.nException = trtable.nException;
                return dsinfo;
            }
            string strTable = trtable.strTable;

            // Failure here is judged by a null DataSet, not by nException. The DAO's own result
            // object is returned with nException set to 1.
            dsinfo = wageDAO.selectwage(strStaff, strDepartment, nDateStar, nDateEnd, strTable, strProjectA);
            if (dsinfo.ds == null)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }

            DataSet ds = dsinfo.ds;
            dsinfo = null;
            DataRow dr;
            // ds is checked for null above, as in the paged overload.
            int rown = ds.Tables[0].Rows.Count;
            // rown is read before the padding rows are added, so dsrowscount counts only data
            // rows. For example, 5 fetched rows give dsrowscount 5 even though the table then
            // holds 7.
            if (ds.Tables[0].Rows.Count > 0)
            {
                dr = ds.Tables[0].NewRow();
                ds.Tables[0].Rows.Add(dr);
                if (ds.Tables[0].Columns.Count > 6)
                {
                    datasetinfo dtinfo = wageDAO.selectwagesum(strStaff, strDepartment, nDateStar, nDateEnd, strTable, strProjectA);
                    DataSet dssum = dtinfo.ds;
                    dtinfo = null;
                    DataRow drsum;
                    drsum = ds.Tables[0].NewRow();
                    drsum[1] = "合计";
                    for (int i = 6; i < ds.Tables[0].Columns.Count; i++)
                    {
                        drsum[i] = dssum.Tables[0].Rows[0][i - 6].ToString();

                    }
                    ds.Tables[0].Rows.Add(drsum);
                }
                else
                {
                    DataRow drsumc;
                    drsumc = ds.Tables[0].NewRow();
                    ds.Tables[0].Rows.Add(drsumc);
                }

            }
            dsinfo = new datasetinfo();
            dsinfo.dsrowscount = rown;
            dsinfo.ds = ds;
            return dsinfo;
        }
        //查询指定日期的记录，薪资查询用
        public datasetinfo selectWage(string strProjectA, int Record_Per_Page, int nPage, string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {

            dsinfo.nException = -1;
            int nDateStar;
            int nDateEnd;
            try
            {
                nDateStar = System.Convert.ToInt32(strDateStar.Replace("-", ""));
                nDateEnd = System.Convert.ToInt32(strDateEnd.Replace("-", ""));

            }
            catch (Exception e)
            {
                exlog.insexception("GZ_Wage.cs selectWage", e.Message);
                dsinfo.nException = 1;
                return dsinfo;
            }

            transitinfo trtable = projectDAO.selectTableName(strProjectA);

            if (trtable.nException > 0)
            {
                dsinfo.nException = trtable.nException;
                return dsinfo;
            }
            string strTable = trtable.strTable;
            transitinfo trcolumns = wageDAO.selectconn(strStaff, strDepartment, nDateStar, nDateEnd, strTable);  //求得行数
            if (trcolumns.nException > 0)
            {
                dsinfo.nException = trcolumns.nException;
                return dsinfo;
            }
            LS_Allowpaging allowp = new LS_Allowpaging();
            // A positive nException from the pager stops the method before any rows are fetched.
            allowpaging ap = allowp.Allowpage(trcolumns.rowscount, Record_Per_Page, nPage);
            if (ap.nException > 0)
            {
                dsinfo.nException = ap.nException;
                return dsinfo;
            }
            dsinfo = wageDAO.selectwage(ap.nPageStart, Record_Per_Page, strStaff, strDepartment, nDateStar, nDateEnd, strTable, strProjectA);
            if (dsinfo.ds == null)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            DataSet ds = dsinfo.ds;
            dsinfo = null;
            DataRow dr;
 
            if (ds.Tables[0].Rows.Count > 0)
            {
                dr = ds.Tables[0].NewRow();
                ds.Tables[0].Rows.Add(dr);
                if (ds.Tables[0].Columns.Count > 6)
                {
                    // selectwagesum takes no page arguments, so the total row sums all matching
                    // rows, not just the rows on this page.
                    datasetinfo dtinfo = wageDAO.selectwagesum(strStaff, strDepartment, nDateStar, nDateEnd, strTable, strProjectA);
                    DataSet dssum = dtinfo.ds;
                    dtinfo = null;
                    DataRow drsum;
                    drsum = ds.Tables[0].NewRow();
                    drsum[1] = "合计";
                    for (int i = 6; i < ds.Tables[0].Columns.Count; i++)
                    {
                        drsum[i] = dssum.Tables[0].Rows[0][i - 6].ToString();

                    }
                    ds.Tables[0].Rows.Add(drsum);
                }
                else
                {
                    DataRow drsumc;
                    drsumc = ds.Tables[0].NewRow();
                    ds.Tables[0].Rows.Add(drsumc);
                }
            }
            dsinfo = new datasetinfo();
            // dsrowscount carries the full match count from selectconn, not the number of rows on
            // this page.
            dsinfo.dsrowscount = trcolumns.rowscount;
            dsinfo.ds = ds;
            return dsinfo;
        }


        //查询指定日期的某个项目汇总
        public datasetinfo selectWage_sum(string strProjectA, string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            dsinfo.nException = -1;
            int nDateStar;
            int nDateEnd;
            try
            {
                nDateStar = System.Convert.ToInt32(strDateStar.Replace("-", ""));
                nDateEnd = System.Convert.ToInt32(strDateEnd.Replace("-", ""));

            }
            catch (Exception e)
            {
                exlog.insexception("GZ_Wage.cs selectWage_sum", e.Message);
                dsinfo.nException = 1;
                return dsinfo;
            }

            transitinfo trtable = projectDAO.selectTableName(strProjectA);

            if (trtable.nException > 0)
            {
                dsinfo.nException = trtable.nException;
                return dsinfo;
            }
            string strTable = trtable.strTable;

            dsinfo = wageDAO.selectwage_sum(strStaff, strDepartment, nDateStar, nDateEnd, strTable, strProjectA);
            if (dsinfo.ds == null)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            DataSet ds = dsinfo.ds;
            dsinfo = null;
            DataRow dr;
            int rown = ds.Tables[0].Rows.Count;
            if (rown > 0)
            {
                dr = ds.Tables[0].NewRow();
                ds.Tables[0].Rows.Add(dr);
                if (ds.Tables[0].Columns.Count > 2)
                {
                    datasetinfo dtinfo = wageDAO.selectwagesum_sum(strStaff, strDepartment, nDateStar, nDateEnd, strTable, strProjectA);
                    DataSet dssum = dtinfo.ds;
                    dtinfo = null;
                    DataRow drsum;
                    drsum = ds.Tables[0].NewRow();
                    drsum[1] = "合计";
                    for (int i = 2; i < ds.Tables[0].Columns.Count; i++)
                    {
                        drsum[i] = dssum.Tables[0].Rows[0][i - 2].ToString();

                    }
                    ds.Tables[0].Rows.Add(drsum);
                }
                else
                {
                    DataRow drsumc;
                    drsumc = ds.Tables[0].NewRow();
                    ds.Tables[0].Rows.Add(drsumc);
                }
            }
            dsinfo = new datasetinfo();
            dsinfo.ds = ds;
            dsinfo.dsrowscount = rown;
            return dsinfo;
        }
        //计算时段平均值
        public datasetinfo selectWage_ave(string strProjectA, string strStaff, string strDepartment, string strDateStar, string strDateEnd)
        {
            dsinfo.nException = -1;
            int nDateStar, nDateEnd, c;
            DateTime dateitem_end, dateitem_star;
            int ye1, ye2, mo1, mo2;
            try
            {
                nDateStar = System.Convert.ToInt32(strDateStar.Replace("-", ""));
                nDateEnd = System.Convert.ToInt32(strDateEnd.Replace("-", ""));
                // The same strings are also parsed as DateTime for the month count, and a failure
                // in either form lands in the catch.
                dateitem_end = System.Convert.ToDateTime(strDateEnd);
                dateitem_star = System.Convert.ToDateTime(strDateStar);
                ye1 = dateitem_end.Year;
                ye2 = dateitem_star.Year;
                mo1 = dateitem_end.Month;
                mo2 = dateitem_star.Month;
                c = (ye1 - ye2) * 12 + (mo1 - mo2) + 1;
            }
            catch (Exception e)
            {
                exlog.insexception("GZ_Wage.cs selectWage_sum", e.Message);
                dsinfo.nException = 1;
                return dsinfo;
            }

            transitinfo trtable = projectDAO.selectTableName(strProjectA);

            if (trtable.nException > 0)
            {
                dsinfo.nException = trtable.nException;
                return dsinfo;
            }
            string strTable = trtable.strTable;

            dsinfo = wageDAO.selectwage_ave(strStaff, strDepartment, nDateStar, nDateEnd, strTable, strProjectA, c);
            if (dsinfo.ds == null)
            {
                dsinfo.nException = 1;
                return dsinfo;
            }
            DataSet ds = dsinfo.ds;
            dsinfo = null;
            DataRow dr;
            int rown = ds.Tables[0].Rows.Count;
            if (rown > 0)
            {
                dr = ds.Tables[0].NewRow();
                ds.Tables[0].Rows.Add(dr);
                if (ds.Tables[0].Columns.Count > 2)
                {
                    // ncounts is months times data rows, so 4 months and 3 rows give 12. It is
                    // passed to the total query with the same filters, in place of c.
                    int ncounts = c * rown;
                    datasetinfo dtinfo = wageDAO.selectwagesum_sum(strStaff, strDepartment, nDateStar, nDateEnd, strTable, strProjectA, ncounts);
                    DataSet dssum = dtinfo.ds;
                    dtinfo = null;
                    DataRow drsum;
                    drsum = ds.Tables[0].NewRow();
                    drsum[1] = "合计";
                    for (int i = 2; i < ds.Tables[0].Columns.Count; i++)
                    {
                        drsum[i] = dssum.Tables[0].Rows[0][i - 2].ToString();

                    }
                    ds.Tables[0].Rows.Add(drsum);
                }
                else
                {
                    DataRow drsumc;
                    drsumc = ds.Tables[0].NewRow();
                    ds.Tables[0].Rows.Add(drsumc);
                }
            }
            dsinfo = new datasetinfo();
            dsinfo.ds = ds;
            dsinfo.dsrowscount = rown;
            return dsinfo;
        }
        /// <summary>
        /// Passes the DataSet, department and ProjectA straight to the DAO, with no table lookup
        /// here.
        /// </summary>
        public datasetinfo upload(DataSet ds, string strDepartment, string strProjectA)
        {
            dsinfo = wageDAO.upload(ds, strDepartment, strProjectA);
            return dsinfo;
        }

        /// <summary>
        /// Builds pager HTML for the same filters as the paged query. Every ^ is removed for the
        /// lookups, so ^abc^ becomes abc, while the link parameters keep the marked values
        /// unchanged.
        /// </summary>
        public allowpaging PageHtml(int Record_Per_Page, int nPage, string strPageName, string strcodeStaff, string strcodeDepartment, string strDateStar, string strDateEnd, string strcodeProjectA)
        {
            string strProjectA = strcodeProjectA.Replace("^", "");
            string strDepartment = strcodeDepartment.Replace("^", "");
            string strStaff = strcodeStaff.Replace("^", "");
            allowpaging apg = new allowpaging();
            apg.nException = -1;
            // Date parsing here is outside any try, so bad date text throws to the caller instead
            // of being logged.
            int nDateStar = System.Convert.ToInt32(strDateStar.Replace("-", ""));
            int nDateEnd = System.Convert.ToInt32(strDateEnd.Replace("-", ""));

            transitinfo trtable = projectDAO.selectTableName(strProjectA);
            if (trtable.nException > 0)
            {
                apg.nException = trtable.nException;
                return apg;
            }
            string strTable = trtable.strTable;

            transitinfo trname = wageDAO.selectconn(strStaff, strDepartment, nDateStar, nDateEnd, strTable);
            if (trname.nException > 0)
            {
                apg.nException = 1;
                return apg;
            }

            // The parameter text ends with & and goes to AllowpageList together with the total row
            // count from selectconn. Only strHtml is copied from the pager result, so
            // apg.nException stays -1 when nothing failed.
            string strPage = "ProjectA=" + strcodeProjectA + "&strDepartment=" + strcodeDepartment + "&strkey=" + strcodeStaff + "&strDateStar=" + strDateStar + "&strDateEnd=" + strDateEnd + "&";
            LS_Allowpaging list = new LS_Allowpaging();
            allowpaging rl = list.AllowpageList(trname.rowscount, Record_Per_Page, nPage, strPageName, strPage);
            apg.strHtml = rl.strHtml;
            return apg;
        }
        /// <summary>
        /// Deletes within an id range under the same staff, department and date filters, and
        /// returns the DAO's result as is. The dates are parsed without a try, so bad text throws
        /// to the caller.
        /// </summary>
        public transitinfo delData(int nIdStar, int nIdEnd, string strStaff, string strDepartment, string strDateStar, string strDateEnd, string strProjectA)
        {
            trinfo.nException = -1;
            int nDateStar = System.Convert.ToInt32(strDateStar.Replace("-", ""));
            int nDateEnd = System.Convert.ToInt32(strDateEnd.Replace("-", ""));

            transitinfo trtable = projectDAO.selectTableName(strProjectA);
            if (trtable.nException > 0)
            {
                trinfo.nException = trtable.nException;
                return trinfo;
            }
            string strTable = trtable.strTable;

            trinfo = wageDAO.delData(nIdStar, nIdEnd, strStaff, strDepartment, nDateStar, nDateEnd, strTable);

            return trinfo;
        }
        /// <summary>
        /// Deletes by a single date value in the resolved table. Any lookup failure is reported as
        /// nException 1 on the shared trinfo rather than the lookup's own code. The date is parsed
        /// only after the lookup succeeds, outside any try.
        /// </summary>
        public transitinfo delData(string strProjectA, string strDate)
        {
            transitinfo trtable = projectDAO.selectTableName(strProjectA);
            if (trtable.nException > 0)
            {
                trinfo.nException = 1;
                return trinfo;
            }
            string strTable = trtable.strTable;
            int nDate = System.Convert.ToInt32(strDate.Replace("-", ""));

            trinfo = wageDAO.delData(strTable, nDate);
            return trinfo;
        }
        /// <summary>
        /// The DAOs and result holders below are created once per GZ_Wage instance and shared by
        /// all of its methods.
        /// </summary>
        private gz_wageDAO wageDAO = new gz_wageDAO();
        /// <summary>
        /// Methods write -1 into whatever object this field holds and then replace it with DAO
        /// results. A result returned by one call can therefore have its nException rewritten by
        /// the next call.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        private gz_projectDAO projectDAO = new gz_projectDAO();
        /// <summary>
        /// Query results share a holder in the same way, and the date-parse failure paths return
        /// this field itself.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private ls_exception exlog = new ls_exception();
        private ls_staffDAO staffDAO = new ls_staffDAO();

    }
}
