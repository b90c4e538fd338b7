/*
 * Reads the entire rl_fieldname table, ordered by ascending id, through a single Select method.
 * Each call opens its own connection from the decrypted connection string. On failure it logs the
 * exception message and sets a fixed StrException message instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace RL.DAL_SQL
{
    public class RLFieldNameDAO
    {
        /// <summary>
        /// This single instance is returned by every Select call. A successful call resets
        /// StrException to its default value.
        /// </summary>
        private readonly DataSetInfo dsinfo = new DataSetInfo(); 

        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

         

        /// <summary>
        /// 查询现在有的
        /// </summary>
        public DataSetInfo Select()
        {
            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand Cmd = conn.CreateCommand();
                Cmd.CommandText = "select  * from [rl_fieldname] Order by [id] ";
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
                    exlog.InsException("rl_fieldnameDAO.cs select_FieldName", r.Message); 
                    // The Ds from the previous successful call remains on the shared object, so
                    // StrException must be checked first.
                    dsinfo.StrException = "查询字段名称异常。";
                    return dsinfo;
                }
            }
        }
    }
}
