/*
 * Manages the measurement units kept in cg_unit: adding a unit, deleting it by its text, counting
 * rows that already hold a given text, and listing all units. Each method opens its own connection
 * from the "lsstring" entry passed through Decryplssting, runs one statement or query, and reports
 * the outcome in a transitinfo or datasetinfo. insUnit inserts whatever text it receives, so
 * selectconn is the check a caller can run before it. Exceptions are logged through ls_exception
 * and surfaced as a fixed strException text instead of being thrown.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using System.Data.Sql;

using GARTATRO.Model;
using GARTATRO.DAL_SQL;


namespace CG.DAL_SQL
{
    public class cg_unitDAO
    {
        /// <summary>
        /// Its cu() result is passed to Convert.ToInt32 in selectconn, and that is the only use of
        /// this field in the class.
        /// </summary>
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        /// <summary>
        /// Replaced by a new transitinfo at the start of insUnit, delUnit and selectconn, so each
        /// call returns a separate object.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
        GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
        /// 添加计量单位
        /// </summary>
        /// <param name="strUnit"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo insUnit(string strUnit)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            // The using block closes the connection on every exit, including the early return in
            // the catch.
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand() as SqlCommand;
                sqlcom.CommandType = CommandType.Text;
                sqlcom.CommandText = @"INSERT INTO cg_unit (unit) VALUES (@unit)";
                sqlcom.Parameters.AddWithValue("@unit", strUnit);
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    // rowsnum is 1 after a successful insert. The same text is not rejected here,
                    // so two calls with one unit add two rows unless the table itself forbids it.
                    trinfo.rowsnum = sqlcom.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    this.exlog.insexception("cg_unitDAO.cs insUnit", err.Message);
                    trinfo.strException = "添加计量单位异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 删除计量单位
        /// </summary>
        /// <param name="strUnit"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo delUnit(string strUnit)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand() as SqlCommand;
                sqlcom.CommandType = CommandType.Text;

                // Deletes by unit text rather than by id, so every row holding that text is
                // removed. For example, if selectconn reported 2 for a unit, rowsnum becomes 2
                // here.
                sqlcom.CommandText = "DELETE cg_unit where unit=@strUnit";
                sqlcom.Parameters.AddWithValue("@strUnit", strUnit);
               
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }
                    // An unknown unit leaves rowsnum at 0, with no strException set.
                    trinfo.rowsnum = sqlcom.ExecuteNonQuery();
                }
                catch (Exception err)
                {
                    this.exlog.insexception("cg_unitDAO.cs delUnit", err.Message);
                    trinfo.strException = "删除计量单位异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        
        /// <summary>
        /// 验证计量单位唯一性
        /// </summary>
        /// <param name="strUnit"></param>
        /// <returns></returns>
        public GARTATRO.Model.transitinfo selectconn(string strUnit)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand sqlcom = sqlcon.CreateCommand() as SqlCommand;
                // count(*) always returns exactly one row, so ExecuteScalar yields a number even
                // when nothing matches. A result of 0 means the unit is not yet stored, and 1 or
                // more means it already is.
                sqlcom.CommandText = @"select count(*) from cg_unit where unit=@strUnit";
                sqlcom.Parameters.AddWithValue("@strUnit", strUnit);
                // Setting CommandType after CommandText is harmless, because nothing is sent until
                // ExecuteScalar runs.
                sqlcom.CommandType = CommandType.Text;
                try
                {
                    if (sqlcon.State == ConnectionState.Closed)
                    {
                        sqlcon.Open();
                    }

                    // The scalar count is converted to int and stored in rowscount, whereas
                    // insUnit and delUnit write rowsnum.
                    trinfo.rowscount = Convert.ToInt32(sqlcom.ExecuteScalar(), mg.cu());
                }
                catch (Exception err)
                {
                    this.exlog.insexception("cg_unitDAO.cs selectconn", err.Message);
                    trinfo.strException = "查询计量单位异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// 查询计量单位
        /// </summary>
        /// <returns></returns>
        public GARTATRO.Model.datasetinfo selectUnit()
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection sqlcon = new SqlConnection(configstringDAO.Decryplssting(ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // This constructor builds the SelectCommand on sqlcon, and Fill opens and closes
                // the connection. Only the unit column is returned, ordered by id.
                SqlDataAdapter sqlda = new SqlDataAdapter(@"select unit from [cg_unit]  Order by id", sqlcon);
                DataSet ds = new DataSet();
                try
                {
                    sqlda.Fill(ds);
                    // With an empty table, ds still holds one table with zero rows.
                    dsinfo.ds = ds;
                }
                catch (Exception err)
                {
                    this.exlog.insexception("cg_unitDAO.cs selectUnit", err.Message);
                    dsinfo.strException = "查询计量单位异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
