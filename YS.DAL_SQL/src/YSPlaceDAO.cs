/*
 * Reads and writes the ys_place table of place names through three independent calls: Ins adds a
 * name, Select returns all rows sorted by name, and Del removes rows by name. Each call opens its
 * own SqlConnection from configstringDAO.DecryptLsString() and disposes it afterwards. An
 * exception while running the statement is passed to exlog and returned as a fixed StrException
 * message rather than thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace YS.DAL_SQL
{
    public class YSPlaceDAO
    {
        /// <summary>
        /// Ins and Del replace this with a new instance, so SuccessRows or StrException from an
        /// earlier call does not reach a later result.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();

        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        public TransitInfo Ins(string place)
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "INSERT INTO ys_place (place) VALUES (@place)";
                cmd.Parameters.AddWithValue("@place", place);
                try
                {
                    // The connection was created just above, so it is closed and this opens it.
                    // The using block closes it on both the success return and the error return.
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    // ExecuteNonQuery gives the number of inserted rows, which is 1 for this
                    // single-row insert.
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_placeDAO.cs insplace", ex.Message);
                    trinfo.StrException = "添加地点名称异常。";
                    return trinfo;
                }
            }
        }

        public DataSetInfo Select()
        {
            dsinfo = new DataSetInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                cmd.CommandText = "select * from [ys_place] Order by place";
                var da = new SqlDataAdapter() { SelectCommand = cmd };
                var ds = new DataSet();
                try
                {
                    // Fill opens the closed connection itself and closes it again, which is why
                    // this method has no Open call.
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_placeDAO.cs selectplace", ex.Message);
                    dsinfo.StrException = "查询存放地点异常。";
                    return dsinfo;
                }
            }
        }

        public TransitInfo Del(string place)
        {
            trinfo = new TransitInfo();
            using (var conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                var cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // The table from YsInstallDAO.CreateTablePlace has no unique constraint, so a name
                // inserted twice is stored twice. Deleting it then removes both rows and sets
                // SuccessRows to 2. An unknown name gives 0 without an error.
                cmd.CommandText = "DELETE ys_place where place=@place";
                cmd.Parameters.AddWithValue("@place", place);
                try
                {
                    if (conn.State == ConnectionState.Closed) conn.Open();
                    trinfo.SuccessRows = cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ys_placeDAO.cs delplace", ex.Message);
                    trinfo.StrException = "删除地点异常。";
                    return trinfo;
                }
            }
        }


    }//cls
}//ns
