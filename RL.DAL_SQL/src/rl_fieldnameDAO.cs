/*
 * Reads the whole rl_fieldname table in id order. The single method builds its connection from the
 * decrypted "lsstring" string and lets the adapter open and close it during Fill. On failure it
 * logs the error and leaves a fixed message in strException.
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
    public class rl_fieldnameDAO
    {
        /// <summary>
        /// dsinfo is created once per instance and reused, so after a failed call ds still holds
        /// the rows of the last successful one.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();

        /// <summary>
        /// Returns every field name in id order. A successful call resets the shared dsinfo's
        /// strException.
        /// </summary>
        public datasetinfo select_FieldName()
        {
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select  * from [rl_fieldname] Order by [id] ";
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
                    exlog.insexception("rl_fieldnameDAO.cs select_FieldName", err.Message);
                    dsinfo.strException = "查询字段名称异常。";
                }
            }
            return dsinfo;
        }

    }
}
