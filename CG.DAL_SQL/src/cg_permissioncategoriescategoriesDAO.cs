/*
 * Reads and writes rows of the cg_permissioncategories table in SQL Server, where each row ties a
 * staff id, staff name, category id, rank and role together. Every method builds its own
 * SqlConnection from the "lsstring" connection string after passing it through
 * configstringDAO.Decryplssting. It runs one parameterized statement and disposes the connection
 * when its using block ends. Insert, delete and check methods report through a transitinfo, and
 * list methods through a datasetinfo holding a filled DataSet. On any exception the message is
 * logged with exlog.insexception, strException gets a fixed text and the method returns at once,
 * so callers must inspect strException rather than catch.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
namespace CG.DAL_SQL
{
   public class cg_permissioncategoriescategoriesDAO
   {
       /// <summary>
       /// Replaced by a fresh transitinfo at the start of every insert, delete and check, so an
       /// object returned earlier is not changed by later calls on the same instance.
       /// </summary>
       GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
       /// <summary>
       /// Likewise replaced at the start of each list method before the DataSet is attached.
       /// </summary>
       GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
       GARTATRO.DAL_SQL.ls_exception exlog = new GARTATRO.DAL_SQL.ls_exception();
       /// <summary>
       /// Supplies Decryplssting, which is applied to the configured connection string before each
       /// connection is built.
       /// </summary>
       GARTATRO.DAL_SQL.ls_configstring configstringDAO = new GARTATRO.DAL_SQL.ls_configstring();
        /// <summary>
       /// 类别权限分配分类
        /// </summary>
       public GARTATRO.Model.transitinfo insPermissioncategories(string strStaffid, string strStaff, string strCategoriesid, string strRank, string strRole)
        {

            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection cnn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = cnn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // All five values are bound as parameters; this statement does not set id.
                cmd.CommandText = "INSERT INTO cg_permissioncategories (staffid,staff,categoriesid,rank,role) VALUES (@staffid,@staff,@categoriesid,@rank,@role)";

                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@staff", strStaff);
                cmd.Parameters.AddWithValue("@categoriesid", strCategoriesid);
                cmd.Parameters.AddWithValue("@rank", strRank);
                cmd.Parameters.AddWithValue("@role", strRole);

                try
                {
                    // A connection created just above is always Closed, so this opens it every
                    // time.
                    if (cnn.State == System.Data.ConnectionState.Closed) cnn.Open();

                    // ExecuteNonQuery returns the number of inserted rows, 1 for a successful
                    // single-row insert; rowscount keeps its default when the insert throws.
                    trinfo.rowscount = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // The label names the method so the log entry can be traced; the caller only
                    // sees the fixed text in strException.
                    exlog.insexception("cg_permissioncategoriesDAO.cs insPermissioncategories", e.Message);
                    trinfo.strException = "插入类别权限异常。";
                    return trinfo;

                }


            }

            return trinfo;
        }


        //删除 人员权限
        public GARTATRO.Model.transitinfo delPermissioncategories(string strId)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection cnn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {

                SqlCommand cmd = cnn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                // Deletes by id only; an id that matches nothing gives a count of 0 without an
                // error.
                cmd.CommandText = "DELETE cg_permissioncategories where id=@id";

                cmd.Parameters.AddWithValue("@id", strId);

                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed) cnn.Open();

                    // The deleted-row count goes to rowsnum, not rowscount as in the insert, so
                    // callers of this method must read rowsnum.
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs delPermissioncategories", e.Message);
                    trinfo.strException = "删除权限异常。";
                    return trinfo;

                }


            }


            return trinfo;
        }


        //检查 权限记录 
        public GARTATRO.Model.transitinfo selectconn(string strStaffid, string strCategoriesid, string strRole,string strRank)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection cnn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cnn.CreateCommand();
                
                // A row counts as a clash when it shares the role, matches either the staff id or
                // the rank, has the given category or the 'all' category, and its rank is not
                // '10'. For example, staffid "S1", rank "3", role "r" and category "C2" are
                // matched by a row with staff "S9", rank "3", role "r" and category "all".
                cmd.CommandText = "select count(*) from cg_permissioncategories where (staffid=@staffid OR rank=@rank) AND role=@role AND (categoriesid=@categoriesid OR categoriesid='all')  AND rank<>'10'  ";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);
                cmd.Parameters.AddWithValue("@categoriesid", strCategoriesid);
                cmd.Parameters.AddWithValue("@role", strRole);
                cmd.Parameters.AddWithValue("@rank", strRank);
                cmd.CommandType = System.Data.CommandType.Text;

                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed) cnn.Open();
                    // ExecuteScalar returns the count as an object; any count above zero puts the
                    // duplicate message into strException, while zero leaves strException as the
                    // fresh transitinfo set it.
                    if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                        trinfo.strException = "权限有重复。";
                }
                catch (Exception e)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectconn", e.Message);
                    trinfo.strException = "查询权限异常。";
                    return trinfo;

                }
            }
            return trinfo;
        }

        //检查 权限记录 
        public GARTATRO.Model.transitinfo selectconn(string strStaffid, string strRole, string strRank)
        {
            trinfo = new GARTATRO.Model.transitinfo();
            using (SqlConnection cnn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                SqlCommand cmd = cnn.CreateCommand();

                // Same check without any category condition, so a row for the same role and the
                // same staff id or rank clashes whatever its category.
                cmd.CommandText = "select count(*) from cg_permissioncategories where ( staffid=@staffid OR rank=@rank) AND role=@role AND rank<>'10' ";
                cmd.Parameters.AddWithValue("@staffid", strStaffid);

                cmd.Parameters.AddWithValue("@role", strRole);
                cmd.Parameters.AddWithValue("@rank", strRank);
                cmd.CommandType = System.Data.CommandType.Text;

                try
                {
                    if (cnn.State == System.Data.ConnectionState.Closed) cnn.Open();
                    if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                        trinfo.strException = "权限有重复。";
                }
                catch (Exception e)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectconn", e.Message);
                    trinfo.strException = "查询权限异常。";
                    return trinfo;

                }
            }
            return trinfo;
        }

        //类别权限
        public GARTATRO.Model.datasetinfo selectPermission(string strCategoriesid, string strRole)
        {
            string strCategoriesFilter;
            // With "all" the query is WHERE role = @role Order by rank and returns every category
            // for that role; with "C2" it gains AND categoriesid=@categoriesid.
            if (strCategoriesid == "all") strCategoriesFilter = "";
            else strCategoriesFilter = " AND categoriesid=@categoriesid";
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection cnn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                string strsql = "select * from [cg_permissioncategories] WHERE role = @role " + strCategoriesFilter + "  Order by rank";
                SqlDataAdapter da = new SqlDataAdapter(strsql, cnn);
                // Null arguments are bound as empty strings, so a null role matches only rows
                // whose role is empty.
                da.SelectCommand.Parameters.AddWithValue("@role", strRole ?? "");
                // The parameter is added only when its placeholder is in the SQL, keeping
                // parameters and placeholders in step.
                if (strCategoriesFilter != "") da.SelectCommand.Parameters.AddWithValue("@categoriesid", strCategoriesid ?? "");
                DataSet ds = new DataSet();
                try
                {
                    // Fill opens and closes the connection itself; ds is attached only after it
                    // succeeds, so on failure dsinfo.ds keeps its default.
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectPermission", e.Message);
                    dsinfo.strException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //类别权限
        public GARTATRO.Model.datasetinfo selectPermission_ins(string strCategoriesid, string strRole)
        {
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection cnn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // Unlike selectPermission, rows with the literal 'all' category are always
                // returned alongside the requested category, and rank '10' rows are left out.
                string strsql = "select * from [cg_permissioncategories] WHERE rank<>'10' AND role = @role AND ( categoriesid=@categoriesid OR categoriesid='all')  Order by rank";
                SqlDataAdapter da = new SqlDataAdapter(strsql, cnn);
                da.SelectCommand.Parameters.AddWithValue("@role", strRole ?? "");
                da.SelectCommand.Parameters.AddWithValue("@categoriesid", strCategoriesid ?? "");
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectPermission", e.Message);
                    dsinfo.strException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

        //选定员工的权限
        public GARTATRO.Model.datasetinfo selectPermission_staff(string strStaffid, string strRole)
        {
            string strRoleFilter = "";
            // An empty role drops the role condition and lists every row of the staff member; a
            // null role is not equal to "" and so keeps the condition, bound as an empty string by
            // the ?? below.
            if (strRole != "") strRoleFilter = " role=@role AND ";
            dsinfo = new GARTATRO.Model.datasetinfo();
            using (SqlConnection cnn = new SqlConnection(configstringDAO.Decryplssting(System.Configuration.ConfigurationManager.ConnectionStrings["lsstring"].ConnectionString)))
            {
                // With strRole "" the text is WHERE  staffid = @staffid Order by rank; with "r" it
                // is WHERE  role=@role AND  staffid = @staffid Order by rank.
                string strsql = "select * from [cg_permissioncategories] WHERE " + strRoleFilter + " staffid = @staffid  Order by rank";
                SqlDataAdapter da = new SqlDataAdapter(strsql, cnn);
                if (strRoleFilter != "") da.SelectCommand.Parameters.AddWithValue("@role", strRole ?? "");
                da.SelectCommand.Parameters.AddWithValue("@staffid", strStaffid ?? "");
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dsinfo.ds = ds;
                }
                catch (Exception e)
                {
                    exlog.insexception("cg_permissioncategoriesDAO.cs selectPermission_staff", e.Message);
                    dsinfo.strException = "查询权限异常。";
                    return dsinfo;
                }
            }
            return dsinfo;
        }

   }
}
