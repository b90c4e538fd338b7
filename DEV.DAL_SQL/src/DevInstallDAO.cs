/*
 * Creates the two tables that DevClassDAO and DevProjectDAO use, and seeds dev_project with a root
 * row. Each method runs one statement on its own connection and returns a TransitInfo whose
 * StrException is set only when the statement fails. The failure is also logged. InsProject needs
 * dev_project to exist, so CreateTableProject must run before it. Each call produces a failure
 * result if its table already exists.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace DEV.DAL_SQL
{
    public class DevInstallDAO
    {
        /// <summary>
        /// Replaced with a new instance at the start of each method, so a result never carries an
        /// error from a previous call.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSExceptionDAO exlog = new LSExceptionDAO();
        private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

        /// <summary>
        /// 创建类表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableClass()
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Defines the columns that DevClassDAO reads and writes. Only id is NOT NULL, and
                // it is an IDENTITY, which is what lets DevClassDAO.Ins get the new key from
                // SCOPE_IDENTITY().
                cmd.CommandText = @"CREATE TABLE dev_class ([id] [int] IDENTITY(1,1) NOT NULL,
	                [projectid] [nvarchar](50) NULL,
	                [xuhao] [int] NULL,
	                [classname] [nvarchar](50) NULL,
	                [classfunction] [nvarchar](1000) NULL,
	                [classinput] [nvarchar](1000) NULL,
	                [classoutputtype] [nvarchar](50) NULL,
	                [classoutput] [nvarchar](1000) NULL,
                    [err] [nvarchar](100) NULL)";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex) { exlog.InsException("DevInstallDAO.cs CreateTableClass", ex.Message); trinfo.StrException = "创建类表异常。"; return trinfo; }
                // Returning inside the using block still disposes the connection before the caller
                // receives the result.
                return trinfo;
            }

        }
        /// <summary>
        /// 创建项目表
        /// </summary>
        /// <returns></returns>
        public TransitInfo CreateTableProject()
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // grade and xuhao are NOT NULL, so every insert must supply them. parentid is
                // nvarchar while id is int, so a child stores its parent's id in text form.
                cmd.CommandText = @"CREATE TABLE dev_project ([id] [int] IDENTITY(1,1) NOT NULL,
	                [projectname] [nvarchar](50) NOT NULL,
	                [parentid] [nvarchar](50) NULL,
	                [grade] [int] NOT NULL,
	                [xuhao] [int] NOT NULL) ";

                try
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex) { exlog.InsException("DevInstallDAO.cs CreateTableProject", ex.Message); trinfo.StrException = "创建项目表异常。"; return trinfo; }
                return trinfo;
            }

        }
        /// <summary>
        /// 向项目中添加root
        /// </summary>
        /// <returns></returns>
        public TransitInfo InsProject()
        {
            trinfo = new TransitInfo();

            using (SqlConnection conn = new SqlConnection(configstringDAO.DecryptLsString()))
            {
                SqlCommand cmd = conn.CreateCommand();
                // Seeds the root of the project tree with an empty parentid, grade 0 and xuhao 1.
                // The quoted '0' and '1' are converted to int by SQL Server, and no constraint
                // stops a second call from adding another root.
                cmd.CommandText = @"INSERT INTO dev_project (
                    [projectname]
                   ,[parentid]
                   ,[grade]
                   ,[xuhao])
                    VALUES 
                    ('root','','0','1')";
                // Opened outside the try, so a connection failure reaches the caller; only
                // failures of the insert itself are logged and reported in StrException.
                if (conn.State == ConnectionState.Closed) { conn.Open(); }
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex) { exlog.InsException("DevInstallDAO.cs InsProject", ex.Message); trinfo.StrException = "向项目表中写入root异常。"; return trinfo; }
                return trinfo;
            }

        }
    }
}
