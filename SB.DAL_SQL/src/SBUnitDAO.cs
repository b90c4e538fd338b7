/*
 * Maintains the list of measurement units in sb_unit. Ins adds a unit name, Del removes rows by
 * name, and Get returns all names ordered by id. Each call opens its own connection from
 * configstringDAO.DecryptLsString(). Failures are logged through exlog and signalled through
 * StrException instead of being thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SB.DAL_SQL
{
    /// <summary>
    /// 计量单位DAO
    /// </summary>
    public class SBUnitDAO
    {
        /// <summary>
        /// Result holder for Ins and Del, replaced with a new instance at the start of each.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// Result holder for Get, replaced with a new instance on each call.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        /// <summary>
        /// 添加计量单位设置
        /// </summary>
        /// <param name="strUnit"></param>
        /// <returns></returns>
        #region 添加计量单位设置
        public GARTATRO.Model.TransitInfo Ins(string strUnit)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connect.CreateCommand();
                command.CommandType = CommandType.Text;
                // No existence check is made first. Inserting a name already present either adds a
                // second row or fails on a table constraint, and such a failure is reported
                // through StrException.
                command.CommandText = "INSERT INTO sb_unit (unit) VALUES (@unit)";
                command.Parameters.AddWithValue("@unit", strUnit);

                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // The logged label "insUnit" differs from the method name, so search the log
                    // for that text.
                    exlog.InsException("SBUnitDAO.cs insUnit", e.Message);
                    trinfo.StrException = "添加计量单位异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        #endregion

        #region 删除计量单位设置
        public GARTATRO.Model.TransitInfo Del(string strUnit)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection connect = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand command = connect.CreateCommand();
                command.CommandType = CommandType.Text;
                // Removes every row whose unit equals the name, so any duplicates are removed
                // together. SuccessRows of 0 means no such unit existed, and this is not treated
                // as an error.
                command.CommandText = "DELETE sb_unit where unit=@strUnit";
                command.Parameters.AddWithValue("@strUnit", strUnit);

                try
                {
                    if (connect.State == ConnectionState.Closed)
                    {
                        connect.Open();
                    }
                    trinfo.SuccessRows = command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // The logged label here is "delUnit".
                    exlog.InsException("SBUnitDAO.cs delUnit", e.Message);
                    trinfo.StrException = "删除计量单位异常。";
                    return trinfo;
                }
            }

            return trinfo;
        }
        #endregion

        /// <summary>
        /// 查询所有计量单位
        /// </summary>
        /// <returns></returns>
        #region 查询所有计量单位
        public GARTATRO.Model.DataSetInfo Get()
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection connection = new SqlConnection(configstringDAO.DecryptLsString()))
            {

                // Only the unit column is returned, ordered by id. Fill places it in the DataSet's
                // first table and opens and closes the connection itself.
                SqlDataAdapter da = new SqlDataAdapter("select unit from [sb_unit]  Order by id", connection);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);

                    dsinfo.Ds = ds;
                }
                catch (Exception e)
                {
                    exlog.InsException("SBUnitDAO.cs selectUnit", e.Message);
                    // On failure Ds is not assigned, so callers should check StrException before
                    // reading it.
                    dsinfo.StrException = "查询计量单位异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        #endregion
    }
}
