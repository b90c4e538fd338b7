/*
 * Maintains the zb_disbursetype table of code and name pairs, following the same pattern as the
 * agency table class: insert, an either-field existence check, a count of name clashes under other
 * codes, delete, rename by code, a full listing and an ordered code list. Each method opens a
 * fresh connection from ConfigstringDAO.DecryptLsString() and runs one SQL statement. Depending on
 * the method, it returns a TransitInfo, DataSetInfo, bool, int or string array. Errors inside the
 * try blocks are logged through Exlog.InsException and turned into StrException or a default
 * result instead of being rethrown. Deleting here touches only this table, with no transaction.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
namespace RENRERA.DAL_SQL
{
    public class ZBDisbursetypeDAO
    {
        /// <summary>
        /// Each call to Ins, Del or Update replaces this field with a new TransitInfo before use,
        /// so every call returns a separate result.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Select resets this field, so a failed query never returns a DataSet left over from an
        /// earlier call.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO Exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO ConfigstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();
        /// <summary>
        /// Inserts one code and name row and puts the affected-row count in SuccessRows. Exist with
        /// the same values is the duplicate test, because this method performs none.
        /// </summary>
        public GARTATRO.Model.TransitInfo Ins(string Code, string Name)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "INSERT INTO zb_disbursetype (code,name) VALUES (@code,@name)";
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
                    // Logs the message under a location tag, then reports the failure only through
                    // StrException.
                    Exlog.InsException("ZBDsbursetypeDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入支付方式异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// True if any row has this code or this name; for example, Exist("01", "Y") is true when Y
        /// is already used under another code. False covers both no match and a database error.
        /// </summary>
        public bool Exist(string Code, string Name)
        {
            bool Isture = false;
            using (SqlConnection myConnection = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandText = "select count(*) from zb_disbursetype where code=@code OR name=@name";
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
                    // COUNT(*) always produces one row, so on success result is the count and any
                    // value above 0 means a clash.
                    if (result != null && Convert.ToInt16(result) > 0)
                    {
                        Isture = true;
                    }
                }
                catch (Exception ex)
                {
                    Exlog.InsException("ZBDsbursetypeDAO.cs Exist", ex.Message);
                }
            }//usingsqlconn
            return Isture;
        }
        /// <summary>
        /// Counts the rows that carry Name under a code other than Code, which is the clash that
        /// matters when renaming Code. For example, rows (01, Y) and (02, Y) with Code 01 and Name
        /// Y give 1. Errors return 0.
        /// </summary>
        public int RowsNOCode(string Code, string Name)
        {
            int Rows = 0;
            using (SqlConnection myConnection = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandText = "select count(*) from zb_disbursetype where code!=@code AND name=@name";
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
                    Exlog.InsException("ZBDsbursetypeDAO.cs RowsNOCode", ex.Message);
                }
            }//usingsqlconn
            return Rows;
        }
        /// <summary>
        /// Deletes the row with this code and reports the number removed, 0 when the code is
        /// unknown.
        /// </summary>
        public GARTATRO.Model.TransitInfo Del(string Code)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "DELETE zb_disbursetype where code=@code";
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
                    Exlog.InsException("ZBDsbursetypeDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除支付方式异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Changes only the name of the row with this code; SuccessRows is 0 when no row has it.
        /// </summary>
        public GARTATRO.Model.TransitInfo Update(string Code, string Name)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "UPDATE zb_disbursetype SET name=@name where code=@code";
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
                    Exlog.InsException("ZBDsbursetypeDAO.cs Update", ex.Message);
                    trinfo.StrException = "修改支付方式名称异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        public GARTATRO.Model.DataSetInfo Select()
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                // Fill opens the connection on its own and closes it afterwards, so there is no
                // explicit Open.
                SqlDataAdapter da = new SqlDataAdapter("select * from [zb_disbursetype] Order by code", myConnection);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    Exlog.InsException("ZBDsbursetypeDAO.cs Select", ex.Message);
                    dsinfo.StrException = "查询所有支付方式异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Returns the codes in ascending order. On failure, result stays null and is turned into
        /// an empty array, so the method never returns null.
        /// </summary>
        public string[] GetCode()
        {
            string[] result = null;
            using (SqlConnection myConnection = new SqlConnection(ConfigstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "select code from [zb_disbursetype] Order by code";
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = myCommand };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    // A NULL code column value becomes a null entry through Field<string>.
                    result = ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("code")).ToArray();
                }
                catch (Exception ex)
                {
                    Exlog.InsException("ZBDsbursetypeDAO.cs GetCode", ex.Message);
                }
            }
            if (result == null)
            {
                result = new string[0];
            }
            return result;
        }
    }
}
