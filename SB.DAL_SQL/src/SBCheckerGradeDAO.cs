/*
 * Maintains the sb_checkergrade table, which pairs a staff number and name with a checker grade.
 * Each method gets the connection string from configstringDAO and works on its own SqlConnection
 * inside a using block. Exceptions raised during execution are logged through exlog rather than
 * thrown. Insert and delete return a TransitInfo carrying either the rows affected or an error
 * text. The listing returns every row in a DataSetInfo, ordered by id.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SB.DAL_SQL
{
    public class SBCheckerGradeDAO
    {
        /// <summary>
        /// Each write method reassigns this before use, so results from earlier calls on this
        /// instance do not carry over.
        /// </summary>
        GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();

        //插入盘点管理者
        public GARTATRO.Model.TransitInfo InsCheckerGrade(string strStaffnumber, string strStaffname, string strCheckergrade)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // No existence check comes before this insert. Whether a second row with the same
                // staffnumber is accepted depends on the table's own constraints.
                sqlcmd.CommandText = "INSERT INTO sb_checkergrade (staffnumber,staffname,checkergrade) VALUES (@staffnumber,@staffname,@checkergrade)";
                sqlcmd.Parameters.AddWithValue("@staffnumber", strStaffnumber);
                sqlcmd.Parameters.AddWithValue("@staffname", strStaffname);
                sqlcmd.Parameters.AddWithValue("@checkergrade", strCheckergrade);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBCheckerGradeDAO.cs InsCheckerGrade", ex.Message);
                    trinfo.StrException = "添加管理等级异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        //删除盘点管理者
        public GARTATRO.Model.TransitInfo DelCheckerGrade(string strStaffnumber)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                SqlCommand sqlcmd = sqlconn.CreateCommand();
                sqlcmd.CommandType = CommandType.Text;
                // Removes every row with this staffnumber. If the same staff number was inserted
                // twice, both rows go and SuccessRows reports 2.
                sqlcmd.CommandText = "DELETE sb_checkergrade where staffnumber=@staffnumber";
                sqlcmd.Parameters.AddWithValue("@staffnumber", strStaffnumber);

                try
                {
                    if (sqlconn.State == ConnectionState.Closed) sqlconn.Open();
                    trinfo.SuccessRows = sqlcmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBCheckerGradeDAO.cs DelCheckerGrade", ex.Message);
                    trinfo.StrException = "删除管理等级异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }
        //查询管理者等级
        public GARTATRO.Model.DataSetInfo GetCheckerGrade()
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            string strsqlconn = configstringDAO.DecryptLsString();
            using (SqlConnection sqlconn = new SqlConnection(strsqlconn))
            {
                // Fill opens and closes the connection on its own, and rows come back ordered by
                // id.
                SqlDataAdapter da = new SqlDataAdapter("select * from [sb_checkergrade]  Order by id", sqlconn);
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    // Ds is assigned only on success. On failure StrException carries the message
                    // instead.
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("SBCheckerGradeDAO.cs GetCheckerGrade", ex.Message);
                    dsinfo.StrException = "查询管理等级异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
