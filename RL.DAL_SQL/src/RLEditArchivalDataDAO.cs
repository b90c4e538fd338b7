/*
 * Reads and writes rows of the rl_editarchivaldata table, which holds requested edits to a staff
 * member's archive record together with a review status in the checked column. Each method builds
 * its own SqlConnection from the connection string returned by configstringDAO.DecryptLsString and
 * runs one parameterized SQL statement. Write methods return a TransitInfo carrying the affected
 * row count, and query methods return a DataSetInfo carrying the filled DataSet. Errors raised
 * inside each try block are logged through exlog and turned into a fixed message in StrException
 * instead of being thrown. Requests are inserted with a status, then listed by staff, department,
 * project or status, and finally updated with a reviewer and review time, or deleted by id.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

namespace RL.DAL_SQL
{
	public class RLEditArchivalDataDAO
	{
		/// <summary>
		/// Result holder for the query methods. Each query assigns a new DataSetInfo here at its
		/// start, so the object returned is the one built by that call, and afterwards the field
		/// still refers to the most recent result.
		/// </summary>
		private DataSetInfo dsinfo = new DataSetInfo();
		/// <summary>
		/// Result holder for Ins, Del and both Up overloads, which replace it with a new
		/// TransitInfo at their start in the same way as dsinfo.
		/// </summary>
		private TransitInfo trinfo = new TransitInfo();
		/// <summary>
		/// Writes caught exceptions to the error log table. Each method passes a label naming the
		/// operation plus only the exception message, so the stack trace is not recorded.
		/// </summary>
		private readonly LSExceptionDAO exlog = new LSExceptionDAO();
		/// <summary>
		/// Supplies the connection string. DecryptLsString is called once per method call, and
		/// every method gets a fresh connection from it.
		/// </summary>
		private readonly LSConfigStringDAO configstringDAO = new LSConfigStringDAO();

		/// <summary>
		/// 添加档案管理修改明细。
		/// </summary>
		/// <param name="staffnumber">工号</param>
		/// <param name="staffname">姓名</param>
		/// <param name="department">部门</param>
		/// <param name="project">项目</param>
		/// <param name="projetid">修改前选项Id</param>
		/// <param name="projectcontent">修改前具体内容</param>
		/// <param name="projectcontentid">修改前具体内容Id</param>
		/// <param name="picname">上传图片</param>
		/// <param name="strchecked">申请状态</param>
		/// <returns></returns>
		public TransitInfo Ins(string staffnumber, string staffname, string department, string project,
			string projetid, string projectcontent, string projectcontentid,string picname,string strchecked)
		{
			trinfo = new TransitInfo();
			// The connection string is decrypted and the connection is built outside the try
			// block, as in every method here. A failure at this point therefore reaches the caller
			// as an exception instead of being logged.
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				SqlCommand cmd = cn.CreateCommand();
				cmd.CommandType = CommandType.Text;
				// The insert sets ten columns. id is not listed, so the table assigns it, and the
				// manager and managetime columns written by Up stay unset until a review happens.
				cmd.CommandText =
					"INSERT INTO  rl_editarchivaldata (staffnumber,staffname,department,project,projetid,projectcontent,projectcontentid,picname,edittime,checked) "
					+ "VALUES(@staffnumber,@staffname,@department,@project,@projetid,@projectcontent,@projectcontentid,@picname,@edittime,@checked)";
				cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
				cmd.Parameters.AddWithValue("@staffname", staffname);
				cmd.Parameters.AddWithValue("@department", department);
				cmd.Parameters.AddWithValue("@project", project);
				cmd.Parameters.AddWithValue("@projetid", projetid);
				cmd.Parameters.AddWithValue("@projectcontent", projectcontent);
				cmd.Parameters.AddWithValue("@projectcontentid", projectcontentid);
				cmd.Parameters.AddWithValue("@picname", picname);
				// The edit time comes from the application server clock at the moment of the call,
				// not from the database clock.
				cmd.Parameters.AddWithValue("@edittime", DateTime.Now);
				// strchecked becomes the initial status. The queries below treat the literal '未审核'
				// as pending, '审核通过' as approved, and every other non-null value as a failed
				// review.
				cmd.Parameters.AddWithValue("@checked", strchecked);
				try
				{
					// A newly built connection is always closed, so this check always opens it.
					// The using block closes the connection again on both the return path and the
					// exception path.
					if (cn.State == ConnectionState.Closed)
						cn.Open();
					// ExecuteNonQuery returns the number of rows inserted, which is 1 for this
					// single-row VALUES statement.
					trinfo.SuccessRows = cmd.ExecuteNonQuery();
					return trinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_editarchivaldataDAO.cs inseditarchivaldata", ex.Message);
					// On failure SuccessRows keeps its default value and only this message is set.
					// Callers must check StrException rather than rely on an exception.
					trinfo.StrException = "添加数据异常。";
					return trinfo;
				}
			}
		}
		
		/// <summary>
		/// 按工号查询该工号申请全部修改记录
		/// </summary>
		/// <param name="staffnumber">工号</param>
		/// <param name="strChecked">只查未审核的记录</param>
		/// <returns></returns>
		public DataSetInfo SelectStaff(string staffnumber,string strChecked)
		{
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// Returns at most the 100 rows with the highest ids for one staff number and one
				// exact status. Older matches are dropped without any indication.
				cmd.CommandText = "select TOP 100  * from rl_editarchivaldata "
				                  + " where staffnumber=@staffnumber AND checked=@checked order by [id] desc";
				cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
				cmd.Parameters.AddWithValue("@checked", strChecked);
				da.SelectCommand = cmd;
				try
				{
					// Fill opens and closes the connection itself when it is closed, which is why
					// the query methods have no explicit Open call.
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_editarchivaldataDAO.cs selecteditarchivaldata_staff", ex.Message);
					// Ds is left unset on failure, so callers must test StrException before
					// reading the DataSet.
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		
		/// <summary>
		/// 按工号查询该工号申请未审核的修改用于删除-----------------------20260514表单端
		/// </summary>
		/// <param name="staffnumber">工号</param>
		/// <returns></returns>
		public DataSetInfo SelectStaffB(string staffnumber)
		{
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// The status is fixed to the literal '未审核' and there is no row limit, so every
				// pending request of the staff member is returned, highest id first.
				cmd.CommandText = "select * from rl_editarchivaldata "
				                  + " where staffnumber=@staffnumber AND checked='未审核' order by [id] desc";
				cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
				da.SelectCommand = cmd;
				try
				{
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_editarchivaldataDAO.cs selecteditarchivaldata_staff", ex.Message);
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		
		/// <summary>
		/// 按工号查询该工号审核未通过的记录--------------------20260514表单端
		/// </summary>
		/// <param name="staffnumber">工号</param>
		/// <returns></returns>
		public DataSetInfo SelectStaffA(string staffnumber)
		{
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// The two inequality tests keep every status other than pending and approved.
				// Comparisons with NULL are not true, so rows whose checked value is NULL are
				// excluded as well. For example, rows with the statuses 未审核, 审核通过 and any third
				// text return only the third row. The result is limited to 100 rows by descending
				// id.
				cmd.CommandText = "select TOP 100 * from rl_editarchivaldata "
				                  + " where staffnumber=@staffnumber AND checked!='未审核' AND checked!='审核通过' order by [id] desc";
				cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
				da.SelectCommand = cmd;
				try
				{
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_editarchivaldataDAO.cs selecteditarchivaldata_staff", ex.Message);
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		
		/// <summary>
		/// 按工号查询该工号未审核的具体某一项的修改记录
		/// </summary>
		/// <param name="staffnumber">工号</param>
		/// <param name="strChecked">只查未审核的记录</param>
		/// <param name="strField">具体项目</param>
		/// <returns></returns>
		public DataSetInfo SelectStaffA(string staffnumber,string strChecked,string strField)
		{
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// Matches one staff number, one exact status and one edit item through projetid,
				// with no ordering or row limit. A non-empty result means that item already has a
				// request in that status.
				cmd.CommandText = "select * from rl_editarchivaldata "
				                  + " where staffnumber=@staffnumber AND checked=@checked AND projetid=@projetid";
				cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
				cmd.Parameters.AddWithValue("@checked", strChecked);
				cmd.Parameters.AddWithValue("@projetid", strField);
				da.SelectCommand = cmd;
				try
				{
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_editarchivaldataDAO.cs selecteditarchivaldata_staff", ex.Message);
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		
		/// <summary>
		/// 获取修改失败记录,用于删除失败记录---------------------20260514表单端
		/// </summary>
		/// <param name="staffnumber"></param>
		/// <param name="strField"></param>
		/// <returns></returns>
		public DataSetInfo SelectStaffA(string staffnumber,string strField)
		{
			// This two-string overload differs from the three-string one only in its number of
			// arguments. Here the second argument is the edit item, not a status, and mixing the
			// two overloads up still compiles.
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// Uses the same failed-status filter as the one-argument overload, narrowed to one
				// edit item. It has no row limit, so every failed row for that item is included.
				cmd.CommandText = "select * from rl_editarchivaldata "
				                  + " where staffnumber=@staffnumber AND checked!='未审核' AND checked!='审核通过' AND projetid=@projetid";
				cmd.Parameters.AddWithValue("@staffnumber", staffnumber);
				cmd.Parameters.AddWithValue("@projetid", strField);
				da.SelectCommand = cmd;
				try
				{
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_editarchivaldataDAO.cs selecteditarchivaldata_staff", ex.Message);
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		
		/// <summary>
		/// 按记录Id查询明细
		/// </summary>
		/// <param name="strid">记录Id</param>
		/// <returns></returns>
		public DataSetInfo SelectEditArchivalDataId(string strid)
		{
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// Returns the rows whose id equals strid. An unknown id produces an empty table,
				// not an error.
				cmd.CommandText = "select * from rl_editarchivaldata "
				                  + " where id=@id";
				cmd.Parameters.AddWithValue("@id", strid);
				da.SelectCommand = cmd;
				try
				{
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_editarchivaldataDAO.cs selecteditarchivaldata_id", ex.Message);
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		
		/// <summary>
		/// 删除档案管理修改未审核记录
		/// </summary>
		/// <param name="strid">记录Id</param>
		/// <returns></returns>
		public TransitInfo Del(string strid)
		{
			trinfo = new TransitInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				SqlCommand cmd = cn.CreateCommand();
				cmd.CommandType = CommandType.Text;
				// Deletes by id alone without checking the status. Keeping deletion to pending or
				// failed requests depends on the caller passing ids taken from SelectStaffB or the
				// failed-record queries. SuccessRows is 0 when no row has that id.
				cmd.CommandText = "DELETE rl_editarchivaldata WHERE id=@id";
				cmd.Parameters.AddWithValue("@id",strid);
				try
				{
					if (cn.State == ConnectionState.Closed)
						cn.Open();
					trinfo.SuccessRows = cmd.ExecuteNonQuery();
					return trinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_editarchivaldataDAO.cs delid", ex.Message);
					trinfo.StrException = "删除数据异常。";
					return trinfo;
				}
			}
		}
		
		/// <summary>
		/// 管理员获取所有记录
		/// </summary>
		/// <param name="strStaff">工号或姓名</param>
		/// <param name="strDepartment">部门</param>
		/// <param name="strProject">项目</param>
		/// <returns></returns>
		public DataSetInfo SelectListA(string strStaff,string strDepartment,string strProject)
		{
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// The staff term matches either an exact staff number or any name containing it.
				// With strStaff "12", a row passes if staffnumber is "12" or staffname contains
				// "12". Department and project must both match exactly, and pending and approved
				// rows are excluded as in SelectStaffA.
				cmd.CommandText = "select * from rl_editarchivaldata "
				                  + " where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND [project]=@project AND [department]=@department";

				cmd.Parameters.AddWithValue("@staffnumber", strStaff);
				// The wildcards are added here, not in the SQL text, so characters such as % or _
				// inside strStaff keep their LIKE meaning.
				cmd.Parameters.AddWithValue("@staff", "%"+strStaff+"%");
				cmd.Parameters.AddWithValue("@project", strProject);
				cmd.Parameters.AddWithValue("@department", strDepartment);
				da.SelectCommand = cmd;
				try
				{
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_archivaldataDAO.cs selectList", ex.Message);
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		/// <summary>
		/// 部门管理获取记录
		/// </summary>
		/// <param name="strStaff">工号或姓名</param>
		/// <param name="strDepartment">部门</param>
		/// <returns></returns>
		public DataSetInfo SelectListAD(string strStaff,string strDepartment)
		{
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// Same staff and status filter as SelectListA, restricted by department only, with
				// no project condition.
				cmd.CommandText = "select * from rl_editarchivaldata "
				                  + " where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND  [department]=@department";

				cmd.Parameters.AddWithValue("@staffnumber", strStaff);
				cmd.Parameters.AddWithValue("@staff", "%"+strStaff+"%");
				cmd.Parameters.AddWithValue("@department", strDepartment);
				da.SelectCommand = cmd;
				try
				{
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_archivaldataDAO.cs selectList", ex.Message);
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		/// <summary>
		/// 项目管理获取记录
		/// </summary>
		/// <param name="strStaff">工号或姓名</param>
		/// <param name="strProject">项目</param>
		/// <returns></returns>
		public DataSetInfo SelectListAP(string strStaff,string strProject)
		{
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// Same staff and status filter as SelectListA, restricted by project only, with no
				// department condition.
				cmd.CommandText = "select * from rl_editarchivaldata "
				                  + " where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过' AND [project]=@project";

				cmd.Parameters.AddWithValue("@staffnumber", strStaff);
				cmd.Parameters.AddWithValue("@staff", "%"+strStaff+"%");
				cmd.Parameters.AddWithValue("@project", strProject);
				da.SelectCommand = cmd;
				try
				{
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_archivaldataDAO.cs selectList", ex.Message);
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		/// <summary>
		/// 部门或项目负责人获取记录
		/// </summary>
		/// <param name="strStaff">工号或姓名</param>
		/// <returns></returns>
		public DataSetInfo SelectListA(string strStaff)
		{
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// Drops both the department and project conditions, so the result covers every
				// failed-status row that matches the staff term.
				cmd.CommandText = "select * from rl_editarchivaldata "
				                  + " where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked!='未审核' AND checked!='审核通过'";

				cmd.Parameters.AddWithValue("@staffnumber", strStaff);
				cmd.Parameters.AddWithValue("@staff", "%"+strStaff+"%");
				da.SelectCommand = cmd;
				try
				{
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_archivaldataDAO.cs selectList", ex.Message);
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		
		/// <summary>
		/// 管理员获取待审核记录
		/// </summary>
		/// <param name="strStaff">工号或姓名</param>
		/// <param name="strDepartment">部门</param>
		/// <param name="strProject">项目</param>
		/// <param name="strChecked">已审核</param>
		/// <returns></returns>
		public DataSetInfo SelectListCA(string strStaff,string strDepartment,string strProject,string strChecked)
		{
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// Unlike the SelectList methods, the status is an exact match on strChecked. This
				// returns rows in whichever single status the caller passes, while department and
				// project must still match exactly.
				cmd.CommandText = "select * from rl_editarchivaldata "
				                  + " where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked=@checked AND [project]=@project AND [department]=@department";

				cmd.Parameters.AddWithValue("@staffnumber", strStaff);
				cmd.Parameters.AddWithValue("@staff", "%"+strStaff+"%");
				cmd.Parameters.AddWithValue("@project", strProject);
				cmd.Parameters.AddWithValue("@department", strDepartment);
				cmd.Parameters.AddWithValue("@checked", strChecked);
				da.SelectCommand = cmd;
				try
				{
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_archivaldataDAO.cs selectList", ex.Message);
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		/// <summary>
		/// 部门管理获取待审核记录
		/// </summary>
		/// <param name="strStaff">工号或姓名</param>
		/// <param name="strDepartment">部门</param>
		/// <param name="strChecked">已审核</param>
		/// <returns></returns>
		public DataSetInfo SelectListCAD(string strStaff,string strDepartment,string strChecked)
		{
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// Exact-status variant of SelectListAD, filtered by department and the staff term.
				cmd.CommandText = "select * from rl_editarchivaldata "
				                  + " where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked=@checked AND  [department]=@department";

				cmd.Parameters.AddWithValue("@staffnumber", strStaff);
				cmd.Parameters.AddWithValue("@staff", "%"+strStaff+"%");
				cmd.Parameters.AddWithValue("@department", strDepartment);
				cmd.Parameters.AddWithValue("@checked", strChecked);
				da.SelectCommand = cmd;
				try
				{
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_archivaldataDAO.cs selectList", ex.Message);
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		/// <summary>
		/// 项目管理获取待审核记录
		/// </summary>
		/// <param name="strStaff">工号或姓名</param>
		/// <param name="strProject">项目</param>
		/// <param name="strChecked">已审核</param>
		/// <returns></returns>
		public DataSetInfo SelectListCAP(string strStaff,string strProject,string strChecked)
		{
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// Exact-status variant of SelectListAP, filtered by project and the staff term.
				cmd.CommandText = "select * from rl_editarchivaldata "
				                  + " where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked=@checked AND [project]=@project";

				cmd.Parameters.AddWithValue("@staffnumber", strStaff);
				cmd.Parameters.AddWithValue("@staff", "%"+strStaff+"%");
				cmd.Parameters.AddWithValue("@project", strProject);
				cmd.Parameters.AddWithValue("@checked", strChecked);
				da.SelectCommand = cmd;
				try
				{
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_archivaldataDAO.cs selectList", ex.Message);
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		/// <summary>
		/// 部门或项目负责人获取待审核记录
		/// </summary>
		/// <param name="strStaff">工号或姓名</param>
		/// <param name="strChecked">已审核</param>
		/// <returns></returns>
		public DataSetInfo SelectListCA(string strStaff,string strChecked)
		{
			dsinfo = new DataSetInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				var da = new SqlDataAdapter();
				var ds = new DataSet();
				SqlCommand cmd = cn.CreateCommand();
				// Only the staff term and the exact status apply, so rows from every department
				// and project are included.
				cmd.CommandText = "select * from rl_editarchivaldata "
				                  + " where ([staffnumber]=@staffnumber OR [staffname] LIKE @staff) AND checked=@checked";

				cmd.Parameters.AddWithValue("@staffnumber", strStaff);
				cmd.Parameters.AddWithValue("@staff", "%"+strStaff+"%");
				cmd.Parameters.AddWithValue("@checked", strChecked);
				da.SelectCommand = cmd;
				try
				{
					da.Fill(ds);
					dsinfo.Ds = ds;
					return dsinfo;
				}
				catch (Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_archivaldataDAO.cs selectList", ex.Message);
					dsinfo.StrException = "查询数据异常。";
					return dsinfo;
				}
			}
		}
		
		/// <summary>
		/// 部门或项目负责人审核通过
		/// </summary>
		/// <param name="strId">Id</param>
		/// <param name="strManager">管理人</param>
		/// <param name="strChecked">已审核</param>
		/// <returns></returns>
		public TransitInfo Up(string strId, string strManager,string strChecked)
		{
			trinfo = new TransitInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				SqlCommand cmd = cn.CreateCommand();
				cmd.CommandType = CommandType.Text;
				// Sets the reviewer, the new status and the review time on one row. picname is
				// left unchanged, unlike in the four-argument overload.
				cmd.CommandText = "UPDATE rl_editarchivaldata "
					+ "SET manager=@manager,checked=@checked,managetime=@managetime "
					+ "WHERE id=@id";
				cmd.Parameters.AddWithValue("@id", strId);
				cmd.Parameters.AddWithValue("@manager", strManager);
				cmd.Parameters.AddWithValue("@checked", strChecked);
				// The review time is taken from the application server clock, like the edit time
				// in Ins.
				cmd.Parameters.AddWithValue("@managetime", DateTime.Now);
				try
				{
					if (cn.State == ConnectionState.Closed)
						cn.Open();
					// SuccessRows is 0 when the id does not exist and StrException stays unset, so
					// a zero count is the only sign that nothing was updated.
					trinfo.SuccessRows = cmd.ExecuteNonQuery();
					return trinfo;
				}
				catch(Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_editarchivaldataDAO.cs update_Checked", ex.Message);
					trinfo.StrException = "更新数据异常。";
					return trinfo;
				}
			}
		}
		
		/// <summary>
		/// 管理员审核通过
		/// </summary>
		/// <param name="strId">Id</param>
		/// <param name="strManager">管理人</param>
		/// <param name="strChecked">已审核</param>
		/// <param name="picname">图片名称</param>
		/// <returns></returns>
		public TransitInfo Up(string strId, string strManager,string strChecked,string picname)
		{
			trinfo = new TransitInfo();
			using (SqlConnection cn = new SqlConnection(configstringDAO.DecryptLsString()))
			{
				SqlCommand cmd = cn.CreateCommand();
				cmd.CommandType = CommandType.Text;
				// Also overwrites picname with the given value, replacing the name stored by Ins
				// in the same statement that records the review.
				cmd.CommandText = "UPDATE rl_editarchivaldata "
					+ "SET manager=@manager,checked=@checked,managetime=@managetime,picname=@picname "
					+ "WHERE id=@id";
				cmd.Parameters.AddWithValue("@id", strId);
				cmd.Parameters.AddWithValue("@manager", strManager);
				cmd.Parameters.AddWithValue("@checked", strChecked);
				cmd.Parameters.AddWithValue("@managetime", DateTime.Now);
				cmd.Parameters.AddWithValue("@picname", picname);
				try
				{
					if (cn.State == ConnectionState.Closed)
						cn.Open();
					// As in the three-argument overload, a count of 0 without StrException means
					// no row had the given id.
					trinfo.SuccessRows = cmd.ExecuteNonQuery();
					return trinfo;
				}
				catch(Exception ex)
				{
					// 写错误日志表
					exlog.InsException("rl_editarchivaldataDAO.cs update_Checked", ex.Message);
					trinfo.StrException = "更新数据异常。";
					return trinfo;
				}
			}
		}
	}
}
