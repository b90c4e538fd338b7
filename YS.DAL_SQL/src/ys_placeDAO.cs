/*
 * Maintains the list of storage places in ys_place. insplace adds a name, selectplace returns all
 * rows sorted by name, and delplace removes rows by name. Each call builds its own SqlConnection
 * from the "lsstring" connection string passed through configstringDAO.Decryplssting. On failure
 * it passes the message to exlog.insexception and reports through strException instead of
 * throwing.
 */
using GARTATRO.DAL_SQL;
using System;
using System.Data.SqlClient;
using System.Linq;
using GARTATRO.Model;

namespace YS.DAL_SQL
{
    public class ys_placeDAO
    {
        /// <summary>
        /// Each method replaces these fields with new objects, so every call returns an object of
        /// its own.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();


        /// <summary>
        /// 新增地点
        /// </summary>
        public transitinfo insplace(string place)
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                mycmd.CommandType = System.Data.CommandType.Text;
                mycmd.CommandText = "INSERT INTO ys_place (place) VALUES (@place)";

                // A null argument, or a name longer than the nvarchar(50) column created by
                // createTable_place, makes ExecuteNonQuery throw. The call then ends in the catch
                // block without a row count being assigned.
                mycmd.Parameters.AddWithValue("@place", place);

                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_placeDAO.cs insplace", ex.Message);
                    trinfo.strException = "添加地点名称异常。";
                    return trinfo;
                }
            }
        }
        /// <summary>
        /// 查询全部存放地点
        /// </summary>
        public datasetinfo selectplace()
        {
            dsinfo = new datasetinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                // Fill opens and closes the connection itself, so no Open call is needed here; an
                // empty table gives a DataSet table with zero rows.
                mycmd.CommandText = "select * from [ys_place] Order by place";
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = mycmd;
                System.Data.DataSet myds = new System.Data.DataSet();
                try
                {
                    sda.Fill(myds);
                    dsinfo.ds = myds;
                    return dsinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_placeDAO.cs selectplace", ex.Message);
                    dsinfo.strException = "查询存放地点异常。";
                    return dsinfo;
                }
            }
        }
        /// <summary>
        /// Deletes every row whose place equals the argument, so duplicate names are all removed
        /// together; rowsnum counts them, and it is 0 when the name is absent.
        /// </summary>
        public transitinfo delplace(string place)
        {
            trinfo = new transitinfo();
            using (SqlConnection dbconn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand mycmd = dbconn.CreateCommand();
                mycmd.CommandType = System.Data.CommandType.Text;
                mycmd.CommandText = "DELETE ys_place where place=@place";
                mycmd.Parameters.AddWithValue("@place", place);

                try
                {
                    if (dbconn.State == System.Data.ConnectionState.Closed)
                    { dbconn.Open(); }
                    trinfo.rowsnum = mycmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (Exception ex)
                {
                    exlog.insexception("ys_placeDAO.cs delplace", ex.Message);
                    trinfo.strException = "删除地点异常。";
                    return trinfo;
                }
            }
        }
    }
}
