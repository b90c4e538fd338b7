/*
 * Maintains supplier records in cg_enterprise, each scoped to a department, with the same insert,
 * update, delete, clash-count and lookup operations used for agent companies. Rows checks only the
 * company name within a department. RowsNotId checks name or company id and leaves out the record
 * being edited. Each method opens and disposes its own connection from
 * configstringDAO.DecryptLsString, so calls may come in any order. Exceptions are logged through
 * exlog.InsException and reported by StrException on the returned TransitInfo or DataSetInfo, or
 * by a 0 count.
 */
using System;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System.Data;
using System.Data.SqlClient;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 供应商名称
    /// </summary>
    public class CgEnterpriseDAO
    {
        /// <summary>
        /// 定义局部变量
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Replaced at the start of each call that returns a DataSetInfo, so a returned object is
        /// never changed by a later call.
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
        public TransitInfo Ins(string strCompany, string strCompanyid, string strContacts, string strAddress, string strTel, string strEmail, string signatory, string bank, string bankid, string department)
        {
            // A fresh TransitInfo per call keeps StrException and SuccessRows from an earlier call
            // out of this result.
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                // The signatory argument fills the column of the same name. All ten values are
                // bound as parameters, so quotes in names are stored as typed.
                cm.CommandText = @"INSERT INTO cg_enterprise (company,companyid,contacts,address,tel,email,signatory,bank,bankid,department) VALUES (@company,@companyid,@contacts,@address,@tel,@email,@signatory,@bank,@bankid,@department)";
                cm.Parameters.AddWithValue("@company", strCompany);
                cm.Parameters.AddWithValue("@companyid", strCompanyid);
                cm.Parameters.AddWithValue("@contacts", strContacts);
                cm.Parameters.AddWithValue("@address", strAddress);
                cm.Parameters.AddWithValue("@tel", strTel);
                cm.Parameters.AddWithValue("@email", strEmail);
                cm.Parameters.AddWithValue("@signatory", signatory);
                cm.Parameters.AddWithValue("@bank", bank);
                cm.Parameters.AddWithValue("@bankid", bankid);
                cm.Parameters.AddWithValue("@department", department);
                try
                {
                    // Always true for the connection just created, so Open always runs.
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // The affected-row count is dropped, so an insert is judged successful only by
                    // StrException being unset.
                    cm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgEnterpriseDAO.cs Ins", ex.Message);
                    // The message is fixed text; the exception detail goes only to the log.
                    trinfo.StrException = "插入供应商异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 更新记录
        /// </summary>
        public TransitInfo Up(string strCompany, string strCompanyid, string strContacts, string strAddress, string strTel, string strEmail, string strId, string signatory, string bank, string bankid)
        {
            // Rebuilt per call as in Ins, so the returned object reflects only this update.
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                // department is absent from SET, so an update keeps the department a supplier was
                // inserted with.
                cm.CommandText = @"UPDATE cg_enterprise SET company=@company,companyid=@companyid,contacts=@contacts,address=@address,tel=@tel,email=@email,signatory=@signatory,bank=@bank,bankid=@bankid where id=@id";
                cm.Parameters.AddWithValue("@company", strCompany);
                cm.Parameters.AddWithValue("@companyid", strCompanyid);
                cm.Parameters.AddWithValue("@contacts", strContacts);
                cm.Parameters.AddWithValue("@address", strAddress);
                cm.Parameters.AddWithValue("@tel", strTel);
                cm.Parameters.AddWithValue("@email", strEmail);
                // Parameters bind by name, so @id placed mid-list still matches the WHERE clause.
                cm.Parameters.AddWithValue("@id", strId);
                cm.Parameters.AddWithValue("@signatory", signatory);
                cm.Parameters.AddWithValue("@bank", bank);
                cm.Parameters.AddWithValue("@bankid", bankid);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // Zero rows affected, as with an id that no longer exists, still counts as
                    // success because the count is not examined.
                    cm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgEnterpriseDAO.cs Up", ex.Message);
                    trinfo.StrException = "修改供应商异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        public TransitInfo Del(string strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                cm.CommandType = CommandType.Text;
                cm.CommandText = "DELETE cg_enterprise where id=@id";
                cm.Parameters.AddWithValue("@id", strId);
                try
                {
                    if (cn.State == ConnectionState.Closed)
                    {
                        cn.Open();
                    }
                    // SuccessRows is the number of rows removed. It is 0 when no id matches, and
                    // StrException stays unset in that case.
                    trinfo.SuccessRows = cm.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The log tag names the file and method, so entries can be traced back to this
                    // call.
                    exlog.InsException("CgEnterpriseDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除供应商异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询行数
        /// </summary>
        public int Rows(string strCompany, string department)
        {
            int Rows = 0;
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                // Unlike RowsNotId, only company is compared here, so a new supplier with a fresh
                // name but an existing companyid counts 0.
                cm.CommandText = "select count(*) from cg_enterprise where company=@company  AND department=@department";
                cm.Parameters.AddWithValue("@company", strCompany);
                cm.Parameters.AddWithValue("@department", department);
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
                        // count(*) always returns a single row, so obj is not null on success.
                        Rows = Convert.ToInt32(obj);
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgEnterpriseDAO.cs Rows", ex.Message);
                    // An error returns 0, which reads the same as no supplier with that name.
                    return Rows;
                }
            }
            return Rows;
        }

        /// <summary>
        /// 查询行号
        /// </summary>
        public int RowsNotId(string strCompany, string strCompanyid, string department, string id)
        {
            int Rows = 0;
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                // Example: id 5 is (S, 100, D) and id 6 is (T, 200, D). RowsNotId("S", "200", "D",
                // "5") skips id 5, then id 6 matches on companyid, so the result is 1.
                cm.CommandText = "select count(*) from cg_enterprise where (company=@company OR companyid=@companyid) AND department=@department AND id!=@id";
                cm.Parameters.AddWithValue("@company", strCompany);
                cm.Parameters.AddWithValue("@companyid", strCompanyid);
                cm.Parameters.AddWithValue("@department", department);
                cm.Parameters.AddWithValue("@id", id);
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
                        // Converting via ToString yields the same integer as converting the boxed
                        // count directly.
                        Rows = Convert.ToInt32(obj.ToString());
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and 0 returned, so a failure never reports an edit as a
                    // clash.
                    exlog.InsException("CgEnterpriseDAO.cs RowsNotId", ex.Message);
                    return Rows;
                }
            }
            return Rows;
        }

        /// <summary>
        /// 按部门和名称查询供应商
        /// </summary>
        public DataSetInfo Select(string department, string strCompany)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                // Both conditions must hold, so the result holds suppliers with exactly this name
                // in exactly this department. A name with no match gives an empty table, not an
                // error.
                cm.CommandText = "select * from [cg_enterprise] where department=@department AND company=@company";
                cm.Parameters.AddWithValue("@department", department);
                cm.Parameters.AddWithValue("@company", strCompany);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cm };
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself, which is why the query methods
                    // have no explicit Open.
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgEnterpriseDAO.cs Select", ex.Message);
                    // Ds stays unset after a failure, so callers check StrException before reading
                    // Ds.
                    dsinfo.StrException = "查询公司异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 按部门查询供应商
        /// </summary>
        public DataSetInfo Select(string department)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                // No special value lifts this filter, unlike the agent-company lookup by
                // department, so every call returns only that department's suppliers.
                cm.CommandText = "select * from [cg_enterprise] where department=@department";
                cm.Parameters.AddWithValue("@department", department);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cm };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    // Logged under the tag Select, which the other two Select overloads also use,
                    // so the log alone does not say which overload failed.
                    exlog.InsException("CgEnterpriseDAO.cs Select", ex.Message);
                    dsinfo.StrException = "查询公司异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询供应商
        /// </summary>
        public DataSetInfo Select()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                // Returns every supplier in every department, in no fixed order, since the query
                // has no ORDER BY.
                cm.CommandText = "select * from [cg_enterprise]";
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cm };
                DataSet ds = new DataSet();
                try
                {

                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgEnterpriseDAO.cs Select", ex.Message);
                    dsinfo.StrException = "查询供应商异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 根据id查询供应商
        /// </summary>
        public DataSetInfo SelectId(string id)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cm = cn.CreateCommand();
                // An id that matches nothing yields an empty first table in Ds, not StrException.
                cm.CommandText = "select * from [cg_enterprise] where id=@id";
                cm.Parameters.AddWithValue("@id", id);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cm };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CgEnterpriseDAO.cs SelectId", ex.Message);
                    dsinfo.StrException = "查询代理公司名称异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
