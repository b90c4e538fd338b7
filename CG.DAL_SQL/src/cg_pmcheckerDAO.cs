/*
 * Reads and writes rows of the cg_Pmchecker table through SQL Server, following the same pattern
 * in every method: a connection string from configstringDAO.Decryplssting applied to the
 * "lsstring" setting, a connection that lives for one call, parameterized SQL, and errors logged
 * through exlog instead of being thrown. Write and count methods return a transitinfo whose
 * rowscount (or rowsnum, for the state-only update) holds the affected or counted rows. Query
 * methods return a datasetinfo whose ds holds the filled DataSet. Several list queries take a
 * category argument where the literal "all" removes the category filter and any other value is
 * bound as a parameter. Callers detect both failures and duplicate hits by a non-empty
 * strException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 名称：cg_PmcheckerDAO
    /// 说明：数据访问层 合同
    /// 时间: 2011-1-1
    /// </summary>
    public class cg_pmcheckerDAO
    {
        /// <summary>
        /// Replaced with a new object at the start of each write or count method, so each call
        /// returns its own result object.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        /// <summary>
        /// Replaced with a new object at the start of each query method.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Receives a "file method" label and the exception message from every catch block.
        /// </summary>
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        /// <summary>
        /// Supplies, through Decryplssting, the connection string that every method uses.
        /// </summary>
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();


        /// <summary>
        /// 插入记录
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insPmchecker(string strConid, string strChecker, string strDepartment, string strPost, string strTel)
        {

            // Clears state left by any earlier call before this insert.
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                dc.CommandType = System.Data.CommandType.Text;
                // Inserts one row from five string values; the table's id is not set here, and
                // selectPmcheckertop1 reads back the row with the highest id.
                dc.CommandText = "INSERT INTO cg_Pmchecker (conid,checker,department,post,tel) VALUES (@conid,@checker,@department,@post,@tel)";//插入
                dc.Parameters.AddWithValue("@conid", strConid);
                dc.Parameters.AddWithValue("@checker", strChecker);
                dc.Parameters.AddWithValue("@department", strDepartment);
                dc.Parameters.AddWithValue("@post", strPost);
                dc.Parameters.AddWithValue("@tel", strTel);

                try
                {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    // Rows affected, which is 1 when the insert succeeds.
                    trinfo.rowscount = dc.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // On failure the error is logged and returned in strException, and rowscount
                    // keeps the value the new object gave it.
                    exlog.insexception("cg_PmcheckerDAO.cs insPmchecker", ex.Message);
                    trinfo.strException = "插入记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询记录数
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo selectrowscount(string strStaffid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                dc.CommandText = "select count(*) from cg_Pmchecker where manager=@manager";
                // The ?? "" turns a null staff id into an empty string, because SqlClient treats a
                // parameter whose value is null as not supplied and the query would fail; a null
                // id thus counts rows whose manager is empty.
                dc.Parameters.AddWithValue("@manager", strStaffid ?? "");
                dc.CommandType = System.Data.CommandType.Text;

                try
                {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    // Unlike the write methods, rowscount here holds the count returned by
                    // ExecuteScalar, not a number of affected rows.
                    trinfo.rowscount = Convert.ToInt32(dc.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs selectrowscount", ex.Message);
                    trinfo.strException = "查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改记录
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatePmchecker(string strConname, string strCategories,string strConotherid,  string strCompany, string strCorporate, string strConsigner,  string strAddress, string strTel,string strEmail, string strDepositbank,string strBankaccount, string strBusinesslicense,string strContents,string strAttachment,double dPrice,string strSignname,DateTime dtSigndate,DateTime dtEnddate, string strManager,string strManagername,string strState, string strConid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);

            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                dc.CommandType = System.Data.CommandType.Text;


                // Overwrites twenty-one columns of the row whose conid matches; rowscount 0
                // afterwards means no row had that conid.
                dc.CommandText = "UPDATE cg_Pmchecker SET conname=@conname,categories =@categories,conotherid=@conotherid,company=@company,corporate=@corporate,consigner=@consigner,address=@address,tel=@tel,email=@email,depositbank=@depositbank,bankaccount=@bankaccount,businesslicense=@businesslicense,contents=@contents,attachment=@attachment,price=@price,signname=@signname,signdate=@signdate,enddate=@enddate,managerid=@managerid,managername=@managername,state=@state where conid=@conid";

                dc.Parameters.AddWithValue("@conname", strConname);
                dc.Parameters.AddWithValue("@categories", strCategories);
                dc.Parameters.AddWithValue("@conotherid", strConotherid);
                dc.Parameters.AddWithValue("@company", strCompany);
                dc.Parameters.AddWithValue("@corporate", strCorporate);
                dc.Parameters.AddWithValue("@consigner", strConsigner);
                dc.Parameters.AddWithValue("@address", strAddress);
                dc.Parameters.AddWithValue("@tel", strTel);
                dc.Parameters.AddWithValue("@email", strEmail);
                dc.Parameters.AddWithValue("@depositbank", strDepositbank);
                dc.Parameters.AddWithValue("@bankaccount", strBankaccount);
                dc.Parameters.AddWithValue("@businesslicense", strBusinesslicense);
                dc.Parameters.AddWithValue("@contents", strContents);
                dc.Parameters.AddWithValue("@attachment", strAttachment);
                // price, signdate and enddate are bound from double and DateTime values, so
                // AddWithValue infers numeric and date SQL types for them instead of strings.
                dc.Parameters.AddWithValue("@price", dPrice);
                dc.Parameters.AddWithValue("@signname", strSignname);
                dc.Parameters.AddWithValue("@signdate", dtSigndate);
                dc.Parameters.AddWithValue("@enddate", dtEnddate);
                dc.Parameters.AddWithValue("@managerid", strManager);
                dc.Parameters.AddWithValue("@managername", strManagername);
                dc.Parameters.AddWithValue("@state", strState);
                dc.Parameters.AddWithValue("@conid", strConid);
                try
                {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    // Rows affected by the update, normally 1 per matching conid.
                    trinfo.rowscount = dc.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs updatePmchecker", ex.Message);
                    trinfo.strException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改记录
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatePmchecker(string strConotherid,  string strCorporate, string strConsigner, string strDepositbank, string strBankaccount, string strSignname, DateTime dtSigndate, DateTime dtEnddate, string strManager, string strManagername, string strState, string strConid)
        {
            // Partial update with twelve parameters, called instead of the full update when only
            // these columns should change.
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);

            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                dc.CommandType = System.Data.CommandType.Text;


                // Leaves the name, category, company, address, contents, attachment and price
                // columns untouched, changing only the signing, banking, manager and state columns
                // of the row with this conid.
                dc.CommandText = "UPDATE cg_Pmchecker SET conotherid=@conotherid,corporate=@corporate,consigner=@consigner,depositbank=@depositbank,bankaccount=@bankaccount,signname=@signname,signdate=@signdate,enddate=@enddate,managerid=@managerid,managername=@managername,state=@state where conid=@conid";

                dc.Parameters.AddWithValue("@conotherid", strConotherid);
                dc.Parameters.AddWithValue("@corporate", strCorporate);
                dc.Parameters.AddWithValue("@consigner", strConsigner);
                dc.Parameters.AddWithValue("@depositbank", strDepositbank);
                dc.Parameters.AddWithValue("@bankaccount", strBankaccount);
                dc.Parameters.AddWithValue("@signname", strSignname);
                dc.Parameters.AddWithValue("@signdate", dtSigndate);
                dc.Parameters.AddWithValue("@enddate", dtEnddate);
                dc.Parameters.AddWithValue("@managerid", strManager);
                dc.Parameters.AddWithValue("@managername", strManagername);
                dc.Parameters.AddWithValue("@state", strState);
                dc.Parameters.AddWithValue("@conid", strConid);
                try
                {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    trinfo.rowscount = dc.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs updatePmchecker", ex.Message);
                    trinfo.strException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改合同信息
        /// </summary>
        /// <param name="strConname"></param>
        /// <param name="strContents"></param>
        /// <param name="strAttachment"></param>
        /// <param name="strManager"></param>
        /// <param name="strManagername"></param>
        /// <param name="strState"></param>
        /// <param name="strCheckappid"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatePmchecker(string strConname, string strContents, string strAttachment,  string strState, string strManager, string strManagername, string strCheckappid)
        {
            // Overload with seven parameters: state comes fourth in the parameter list, before
            // manager and managername, so callers must pass arguments in that order even though
            // the SQL sets state last.
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);

            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                dc.CommandType = System.Data.CommandType.Text;


                // Unlike the two updates above, this one finds its row by checkappid rather than
                // conid.
                dc.CommandText = "UPDATE cg_Pmchecker SET conname=@conname,contents =@contents,attachment=@attachment,managerid=@managerid,managername=@managername,state=@state where checkappid=@checkappid";

                dc.Parameters.AddWithValue("@conname", strConname);
                dc.Parameters.AddWithValue("@contents", strContents);
                dc.Parameters.AddWithValue("@attachment", strAttachment);
                dc.Parameters.AddWithValue("@managerid", strManager);
                dc.Parameters.AddWithValue("@managername", strManagername);
                dc.Parameters.AddWithValue("@state", strState);
                dc.Parameters.AddWithValue("@checkappid", strCheckappid);
                try
                {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    // Rows affected; 0 means no row had that checkappid.
                    trinfo.rowscount = dc.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs updatePmchecker", ex.Message);
                    trinfo.strException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delPmchecker(int nId)
        {
            // Deletes one row by its numeric id.
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                dc.CommandType = System.Data.CommandType.Text;
                // Deleting an id that does not exist gives rowscount 0 and no exception message.
                dc.CommandText = "DELETE cg_Pmchecker where id=@id";
                dc.Parameters.AddWithValue("@id", nId);
                try
                {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    trinfo.rowscount = dc.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs delPmchecker", ex.Message);
                    // The failure message callers see here is this fixed text.
                    trinfo.strException = "删除代理公司异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 按公司名称或编码查询重复
        /// </summary>
        /// <param name="strCompany"></param>
        /// <param name="strCompanyid"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo selectconn(string strCompany, string strCompanyid)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                // Counts rows matching either the company or the companyid, so a clash on either
                // column sets the duplicate message.
                dc.CommandText = "select count(*) from cg_Pmchecker where company=@company OR companyid=@companyid";
                dc.Parameters.AddWithValue("@company", strCompany);
                dc.Parameters.AddWithValue("@companyid", strCompanyid);
                dc.CommandType = System.Data.CommandType.Text;
                try
                {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    // A count above zero is reported through strException with a duplicate
                    // message, and zero leaves strException unset, so the caller tells a duplicate
                    // from a query error only by the message text.
                    if (Convert.ToInt32(dc.ExecuteScalar()) > 0)
                        trinfo.strException = "代理公司名称或编码有重复。";
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs selectconn", ex.Message);
                    trinfo.strException = "代理公司查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 按Pmchecker查询重复  修改用
        /// </summary>
        /// <param name="strPmchecker"></param>
        /// <param name="strPmcheckerid"></param>
        /// <param name="nId"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo selectconn(string strPmchecker, string strPmcheckerid, int nId)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                // Same OR test on Pmchecker and Pmcheckerid, but id!=@id leaves out the row being
                // edited so it is not counted against itself.
                dc.CommandText = "select count(*) from cg_Pmchecker where (Pmchecker=@strPmchecker OR Pmcheckerid=@Pmcheckerid) AND id!=@id";
                dc.Parameters.AddWithValue("@strPmchecker", strPmchecker);
                dc.Parameters.AddWithValue("@Pmcheckerid", strPmcheckerid);
                dc.Parameters.AddWithValue("@id", nId);
                dc.CommandType = System.Data.CommandType.Text;
                try
                {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    if (Convert.ToInt32(dc.ExecuteScalar()) > 0)
                        trinfo.strException = "代理公司名称或编码有重复。";
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs selectconn", ex.Message);
                    trinfo.strException = "代理公司查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 按经费分类合同查询 审批中的合同
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPmcheckering(string strCategories)
        {
            // The original argument is saved first because the next lines overwrite strCategories
            // with a SQL fragment, while the parameter must still be bound to the caller's value.
            string strCategoriesValue = strCategories;
            // "all" drops the category filter; any other value, including null, adds " AND
            // categories=@categories".
            if (strCategories == "all")
                strCategories = "";
            else
                strCategories = " AND categories=@categories";
            dsinfo = new GARTATRO.Model.datasetinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                // Returns rows whose state is not the literal '完成'. With "all" the SQL is "...
                // WHERE state <>'完成'  Order by conid"; with "X" it becomes "... WHERE state <>'完成'
                // AND categories=@categories Order by conid" and @categories is bound to "X".
                string strSQL = "select * from [cg_Pmchecker] WHERE  state <>'完成' " + strCategories + " Order by conid";
                SqlDataAdapter da = new SqlDataAdapter(strSQL, con);
                // The parameter is bound only when the fragment that references it was added, so
                // the two checks on "all" must stay in step.
                if (strCategoriesValue != "all")
                    da.SelectCommand.Parameters.AddWithValue("@categories", strCategoriesValue ?? "");
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, so no explicit Open is needed.
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs selectPmcheckering", ex.Message);
                    // On failure dsinfo.ds stays unset, and callers must check strException before
                    // reading the DataSet.
                    dsinfo.strException = "查询信息异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按合同编号查询
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPmchecker(string strConid)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                // Returns the rows whose conid equals the argument; an unknown conid yields a
                // table with no rows rather than an exception message.
                dc.CommandText = "select * from [cg_pmchecker] where conid=@conid";
                dc.Parameters.AddWithValue("conid", strConid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = dc;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs selectPmchecker 2", ex.Message);
                    dsinfo.strException = "按编号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询最后一条记录
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPmcheckertop1()
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand dc = con.CreateCommand();
                // Sorting by id descending and keeping the top row gives the row with the largest
                // id; on an empty table the DataSet holds a table with no rows.
                dc.CommandText = "select TOP 1 * from cg_Pmchecker Order by id  desc";
                da.SelectCommand = dc;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs selectPmcheckertop1", ex.Message);
                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按日期范围查询
        /// </summary>
        /// <param name="dtDateStar"></param>
        /// <param name="dtDateEnd"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectPmchecker(DateTime dtDateStar, DateTime dtDateEnd)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand dc = con.CreateCommand();
                // The range is half-open: a start at midnight of one day and an end at midnight of
                // the next return only the first day's rows, and a row stamped exactly at the end
                // is left out.
                dc.CommandText = "select * from cg_Pmchecker where managerdate>=@star AND managerdate<@end ";
                dc.Parameters.AddWithValue("@star", dtDateStar);
                dc.Parameters.AddWithValue("@end", dtDateEnd);
                da.SelectCommand = dc;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs selectPmchecker", ex.Message);
                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按合状态与类别查询
        /// </summary>
        /// <param name="strState"></param>
        /// <param name="strCategories"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectBid_state(string strState, string strCategories)
        {
            // Same "all" handling as selectPmcheckering: the caller's value is saved before
            // strCategories becomes the SQL fragment.
            string strCategoriesValue = strCategories;
            if (strCategories == "all")
                strCategories = "";
            else
                strCategories = " AND categories=@categories";
            //按状态查询
            dsinfo = new GARTATRO.Model.datasetinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand dc = con.CreateCommand();
                // The fragment begins with a space, so with a category the SQL reads "... where
                // state =@state  AND categories=@categories"; with "all" only the state filter
                // applies.
                dc.CommandText = "select * from cg_Pmchecker where state =@state " + strCategories;
                dc.Parameters.AddWithValue("@state", strState);
                if (strCategoriesValue != "all")
                    dc.Parameters.AddWithValue("@categories", strCategoriesValue ?? "");
                da.SelectCommand = dc;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs selectBid_state", ex.Message);
                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 按类别与审核状态查询
        /// </summary>
        /// <param name="strCategories"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo select_state(string strCategories,string strState)
        {
            // Keeps the caller's category before strCategories is turned into a SQL fragment.
            string strCategoriesValue = strCategories;
            if (strCategories == "all")
                strCategories = "";
            else
                strCategories = " AND categories=@categories";
            // Keeps the caller's state code, because the switch below replaces strState with a SQL
            // condition.
            string strStateValue = strState;
            // "0" selects rows in state '编辑' or '审核未通过', and "1" selects rows in state '待审核'. Any
            // other value, including null, is matched literally through @state.
            switch (strState)
            {
                case "0":
                    strState = "(state='编辑' OR state='审核未通过')";
                    break;
                case "1":
                    strState = "(state='待审核')";
                    break;
                default:
                    strState = "(state=@state)";
                    break;
            }
            //按状态查询
            dsinfo = new GARTATRO.Model.datasetinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);
            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand dc = con.CreateCommand();
                // For ("all","0") the SQL is "select * from cg_Pmchecker where (state='编辑' OR
                // state='审核未通过') "; for ("C1","2") it is "... where (state=@state)  AND
                // categories=@categories", with both parameters bound.
                dc.CommandText = "select * from cg_Pmchecker where " + strState + " " + strCategories;
                // @state is bound only for the default branch, the one whose condition references
                // it; codes "0" and "1" put their states directly in the SQL.
                if (strStateValue != "0" && strStateValue != "1")
                    dc.Parameters.AddWithValue("@state", strStateValue ?? "");
                if (strCategoriesValue != "all")
                    dc.Parameters.AddWithValue("@categories", strCategoriesValue ?? "");
                da.SelectCommand = dc;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs select_state", ex.Message);
                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 修改审核状态
        /// </summary>
        /// <param name="strIouid"></param>
        /// <param name="strState"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo updatePmchecker(string strIouid, string strState)
        { 
            // Changes only the state column of rows whose checkappid equals the first argument.
            trinfo = new GARTATRO.Model.transitinfo();
            string decryptstring = configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString);

            using (SqlConnection con = new SqlConnection(decryptstring))
            {
                SqlCommand dc = con.CreateCommand();
                dc.CommandType = System.Data.CommandType.Text;


                dc.CommandText = "UPDATE cg_Pmchecker SET state=@state where checkappid=@checkappid";

                // The first argument, named strIouid, is the value matched against checkappid.
                dc.Parameters.AddWithValue("@checkappid", strIouid);
                dc.Parameters.AddWithValue("@state",  strState);
                try
                {
                    if (con.State == ConnectionState.Closed)
                        con.Open();
                    // This overload stores the affected-row count in rowsnum, not rowscount, so
                    // callers of the state-only update must read rowsnum.
                    trinfo.rowsnum = dc.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_PmcheckerDAO.cs updatePmchecker", ex.Message);
                    trinfo.strException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
