/*
 * Provides data access for the cms_softtrialapply table of trial applications, with one
 * short-lived SqlConnection per call built from configstringDAO.DecryptLsString(). Ins creates a
 * row and returns its new id. Up fills in the application details, and the UpTrialInfo overloads
 * record a manager's decision, the second one also setting a trial window. The Rows overloads and
 * GetAuthorizationCode return scalar checks, and the Select variants and SelectA return DataSets
 * wrapped in DataSetInfo. Errors are logged through exlog and never rethrown from inside the try
 * blocks, so callers must read empty strings, zeros or StrException as failure signals.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using System;
using System.Data;
using System.Data.SqlClient;


namespace CMS.DAL_SQL
{
    public class CmsSofttrialapplyDAO
    {
        /// <summary>
        /// Source of the connection string. Every method asks it anew through DecryptLsString, so
        /// no connection is kept between calls.
        /// </summary>
        readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();
        /// <summary>
        /// Holders shared by the instance. Each method that returns one first replaces it with a
        /// fresh object, so a returned object is never the same one as from an earlier call, though
        /// a later call on this instance replaces the field.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// Receives each caught exception's message together with a label naming the method. The
        /// caller only sees a default return value or a StrException text.
        /// </summary>
        readonly LSExceptionDAO exlog = new LSExceptionDAO();

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="Contact"></param>
        /// <param name="AuthorizationCode"></param>
        /// <returns></returns>
        public string Ins(string Type, string Contact, string AuthorizationCode)
        {
            // Stays empty when the insert throws or returns no value, so an empty result means no
            // id was obtained.
            string str = string.Empty;
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                // The second statement, SELECT SCOPE_IDENTITY(), returns the identity made by this
                // insert in this scope, so ExecuteScalar yields the new row's id (for example 57
                // becomes "57") instead of a row count.
                sqlCommand.CommandText = @"INSERT INTO cms_softtrialapply (type,contact,authorizationcode,verifynum,state,applydate) VALUES (@type,@contact,@authorizationcode,@verifynum,@state,@applydate); SELECT SCOPE_IDENTITY()";
                sqlCommand.Parameters.AddWithValue("@type", Type);
                sqlCommand.Parameters.AddWithValue("@contact", Contact);
                sqlCommand.Parameters.AddWithValue("@authorizationcode", AuthorizationCode);
                // A new application always starts with verifynum 0 and the fixed state '验证中'. Up
                // and UpTrialInfo later overwrite state.
                sqlCommand.Parameters.AddWithValue("@verifynum", 0);
                sqlCommand.Parameters.AddWithValue("@state", "验证中");
                sqlCommand.Parameters.AddWithValue("@applydate", DateTime.Now);
                try
                {
                    // A newly constructed SqlConnection is closed, so in practice this check
                    // always opens it. Here the Open sits inside the try, so a connection failure
                    // is also logged and yields an empty string.
                    if (sqlConnection.State == ConnectionState.Closed)
                    {
                        sqlConnection.Open();
                    }
                    object obj = sqlCommand.ExecuteScalar();
                    if (null != obj)
                        str = obj.ToString();
                }
                catch (Exception ex)
                {
                    // The exception is swallowed here. The caller gets string.Empty and has to
                    // treat it as a failed insert.
                    exlog.InsException("CmsSofttrialapplyDAO.ds Ins", ex.Message);
                }
            }
            return str;
        }

        /// <summary>
        /// 更新UpTrialInfo
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="State"></param>
        /// <param name="MgName"></param>
        /// <param name="MgId"></param>
        /// <returns></returns>
        public TransitInfo UpTrialInfo(string Id, string State, string MgName, string MgId)
        {
            // SuccessRows holds the number of rows updated. A value of 0 without StrException
            // means no row had that id.
            trinfo = new TransitInfo();
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // Only state and the manager columns with managedate change. The trial fields
                // days, trialadd, trialpsd, startdate and enddate are left as they were, unlike
                // the seven-argument overload.
                sqlCommand.CommandText = @"UPDATE cms_softtrialapply SET state=@state,manager=@manager,managerid=@managerid,managedate=@managedate WHERE id=@id ";
                sqlCommand.Parameters.AddWithValue("@state", State);
                sqlCommand.Parameters.AddWithValue("@manager", MgName);
                sqlCommand.Parameters.AddWithValue("@managerid", MgId);
                sqlCommand.Parameters.AddWithValue("@managedate", DateTime.Now);
                sqlCommand.Parameters.AddWithValue("@id", Id);
                // The Open is outside the try, so a failure to connect propagates to the caller as
                // an exception rather than being turned into StrException.
                if (sqlConnection.State == ConnectionState.Closed)
                {
                    sqlConnection.Open();
                }
                try
                {
                    trinfo.SuccessRows = sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsSofttrialapplyDAO.cs UpTrialInfo", ex.Message);
                    // On a failed update, StrException carries the message and SuccessRows stays
                    // at its default.
                    trinfo.StrException = "开通异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 更新UpTrialInfo
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="State"></param>
        /// <param name="Days"></param>
        /// <param name="TrialAdd"></param>
        /// <param name="TrialPsd"></param>
        /// <param name="MgName"></param>
        /// <param name="MgId"></param>
        /// <returns></returns>
        public TransitInfo UpTrialInfo(string Id, string State, int Days, string TrialAdd, string TrialPsd, string MgName, string MgId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // Besides the manager columns, this writes the trial credentials and the window.
                // startdate is set to now and enddate to now plus Days.
                sqlCommand.CommandText = "UPDATE cms_softtrialapply SET state=@state,days=@days,trialadd=@trialadd,trialpsd=@trialpsd,manager=@manager,managerid=@managerid,managedate=@managedate,startdate=@startdate,enddate=@enddate WHERE id=@id ";
                sqlCommand.Parameters.AddWithValue("@state", State);
                sqlCommand.Parameters.AddWithValue("@days", Days);
                sqlCommand.Parameters.AddWithValue("@trialadd", TrialAdd);
                sqlCommand.Parameters.AddWithValue("@trialpsd", TrialPsd);
                sqlCommand.Parameters.AddWithValue("@manager", MgName);
                sqlCommand.Parameters.AddWithValue("@managerid", MgId);
                sqlCommand.Parameters.AddWithValue("@managedate", DateTime.Now);
                sqlCommand.Parameters.AddWithValue("@startdate", DateTime.Now);
                // For Days = 30 called at 10:00 on the 1st, enddate is 10:00 thirty days later.
                // Each DateTime.Now here is read separately, so managedate, startdate and the base
                // of enddate can differ by a few ticks.
                sqlCommand.Parameters.AddWithValue("@enddate", DateTime.Now.AddDays(Days));
                sqlCommand.Parameters.AddWithValue("@id", Id);
                // As in the other overload, a connection failure is thrown to the caller because
                // the Open is outside the try.
                if (sqlConnection.State == ConnectionState.Closed)
                {
                    sqlConnection.Open();
                }
                try
                {
                    trinfo.SuccessRows = sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsSofttrialapplyDAO.cs UpTrialInfo", ex.Message);
                    trinfo.StrException = "开通异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 统计一个月内的申请数
        /// </summary>
        /// <param name="Contact"></param>
        /// <returns></returns>
        public int Rows(string Contact)
        {
            // Stays 0 when the query throws, which the caller cannot tell apart from "no recent
            // applications".
            int iRows = 0;
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // Counts this contact's applications whose applydate is strictly later than one
                // month ago. Up resets applydate to its own call time, so updated rows count from
                // that moment.
                sqlCommand.CommandText = "select count(1) from [cms_softtrialapply] where contact =@contact AND applydate>@applydate";
                sqlCommand.Parameters.AddWithValue("@contact", Contact);
                // AddMonths clamps to the end of a shorter month. Called on 31 March, the cutoff
                // is 28 or 29 February at the same time of day.
                sqlCommand.Parameters.AddWithValue("@applydate", DateTime.Now.AddMonths(-1));
                if (sqlConnection.State == ConnectionState.Closed)
                {
                    sqlConnection.Open();
                }
                try
                {
                    object obj = sqlCommand.ExecuteScalar();
                    if (null != obj)
                    {
                        // COUNT always returns one row, so obj is non-null whenever the query
                        // succeeds.
                        iRows = Convert.ToInt32(obj.ToString());
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsSofttrialapplyDAO.cs Rows", ex.Message);
                }
                sqlConnection.Close();
            }
            return iRows;
        }

        /// <summary>
        /// GetAuthorizationCode
        /// </summary>
        /// <param name="Contact"></param>
        /// <returns></returns>
        public string GetAuthorizationCode(string Contact)
        {
            // Remains empty when the contact has no rows, when the stored code is NULL
            // (DBNull.ToString() gives an empty string) or when the query fails.
            string str = string.Empty;
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // ExecuteScalar keeps only the first column of the first row, and ordering by id
                // desc makes that the contact's most recent application.
                sqlCommand.CommandText = "select authorizationcode from [cms_softtrialapply] where contact =@contact order by id desc";
                sqlCommand.Parameters.AddWithValue("@contact", Contact);
                if (sqlConnection.State == ConnectionState.Closed)
                {
                    sqlConnection.Open();
                }
                try
                {
                    object obj = sqlCommand.ExecuteScalar();
                    if (null != obj)
                    {
                        str = obj.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsSofttrialapplyDAO.cs GetAuthorizationCode", ex.Message);
                }
                sqlConnection.Close();
            }
            return str;
        }

        /// <summary>
        /// A查询
        /// </summary>
        /// <param name="nStar"></param>
        /// <param name="pageRows"></param>
        /// <returns></returns>
        public DataSetInfo SelectA(int nStar, int pageRows)
        {
            // Unlike the other queries, the connection is not wrapped in using.
            // SqlDataAdapter.Fill opens it and closes it again itself, because it starts closed.
            dsinfo = new DataSetInfo();
            SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString());
            SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
            DataSet ds = new DataSet();
            SqlCommand sqlCommand = sqlConnection.CreateCommand();
            // Offset paging: the subquery takes the nStar newest ids and the outer query returns
            // the next pageRows rows, still newest first. With nStar = 20 and pageRows = 10, rows
            // 21 to 30 by descending id come back, and nStar = 0 gives the first page.
            sqlCommand.CommandText= "select TOP "+ pageRows.ToString() + " * from cms_softtrialapply where id not in (select TOP "+nStar.ToString()+ " id from cms_softtrialapply Order by id desc)  Order by id  desc";
            sqlDataAdapter.SelectCommand = sqlCommand;
            try
            {
                sqlDataAdapter.Fill(ds);
                dsinfo.Ds = ds;
            }
            catch (Exception ex)
            {
                // On failure Ds is left unset and only StrException is filled, so callers should
                // check StrException before reading Ds.
                dsinfo.StrException = "查询异常。";
                exlog.InsException("CmsSofttrialapplyDAO.cs SelectA", ex.Message);
                return dsinfo;
            }
            return dsinfo;
        }

        /// <summary>
        /// Checks whether a given id carries a given authorization code, returning the number of
        /// matching rows. A result above 0 means they match, and 0 is also returned if the query
        /// throws.
        /// </summary>
        public int Rows(string Id, string AuthorizationCode)
        {
            int iRows = 0;
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // Both conditions must hold. A correct code paired with another application's id
                // counts 0.
                sqlCommand.CommandText = "select count(1) from [cms_softtrialapply] where id=@id AND authorizationcode=@authorizationcode";
                sqlCommand.Parameters.AddWithValue("@id", Id);
                sqlCommand.Parameters.AddWithValue("@authorizationcode", AuthorizationCode);
                if (sqlConnection.State == ConnectionState.Closed)
                {
                    sqlConnection.Open();
                }
                try
                {
                    object obj = sqlCommand.ExecuteScalar();
                    if (null != obj)
                    {
                        iRows = Convert.ToInt32(obj.ToString());
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsSofttrialapplyDAO.cs Rows", ex.Message);
                }
                sqlConnection.Close();
            }
            return iRows;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="SoftName"></param>
        /// <param name="Days"></param>
        /// <param name="Company"></param>
        /// <param name="Contacts"></param>
        /// <param name="Remarks"></param>
        /// <returns></returns>
        public TransitInfo Up(string Id, string SoftName, string Days, string Company, string Contacts,string Remarks)
        {
            // Submits the details of an existing application. SuccessRows is 0 when no row has
            // that id.
            trinfo = new TransitInfo();
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // Besides the detail fields, this sets state to the fixed '申请中' and moves
                // applydate to now, which also moves the row within the one-month window counted
                // by Rows(Contact).
                sqlCommand.CommandText = "UPDATE cms_softtrialapply SET softname=@softname,days=@days,company=@company,contacts=@contacts,state=@state,applydate=@applydate,remarks=@remarks WHERE id=@id ";
                sqlCommand.Parameters.AddWithValue("@softname", SoftName);
                sqlCommand.Parameters.AddWithValue("@days", Days);
                sqlCommand.Parameters.AddWithValue("@company", Company);
                sqlCommand.Parameters.AddWithValue("@contacts", Contacts);
                sqlCommand.Parameters.AddWithValue("@state", "申请中");
                sqlCommand.Parameters.AddWithValue("@applydate", DateTime.Now);
                sqlCommand.Parameters.AddWithValue("@remarks", Remarks);
                sqlCommand.Parameters.AddWithValue("@id", Id);
                // The Open is outside the try, so connection errors propagate, while command
                // errors become StrException.
                if (sqlConnection.State == ConnectionState.Closed)
                {
                    sqlConnection.Open();
                }
                try
                {
                    trinfo.SuccessRows = sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsSofttrialapplyDAO.cs Up", ex.Message);
                    trinfo.StrException = "申请异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public DataSetInfo Select()
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // Returns every application, newest id first, with no paging. SelectA is the paged
                // form.
                sqlCommand.CommandText = "select * from [cms_softtrialapply]  Order by id desc";
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
                sqlDataAdapter.SelectCommand = sqlCommand;
                DataSet ds = new DataSet();
                try
                {
                    sqlDataAdapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsSofttrialapplyDAO.ds Select", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="Contact"></param>
        /// <param name="AuthorizationCode"></param>
        /// <returns></returns>
        public DataSetInfo Select(string Contact,string AuthorizationCode)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // A row is returned only when both contact and authorization code match. An empty
                // table in Ds, not StrException, signals no match.
                sqlCommand.CommandText = "select * from [cms_softtrialapply] where contact=@contact AND authorizationcode=@authorizationcode";
                sqlCommand.Parameters.AddWithValue("@contact", Contact);
                sqlCommand.Parameters.AddWithValue("@authorizationcode", AuthorizationCode);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
                sqlDataAdapter.SelectCommand = sqlCommand;
                DataSet ds = new DataSet();
                try
                {
                    sqlDataAdapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsSofttrialapplyDAO.ds Select", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public DataSetInfo Select(string Id)
        {
            dsinfo = new DataSetInfo();
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                // Matches on id. The string Id is sent as a string parameter and SQL Server
                // converts it for the comparison.
                sqlCommand.CommandText = "select * from [cms_softtrialapply] where id =@id ";
                sqlCommand.Parameters.AddWithValue("@id", Id);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter();
                sqlDataAdapter.SelectCommand = sqlCommand;
                DataSet ds = new DataSet();
                try
                {
                    sqlDataAdapter.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsSofttrialapplyDAO.ds Select", ex.Message);
                    dsinfo.StrException = "查询异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Deletes the application with the given id. SuccessRows is 0 if none matched, and a
        /// connection failure propagates because Open is outside the try.
        /// </summary>
        public TransitInfo Del(string Id)
        {
            trinfo = new TransitInfo();
            using (SqlConnection sqlConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = "DELETE cms_softtrialapply WHERE id=@id";
                sqlCommand.Parameters.AddWithValue("id", Id);
                if (sqlConnection.State == ConnectionState.Closed)
                {
                    sqlConnection.Open();
                }
                try
                {
                    // ExecuteNonQuery returns the number of rows deleted.
                    trinfo.SuccessRows = sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("CmsSofttrialapplyDAO.ds Del", ex.Message);
                    trinfo.StrException = "删除异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

    }
}
