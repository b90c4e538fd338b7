/*
 * Keeps a single code value, stored as the cgid column of the cg_system table. getCgid returns the
 * stored value, ins adds a row, updat overwrites the column in every row, and selectconn counts
 * the rows, so 0 marks an empty table and -1 a failed query. Each method opens its own connection
 * from the decrypted "lsstring" connection string. Each one logs a database failure through
 * ls_exception rather than throwing it.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CG.DAL_SQL
{
    public class cg_systemDAO
    {
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();


        ls_exception exlog = new ls_exception();
        ls_configstring configstringDAO = new ls_configstring();

        #region 获取扫码编码
        public string getCgid()
        {
            // This placeholder is returned both when the table is empty and when the query fails,
            // so the caller gets the same string in either case.
            string cgid = "cg-0000-00-00-0000";
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter("select cgid from [cg_system] ", conn);
                System.Data.DataSet ds = new DataSet();
                try
                {

                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Only the first row is read, and with several rows and no ORDER BY, SQL
                        // Server does not guarantee which row comes first.
                        cgid = ds.Tables[0].Rows[0]["cgid"].ToString();
                    }
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_systemtDAO.cs getCgid", ex.Message);
                    return cgid;
                }
            }
            return cgid;
        }
        public void ins(string cgid)
        {
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = "INSERT INTO cg_system (cgid) VALUES (@cgid)";
                cmd.Parameters.AddWithValue("@cgid", cgid);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    // Errors are logged and swallowed, so the void return gives the caller no sign
                    // that the insert failed.
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_systemtDAO.cs ins", ex.Message);
                    return;
                }

            }
        }

        public void updat(string cgid)
        {
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // With no WHERE clause this sets cgid on every row. On an empty table it changes
                // nothing and raises no error, so a first value has to be written with ins.
                cmd.CommandText = "UPDATE cg_system SET cgid=@cgid";
                cmd.Parameters.AddWithValue("@cgid", cgid);

                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_systemtDAO.cs updat", ex.Message);
                    return;
                }


            }
        }
        public int selectconn()
        {
            // -1 survives only when the count fails, because COUNT(*) is never negative; for
            // example, an empty table returns 0.
            int exist = -1;
            using (SqlConnection conn = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = conn.CreateCommand();
                string sqlstr = "select count(*) from cg_system ";
                cmd.CommandText = sqlstr;
                cmd.CommandType = System.Data.CommandType.Text;
                try
                {
                    if (conn.State == System.Data.ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    exist = Convert.ToInt32(cmd.ExecuteScalar());
                }
                catch (Exception ex)
                {
                    exlog.insexception("cg_systemtDAO.cs selectconn", ex.Message);
                    return exist;
                }
            }
            return exist;
        }
        #endregion

    }
}
