/*
 * Maintains agent companies in the cg_bidagent table: insert, update and delete by id, duplicate
 * counts, and several lookups returned as DataSets. Every method opens its own connection from the
 * decrypted connection string and logs failures through exlog instead of throwing. Write methods
 * return a TransitInfo carrying the affected row count or an error message. Reads return a
 * DataSetInfo whose Ds is set only on success. Rows is suited to checking for duplicates before
 * Insert, and RowsNotId to checking before Update, because it leaves the edited row out of the
 * count.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    public class CgBidAgentDAO
    {
        /// <summary>
        /// Reassigned by every write method, so it holds only the latest write result for this
        /// instance.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Reassigned by every query method in the same way, holding only the latest query result.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        /// <summary>
        /// Provides the connection string. Each call creates and disposes its own SqlConnection.
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 增加代理公司
        /// </summary>
        /// <param name="Company">公司名称</param>
        /// <param name="CompanyId">公司编号</param>
        /// <param name="Contacts">联系人</param>
        /// <param name="Address">联系地址</param>
        /// <param name="Tel">联系电话</param>
        /// <param name="Email">邮箱</param>
        /// <param name="Legalrepresentative">法定代表人</param>
        /// <param name="Bank">开户行</param>
        /// <param name="BankId">银行账户</param>
        /// <param name="State">状态</param>
        /// <returns>返回受影响的行数</returns>
        public TransitInfo Insert(string Company, string CompanyId, string Contacts, string Address, string Tel,
            string Email, string Legalrepresentative, string Bank,string BankId, string State)
        {
            // A new result object per call, so an old StrException is not returned again.
            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                com.CommandType = CommandType.Text;
                // On insert the state column takes whatever State the caller passes.
                com.CommandText = @"INSERT INTO cg_bidagent (company,companyid,contacts,address,tel,email,legalrepresentative,bank,bankid,state) VALUES (@company,@companyid,@contacts,@address,@tel,@email,@legalrepresentative,@bank,@bankid,@state)";
                com.Parameters.AddWithValue("@company", Company);
                com.Parameters.AddWithValue("@companyid", CompanyId);
                com.Parameters.AddWithValue("@contacts", Contacts);
                com.Parameters.AddWithValue("@address", Address);
                com.Parameters.AddWithValue("@tel", Tel);
                com.Parameters.AddWithValue("@email", Email);
                com.Parameters.AddWithValue("@legalrepresentative", Legalrepresentative);
                com.Parameters.AddWithValue("@bank", Bank);
                com.Parameters.AddWithValue("@bankid", BankId);
                com.Parameters.AddWithValue("@state", State);
                try
                {
                    // A freshly created connection is always closed, so this always opens it.
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Failure is signalled by StrException being set. The log tag for this method
                    // is "Ins".
                    exlog.InsException("CgBidAgentDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入代理公司异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 根据编号修改代理公司
        /// </summary>
        /// <param name="Company">公司名称</param>
        /// <param name="CompanyId">公司编号</param>
        /// <param name="Contacts">联系人</param>
        /// <param name="Address">联系地址</param>
        /// <param name="Tel">联系电话</param>
        /// <param name="Email">邮箱</param>
        /// <param name="Id">编号</param>
        /// <param name="Legalrepresentative">法定代表人</param>
        /// <param name="Bank">开户行</param>
        /// <param name="BankId">银行账户</param>
        /// <returns>返回受影响的行数</returns>
        public TransitInfo Update(string Company, string CompanyId, string Contacts, string Address, string Tel, string Email, string Id,
            string Legalrepresentative, string Bank,string BankId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                com.CommandType = CommandType.Text;
                // Every column except id is rewritten, so a caller must pass all current values,
                // including the unchanged ones, to avoid blanking them.
                com.CommandText = @"UPDATE cg_bidagent SET company=@company,companyid=@companyid,contacts=@contacts,address=@address,tel=@tel,email=@email,legalrepresentative=@legalrepresentative,bank=@bank,bankid=@bankid,state=@state where id=@id";
                com.Parameters.AddWithValue("@company", Company);
                com.Parameters.AddWithValue("@companyid", CompanyId);
                com.Parameters.AddWithValue("@contacts", Contacts);
                com.Parameters.AddWithValue("@address", Address);
                com.Parameters.AddWithValue("@tel", Tel);
                com.Parameters.AddWithValue("@email", Email);
                // SqlClient binds parameters by name, so adding @id in the middle of the list does
                // not affect the statement.
                com.Parameters.AddWithValue("@id", Id);
                com.Parameters.AddWithValue("@legalrepresentative", Legalrepresentative);
                com.Parameters.AddWithValue("@bank", Bank);
                com.Parameters.AddWithValue("@bankid", BankId);
                // The state is always set to this fixed literal rather than a caller value, so any
                // edited agent will then match SelectBidAgentState with that same literal.
                com.Parameters.AddWithValue("@state", "审核通过");
                try
                {
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag here is "Up", which differs from the method name.
                    exlog.InsException("CgBidAgentDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改代理公司异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 根据编号删除代理公司信息
        /// </summary>
        /// <param name="Id">编号</param>
        /// <returns>返回受影响的总行</returns>
        public TransitInfo Del(string Id)
        {
            // A fresh result object per delete call.
            trinfo = new TransitInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                com.CommandType = CommandType.Text;
                // DELETE without FROM is valid T-SQL. This removes rows by id, and SuccessRows is
                // 0 when nothing matches.
                com.CommandText = "DELETE cg_bidagent where id=@id";
                com.Parameters.AddWithValue("@id",Id);
                try
                {
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    trinfo.SuccessRows = com.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgBidAgentDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除代理公司异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 获取查询到的代理者是否已经录入过
        /// </summary>
        /// <param name="Company">公司名称</param>
        /// <param name="Companyid">编号</param>
        /// <returns>返回查询到的条数</returns>
        public int Rows(string Company, string Companyid)
        {
            int rows = 0;
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                // A match on either field counts. For example, one row sharing the name and
                // another sharing the company id give 2, while one row sharing both gives 1.
                com.CommandText = "select count(*) from cg_bidagent where company=@company OR companyid=@companyid";
                com.Parameters.AddWithValue("@company",Company);
                com.Parameters.AddWithValue("@companyid",Companyid);
                com.CommandType = CommandType.Text;
                try
                {
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    object objrows = com.ExecuteScalar();
                    // COUNT(*) always returns a row, so this guard only protects the conversion
                    // from a null scalar.
                    if (objrows != null)
                    {
                        rows = Convert.ToInt32(objrows);
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgBidAgentDAO.cs Rows", ex.Message);
                    // On a failure this returns 0, the same value as "no match", so an error looks
                    // like no duplicates.
                    return rows;
                }
            }
            return rows;
        }

        /// <summary>
        /// 获取除了指定编号之外对比条件查找的条数
        /// </summary>
        /// <param name="Company">公司名称</param>
        /// <param name="Companyid">编号</param>
        /// <param name="Id">编号</param>
        /// <returns>查询到的条数</returns>
        public int RowsNotId(string Company, string Companyid,string Id)
        {
            int rows = 0;
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                // The parentheses matter: without them, AND binds tighter than OR, and a name
                // match on the row being edited itself would still be counted. Leaving out id lets
                // an agent keep its own name and company id on update.
                com.CommandText = "select count(*) from cg_bidagent where (company=@company OR companyid=@companyid) AND id!=@id";
                com.Parameters.AddWithValue("@company", Company);
                com.Parameters.AddWithValue("@companyid", Companyid);
                com.Parameters.AddWithValue("@id", Id);
                com.CommandType = CommandType.Text;
                try
                {
                    if (con.State == ConnectionState.Closed)
                    {
                        con.Open();
                    }
                    object objrows = com.ExecuteScalar();
                    if (objrows != null)
                    {
                        // COUNT(*) comes back as an int, so the conversion does not lose anything
                        // for normal table sizes.
                        rows = Convert.ToInt32(objrows);
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgBidAgentDAO.cs RowsNotId", ex.Message);
                    return rows;
                }
            }
            return rows;
        }
        /// <summary>
        /// 查询出代理公司的名称
        /// </summary>
        /// <param name="AgentName">代理公司名称</param>
        /// <returns>返回dataset记录集</returns>
        public DataSetInfo SelectBidAgent(string AgentName)
        {
            // A new DataSetInfo per call, so Ds and StrException always belong to this query.
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                // This is an exact name match, not a pattern match. Results are ordered by
                // companyid.
                com.CommandText = "select * from [cg_bidagent] where company=@company Order by companyid";
                com.Parameters.AddWithValue("@company", AgentName);
                SqlDataAdapter dAdapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                dAdapter.SelectCommand = com;
                try
                {
                    dAdapter.Fill(ds);
                    // Ds is assigned only after Fill succeeds. On failure it stays as the new
                    // DataSetInfo left it, and StrException is set instead.
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgBidAgentDAO.cs SelectBidAgent", ex.Message);
                    dsinfo.StrException = "查询代理公司名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询出所有的代理公司
        /// </summary>
        /// <returns>返回dataset记录集</returns>
        public DataSetInfo SelectBidAgent()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                // No filter: every agent row, ordered by companyid.
                com.CommandText = "select * from [cg_bidagent] Order by companyid";
                SqlDataAdapter dAdapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                dAdapter.SelectCommand = com;
                try
                {
                    dAdapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // Uses the same log tag and message as the name-filtered overload, so log
                    // entries do not show which overload failed.
                    exlog.InsException("CgBidAgentDAO.cs SelectBidAgent", ex.Message);
                    dsinfo.StrException = "查询代理公司名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询出指定状态的代理公司
        /// </summary>
        /// <param name="State">状态</param>
        /// <returns>返回dataset记录集</returns>
        public DataSetInfo SelectBidAgentState(string State)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                // Exact state match. This pairs with the fixed state that Update writes and the
                // caller-chosen state that Insert writes.
                com.CommandText = "select * from [cg_bidagent] WHERE state=@state Order by companyid";
                com.Parameters.AddWithValue("@state",State);
                SqlDataAdapter dAdapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                dAdapter.SelectCommand = com;
                try
                {
                    dAdapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgBidAgentDAO.cs SelectBidAgentState", ex.Message);
                    dsinfo.StrException = "查询代理公司名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询出指定编号的代理公司
        /// </summary>
        /// <param name="Id">编号</param>
        /// <returns>返回dataset记录集</returns>
        public DataSetInfo SelectId(string Id)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection con = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand com = con.CreateCommand();
                // Looks up by id, the same key that Update and Del use.
                com.CommandText = "select * from [cg_bidagent] where id=@id";
                com.Parameters.AddWithValue("@id", Id);
                SqlDataAdapter dAdapter = new SqlDataAdapter();
                DataSet ds = new DataSet();
                dAdapter.SelectCommand = com;
                try
                {
                    dAdapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // The error message text is shared with the other lookups, so callers cannot
                    // tell from StrException which query failed.
                    exlog.InsException("CgBidAgentDAO.cs SelectId", ex.Message);
                    dsinfo.StrException = "查询代理公司名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
