/*
 * Reads and maintains rl_fielddict, a table of item texts grouped by fieldid and heigherlevelid,
 * so that the items of one field under one parent can be listed, looked up by text, counted,
 * added, renamed and deleted. Each method opens its own connection from the decrypted "lsstring"
 * string and runs one parameterized statement. Failures are logged through exlog and reported as a
 * fixed text in strException, except in GetDictId, which returns "" instead. ins_fielddict adds a
 * row without checking for an existing one; selectFieldrows counts rows with the same three
 * values, so a caller can test for a duplicate first.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace RL.DAL_SQL
{
    public class rl_fielddictDAO
    {
        mg mg = new mg();
        /// <summary>
        /// Unlike dsinfo below, trinfo is replaced at the start of each write or count method, so
        /// every call returns a fresh object.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        /// <summary>
        /// dsinfo is built once per instance and never replaced. A failed query after a successful
        /// one returns the old ds together with the new strException; a successful query resets
        /// strException.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// Returns the items of one field under one parent id, in id order; an unmatched pair gives
        /// a table with zero rows.
        /// </summary>
        public datasetinfo select_FieldName(string strFieldid, string strHeigherlevelid)
        {
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select  * from [rl_fielddict] where fieldid=@fieldid AND heigherlevelid=@heigherlevelid Order by [id] ";
                cmd.Parameters.AddWithValue("@fieldid", strFieldid);
                cmd.Parameters.AddWithValue("@heigherlevelid", strHeigherlevelid);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                    // Clearing strException is needed because dsinfo is reused; without it, an
                    // error from an earlier call would stay attached to this successful result.
                    dsinfo.strException = null;
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_fielddictDAO.cs select_FieldName", err.Message);
                    dsinfo.strException = "查询数据异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Returns as a string the id of the item whose text is strFielditems under the given field
        /// and parent. When nothing matches, ExecuteScalar returns null, ToString throws, and the
        /// catch returns "", which also writes an exlog entry. So "" means either no match or a
        /// database failure. If several rows match, the id comes from the first row returned, and
        /// there is no ORDER BY to fix which row that is.
        /// </summary>
        public string GetDictId(string strFieldid, string strFielditems, string strHeigherlevelid)
        {
            string strRetu = "";
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select id from [rl_fielddict] where fieldid=@fieldid AND fielditems=@fielditems AND heigherlevelid =@heigherlevelid";
                cmd.Parameters.AddWithValue("@fieldid", strFieldid);
                cmd.Parameters.AddWithValue("@fielditems", strFielditems);
                cmd.Parameters.AddWithValue("@heigherlevelid", strHeigherlevelid);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    strRetu = cmd.ExecuteScalar().ToString();
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_fielddictDAO.cs GetDictId", err.Message);
                    return "";
                }
            }
            return strRetu;
        }

        /// <summary>
        /// Fetches one dictionary row by id into the shared dsinfo; an unknown id gives zero rows
        /// and also clears strException.
        /// </summary>
        public datasetinfo select_dictfielditems(string strId)
        {
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select  * from [rl_fielddict] where id=@id ";
                cmd.Parameters.AddWithValue("@id", strId);
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();
                da.SelectCommand = cmd;
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                    dsinfo.strException = null;
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_fielddictDAO.cs select_dictfielditems", err.Message);
                    dsinfo.strException = "查询数据异常。";
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Adds an item without any duplicate check. On success rowscount holds the number of rows
        /// inserted; on failure it stays unset and strException is filled.
        /// </summary>
        public transitinfo ins_fielddict(string strFieldid, string strFielditems, string strHeigherlevelid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "INSERT INTO rl_fielddict([fieldid],[fielditems],[heigherlevelid]) VALUES (@fieldid,@fielditems,@heigherlevelid)";
                cmd.Parameters.AddWithValue("@fieldid", strFieldid);
                cmd.Parameters.AddWithValue("@fielditems", strFielditems);
                cmd.Parameters.AddWithValue("@heigherlevelid", strHeigherlevelid);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_fielddictDAO.cs ins_fielddict", err.Message);
                    trinfo.strException = "添加数据异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Counts the rows with this exact field, item text and parent, and puts the count in
        /// rowscount. For example, it is 0 before an item exists and 1 after ins_fielddict has
        /// added it once. On failure rowscount stays unset.
        /// </summary>
        public transitinfo selectFieldrows(string strFieldid, string strFielditems, string strHeigherlevelid)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from rl_fielddict where  [fieldid]=@fieldid AND [fielditems]=@fielditems AND [heigherlevelid]=@heigherlevelid";
                cmd.Parameters.AddWithValue("@fieldid", strFieldid);
                cmd.Parameters.AddWithValue("@fielditems", strFielditems);
                cmd.Parameters.AddWithValue("@heigherlevelid", strHeigherlevelid);
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // COUNT(*) always yields one row, so ExecuteScalar returns a value here even
                    // when no row matches.
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar(), mg.cu());
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_fielddictDAO.cs selectFieldrows", err.Message);
                    trinfo.strException = "查询数据异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Deletes one item by id; rowscount is 0 when the id is unknown.
        /// </summary>
        public transitinfo delField_id(string strId)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE rl_fielddict WHERE id=@id";
                cmd.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_fielddictDAO.cs delField_id", err.Message);
                    trinfo.strException = "删除数据异常。";
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Renames one item by id. Its fieldid and heigherlevelid stay the same, so the item stays
        /// in its group, and other tables keep pointing to the same id.
        /// </summary>
        public transitinfo updateField(string strId, string strFieldName)
        {
            trinfo = new transitinfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE rl_fielddict SET fielditems=@fielditems WHERE id=@id";
                cmd.Parameters.AddWithValue("@id", strId);
                cmd.Parameters.AddWithValue("@fielditems", strFieldName);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    exlog.insexception("rl_fielddictDAO.cs updateField", err.Message);
                    trinfo.strException = "更新数据异常。";
                }
            }
            return trinfo;
        }
    }
}
