/*
 * Manages rows of the zb_agencychecker table, each linking a staff id and staff name to an agency
 * code under a role, with operations to insert, test for existence, delete by id and list. Every
 * method opens its own SqlConnection from the string returned by
 * configstringDAO.DecryptLsString(), runs one parameterized command, and disposes the connection
 * when its using block ends. Errors inside the try blocks are caught and logged through
 * exlog.InsException with a file-and-method tag. The caller sees a failure either as StrException
 * on the returned TransitInfo or DataSetInfo, or as a plain false. SelectRole and SelectDisStaff
 * build their WHERE clause by appending fixed text fragments, which are left out when an argument
 * equals a sentinel literal, so only constant text and parameters reach the SQL.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
namespace RENRERA.DAL_SQL
{
    public class ZBAgencyCheckerDAO
    {
        /// <summary>
        /// Each call to Ins or Del replaces this field with a new TransitInfo, so every call
        /// returns its own result object and the initializer value is never handed out.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        /// <summary>
        /// The SelectRole overloads and SelectDisStaff replace this field with a new DataSetInfo at
        /// the start of each call, so Ds and StrException never carry over from an earlier query.
        /// </summary>
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        /// <summary>
        /// Every catch block in the class logs through this one logger, passing a file-and-method
        /// tag and only the exception message.
        /// </summary>
        private readonly GARTATRO.DAL_SQL.LSExceptionDAO exlog = new GARTATRO.DAL_SQL.LSExceptionDAO();
        private readonly GARTATRO.DAL_SQL.LSConfigStringDAO configstringDAO = new GARTATRO.DAL_SQL.LSConfigStringDAO();
        /// <summary>
        /// Inserts one assignment row and puts the affected-row count, normally 1, in SuccessRows.
        /// It does no duplicate check of its own; ExistStaff with the same staff id, agency code
        /// and role reports whether such a row already exists.
        /// </summary>
        public GARTATRO.Model.TransitInfo Ins(string StaffId, string StaffName, string AgencyCode, string Role)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "INSERT INTO zb_agencychecker (staffid,staffname,agencycode,role) VALUES (@staffid,@staffname,@agencycode,@role)";
                myCommand.Parameters.AddWithValue("@staffid", StaffId);
                myCommand.Parameters.AddWithValue("@staffname", StaffName);
                myCommand.Parameters.AddWithValue("@agencycode", AgencyCode);
                myCommand.Parameters.AddWithValue("@role", Role);
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    // ExecuteNonQuery returns the number of rows inserted. If it throws, this
                    // assignment is skipped and SuccessRows keeps whatever a new TransitInfo
                    // holds.
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so the caller learns of the
                    // failure only through StrException on the returned object.
                    exlog.InsException("ZBAgencyCheckerDAO.cs Ins", ex.Message);
                    trinfo.StrException = "插入预算单位审核人异常";
                    return trinfo;
                }
            }
            return trinfo;
        }
        /// <summary>
        /// Returns true when at least one row matches the staff id, agency code and role together.
        /// It returns false when there is no match and also on any database error, because the
        /// catch leaves Isture at its initial false.
        /// </summary>
        public bool ExistStaff(string StaffId,string AgencyCode,string Role)
        {
            bool Isture = false;
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandText = "select count(*) from zb_agencychecker where staffid=@staffid AND agencycode=@agencycode AND role=@role";
                myCommand.Parameters.AddWithValue("@staffid", StaffId);
                myCommand.Parameters.AddWithValue("@agencycode", AgencyCode);
                myCommand.Parameters.AddWithValue("@role", Role);
                myCommand.CommandType = CommandType.Text;
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    //执行
                    object result = myCommand.ExecuteScalar();
                    // COUNT(*) without GROUP BY yields exactly one row, so on success result is
                    // the count itself; a count of 0 leaves Isture false.
                    if (result != null && Convert.ToInt16(result) > 0)
                    {
                        Isture = true;
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBAgencyCheckerDAO.cs ExistStaff", ex.Message);
                }
            }//usingsqlconn
            return Isture;
        }
        /// <summary>
        /// Checks whether the staff id holds any assignment, optionally limited to one role. A
        /// null, empty or whitespace Role drops the role filter: for example, ExistStaff("S1", "")
        /// counts every row for S1 whatever its role.
        /// </summary>
        public bool ExistStaff(string StaffId, string Role)
        {
            string StrRole = string.Empty;
            if (!string.IsNullOrWhiteSpace(Role))
            {
                StrRole = " AND role=@role ";
            }
            bool Isture = false;
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandText = "select count(*) from zb_agencychecker where staffid=@staffid " + StrRole;
                myCommand.Parameters.AddWithValue("@staffid", StaffId);
                // @role is added even when StrRole is empty, and the text then never references
                // it. A null Role is sent as DBNull.Value so the parameter carries a database null
                // instead of having no value.
                myCommand.Parameters.AddWithValue("@role", (object)Role ?? DBNull.Value);
                myCommand.CommandType = CommandType.Text;
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    //执行
                    object result = myCommand.ExecuteScalar();
                    if (result != null && Convert.ToInt16(result) > 0)
                    {
                        Isture = true;
                    }
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBAgencyCheckerDAO.cs ExistStaff", ex.Message);
                }
            }//usingsqlconn
            return Isture;
        }
        /// <summary>
        /// Deletes by the row's id column, not by staff, agency or role. SuccessRows is 0 when no
        /// row has that id.
        /// </summary>
        public GARTATRO.Model.TransitInfo Del(string Id)
        {
            trinfo = new GARTATRO.Model.TransitInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = "DELETE zb_agencychecker where id=@id";
                myCommand.Parameters.AddWithValue("@id", Id);
                try
                {
                    if (myConnection.State == ConnectionState.Closed)
                    {
                        myConnection.Open();
                    }
                    trinfo.SuccessRows = myCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBAgencyCheckerDAO.cs Del", ex.Message);
                    trinfo.StrException = "删除预算单位审核异常。";
                    return trinfo;
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Lists the assignments for one role, joined with the agency name and ordered by agency
        /// code. StaffId and Agency each add a filter unless they equal the sentinel literal. For
        /// example, Role R, Agency set to the sentinel and StaffId S1 returns all of S1's R rows
        /// across every agency.
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectRole(string Role, string Agency, string StaffId)
        {
            string StrStaffId = string.Empty;
            string StrAgency = string.Empty;
            if (!string.Equals(StaffId, "所有", StringComparison.Ordinal))
            {
                StrStaffId = " AND zb_agencychecker.staffid=@staffid ";
            }
            if (!string.Equals(Agency, "所有", StringComparison.Ordinal))
            {
                StrAgency = " AND zb_agencychecker.agencycode=@agencycode ";
            }
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // The LEFT JOIN keeps assignments whose agency code has no zb_agency row, and for
                // those rows the name column is NULL.
                myCommand.CommandText = @"select zb_agencychecker.*,zb_agency.name 
                    from [zb_agencychecker] 
                    left join zb_agency ON zb_agencychecker.agencycode=zb_agency.code 
                    WHERE zb_agencychecker.role=@role " + StrStaffId + StrAgency + "Order by zb_agencychecker.agencycode";
                myCommand.Parameters.AddWithValue("@role", Role);
                // Both optional parameters are always added; when their fragment was left out, the
                // command text simply does not use them.
                myCommand.Parameters.AddWithValue("@staffid", StaffId);
                myCommand.Parameters.AddWithValue("@agencycode", Agency);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = myCommand };
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself when the connection is closed,
                    // which is why this method has no explicit Open.
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBAgencyCheckerDAO.cs SelectRole", ex.Message);
                    dsinfo.StrException = "查询预算单位分配表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        /// <summary>
        /// Runs the same join as the three-argument overload but always applies the staff filter
        /// and never filters by agency. A sentinel StaffId is therefore compared literally here
        /// instead of widening the search.
        /// </summary>
        public GARTATRO.Model.DataSetInfo SelectRole(string Role, string StaffId)
        {
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                myCommand.CommandText = @"select zb_agencychecker.*,zb_agency.name 
                    from [zb_agencychecker] 
                    left join zb_agency ON zb_agencychecker.agencycode=zb_agency.code 
                    WHERE zb_agencychecker.role=@role AND zb_agencychecker.staffid=@staffid Order by zb_agencychecker.agencycode";
                myCommand.Parameters.AddWithValue("@role", Role);
                myCommand.Parameters.AddWithValue("@staffid", StaffId);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = myCommand };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBAgencyCheckerDAO.cs SelectRole", ex.Message);
                    dsinfo.StrException = "查询预算单位分配表异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
        //获取已经定义的审核人
        public GARTATRO.Model.DataSetInfo SelectDisStaff(string Role)
        {
            // Returns each distinct staff id and staff name pair, filtered to one role unless Role
            // equals the sentinel literal. A person whose name differs between rows appears once
            // for each distinct name.
            string StrTable = string.Empty;
            if (!string.Equals(Role, "所有", StringComparison.Ordinal))
            {
                StrTable = " WHERE role=@role ";
            }
            dsinfo = new GARTATRO.Model.DataSetInfo();
            using (SqlConnection myConnection = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandType = CommandType.Text;
                // DISTINCT over staffid and staffname folds a person's many agency assignments
                // into a single row, ordered by staff id.
                myCommand.CommandText = "select distinct staffid,staffname from [zb_agencychecker] " + StrTable+" Order by staffid";
                 myCommand.Parameters.AddWithValue("@role", Role);
                SqlDataAdapter da = new SqlDataAdapter { SelectCommand = myCommand };
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.Ds = ds;
                }
                catch (Exception ex)
                {
                    exlog.InsException("ZBAgencyCheckerDAO.cs SelectDisStaff", ex.Message);
                    dsinfo.StrException = "查询审核人员异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }
    }
}
