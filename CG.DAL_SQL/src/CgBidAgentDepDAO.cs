/*
 * Maintains agent company records in cg_bidagent_d, each scoped to a department, with insert,
 * update, delete, duplicate counts and several lookups. Rows and RowsNotId count clashes on
 * company name or company id inside a department: Rows covers a new record, and RowsNotId covers
 * an edit that must not clash with itself. Every method opens and disposes its own SqlConnection
 * built from configstringDAO.DecryptLsString, so no call depends on another. Errors are logged
 * through exlog.InsException and become StrException on the returned TransitInfo or DataSetInfo,
 * or become 0 or an empty table for methods that return plain values.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 代理公司
    /// </summary>
    public class CgBidAgentDepDAO
    {
        /// <summary>
        /// 定义局部变量
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Reassigned at the start of each call that returns a DataSetInfo, as trinfo is, so each
        /// returned object belongs to that call alone.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// 实例化异常类
        /// </summary>
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();


        /// <summary>
        /// 插入记录
        /// </summary>
        public TransitInfo Ins(string Company, string CompanyId, string Contacts, string Address, string Tel, string Email, string Legalrepresentative, string Bank, string BankId, string Department)
        {
            // A fresh TransitInfo per call means StrException and SuccessRows from an earlier call
            // never carry over.
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                // Values travel as parameters rather than concatenated text, so quotes or SQL
                // keywords in company names are stored literally.
                cm.CommandText = @"INSERT INTO cg_bidagent_d (company,companyid,contacts,address,tel,email,legalrepresentative,bank,bankid,department) VALUES (@company,@companyid,@contacts,@address,@tel,@email,@legalrepresentative,@bank,@bankid,@department)";
                cm.Parameters.AddWithValue("@company", Company);
                cm.Parameters.AddWithValue("@companyid", CompanyId);
                cm.Parameters.AddWithValue("@contacts", Contacts);
                cm.Parameters.AddWithValue("@address", Address);
                cm.Parameters.AddWithValue("@tel", Tel);
                cm.Parameters.AddWithValue("@email", Email);
                cm.Parameters.AddWithValue("@legalrepresentative", Legalrepresentative);
                cm.Parameters.AddWithValue("@bank", Bank);
                cm.Parameters.AddWithValue("@bankid", BankId);
                cm.Parameters.AddWithValue("@department", Department);
                try
                {
                    // The connection was just created and is always closed here, so Open always
                    // runs.
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // The affected-row count is discarded, so success is signalled only by
                    // StrException staying unset.
                    cm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgBidAgentDepDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入代理公司异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        public TransitInfo Up(string Company, string Companyid, string Contacts, string Address, string Tel, string Email, string Id, string Legalrepresentative, string Bank, string BankId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                // department is not in the SET list, so an edit keeps the department given at
                // insert time.
                cm.CommandText = @"UPDATE cg_bidagent_d SET company=@company,companyid=@companyid,contacts=@contacts,address=@address,tel=@tel,email=@email,legalrepresentative=@legalrepresentative,bank=@bank,bankid=@bankid where id=@id";
                cm.Parameters.AddWithValue("@company", Company);
                cm.Parameters.AddWithValue("@companyid", Companyid);
                cm.Parameters.AddWithValue("@contacts", Contacts);
                cm.Parameters.AddWithValue("@address", Address);
                cm.Parameters.AddWithValue("@tel", Tel);
                cm.Parameters.AddWithValue("@email", Email);
                // SqlClient binds parameters by name, so adding @id in the middle of the list does
                // not change which value lands where.
                cm.Parameters.AddWithValue("@id", Id);
                cm.Parameters.AddWithValue("@legalrepresentative", Legalrepresentative);
                cm.Parameters.AddWithValue("@bank", Bank);
                cm.Parameters.AddWithValue("@bankid", BankId);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    cm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgBidAgentDepDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改代理公司异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        public TransitInfo Del(string Id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                // T-SQL accepts DELETE without FROM. The statement removes every row whose id
                // equals the given value.
                cm.CommandText = "DELETE cg_bidagent_d where id=@id";
                cm.Parameters.AddWithValue("@id", Id);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // SuccessRows is 0 when no row has that id, and that is not treated as an
                    // error; callers read it to learn whether anything was removed.
                    trinfo.SuccessRows = cm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgBidAgentDepDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除代理公司异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询行数
        /// </summary>
        public int Rows(string Company, string CompanyId, string Department)
        {
            int Rows = 0;
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                // A count above zero means some record in the department already has the same
                // company name or the same company id, so both fields are checked for clashes in
                // one query.
                cm.CommandText = "select count(*) from cg_bidagent_d where (company=@company OR companyid=@companyid) AND department=@department";
                cm.Parameters.AddWithValue("@company", Company);
                cm.Parameters.AddWithValue("@companyid", CompanyId);
                cm.Parameters.AddWithValue("@department", Department);
                cm.CommandType = CommandType.Text;
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    object obj = cm.ExecuteScalar();
                    if (obj != null)
                    {
                        // count(*) always returns one row, so obj is not null on success, and
                        // converting through ToString gives the same integer as converting
                        // directly.
                        Rows = Convert.ToInt32(obj.ToString());
                    }
                }
                catch (Exception ex)
                {
                    // On failure the method returns 0, so an error reads the same as no clash.
                    exlog.InsException("CgBidAgentDepDAO.cs Rows", ex.Message);
                    return Rows;
                }
            }
            return Rows;
        }

        /// <summary>
        /// 查询行号
        /// </summary>
        public int RowsNotId(string Company, string CompanyId, string Department, string Id)
        {
            int Rows = 0;
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                // Same test as Rows, but it skips the record being edited. Example: id 1 is (A,
                // 001, X) and id 2 is (B, 002, X); RowsNotId("A", "002", "X", "1") excludes id 1,
                // then row 2 matches on companyid, giving 1.
                cm.CommandText = "select count(*) from cg_bidagent_d where (company=@company OR companyid=@companyid) AND department=@department AND id!=@id";
                cm.Parameters.AddWithValue("@company", Company);
                cm.Parameters.AddWithValue("@companyid", CompanyId);
                cm.Parameters.AddWithValue("@department", Department);
                cm.Parameters.AddWithValue("@id", Id);
                cm.CommandType = CommandType.Text;
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    object obj = cm.ExecuteScalar();
                    if (obj != null)
                    {
                        Rows = Convert.ToInt32(obj);
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgBidAgentDepDAO.cs RowsNotId", ex.Message);
                    return Rows;
                }
            }
            return Rows;
        }

        /// <summary>
        /// 按部门查询代理公司
        /// </summary>
        public DataTable Select(string Department)
        {
            string Where = string.Empty;
            // string.Equals is an exact ordinal match, so only the literal 所有, with no extra
            // spaces, lifts the department filter.
            if (!string.Equals(Department, "所有"))
            {
                Where = " where department=@department ";
            }
            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                // Only the fixed WHERE text is concatenated; the department value still goes in as
                // a parameter, and @department simply goes unused when the filter is absent.
                cm.CommandText = "select * from [cg_bidagent_d] " + Where + " Order by companyid";
                cm.Parameters.AddWithValue("@department", Department);
                // Fill opens and closes the connection itself, so this method has no explicit
                // Open.
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cm };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    // On failure dt stays the column-less table created above, so callers get no
                    // rows and no error text.
                    exlog.InsException("CgBidAgentDepDAO.cs Select", ex.Message);
                }
            }
            return dt;
        }

        /// <summary>
        /// 查询代理公司
        /// </summary>
        public DataSetInfo Select()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                // Returns every agent company across all departments, ordered by companyid, as the
                // first table of Ds.
                cm.CommandText = "select * from [cg_bidagent_d] Order by companyid";
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cm };
                DataSet ds = new DataSet();
                try
                {

                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgBidAgentDepDAO.cs Select", ex.Message);
                    // Ds is left unset when the query fails, so callers test StrException before
                    // reading Ds.
                    dsinfo.StrException = "查询代理公司名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 根据id查询
        /// </summary>
        public DataSetInfo SelectId(string Id)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                // An id that matches nothing yields an empty table in Ds, not an error.
                cm.CommandText = "select * from [cg_bidagent_d] where id=@id";
                cm.Parameters.AddWithValue("@id", Id);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cm };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgBidAgentDepDAO.cs SelectId", ex.Message);
                    dsinfo.StrException = "查询代理公司名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询部门
        /// </summary>
        public DataTable SelectDep(string AgentName)
        {
            DataTable dt = new DataTable();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                // Matches on company name only, so a name registered in several departments
                // returns one row per department, each carrying its department column.
                cm.CommandText = "select * from [cg_bidagent_d] where company=@company";
                cm.Parameters.AddWithValue("@company", AgentName);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cm };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dt = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    // Log entries from this method carry the tag SelectBidAgent, not SelectDep,
                    // which matters when searching the exception log.
                    exlog.InsException("CgBidAgentDepDAO.cs SelectBidAgent", ex.Message);
                }
            }
            return dt;
        }

    }
}
