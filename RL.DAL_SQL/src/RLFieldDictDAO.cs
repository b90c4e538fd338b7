/*
 * Reads and maintains entries in the rl_fielddict table, where each entry has its own id and pairs
 * a fieldid and a heigherlevelid with an item text in fielditems. Lookups go by the fieldid and
 * heigherlevelid pair, by the full triple, or by id. Ins itself runs no duplicate check, while
 * SelectFieldrows reports how many copies of a triple already exist. Each method opens its own
 * connection from the decrypted connection string and catches every exception. It logs the
 * exception and returns an empty id or a fixed StrException message instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace RL.DAL_SQL
{
    public class RLFieldDictDAO
    {
        private readonly Mg mg = new Mg();
        /// <summary>
        /// Replaced by a new instance in every method that returns TransitInfo, so each such result
        /// is independent of later calls.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Unlike the other DAOs, this instance is never replaced. Every query returns the same
        /// object, so a later call overwrites the Ds and StrException an earlier caller still
        /// holds. A successful query resets StrException to its initial value.
        /// </summary>
        private readonly DataSetInfo dsinfo = new DataSetInfo();

        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();


        /// <summary>
        /// 查询现在有的字段名称
        /// </summary>
        public DataSetInfo SelectFieldName(string strFieldid, string strHeigherlevelid)
        {
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = conn.CreateCommand();
                // Returns all items under one fieldid and heigherlevelid pair in ascending id
                // order. An unknown pair gives an empty table.
                Cmd.CommandText = "select  * from [rl_fielddict] where fieldid=@fieldid AND heigherlevelid=@heigherlevelid Order by [id] ";
                Cmd.Parameters.AddWithValue("@fieldid", strFieldid);
                Cmd.Parameters.AddWithValue("@heigherlevelid", strHeigherlevelid);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = Cmd;
                try
                {
                    da.Fill(ds);

                    dsinfo.Ds = ds;
                    // Copies the default value from a throwaway instance, so an error text left on
                    // the shared dsinfo by an earlier failure does not remain after this success.
                    dsinfo.StrException = new DataSetInfo().StrException;

                    return dsinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("RLFieldDictDAO.cs SelectFieldName", r.Message); 
                    // On failure the Ds from the previous successful call stays on the shared
                    // object, so callers must check StrException rather than rely on Ds.
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// 查询数据  获取ID
        /// </summary>
        public string GetDictId(string strFieldid, string strFielditems, string strHeigherlevelid)
        {
            string strback = "";
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = conn.CreateCommand();
                // Identifies an entry by the full triple. If several rows match, ExecuteScalar
                // takes the id of whichever row the server returns first, since there is no ORDER
                // BY.
                Cmd.CommandText = "select id from [rl_fielddict] where fieldid=@fieldid AND fielditems=@fielditems AND heigherlevelid =@heigherlevelid";
                Cmd.Parameters.AddWithValue("@fieldid", strFieldid);
                Cmd.Parameters.AddWithValue("@fielditems", strFielditems);
                Cmd.Parameters.AddWithValue("@heigherlevelid", strHeigherlevelid);


                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }

                    // ExecuteScalar gives null when no row matches and DBNull when the id column
                    // is NULL. DBNull turns into an empty string, which the whitespace check
                    // rejects, so both cases return an empty string.
                    object obj = Cmd.ExecuteScalar();

                    if (obj != null)
                    {
                        if (!string.IsNullOrWhiteSpace(obj.ToString()))
                        {
                            strback = obj.ToString();
                        }
                    }

                    return strback;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("RLFieldDictDAO.cs GetDictId", r.Message); 
                    // An error also returns an empty string, so callers cannot tell a failed query
                    // from a missing entry.
                    return "";
                }


            }
        }

        /// <summary>
        /// 查询现在有的
        /// </summary>
        public DataSetInfo SelectDictFieldItems(string strId)
        {
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = conn.CreateCommand();
                // Fetches one entry by id and writes it into the same shared dsinfo that
                // SelectFieldName uses.
                Cmd.CommandText = "select  * from [rl_fielddict] where id=@id ";
                Cmd.Parameters.AddWithValue("@id", strId);

                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                da.SelectCommand = Cmd;
                try
                {
                    da.Fill(ds);

                    dsinfo.Ds = ds;
                    dsinfo.StrException = new DataSetInfo().StrException;

                    return dsinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("RLFieldDictDAO.cs SelectDictFieldItems", r.Message); 
                    dsinfo.StrException = "查询数据异常。";
                    return dsinfo;
                }
            }
        }

        /// <summary>
        /// Adds one entry; CommandType is left at its default of Text. This method does not look
        /// for an existing copy of the triple, whereas SelectFieldrows reports how many already
        /// exist.
        /// </summary>
        public TransitInfo Ins(string strFieldid, string strFielditems, string strHeigherlevelid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = conn.CreateCommand();
                Cmd.CommandText = "INSERT INTO rl_fielddict([fieldid],[fielditems],[heigherlevelid]) VALUES (@fieldid,@fielditems,@heigherlevelid)";
                Cmd.Parameters.AddWithValue("@fieldid", strFieldid);
                Cmd.Parameters.AddWithValue("@fielditems", strFielditems);
                Cmd.Parameters.AddWithValue("@heigherlevelid", strHeigherlevelid);

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // SuccessRows receives 1 for a completed insert.
                    trinfo.SuccessRows = Cmd.ExecuteNonQuery();

                    return trinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("RLFieldDictDAO.cs Ins", r.Message); 
                    trinfo.StrException = "添加数据异常。";
                    return trinfo;
                }
            }
        }

        ///<summary>
        /// 查询     
        ///</summary> 
        public TransitInfo SelectFieldrows(string strFieldid, string strFielditems, string strHeigherlevelid)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = conn.CreateCommand();
                // Counts rows with exactly this triple, using the same filter as GetDictId. A
                // count of 2 therefore means GetDictId's answer depends on row order.
                Cmd.CommandText = "select count(*) from rl_fielddict where  [fieldid]=@fieldid AND [fielditems]=@fielditems AND [heigherlevelid]=@heigherlevelid";
                Cmd.Parameters.AddWithValue("@fieldid", strFieldid);
                Cmd.Parameters.AddWithValue("@fielditems", strFielditems);
                Cmd.Parameters.AddWithValue("@heigherlevelid", strHeigherlevelid);


                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // COUNT(*) without grouping returns one row, so ExecuteScalar yields a number
                    // here. That number, 0 when nothing matches, goes into RowsCount.
                    trinfo.RowsCount = Convert.ToInt32(Cmd.ExecuteScalar(), mg.Cu());
                    return trinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("RLFieldDictDAO.cs SelectFieldrows", r.Message); 
                    trinfo.StrException = "查询数据异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        public TransitInfo Del(string strId)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = conn.CreateCommand();
                Cmd.CommandType = CommandType.Text;
                // Deletes one entry by id and leaves other entries that share its fieldid or
                // heigherlevelid in place.
                Cmd.CommandText = "DELETE rl_fielddict WHERE id=@id";
                Cmd.Parameters.AddWithValue("@id", strId);


                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // The affected-row count goes into RowsCount here, whereas Ins uses
                    // SuccessRows, so callers of Del and Up read a different property. The count
                    // is 1 when the id existed and 0 otherwise.
                    trinfo.RowsCount = Cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("RLFieldDictDAO.cs Del", r.Message); 
                    trinfo.StrException = "删除数据异常。";
                    return trinfo;
                }
            }
        }

        /// <summary>
        ///  修改      
        /// </summary>
        public TransitInfo Up(string Id, string FieldName)
        {
            trinfo = new TransitInfo();
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = conn.CreateCommand();
                Cmd.CommandType = CommandType.Text;
                // Changes only the item text of one entry. fieldid and heigherlevelid stay as they
                // were, so the new text can duplicate an existing triple.
                Cmd.CommandText = "UPDATE rl_fielddict SET fielditems=@fielditems WHERE id=@id";
                Cmd.Parameters.AddWithValue("@id", Id);
                Cmd.Parameters.AddWithValue("@fielditems", FieldName);


                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // RowsCount is 0 when no entry has this id.
                    trinfo.RowsCount = Cmd.ExecuteNonQuery();
                    return trinfo;
                }
                catch (System.Exception r)
                {
                    exlog.InsException("RLFieldDictDAO.cs Up", r.Message); 
                    trinfo.StrException = "更新数据异常。";
                    return trinfo;
                }
            }
        }
    }
}
