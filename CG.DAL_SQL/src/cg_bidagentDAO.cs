/*
 * Maintains the cg_bidagent table of agent companies: insert, update, delete, duplicate checks and
 * lookups. Every method builds its own SqlConnection from the "lsstring" configuration entry
 * passed through configstringDAO.Decryplssting, runs one parameterized statement and returns a
 * transitinfo or datasetinfo. Errors are logged through exlog.insexception and reported in
 * strException instead of being thrown. The two selectconn overloads are separate from insBidagent
 * and updateBidagent. A caller that wants to reject duplicates runs the matching selectconn first
 * and checks strException before writing.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
namespace CG.DAL_SQL
{
    public class cg_bidagentDAO
    {
        /// <summary>
        /// The mg field is used only by the two selectconn overloads, where mg.cu() is passed to
        /// Convert.ToInt32.
        /// </summary>
        mg mg = new mg();
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// 插入代理公司
        /// </summary>
        /// <param name="strCompany">代理公司名称</param>
        /// <param name="strCompanyid">代理公司编码</param>
        /// <param name="strContacts">联系人</param>
        /// <param name="strAddress">地址</param>
        /// <param name="strTel">联系电话</param>
        /// <param name="strEmail">电子邮箱</param>
        /// <returns>影响行数</returns>
        public transitinfo insBidagent(string strCompany, string strCompanyid, string strContacts, string strAddress, string strTel, string strEmail)
        {
            // Each call replaces the shared trinfo field with a new object, which is the one
            // returned.
            trinfo = new transitinfo();
            
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand(); ;
                cmd.CommandType = CommandType.Text;
                // The id column is not supplied, so its value comes from the table. Nothing in
                // this statement checks for duplicates, which is left to selectconn.
                cmd.CommandText = "INSERT INTO cg_bidagent (company,companyid,contacts,address,tel,email) VALUES (@company,@companyid,@contacts,@address,@tel,@email)";
                cmd.Parameters.AddWithValue("@company", strCompany);
                cmd.Parameters.AddWithValue("@companyid", strCompanyid);
                cmd.Parameters.AddWithValue("@contacts", strContacts);
                cmd.Parameters.AddWithValue("@address", strAddress);
                cmd.Parameters.AddWithValue("@tel", strTel);
                cmd.Parameters.AddWithValue("@email", strEmail);
          
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // On success rowscount holds the ExecuteNonQuery count. On failure it is left
                    // unset and strException carries the message.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (System.Exception ex)
                {
                    
                    exlog.insexception("cg_bidagentDAO.cs insBidagent", ex.Message);
                    trinfo.strException = "插入代理公司异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 修改代理公司
        /// </summary>
        /// <param name="strCompany">代理公司名称</param>
        /// <param name="strCompanyid">代理公司编码</param>
        /// <param name="strContacts">联系人</param>
        /// <param name="strAddress">地址</param>
        /// <param name="strTel">联系电话</param>
        /// <param name="strEmail">电子邮箱</param>
        public transitinfo updateBidagent(string strCompany, string strCompanyid, string strContacts, string strAddress, string strTel, string strEmail, string strId)
        {
            // Overwrites all six editable columns of the row whose id equals strId. Columns passed
            // as empty strings are stored as empty strings. An unmatched id gives rowscount 0 with
            // no strException.
            trinfo = new transitinfo();
            
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE cg_bidagent SET company=@company,companyid=@companyid,contacts=@contacts,address=@address,tel=@tel,email=@email where id=@id";
                cmd.Parameters.AddWithValue("@company", strCompany);
                cmd.Parameters.AddWithValue("@companyid", strCompanyid);
                cmd.Parameters.AddWithValue("@contacts", strContacts);
                cmd.Parameters.AddWithValue("@address", strAddress);
                cmd.Parameters.AddWithValue("@tel", strTel);
                cmd.Parameters.AddWithValue("@email", strEmail);
                cmd.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                    
                }
                catch (System.Exception ex)
                {
                    
                    exlog.insexception("cg_bidagentDAO.cs updateBidagent", ex.Message);
                    trinfo.strException = "修改代理公司异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除代理公司
        /// </summary>
        public transitinfo delBidagent(string strId)
        {
            // Removes the row with the given id. The result is reported the same way as in
            // updateBidagent: rowscount is 0 when no row matched.
            trinfo = new transitinfo();
            
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE cg_bidagent where id=@id";

                cmd.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                   
                }
                catch (System.Exception ex)
                {
                   
                    exlog.insexception("cg_bidagentDAO.cs delBidagent", ex.Message);
                    trinfo.strException = "删除代理公司异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }


        /// <summary>
        /// 查询代理名称或编码是否重复
        /// </summary>
        public transitinfo selectconn(string strCompany,string strCompanyid)
        {
            trinfo = new transitinfo();
           
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand(); ;
                // The check uses OR, so it flags a duplicate if either field alone matches an
                // existing row. For example, a new name combined with an existing code still gives
                // a count of 1.
                cmd.CommandText = "select count(*) from cg_bidagent where company=@company OR companyid=@companyid";
                cmd.Parameters.AddWithValue("@company", strCompany);
                cmd.Parameters.AddWithValue("@companyid", strCompanyid);

                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    // COUNT(*) always returns a single value, so ExecuteScalar yields the count
                    // and any value above zero marks a duplicate.
                    if (Convert.ToInt32(cmd.ExecuteScalar(), mg.cu()) > 0)
                    {
                        trinfo.strException = "代理公司名称或编码有重复。";
                    }
                }
                catch (System.Exception ex)
                {
                   
                    exlog.insexception("cg_bidagentDAO.cs selectconn", ex.Message);
                    trinfo.strException = "代理公司查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询代理名称或编码是否重复(修改时)
        /// </summary>
        /// <param name="strId">表主键</param>
        public transitinfo selectconn(string strCompany, string strCompanyid,string strId)
        {
            trinfo = new transitinfo();
            
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand(); ;
                // Excluding the row's own id is what lets an unchanged save pass. For example,
                // when editing id 5 without changing its name, the two-argument overload would
                // count row 5 itself and report a duplicate, while this one counts 0.
                cmd.CommandText = "select count(*) from cg_bidagent where (company=@company OR companyid=@companyid) AND id!=@id";
                cmd.Parameters.AddWithValue("@company", strCompany);
                cmd.Parameters.AddWithValue("@companyid", strCompanyid);
                cmd.Parameters.AddWithValue("@id", strId);

                cmd.CommandType = CommandType.Text;
                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    if (Convert.ToInt32(cmd.ExecuteScalar(), mg.cu()) > 0)
                    {
                        trinfo.strException = "代理公司名称或编码有重复。";
                    }
                }
                catch (System.Exception ex)
                {
                    exlog.insexception("cg_bidagentDAO.cs selectconn", ex.Message);
                    trinfo.strException = "代理公司查询异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Returns the agents whose company exactly equals stragentname, sorted by companyid, in
        /// dsinfo.ds. No match gives an empty table.
        /// </summary>
        public datasetinfo selectBidagent(string stragentname)
        {
            dsinfo = new datasetinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [cg_bidagent] where company=@company Order by companyid";

                cmd.Parameters.AddWithValue("@company", stragentname);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;

                DataSet dset = new DataSet();

                try
                {

                    // Fill opens and closes the connection itself, so no explicit Open is needed.
                    da.Fill(dset);
                    dsinfo.ds = dset;
                }
                catch (System.Exception ex)
                {
                    
                    exlog.insexception("cg_bidagentDAO.cs selectBidagent", ex.Message);
                    dsinfo.strException = "查询代理公司名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询所有代理公司
        /// </summary>
        public datasetinfo selectBidagent()
        {
            dsinfo = new datasetinfo();
            
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [cg_bidagent] Order by companyid";
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;

                DataSet dset = new DataSet();
                try
                {
                    da.Fill(dset);
                    dsinfo.ds = dset;
                }
                catch (System.Exception ex)
                {
                   
                    exlog.insexception("cg_bidagentDAO.cs selectBidagent", ex.Message);
                    dsinfo.strException = "查询代理公司名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
