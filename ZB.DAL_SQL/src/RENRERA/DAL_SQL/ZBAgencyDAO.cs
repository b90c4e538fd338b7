/*
 * Maintains the zb_agency table of code and name pairs, with operations to insert, check for
 * duplicates, rename by code, delete and list. Each method opens its own connection from
 * configstringDAO.DecryptLsString() and runs parameterized or fixed SQL. On error it logs through
 * exlog.InsException and reports the failure through StrException or a default return value:
 * false, 0, an empty string or an empty array. Del is the only method that also touches
 * zb_agencychecker; it removes the agency and that code's assignment rows in one transaction, so
 * either both deletions take effect or neither does. Exist checks both code and name for a new
 * record, while RowsNOCode counts other codes already using a name.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
namespace RENRERA.DAL_SQL
{
    public class ZBAgencyDAO
    {
        /// <summary>
        /// Each call to Ins, Del or Update replaces this field with a new TransitInfo, so results
        /// never carry over between calls.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Select resets this field before querying, so a returned DataSetInfo never holds an
        /// earlier Ds or StrException.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();
        /// <summary>
        /// Inserts a code and name pair and puts the affected-row count in SuccessRows. It does no
        /// duplicate test of its own; Exist with the same two values provides that check.
        /// </summary>
        public GARTATRO.Model.TransitInfo Ins(string Code, string Name)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "INSERT INTO zb_agency (code,name) VALUES (@code,@name)";
                myCommand.Parameters.AddWithValue("@code", Code);
                myCommand.Parameters.AddWithValue("@name", Name);
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBAgencyDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入预算单位异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// The query uses OR, so a match on either field counts. For example, Exist("A1", "X") is
        /// true if A1 exists under any name or X exists under any code. A database error also
        /// yields false.
        /// </summary>
        public bool Exist(string Code, string Name)
        {
            bool Isture = false;
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandText = "select count(*) from zb_agency where code=@code OR name=@name";
                myCommand.Parameters.AddWithValue("@code", Code);
                myCommand.Parameters.AddWithValue("@name", Name);
                myCommand.CommandType = CommandType.Text;
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    //执行
                    object result = myCommand.ExecuteScalar();
                    if (result != null && Convert.ToInt16(result) > 0)
                    {
                        Isture = true;
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBAgencyDAO.cs Exist", ex.Message);
                }
            }//usingsqlconn
            return Isture;
        }
        /// <summary>
        /// Counts the agencies whose name equals Name but whose code differs from Code. For
        /// example, rows (A1, X) and (A2, X) with Code A1 and Name X give 1. A failure returns 0,
        /// because Rows keeps its initial value.
        /// </summary>
        public int RowsNOCode(string Code, string Name)
        {
            int Rows = 0;
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandText = "select count(*) from zb_agency where code!=@code AND name=@name";
                myCommand.Parameters.AddWithValue("@code", Code);
                myCommand.Parameters.AddWithValue("@name", Name);
                myCommand.CommandType = CommandType.Text;
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    //执行
                    object result = myCommand.ExecuteScalar();
                    if (result != null)
                    {
                       Rows = Convert.ToInt16(result);
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBAgencyDAO.cs RowsNOCode", ex.Message);
                }
            }//usingsqlconn
            return Rows;
        }
        /// <summary>
        /// Removes the agency and every zb_agencychecker row with that agency code, running both
        /// DELETE statements on one connection inside a single transaction.
        /// </summary>
        public GARTATRO.Model.TransitInfo Del(string Code)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommandAgency = myConnection.CreateCommand();
                myCommandAgency.CommandType = CommandType.Text;
                myCommandAgency.CommandText = "DELETE zb_agency where code=@code";
                myCommandAgency.Parameters.AddWithValue("@code", Code);
                SqlCommand myCommandAgencyChecker = myConnection.CreateCommand();
                myCommandAgencyChecker.CommandType = CommandType.Text;
                myCommandAgencyChecker.CommandText = "DELETE zb_agencychecker where agencycode=@code";
                myCommandAgencyChecker.Parameters.AddWithValue("@code", Code);
                // The connection must be open before BeginTransaction, which throws on a closed
                // connection.
                if (myConnection.State == ConnectionState.Closed)
                {
                    myConnection.Open();
                }
                SqlTransaction myTrans = myConnection.BeginTransaction();
                try
                {
                    // Both commands must be enlisted, because SqlClient refuses to execute a
                    // command on a connection with a pending local transaction unless the
                    // command's Transaction property is set.
                    myCommandAgency.Transaction = myTrans;
                    myCommandAgencyChecker.Transaction = myTrans;
                    // SuccessRows counts only the zb_agency deletion; the assignment rows removed
                    // by the next command are not reported.
                    trinfo.SuccessRows = myCommandAgency.ExecuteNonQuery();
                    myCommandAgencyChecker.ExecuteNonQuery();
                    myTrans.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback undoes whichever deletion has already run, so the two tables change
                    // together or not at all.
                    myTrans.Rollback();
                    exlog.InsException("ZBAgencyDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除预算单位异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Renames the agency identified by Code; the code itself cannot be changed through this
        /// method. SuccessRows is 0 for an unknown code, and RowsNOCode with the same values
        /// reports whether another code already holds the new name.
        /// </summary>
        public GARTATRO.Model.TransitInfo Update(string Code, string Name)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "UPDATE zb_agency SET name=@name where code=@code";
                myCommand.Parameters.AddWithValue("@name", Name);
                myCommand.Parameters.AddWithValue("@code", Code);
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBAgencyDAO.cs Update", ex.Message);
                    trinfo.StrException = "修改预算单位异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        public GARTATRO.Model.DataSetInfo Select()
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                // The adapter is built from the command text and the connection, and Fill opens
                // and closes the connection around the query.
                SqlDataAdapter da = new SqlDataAdapter("select * from [zb_agency]  Order by code", myConnection);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBAgencyDAO.cs Select", ex.Message);
                    dsinfo.StrException = "查询所有预算单位异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Returns all codes in ascending order. If the query fails, result stays null and is
        /// replaced with an empty array, so callers always get an array.
        /// </summary>
        public string[] GetCode()
        {
            string[] result = null;
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "select code from [zb_agency] Order by code";
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = myCommand };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    // Field<string> turns a NULL code into null, so the array can contain null
                    // entries.
                    result=ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("code")).ToArray();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBAgencyDAO.cs GetCode", ex.Message);
                }
            }
            if (result == null)
            {
                result = new string[0];
            }
            return result;
        }

        /// <summary>
        /// Returns the name stored for Code, or an empty string when no row matches or the query
        /// fails.
        /// </summary>
        public string GetName(string Code)
        {
            string result = string.Empty;
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandText = "select name from zb_agency where code=@code";
                myCommand.Parameters.AddWithValue("@code", Code);
                myCommand.CommandType = CommandType.Text;
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    //执行
                    object newresult = myCommand.ExecuteScalar();
                    // ExecuteScalar returns null when no row matches. A NULL name comes back as
                    // DBNull, whose ToString is also an empty string.
                    if (newresult != null)
                    {
                        result = newresult.ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBAgencyDAO.cs GetName", ex.Message);
                }
            }
            return result;
        }
    }
}
