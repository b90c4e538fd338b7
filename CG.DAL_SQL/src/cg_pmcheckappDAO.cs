/*
 * Reads and writes rows of the cg_pmcheckapp table in SQL Server, with one self-contained,
 * parameterized ADO.NET command per method. Each method builds its connection from the "lsstring"
 * configuration entry, passed through configstringDAO.Decryplssting, and runs one statement. It
 * then reports through a result object instead of throwing: write and count methods return a
 * transitinfo holding an affected-row count or an error text, and read methods return a
 * datasetinfo holding a filled DataSet or an error text. Failures are logged through
 * exlog.insexception and replaced by a fixed strException message, so a caller learns of a failure
 * only by checking strException. The state column drives the workflow: inserts start a record as
 * "编辑", the update methods change it, and several queries filter on it.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using System.Configuration;
namespace CG.DAL_SQL
{
    public class cg_pmcheckappDAO
    {
        /// <summary>
        /// Holds the result of the latest write or count call. Each such method assigns a new
        /// transitinfo here before it starts, so an object a caller already received is not changed
        /// by a later call on this instance.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Holds the result of the latest read call. Each query method assigns a new datasetinfo
        /// here first, so earlier results handed to callers stay as they were.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// Records caught exceptions through insexception. Each method passes a label naming
        /// itself, so a log entry can be traced to the call that failed.
        /// </summary>
        ls_exception exlog = new ls_exception();
        /// <summary>
        /// Provides Decryplssting, which every method applies to the configured connection string
        /// before creating its connection.
        /// </summary>
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 插入合同会签记录
        /// </summary>
        /// <returns>成功/失败</returns>
        public transitinfo insPmcheckapp(string strCheckappid, string strConid, string strConname
            , string strCategories, string strManagerid, string strManagername
            )
        {
            trinfo = new transitinfo();
            // The using block disposes the connection, which also closes it when the catch returns
            // early.
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = cn.CreateCommand();
                cmm.CommandType = CommandType.Text;
                // Only identity, category and manager columns are written here. The other contract
                // columns are left to the database defaults, and the updatePmcheckapp overloads
                // can fill them later.
                cmm.CommandText = "INSERT INTO cg_pmcheckapp (checkappid,conid,conname,categories,managerid,managername,managerdate,state) " +
                    "VALUES (@checkappid,@conid,@conname,@categories,@managerid,@managername,@managerdate,@state)";
                cmm.Parameters.AddWithValue("@checkappid", strCheckappid);
                cmm.Parameters.AddWithValue("@conid", strConid);
                cmm.Parameters.AddWithValue("@conname", strConname);
                cmm.Parameters.AddWithValue("@categories", strCategories);
                cmm.Parameters.AddWithValue("@managerid", strManagerid);
                cmm.Parameters.AddWithValue("@managername", strManagername);
                // The registration time comes from the application server's local clock, not the
                // database's. The date-range overload of selectPmcheckapp filters on this column.
                cmm.Parameters.AddWithValue("@managerdate", DateTime.Now);
                // Every new record starts in the "编辑" state. select_state code "0" matches that
                // state together with "审核未通过".
                cmm.Parameters.AddWithValue("@state", "编辑");
                try
                {
                    // A connection just created by the using statement is Closed, so this check
                    // always opens it here.
                    if (cn.State == System.Data.ConnectionState.Closed) cn.Open();
                    // ExecuteNonQuery returns the number of inserted rows, which is 1 for a
                    // successful single-row insert.
                    trinfo.rowscount = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, not the stack trace. The caller
                    // receives the fixed text below, and this call leaves rowscount unset.
                    exlog.insexception("cg_pmcheckappDAO.cs insPmcheckapp", ex.Message);
                    trinfo.strException = "插入记录异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 按合同编号查询记录
        /// </summary>
        /// <returns>数据集</returns>
        public datasetinfo selectPmcheckapp_conid(string strConid)
        {
            // Returns every row that shares the contract number, so all checking records for one
            // contract come back together in the first table of the DataSet.
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = cn.CreateCommand();
                cmm.CommandText = "select * from [cg_pmcheckapp] where conid=@conid";
                cmm.Parameters.AddWithValue("conid", strConid);
                SqlDataAdapter sqlDapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sqlDapter.SelectCommand = cmm;
                try
                {
                    // Fill opens the closed connection itself and closes it afterwards, which is
                    // why no explicit Open is needed. A contract with no rows gives an empty
                    // table, not an error.
                    sqlDapter.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmcheckappDAO.cs selectPmcheckapp_conid", ex.Message);
                    dsinfo.strException = "按项目编号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询合同会签记录数
        /// </summary>
        /// <returns>记录数</returns>
        public transitinfo selectrowscount(string strStaffid)
        {
            // Counts the records assigned to one manager. The count is returned as the scalar in
            // rowscount, not as a DataSet.
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = cn.CreateCommand();
                cmm.CommandText = "select count(*) from cg_pmcheckapp where managerid=@manager";
                // A null staff id is replaced by an empty string so that a value is always
                // supplied. For example, null becomes "" and the query then counts rows where
                // managerid=''.
                cmm.Parameters.AddWithValue("@manager", strStaffid ?? "");
                cmm.CommandType = System.Data.CommandType.Text;
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) cn.Open();
                     // COUNT(*) always yields one integer, so converting the scalar is well
                     // defined. A result of 0 means no rows matched.
                     trinfo.rowscount=Convert.ToInt32(cmm.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmcheckappDAO.cs selectrowscount", ex.Message);
                    trinfo.strException = "查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改合同登记（合同登记）
        /// </summary>
        /// <returns></returns>
        public transitinfo updatePmcheckapp(string strConname, string strCategories, string strConotherid
            , string strCompany, string strCorporate, string strConsigner
            , string strAddress, string strTel, string strEmail
            , string strDepositbank, string strBankaccount, string strBusinesslicense
            , string strContents, string strAttachment, double dPrice, string strSignname
            , DateTime dtSigndate, DateTime dtEnddate, string strManager, string strManagername
            , string strState, string strConid
            )
        {
            // Overwrites all registration fields of a contract in one statement, including manager
            // and state. Callers must therefore pass the current values for any fields they do not
            // mean to change.
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = cn.CreateCommand();
                cmm.CommandType = CommandType.Text;
                // The WHERE clause keys on conid, so every row with that contract number is
                // updated. rowscount reports how many rows changed, and is 0 when the contract
                // number matches nothing.
                cmm.CommandText = "UPDATE cg_pmcheckapp SET conname=@conname,categories =@categories,conotherid=@conotherid," +
                    "company=@company,corporate=@corporate,consigner=@consigner,address=@address,tel=@tel,email=@email," +
                   "depositbank=@depositbank,bankaccount=@bankaccount,businesslicense=@businesslicense," +
                    "contents=@contents,attachment=@attachment,price=@price,signname=@signname,signdate=@signdate,enddate=@enddate," +
                    "managerid=@managerid,managername=@managername,state=@state where conid=@conid";

                cmm.Parameters.AddWithValue("@conname", strConname);
                cmm.Parameters.AddWithValue("@categories", strCategories);
                cmm.Parameters.AddWithValue("@conotherid", strConotherid);
                cmm.Parameters.AddWithValue("@company", strCompany);
                cmm.Parameters.AddWithValue("@corporate", strCorporate);
                cmm.Parameters.AddWithValue("@consigner", strConsigner);
                cmm.Parameters.AddWithValue("@address", strAddress);
                cmm.Parameters.AddWithValue("@tel", strTel);
                cmm.Parameters.AddWithValue("@email", strEmail);
                cmm.Parameters.AddWithValue("@depositbank", strDepositbank);
                cmm.Parameters.AddWithValue("@bankaccount", strBankaccount);
                cmm.Parameters.AddWithValue("@businesslicense", strBusinesslicense);
                cmm.Parameters.AddWithValue("@contents", strContents);
                cmm.Parameters.AddWithValue("@attachment", strAttachment);
                // Price is bound as a double, and the two dates are bound as the DateTime values
                // the caller passed in.
                cmm.Parameters.AddWithValue("@price", dPrice);
                cmm.Parameters.AddWithValue("@signname", strSignname);
                cmm.Parameters.AddWithValue("@signdate", dtSigndate);
                cmm.Parameters.AddWithValue("@enddate", dtEnddate);
                cmm.Parameters.AddWithValue("@managerid", strManager);
                cmm.Parameters.AddWithValue("@managername", strManagername);
                cmm.Parameters.AddWithValue("@state", strState);
                cmm.Parameters.AddWithValue("@conid", strConid);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) cn.Open();
                    trinfo.rowscount = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmcheckappDAO.cs updatePmcheckapp", ex.Message);
                    trinfo.strException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改合同登记（签约公司）
        /// </summary>
        /// <returns></returns>
        public transitinfo updatePmcheckapp(string strConotherid
            , string strCorporate, string strConsigner, string strDepositbank
            , string strBankaccount, string strSignname
            , DateTime dtSigndate, DateTime dtEnddate, string strManager, string strManagername
            , string strState, string strConid
            )
        {
            // Updates only the signing-party fields, the signing and end dates, the manager and
            // the state. Name, category, company contact, contents and attachment keep their
            // stored values.
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = cn.CreateCommand();
                cmm.CommandType = CommandType.Text;
                // Like the full overload, this matches on conid, so all rows that share the
                // contract number change together.
                cmm.CommandText = "UPDATE cg_pmcheckapp SET conotherid=@conotherid," +
                    "corporate=@corporate,consigner=@consigner,depositbank=@depositbank,bankaccount=@bankaccount," +
                    "signname=@signname,signdate=@signdate,enddate=@enddate" +
                    ",managerid=@managerid,managername=@managername,state=@state where conid=@conid";


                cmm.Parameters.AddWithValue("@conotherid", strConotherid);
                cmm.Parameters.AddWithValue("@corporate", strCorporate);
                cmm.Parameters.AddWithValue("@consigner", strConsigner);
                cmm.Parameters.AddWithValue("@depositbank", strDepositbank);
                cmm.Parameters.AddWithValue("@bankaccount", strBankaccount);
                cmm.Parameters.AddWithValue("@signname", strSignname);
                cmm.Parameters.AddWithValue("@signdate", dtSigndate);
                cmm.Parameters.AddWithValue("@enddate", dtEnddate);
                cmm.Parameters.AddWithValue("@managerid", strManager);
                cmm.Parameters.AddWithValue("@managername", strManagername);
                cmm.Parameters.AddWithValue("@state", strState);
                cmm.Parameters.AddWithValue("@conid", strConid);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) cn.Open();
                    trinfo.rowscount = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmcheckappDAO.cs updatePmcheckapp", ex.Message);
                    trinfo.strException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 修改会签记录
        /// </summary>
        /// <returns></returns>
        public transitinfo updatepmcheckapp(string strConname, string strContents, string strAttachment, 
            string strState, string strManager,string strManagername, string strCheckappid)
        {
            // This name differs from updatePmcheckapp only in letter case, so it is a separate
            // method. It edits the single checking record identified by checkappid, not every row
            // of a contract.
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = cn.CreateCommand();
                cmm.CommandType = CommandType.Text;
                // Name, contents, attachment, manager and state are replaced together. Other
                // columns, including the managerdate set at insert, are left as they are.
                cmm.CommandText = "UPDATE cg_pmcheckapp SET conname=@conname,contents =@contents,attachment=@attachment" +
                    ",managerid=@managerid,managername=@managername,state=@state where checkappid=@checkappid";

                cmm.Parameters.AddWithValue("@conname", strConname);
                cmm.Parameters.AddWithValue("@contents", strContents);
                cmm.Parameters.AddWithValue("@attachment", strAttachment);
                cmm.Parameters.AddWithValue("@managerid", strManager);
                cmm.Parameters.AddWithValue("@managername", strManagername);
                cmm.Parameters.AddWithValue("@state", strState);
                cmm.Parameters.AddWithValue("@checkappid", strCheckappid);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) cn.Open();
                    trinfo.rowscount = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmcheckappDAO.cs updatePmcheckapp", ex.Message);
                    trinfo.strException = "修改异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 删除合同会签记录
        /// </summary>
        /// <returns>成功/失败</returns>
        public transitinfo delPmcheckapp(int nId)
        {
            // Deletes by the numeric id column, not by checkappid or conid. rowscount is 0 when no
            // row has that id.
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = cn.CreateCommand();
                cmm.CommandType = CommandType.Text;
                cmm.CommandText = "DELETE cg_pmcheckapp where id=@id";
                cmm.Parameters.AddWithValue("@id", nId);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) cn.Open();
                    trinfo.rowscount = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmcheckappDAO.cs delPmcheckapp", ex.Message);
                    trinfo.strException = "删除代理公司异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 按代理公司名称或编码查询是否重复
        /// </summary>
        /// <returns>重复时返回异常信息</returns>
        public transitinfo selectconn(string strCompany, string strCompanyid)
        {
            // Reports a duplicate by setting strException, not through a count. If the company
            // name or the company code already appears in any row, the text is set and rowscount
            // is left untouched.
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = cn.CreateCommand();
                // Because of the OR, one match is enough. For example, an existing name with a new
                // code still counts 1 and is flagged.
                cmm.CommandText = "select count(*) from cg_pmcheckapp where company=@company OR companyid=@companyid";
                cmm.Parameters.AddWithValue("@company", strCompany);
                cmm.Parameters.AddWithValue("@companyid", strCompanyid);
                cmm.CommandType = System.Data.CommandType.Text;
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) cn.Open();
                    // When the count is 0, strException is not assigned, so the value left by the
                    // new transitinfo means that no duplicate was found.
                    if (Convert.ToInt32(cmm.ExecuteScalar()) > 0) trinfo.strException = "代理公司名称或编码有重复。";
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmcheckappDAO.cs selectconn", ex.Message);
                    trinfo.strException = "代理公司查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 按代理公司名称或编码查询是否重复
        /// </summary>
        /// <returns>重复时返回异常信息</returns>
        public transitinfo selectconn(string strPmcheckapp, string strPmcheckappid, int nId)
        {
            // Runs the same duplicate test, but excludes the row whose id equals nId, so a record
            // being edited is not reported as a duplicate of itself.
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = cn.CreateCommand();
                // Example: editing row 5 with its own name unchanged gives a count of 0. Another
                // row holding the same value in either column gives 1 and sets the message.
                cmm.CommandText = "select count(*) from cg_pmcheckapp where (pmcheckapp=@strPmcheckapp OR pmcheckappid=@pmcheckappid) AND id!=@id";
                cmm.Parameters.AddWithValue("@strPmcheckapp", strPmcheckapp);
                cmm.Parameters.AddWithValue("@pmcheckappid", strPmcheckappid);
                cmm.Parameters.AddWithValue("@id", nId);
                cmm.CommandType = System.Data.CommandType.Text;
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) cn.Open();
                    if (Convert.ToInt32(cmm.ExecuteScalar()) > 0) trinfo.strException = "代理公司名称或编码有重复。";
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmcheckappDAO.cs selectconn", ex.Message);
                    trinfo.strException = "代理公司查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询合同会签记录
        /// </summary>
        /// <returns>数据集</returns>
        public datasetinfo selectPmcheckapping(string strCategories)
        {
            // The incoming category is kept in strCategoriesValue because strCategories is reused
            // below to hold the SQL fragment.
            string strCategoriesValue = strCategories;
            // The value "all" removes the category filter. Any other value, null included, appends
            // an AND clause bound to that value. For example, "X" adds " AND
            // categories=@categories" with @categories set to "X".
            if (strCategories == "all")
                strCategories = "";
            else strCategories = " AND categories=@categories";
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Rows in the "完成" state are left out, so only records still in progress are
                // listed, ordered by contract number.
                string sSql = "select * from [cg_pmcheckapp] WHERE  state <>'完成' "+strCategories+" Order by conid";
                SqlDataAdapter sqlDapter = new SqlDataAdapter(sSql, cn);
                // After the rewrite, strCategories is empty only for "all", so the parameter is
                // added exactly when its placeholder is in the text. A null category is bound as
                // an empty string.
                if (strCategories != "") sqlDapter.SelectCommand.Parameters.AddWithValue("@categories", strCategoriesValue ?? "");
                DataSet ds = new DataSet();
                try
                {
                    // The adapter was built from the SQL text and the connection, and Fill opens
                    // and closes that connection itself.
                    sqlDapter.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmcheckappDAO.cs selectPmcheckapping", ex.Message);
                    dsinfo.strException = "查询信息异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按会签编号查询记录
        /// </summary>
        /// <param name="strCheckid">会签编号</param>
        /// <returns>数据集</returns>
        public datasetinfo selectPmcheckapp(string strCheckid)
        {
            // Looks up a checking record by checkappid. An unknown id gives an empty table with
            // strException unassigned, which tells it apart from a failed query.
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = cn.CreateCommand();
                cmm.CommandText = "select * from [cg_pmcheckapp] where checkappid=@checkappid";
                cmm.Parameters.AddWithValue("checkappid", strCheckid);
                SqlDataAdapter sqlDapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                sqlDapter.SelectCommand = cmm;
                try
                {
                    sqlDapter.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmcheckappDAO.cs selectPmcheckapp 2", ex.Message);
                    dsinfo.strException = "按编号查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询最新加入的记录
        /// </summary>
        /// <returns>数据集</returns>
        public datasetinfo selectpmcheckapptop1()
        {
            // Returns the row with the largest id, or an empty table when cg_pmcheckapp has no
            // rows. No filter is applied, so rows inserted by any caller can be the result.
            dsinfo = new datasetinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter sqlDapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                SqlCommand cmm = cn.CreateCommand();
                cmm.CommandText = "select TOP 1 * from cg_pmcheckapp Order by id  desc";
                sqlDapter.SelectCommand = cmm;
                try
                {
                    sqlDapter.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmcheckappDAO.cs selectpmcheckapptop1", ex.Message);
                    dsinfo.strException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 合同会签记录查询（按登记日期）
        /// </summary>
        /// <returns>数据集</returns>
        public datasetinfo selectPmcheckapp(System.DateTime dtDateStar,DateTime dtDateEnd)
        {
            dsinfo = new datasetinfo();
            // Fill opens this connection for the query and closes it again when it finishes.
            SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter sqlDapter = new SqlDataAdapter();
            DataSet ds = new DataSet();
            SqlCommand cmm = cn.CreateCommand();
            // The range is half-open: managerdate must be at or after dtDateStar and strictly
            // before dtDateEnd. To cover whole days, pass midnight of the day after the last day
            // wanted as the end.
            cmm.CommandText = "select * from cg_pmcheckapp where managerdate>=@star AND managerdate<@end ";
            cmm.Parameters.AddWithValue("@star", dtDateStar);
            cmm.Parameters.AddWithValue("@end", dtDateEnd);
            sqlDapter.SelectCommand = cmm;
            try
            {
                sqlDapter.Fill(ds);
                dsinfo.ds = ds;
            }
            catch (Exception ex)
            {
                exlog.insexception("cg_pmcheckappDAO.cs selectPmcheckapp", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }

        /// <summary>
        /// 合同会签记录查询（按状态）
        /// </summary>
        /// <returns>数据集</returns>
        public datasetinfo selectBid_state(string strState,string strCategories)
        {
            // Category handling matches selectPmcheckapping: "all" drops the filter, any other
            // text is matched exactly, and the original text is kept for binding.
            string strCategoriesValue = strCategories;
            if (strCategories == "all")
                strCategories = "";
            else strCategories = " AND categories=@categories";
            dsinfo = new datasetinfo();
            // As in the date query, Fill opens and closes this connection around the query.
            SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter sqlDapter = new SqlDataAdapter();
            DataSet ds = new DataSet();
            SqlCommand cmm = cn.CreateCommand();
            // The state is always compared for equality with the text given, with no code
            // translation. For example, ("待审核", "all") returns every row in that state.
            cmm.CommandText = "select * from cg_pmcheckapp where state =@state " + strCategories;
            cmm.Parameters.AddWithValue("@state", strState);
            if (strCategories != "") cmm.Parameters.AddWithValue("@categories", strCategoriesValue ?? "");
            sqlDapter.SelectCommand = cmm;
            try
            {
                sqlDapter.Fill(ds);
                dsinfo.ds = ds;
            }
            catch (Exception ex)
            {
                exlog.insexception("cg_pmcheckappDAO.cs selectBid_state", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }
        /// <summary>
        /// 合同会签状态查询
        /// </summary>
        /// <returns>数据集</returns>
        public datasetinfo select_state(string strCategories, string strState)
        {
            string strCategoriesValue = strCategories;
            if (strCategories == "all")
                strCategories = "";
            else strCategories = " AND categories=@categories";
            // The raw state is saved because strState is rewritten into a SQL condition below.
            // bStateParam records whether that condition needs the saved value bound.
            string strStateValue = strState;
            bool bStateParam = false;
            // Codes map to fixed conditions. "0" selects rows in "编辑" or "审核未通过", "1" selects
            // "待审核", "2" selects "审核通过", and "10" is always true, so every state is listed. Any
            // other text, null included, falls to default and is matched literally as a state
            // value.
            switch (strState)
            {
                case "0":
                    strState = "(state='编辑' OR state='审核未通过')";
                    break;
                case "1":
                    strState = "(state='待审核')";
                    break;
                case "2":
                    strState = "(state='审核通过')";
                    break;
                case "10":
                    strState = "('1'='1')";
                    break;
                default:
                    strState = "(state=@state)";
                    bStateParam = true;
                    break;
            }
            dsinfo = new datasetinfo();
            // Fill opens this connection for the query and closes it when done.
            SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString));
            SqlDataAdapter sqlDapter = new SqlDataAdapter();
            DataSet ds = new DataSet();
            SqlCommand cmm = cn.CreateCommand();
            // Example: select_state("all", "1") builds "select * from cg_pmcheckapp where
            // (state='待审核') " with an empty category fragment and no parameters. Each fragment
            // carries its own leading AND, so the pieces join correctly.
            cmm.CommandText = "select * from cg_pmcheckapp where " + strState + " " + strCategories;
            if (bStateParam) cmm.Parameters.AddWithValue("@state", strStateValue ?? "");
            // Each parameter is added only when its placeholder appears in the text, which keeps
            // the parameter list in step with the built query.
            if (strCategories != "") cmm.Parameters.AddWithValue("@categories", strCategoriesValue ?? "");

            sqlDapter.SelectCommand = cmm;
            try
            {
                sqlDapter.Fill(ds);
                dsinfo.ds = ds;
            }
            catch (Exception ex)
            {
                exlog.insexception("cg_pmcheckappDAO.cs select_state", ex.Message);
                dsinfo.strException = "查询异常。";
                return dsinfo;
            }
            return dsinfo;
        }

        /// <summary>
        /// 修改合同会签状态
        /// </summary>
        /// <returns>成功/失败</returns>
        public transitinfo updatepmcheckapp(string strIouid, string strState)
        {
            // Changes only the state of one checking record. strIouid is bound as @checkappid and
            // selects that record.
            trinfo = new transitinfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmm = cn.CreateCommand();
                cmm.CommandType = CommandType.Text;
                cmm.CommandText = "UPDATE cg_pmcheckapp SET state=@state where checkappid=@checkappid";
                cmm.Parameters.AddWithValue("@checkappid", strIouid);
                cmm.Parameters.AddWithValue("@state", strState);
                try
                {
                    if (cn.State == System.Data.ConnectionState.Closed) cn.Open();
                    // This method stores the affected count in rowsnum, not in rowscount as the
                    // other write methods do, so callers read rowsnum here. A value of 0 means no
                    // record had that checkappid.
                    trinfo.rowsnum = cmm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_pmcheckappDAO.cs updatepmcheckapp", ex.Message);
                    trinfo.strException = "修改审核状态异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
    }
}
