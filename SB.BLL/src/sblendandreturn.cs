/*
 * Business rules for lending and returning devices, placed between the callers and the lend,
 * return, storage, system-setting, testing and date-change data objects. A loan record is created
 * by LendKeeping or PreLendAdmin as a pre-lend ("预借"). UpLend or UpLendTesting then approves a
 * batch of them under one voucher id, and card scans reach that step through Lend or LendTesting.
 * PreReturn, ReturnAdmin or PreReturnAdminTesting create pending ("待还") return rows, which
 * UpdateReturn or UpdateReturnTesting approve under one receipt id. PlansReturnDate derives the
 * planned return date from system settings, and ClearPreLend removes stale pre-lends at most once
 * per day. Most methods put their last result in the shared dsinfo and trinfo fields and return
 * those same objects.
 */
using GARTATRO.Model;
using System;
using System.Data;
using System.Linq;

namespace SB.BLL
{
	/// <summary>
	/// Holds one instance of every data-access object it calls and keeps no other state than the
	/// two result fields below, so each public method is one round of lookups and writes on those
	/// objects.
	/// </summary>
	public class SBLendandreturn
	{
		private readonly GARTATRO.BLL.LSPublic LSPublicBLL = new GARTATRO.BLL.LSPublic();
		private readonly SB.DAL_SQL.SBStorageDAO storageDAO = new SB.DAL_SQL.SBStorageDAO();
		private readonly SB.DAL_SQL.SBWarehousingDAO warehousingDAO = new SB.DAL_SQL.SBWarehousingDAO();
		private readonly GARTATRO.DAL_SQL.LSPublicClassDAO lSPublicClassDAO = new GARTATRO.DAL_SQL.LSPublicClassDAO();
		private readonly GARTATRO.Model.Mg mg = new GARTATRO.Model.Mg();
		/// <summary>
		/// Holds the most recent query result. Many methods assign it and return it. Error paths in
		/// later calls read it to copy StrException, so its value only means something right after
		/// the call that set it.
		/// </summary>
		private DataSetInfo dsinfo = new DataSetInfo();
		/// <summary>
		/// Holds the most recent write result. Early-return error paths set StrException on
		/// whatever object this holds at that moment, so a returned TransitInfo can still carry
		/// fields left by an earlier call on this instance.
		/// </summary>
		private TransitInfo trinfo = new TransitInfo();
		private readonly SB.DAL_SQL.SBLendDAO sb_lendDAO = new SB.DAL_SQL.SBLendDAO();
		private readonly SBStorage sb_storageBLL = new SBStorage();
		private readonly SB.DAL_SQL.SBSystemDAO sb_systemDAO = new SB.DAL_SQL.SBSystemDAO();
		private readonly SB.DAL_SQL.SBReturnDAO sb_returnDAO = new SB.DAL_SQL.SBReturnDAO();
		private readonly SB.DAL_SQL.SBTestingDAO testingDAO = new SB.DAL_SQL.SBTestingDAO();
		private readonly SB.DAL_SQL.SBLendDateChangeDAO sb_lenddatechangeDAO = new SB.DAL_SQL.SBLendDateChangeDAO();

		#region 借用

		/// <summary>
		/// 查询借用信息
		/// </summary>
		/// <param name="strIouid">借用凭证</param>
		/// <returns></returns>
		public DataSetInfo SelectLend(string strIouid) => DeviceNameL(sb_lendDAO.SelectLend(strIouid));

		/// <summary>
		/// 获取某个存放地点台账存放记录数
		/// </summary>
		/// <param name="LocationId"></param>
		/// <returns></returns>
		public int LocalIdRows(string LocationId)
		{
			// Generic row count: the number of rows in sb_lend whose locationid column equals
			// LocationId.
			return lSPublicClassDAO.Rows("sb_lend", "locationid", LocationId);
		}

		/// <summary>
		/// 按存放地点查询设备借用情况
		/// </summary>
		/// <param name="strLocal"></param>
		/// <param name="strDevicestate"></param>
		/// <returns></returns>
		public DataSetInfo SelectLendSLocal(string strLocal, string strDevicestate)
		{
			dsinfo = sb_lendDAO.SelectLendLocal(strLocal, strDevicestate);
			// The null-conditional skips the removal when the DAO produced no first table.
			// Otherwise the internal location-number column is dropped before the table reaches
			// the caller, and Remove needs that column to exist.
			dsinfo.Ds.Tables[0]?.Columns.Remove("存放地点编号");
			return dsinfo;
		}
		/// <summary>
		/// 获取借用凭证
		/// </summary>
		/// <returns></returns>
		public string Iouid() => sb_lendDAO.Iouid();

		/// <summary>
		/// 查找借用设备信息
		/// </summary>
		/// <param name="strLenderid">借用人编号</param>
		/// <param name="strDevicestate">设备状态</param>
		/// <returns></returns>
		public DataSetInfo SelectLend(string strLenderid, string strDevicestate)
		{
			dsinfo = sb_lendDAO.SelectLend(strLenderid, strDevicestate);
			return dsinfo;
		}
		/// <summary>
		/// 查询送检员借用送检设备情况
		/// </summary>
		/// <param name="strLenderid"></param>
		/// <param name="strDevicestate"></param>
		/// <returns></returns>
		public DataSetInfo SelectLendTesting(string strLenderid, string strDevicestate)
		{
			dsinfo = sb_lendDAO.SelectLendTesting(strLenderid, strDevicestate);
			return dsinfo;
		}

		/// <summary>
		/// 通过设备编号查询台账
		/// </summary>
		/// <param name="strDevicenumber">设备编号</param>
		/// <returns></returns>
		public DataSetInfo SelectLendDevicenumber(string strDevicenumber)
		{
			dsinfo = sb_lendDAO.SelectLendDeviceNumber(strDevicenumber);
			return dsinfo;
		}

		/// <summary>
		/// 通过设备编号查询台账
		/// </summary>
		/// <param name="strDevicenumber"></param>
		/// <returns></returns>
		public DataTable SelectLendDevicenumberA(string strDevicenumber)
		{
			// The result always has these eleven columns, even when no device matches, so callers
			// can bind it without checking. It holds at most one row.
			DataTable table = new DataTable();
			table.Columns.Add("devicenumber");
			table.Columns.Add("devicename");
			table.Columns.Add("type");
			table.Columns.Add("configuration");
			table.Columns.Add("sn");
			table.Columns.Add("warrantydate");
			table.Columns.Add("lenderid");
			table.Columns.Add("lender");
			table.Columns.Add("lenddate");
			table.Columns.Add("plansreturndate");
			table.Columns.Add("state");

			// The storage record decides the state. actualinventory "0" means the single unit is
			// out and a lend record is expected. "1" means it is in stock and no lend record
			// should exist.
			dsinfo = storageDAO.SelectDevicenumber(strDevicenumber);
			// Any exception, or a storage lookup that returns zero or several rows, leaves the
			// table empty. The inner check below repeats the same row-count test.
			if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count == 1)
			{
				DataTable tableStorage = dsinfo.Ds.Tables[0];
				if (tableStorage.Rows.Count == 1)
				{
					dsinfo = sb_lendDAO.SelectLendDeviceNumber(strDevicenumber);
					if (dsinfo.StrException == null)
					{
						DataTable tableLendt = dsinfo.Ds.Tables[0];
						// Lent case: exactly one lend record and zero stock. Name, type and
						// configuration come from the lend record, but sn comes from the storage
						// record because the lend table is not read for it.
						if (tableLendt.Rows.Count == 1 && string.Equals(tableStorage.Rows[0]["actualinventory"].ToString(), "0", StringComparison.Ordinal))
						{
							DataRow row = table.NewRow();
							row["devicenumber"] = tableLendt.Rows[0]["devicenumber"].ToString();
							row["devicename"] = tableLendt.Rows[0]["devicename"].ToString();
							row["type"] = tableLendt.Rows[0]["type"].ToString();
							row["configuration"] = tableLendt.Rows[0]["configuration"].ToString();
							row["sn"] = tableStorage.Rows[0]["sn"].ToString();
							row["lenderid"] = tableLendt.Rows[0]["lenderid"].ToString();
							row["lender"] = tableLendt.Rows[0]["lender"].ToString();
							row["lenddate"] = tableLendt.Rows[0]["lenddate"].ToString();
							row["plansreturndate"] = tableLendt.Rows[0]["plansreturndate"].ToString();
							row["state"] = "借用";
							// The warranty date is read separately from the warehousing data,
							// keyed by both device number and serial number.
							row["warrantydate"] = warehousingDAO.SelectWarrantyDate(strDevicenumber, tableStorage.Rows[0]["sn"].ToString());

							table.Rows.Add(row);
						}
						else if (tableLendt.Rows.Count == 0 && string.Equals(tableStorage.Rows[0]["actualinventory"].ToString(), "1", StringComparison.Ordinal))
						{
							// In-stock case: no lend record and stock of "1". The lender and date
							// fields are set to empty strings instead of being left DBNull. Any
							// other combination, such as one lend record with stock "1", adds no
							// row.
							DataRow row = table.NewRow();
							row["devicenumber"] = tableStorage.Rows[0]["devicenumber"].ToString();
							row["devicename"] = tableStorage.Rows[0]["devicename"].ToString();
							row["type"] = tableStorage.Rows[0]["type"].ToString();
							row["configuration"] = tableStorage.Rows[0]["configuration"].ToString();
							row["sn"] = tableStorage.Rows[0]["sn"].ToString();
							row["lenderid"] = "";
							row["lender"] = "";
							row["lenddate"] = "";
							row["plansreturndate"] = "";
							row["state"] = "库存";
							row["warrantydate"] = warehousingDAO.SelectWarrantyDate(strDevicenumber, tableStorage.Rows[0]["sn"].ToString());
							table.Rows.Add(row);
						}
					}
				}
			}

			return table;
		}
		/// <summary>
		/// 通过设备编号查询台账
		/// </summary>
		/// <param name="strDevicenumber">设备编号</param>
		/// <returns></returns>
		public DataSetInfo SelectLendDevice(string strDevicenumber, string strState)
		{
			dsinfo = sb_lendDAO.SelectLendDevice(strDevicenumber, strState);
			return dsinfo;
		}
		/// <summary>
		/// 查找借用人借用信息
		/// </summary>
		/// <param name="strStaffid">借用人编号</param>
		/// <returns></returns>
		public DataSetInfo SelectLendLender(string strStaffid)
		{
			dsinfo = sb_lendDAO.SelectLendLender(strStaffid);
			return dsinfo;
		}

		/// <summary>
		/// 查找借用信息
		/// </summary>
		/// <param name="strLenderid">借用人编号</param>
		/// <param name="strDevicenumber">设备编号</param>
		/// <param name="strDevicestate">设备状态</param>
		/// <returns></returns>
		public DataSetInfo SelectLend(string strLenderid, string strDevicenumber, string strDevicestate)
		{
			return sb_lendDAO.SelectLend(strLenderid, strDevicenumber, strDevicestate);
		}
		/// <summary>
		/// 查找送检员送检借用设备信息
		/// </summary>
		/// <param name="strLenderid">借用人编号</param>
		/// <param name="strDevicenumber">设备编号</param>
		/// <param name="strDevicestate">设备状态</param>
		/// <returns></returns>
		public DataSetInfo SelectLendTesting(string strLenderid, string strDevicenumber, string strDevicestate)
		{
			dsinfo = sb_lendDAO.SelectLendTesting(strLenderid, strDevicenumber, strDevicestate);
			return dsinfo;
		}
		/// <summary>
		/// 查找借用信息
		/// </summary>
		/// <param name="strStaffid">借用人编号</param>
		/// <param name="strState">状态</param>
		/// <returns></returns>
		public DataSetInfo SelectLendStaffId(string strStaffid, string strState)
		{
			// Only these three state strings pick a query. Any other value matches no case and
			// returns whatever dsinfo held from the previous call on this instance.
			switch (strState)
			{
				case "所有":
					dsinfo = sb_lendDAO.SelectLendStaffidA(strStaffid);
					break;
				case "已借":
					dsinfo = sb_lendDAO.SelectLendStaffidL(strStaffid);
					break;
				case "已还":
					dsinfo = sb_lendDAO.SelectLendStaffidR(strStaffid);
					break;
			}
			return dsinfo;
		}
		/// <summary>
		/// 查找借用信息 归还
		/// </summary>
		/// <param name="strStaffid">借用人编号</param>
		/// <returns></returns>
		public DataSetInfo SelectReturnStaffId(string strStaffid)
		{
			dsinfo = sb_returnDAO.SelectReturnStaffId(strStaffid);
			return dsinfo;
		}
		/// <summary>
		/// 查找借用信息 归还
		/// </summary>
		/// <param name="strStaffid">借用人编号</param>
		/// <param name="dtStar">归还时间起始</param>
		/// <param name="dtEnd">归还时间截止</param>
		/// <returns></returns>
		public DataSetInfo SelectReturnStaffId(string strStaffid, DateTime dtStar, DateTime dtEnd)
		{
			dsinfo = sb_returnDAO.SelectReturnStaffId(strStaffid, dtStar, dtEnd);
			return dsinfo;
		}
		/// <summary>
		/// 查找借用信息 归还异常处理 借出
		/// </summary>
		/// <param name="strStaffid">借用人编号</param>
		/// <param name="dtStar">借出时间起始</param>
		/// <param name="dtEnd">借出时间截止</param>
		/// <returns></returns>
		public DataSetInfo SelectLendStaffId(string strStaffid, DateTime dtStar, DateTime dtEnd)
		{
			dsinfo = sb_lendDAO.SelectLendStaffId(strStaffid, dtStar, dtEnd);
			return dsinfo;
		}
		/// <summary>
		/// 借用查询
		/// </summary>
		/// <param name="strLocal">存放地点</param>
		/// <param name="strCategories">类别</param>
		/// <param name="strDevicenumber">设备编号</param>
		/// <param name="strDevicename">名称</param>
		/// <param name="strState">状态</param>
		/// <returns></returns>
		public DataSetInfo SelectLend(string strLocal, string strCategories, string strDevicenumber, string strDevicename, string strState)
		{
			// The DAO builds the SQL condition text from the five filters, and that text is passed
			// straight to the query.
			string strsql = sb_lendDAO.Conditions(strLocal, strCategories, strDevicenumber, strDevicename, strState);
			dsinfo = sb_lendDAO.SelectLendConditionsBaoguan(strsql);
			// The column is removed only when a first table exists. Removal still requires the
			// location-number column to be present in that table.
			if (dsinfo.Ds.Tables[0] == null) return dsinfo;
			dsinfo.Ds.Tables[0].Columns.Remove("存放地点编号");
			return dsinfo;
		}
		/// <summary>
		/// 借用查询
		/// </summary>
		/// <param name="Staff">人员</param>
		/// <param name="dtStar">开始时间</param>
		/// <param name="dtEnd">截止时间</param>
		/// <returns></returns>
		public DataSetInfo SelectLendStaff(string Staff, DateTime dtStar, DateTime dtEnd) => DeviceNameL(sb_lendDAO.SelectLendStaff(Staff, dtStar, dtEnd));

		/// <summary>
		/// 借用查询
		/// </summary>
		/// <param name="Device">设备</param>
		/// <returns></returns>
		public DataSetInfo SelectLendDevice(string Device) => DeviceNameL(sb_lendDAO.SelectLendDevice(Device));

		/// <summary>
		/// 借用查询
		/// </summary>
		/// <param name="Categories">类别</param>
		/// <param name="dtStar">开始时间</param>
		/// <param name="dtEnd">截止时间</param>
		/// <returns></returns>
		public DataSetInfo SelectLendCategories(string Categories, DateTime dtStar, DateTime dtEnd) => DeviceNameL(sb_lendDAO.SelectLendCategories(Categories, dtStar, dtEnd));

		/// <summary>
		/// 从记录表中查询各个状态的记录
		/// </summary>
		/// <param name="strDevicestate">设备状态</param>
		/// <returns></returns>
		public DataSetInfo SelectLendState(string strDevicestate)
		{
			dsinfo = sb_lendDAO.SelectLendState(strDevicestate);
			return dsinfo;
		}
		/// <summary>
		/// 从记录表中查询各个状态的记录
		/// </summary>
		/// <param name="strDevicestate">设备状态</param>
		/// <returns></returns>
		public DataSetInfo SelectLendState(int nRows, string strDevicestate, string strLenderid)
		{
			dsinfo = sb_lendDAO.SelectLendState(nRows, strDevicestate, strLenderid);
			return dsinfo;
		}

		/// <summary>
		/// 查询借用状态记录数
		/// </summary>
		/// <param name="strDevicestate"></param>
		/// <param name="nDays"></param>
		/// <returns></returns>
		public DataSetInfo SelectLendStateDay(string strDevicestate, int nDays)
		{

			dsinfo = sb_lendDAO.SelectLendStateDay(strDevicestate, nDays);
			return dsinfo;
		}
		/// <summary>
		/// 查询借用状态记录数
		/// </summary>
		/// <param name="strDevicestate"></param>
		/// <param name="nDays"></param>
		/// <returns></returns>
		public DataSetInfo SelectLendStateDay(int nRows, string strDevicestate, int nDays, string strLenderid)
		{
			dsinfo = sb_lendDAO.SelectLendStateDay(nRows, strDevicestate, nDays, strLenderid);
			return dsinfo;
		}
		/// <summary>
		/// 查询借用状态记录数
		/// </summary>
		/// <param name="strDevicestate"></param>
		/// <param name="nDays"></param>
		/// <returns></returns>
		public int SelectLendStateDayConn(string strDevicestate, int nDays, string strLenderid) => sb_lendDAO.Rows(strDevicestate, nDays, strLenderid);

		/// <summary>
		/// 查询挂失记录
		/// </summary>
		/// <param name="strDevice">设备编号/名称</param>
		/// <param name="strStaffnumber">人员编号/姓名</param>
		/// <returns></returns>
		public DataSetInfo SelectLendLoss(string strDevice, string strStaffnumber) => sb_lendDAO.SelectLendLoss(strDevice, strStaffnumber);
		/// <summary>
		/// 预借时设置计划归还时间
		/// </summary>
		/// <returns></returns>
		public string PlansReturnDate()
		{
			string strReturndate;
			// Default when settings are missing or unusable: the current moment plus one day,
			// formatted as yyyy-MM-dd, which is tomorrow's date.
			var dtReturndate = DateTime.Now;
			dtReturndate = dtReturndate.AddDays(1);
			strReturndate = dtReturndate.ToString("yyyy-MM-dd", mg.Cu());
			// A failed settings read is not reported. The caller simply gets the tomorrow default.
			dsinfo = sb_systemDAO.GetSystem();
			if (dsinfo.StrException != null)
				return strReturndate;
			if (dsinfo.Ds.Tables[0].Rows.Count > 0)
			{
				// returndateway picks the rule. "retrundate" uses a fixed date stored in settings.
				// "lenddays" counts days from today. Any other value, or no settings row, keeps
				// the default.
				switch (dsinfo.Ds.Tables[0].Rows[0]["returndateway"].ToString().Trim())
				{
					case "retrundate":
						// The stored value is returned as its ToString text without reformatting,
						// so its form depends on how the column holds it.
						strReturndate = dsinfo.Ds.Tables[0].Rows[0]["retrundate"].ToString();
						break;
					case "lenddays":
						if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["lenddays"].ToString()))
						{
							// Counts from today's date at midnight. For example, a lenddays value
							// of 7 gives the date seven days after today. A blank lenddays keeps
							// the tomorrow default, and a non-numeric one throws from
							// Convert.ToInt32.
							dtReturndate = DateTime.Now;
							dtReturndate = dtReturndate.Date;
							dtReturndate = dtReturndate.AddDays(Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["lenddays"].ToString().Trim(), mg.Cu()));
							strReturndate = dtReturndate.ToString("yyyy-MM-dd", mg.Cu());
						}
						break;
				}
			}
			return strReturndate;
		}
		/// <summary>
		/// 添加记录
		/// </summary>
		/// <param name="strDevicenumber">设备编号</param>
		/// <param name="Lendnumber">借用数量</param>
		/// <param name="strManager">经办人编号</param>
		/// <param name="strUserlocationid">使用地点编号</param>
		/// <param name="strIouid">借用凭证</param>
		/// <returns></returns>
		public TransitInfo LendKeeping(string strDevicenumber, decimal Lendnumber, string strManager, string strUserlocationid, string strIouid)
		{
			// The storage lookup supplies the descriptive fields copied into the lend record. Only
			// its first row is read, so a successful lookup must return at least one row.
			dsinfo = sb_storageBLL.SelectStorageDevicenumber(strDevicenumber);
			if (dsinfo.StrException != null)
			{
				trinfo.StrException = dsinfo.StrException;
				return trinfo;
			}
			// Category, name, type, configuration and unit are copied onto the lend record, so the
			// record keeps its own copy of these values.
			string Categories = dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString();
			string Devicename = dsinfo.Ds.Tables[0].Rows[0]["devicename"].ToString();
			string Type = dsinfo.Ds.Tables[0].Rows[0]["type"].ToString();
			string Configuration = dsinfo.Ds.Tables[0].Rows[0]["configuration"].ToString();
			string Unit = dsinfo.Ds.Tables[0].Rows[0]["unit"].ToString();
			trinfo = sb_lendDAO.InsLend(strDevicenumber, Categories, Devicename, Type, Configuration, Unit, Lendnumber, strManager, strUserlocationid, strIouid);
			return trinfo;
		}

		/// <summary>
		/// 预借情况下，管理员可以为借用人预借
		/// </summary>
		/// <param name="strDevicenumber">设备编号</param>
		/// <param name="Lendnumber">预借数量</param>
		/// <param name="strLenderid">借用人编号</param>
		/// <param name="strLender">借用人名称</param>
		/// <param name="strLendnote">借用事由</param>
		/// <param name="strDevicestate">设备状态</param>
		/// <returns></returns>
		public TransitInfo PreLendAdmin(string strDevicenumber, decimal Lendnumber, string strLenderid, string strLender, string strLendnote, string strDevicestate, string strManager)
		{
			// SelectLendId returns the id of an existing pre-lend for this lender and device, or
			// an empty string. A non-empty id means the quantity goes through UpLend on that
			// record, and no second pre-lend row is created.
			string strLendId = sb_lendDAO.SelectLendId(strLenderid, strDevicenumber, "预借");
			if (strLendId != string.Empty)
				trinfo = sb_lendDAO.UpLend(strLendId, strDevicenumber, Lendnumber, strManager);
			else
			{
				dsinfo = sb_storageBLL.SelectStorageDevicenumber(strDevicenumber);
				if (dsinfo.StrException != null)
				{
					trinfo.StrException = dsinfo.StrException;
					return trinfo;
				}
				string Categories = dsinfo.Ds.Tables[0].Rows[0]["categories"].ToString();
				string Devicename = dsinfo.Ds.Tables[0].Rows[0]["devicename"].ToString();
				string Type = dsinfo.Ds.Tables[0].Rows[0]["type"].ToString();
				string Configuration = dsinfo.Ds.Tables[0].Rows[0]["configuration"].ToString();
				string Unit = dsinfo.Ds.Tables[0].Rows[0]["unit"].ToString();
				// A new pre-lend gets its planned return date from PlansReturnDate. That method
				// also overwrites dsinfo, which is why the storage fields are copied into locals
				// first.
				trinfo = sb_lendDAO.InsLend(strDevicenumber, Categories, Devicename, Type, Configuration, Unit, Lendnumber, strLenderid, strLender, strLendnote, PlansReturnDate(), strDevicestate, strManager);
			}
			return trinfo;
		}

		/// <summary>
		/// 管理员修改预借
		/// </summary>
		/// <param name="strDevicenumber">设备编号</param>
		/// <param name="Lendnumber">预借数量</param>
		/// <param name="strLendnote">借用事项</param>
		/// <param name="strLenderid">借用人编号</param>
		/// <param name="dtPlansreturndate">计划归还日期</param>
		/// <param name="strManager">经办人编号</param>
		/// <returns></returns>
		public TransitInfo PreLendAdminUpdate(string strDevicenumber, decimal Lendnumber, string strLendnote, string strLenderid, DateTime dtPlansreturndate, string strManager)
		{
			// Finds the lender's pre-lend record for this device. Only the first row is used if
			// several match.
			dsinfo = sb_lendDAO.SelectLend(strLenderid, strDevicenumber, "预借");
			if (dsinfo.StrException != null)
			{
				trinfo.StrException = dsinfo.StrException;
				return trinfo;
			}
			// When no pre-lend matches, nothing is written and the method returns whatever trinfo
			// already held.
			if (dsinfo.Ds.Tables[0].Rows.Count > 0)
			{
				// Passes the change in quantity rather than the new total. For example, 5
				// requested over 3 stored gives +2, and 1 over 3 gives -2. The result of UpLend is
				// returned to the caller.
				decimal Amount = Lendnumber - Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["lendnumber"].ToString());
				trinfo = sb_lendDAO.UpLend(dsinfo.Ds.Tables[0].Rows[0]["id"].ToString(), strDevicenumber, Amount, strLendnote, dtPlansreturndate, strManager);
			}
			return trinfo;
		}
		/// <summary>
		/// 删除借用信息
		/// </summary>
		/// <param name="strDevicenumber">设备编号</param>
		/// <param name="nLendnumber">借用数量</param>
		/// <param name="strLenderid">借用人编号</param>
		/// <returns></returns>
		public TransitInfo DelLend(string strDevicenumber, int nLendnumber, string strLenderid)
		{
			trinfo = sb_lendDAO.DelLend(strDevicenumber, nLendnumber, strLenderid);
			return trinfo;
		}
		/// <summary>
		/// 删除借用
		/// </summary>
		/// <param name="Devicenumber">设备编号</param>
		/// <param name="Lendnumber">数量</param>
		/// <param name="LendId">借用编号</param>
		/// <returns></returns>
		public TransitInfo DelLend(string Devicenumber, decimal Lendnumber, string LendId) => sb_lendDAO.DelLend(Devicenumber, Lendnumber, LendId);
		/// <summary>
		/// 删除借用
		/// </summary>
		/// <param name="strId">记录编号</param>
		/// <returns></returns>
		public TransitInfo DelLend(string strId)
		{
			// Resolves the record id into device number, quantity and lender, then deletes through
			// the three-argument DelLend overload. lendnumber must parse as an integer.
			dsinfo = sb_lendDAO.SelectLendId(strId);
			if (dsinfo.StrException != null)
			{
				trinfo.StrException = dsinfo.StrException;
				return trinfo;
			}
			if (dsinfo.Ds.Tables[0].Rows.Count > 0)
			{
				// The deletion is keyed by device, quantity and lender rather than by the record
				// id that was looked up.
				trinfo = sb_lendDAO.DelLend(dsinfo.Ds.Tables[0].Rows[0]["devicenumber"].ToString(), Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["lendnumber"].ToString(), mg.Cu()), dsinfo.Ds.Tables[0].Rows[0]["lenderid"].ToString());
			}
			return trinfo;
		}
		/// <summary>
		/// 审批借用
		/// </summary>
		/// <param name="ds">数据集</param>
		/// <returns>返回借用凭证</returns>
		public TransitInfo UpLend(DataSet ds, string strManager)
		{
			// TmpRows starts at the batch size and is lowered once for each row that fails and is
			// still a pre-lend. At the end it equals the number of rows treated as approved.
			int TmpRows = ds.Tables[0].Rows.Count;
			// One voucher id is taken before the loop and shared by every row in the batch.
			string Iouid = sb_lendDAO.Iouid();
			for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
			{
				string strId = ds.Tables[0].Rows[i]["id"].ToString();
				trinfo = sb_lendDAO.UpLend(Iouid, strId, strManager);
				// A failed update or zero affected rows triggers a re-read of the record. If the
				// record has already left the "预借" state, it still counts as approved and TmpRows
				// is not lowered. The re-read assumes the record still exists.
				if (trinfo.StrException != null || trinfo.SuccessRows < 1)
				{
					dsinfo = sb_lendDAO.SelectLendId(strId);
					if (dsinfo.Ds.Tables[0].Rows[0]["devicestate"].ToString().Trim() == "预借")
						TmpRows--;
					dsinfo = null;
				}

			}
			// Example: three rows where one fails and is still a pre-lend leave TmpRows at 2. The
			// result is then "未更新成功。" with the voucher id kept, because two rows did use it.
			if (ds.Tables[0].Rows.Count == TmpRows)
			{
				// Full success returns a fresh TransitInfo, so no exception or row count from the
				// per-row calls leaks into the result. Only Iouid is set.
				trinfo = new TransitInfo();
			}
			else
			{
				// The error is written onto the last per-row result. When no row succeeded, the
				// voucher id is blanked because nothing references it.
				trinfo.StrException = "未更新成功。";
				if (TmpRows == 0)
					Iouid = "";
			}
			trinfo.Iouid = Iouid;
			return trinfo;
		}
		/// <summary>
		/// 审批送检设备
		/// </summary>
		/// <param name="ds"></param>
		/// <param name="strManager"></param>
		/// <returns></returns>
		public TransitInfo UpLendTesting(DataSet ds, string strManager)
		{
			int TmpRows = ds.Tables[0].Rows.Count;
			// Same batch approval as UpLend, with one addition: every row that updates
			// successfully also gets a testing record.
			string Iouid = sb_lendDAO.Iouid();
			for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
			{
				string strId = ds.Tables[0].Rows[i]["id"].ToString();
				trinfo = sb_lendDAO.UpLend(Iouid, strId, strManager);
				// The record is re-read after the update, so both the failure check and the
				// testing insert below use its current values.
				dsinfo = sb_lendDAO.SelectLendId(strId);
				if (trinfo.StrException != null || trinfo.SuccessRows < 1)
				{
					if (dsinfo.Ds.Tables[0].Rows[0]["devicestate"].ToString().Trim() == "预借")
						TmpRows--;
				}
				else
				{

					// The testing record uses state "送检中", the loan's quantity (parsed as an
					// integer), unit, lend date and lender. Its result replaces trinfo but does
					// not affect TmpRows.
					trinfo = testingDAO.Ins(
						dsinfo.Ds.Tables[0].Rows[0]["devicenumber"].ToString(),
						Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["lendnumber"].ToString(), mg.Cu()),
						dsinfo.Ds.Tables[0].Rows[0]["unit"].ToString(),
						dsinfo.Ds.Tables[0].Rows[0]["lenddate"].ToString(),
						"送检中",
						dsinfo.Ds.Tables[0].Rows[0]["lenderid"].ToString(),
						dsinfo.Ds.Tables[0].Rows[0]["lender"].ToString());
				}


			}
			if (ds.Tables[0].Rows.Count == TmpRows)
			{
				trinfo = new TransitInfo();
			}
			else
			{
				trinfo.StrException = "未更新成功。";
				if (TmpRows == 0)
					Iouid = "";
			}
			trinfo.Iouid = Iouid;
			return trinfo;
		}


		/// <summary>
		/// 按借用编号查询借用信息
		/// </summary>
		/// <param name="Lendid">编号</param>
		/// <returns></returns>
		public DataSetInfo SelectLendid(string Lendid)
		{
			dsinfo = sb_lendDAO.SelectLendId(Lendid);
			return dsinfo;
		}



		/// <summary>
		/// 归还
		/// </summary>
		/// <param name="Lendid">借用编号</param>
		/// <param name="strReturnnote">归还说明</param>
		/// <returns></returns>
		public TransitInfo ReturnAdmin(string Lendid, string strReturnnote, string strManager)
		{
			// Approves the return of everything still outstanding on a loan as a single new return
			// row.
			dsinfo = sb_lendDAO.SelectLendId(Lendid);
			if (dsinfo.StrException != null)
			{
				trinfo.StrException = dsinfo.StrException;
				return trinfo;
			}
			if (dsinfo.Ds.Tables[0].Rows.Count > 0)
			{
				// The state is compared without trimming here, unlike the "预借" checks elsewhere in
				// this class.
				if (dsinfo.Ds.Tables[0].Rows[0]["devicestate"].ToString() == "已还")
				{
					trinfo.StrException = "此设备已经归还，无需操作。";
					return trinfo;
				}

				DataSet ds = dsinfo.Ds;
				string strLenderid = ds.Tables[0].Rows[0]["lenderid"].ToString();
				string strLender = ds.Tables[0].Rows[0]["Lender"].ToString().Trim();
				string strDevicenumber = ds.Tables[0].Rows[0]["devicenumber"].ToString();
				string Devicename = ds.Tables[0].Rows[0]["devicename"].ToString();
				string Categories = ds.Tables[0].Rows[0]["categories"].ToString();
				string Type = ds.Tables[0].Rows[0]["type"].ToString();
				string Configuration = ds.Tables[0].Rows[0]["configuration"].ToString();
				string Unit = ds.Tables[0].Rows[0]["unit"].ToString();
				// A blank returnnumber counts as zero. A non-numeric lendnumber throws.
				int nLendnumber = Convert.ToInt32(ds.Tables[0].Rows[0]["lendnumber"].ToString().Trim(), mg.Cu());
				int nReturnnumber = 0;
				if (!string.IsNullOrWhiteSpace(ds.Tables[0].Rows[0]["returnnumber"].ToString()))
					nReturnnumber = Convert.ToInt32(ds.Tables[0].Rows[0]["returnnumber"].ToString().Trim(), mg.Cu());
				// Outstanding quantity. For example, lent 5 with 2 already returned gives a return
				// row for 3.
				int nOldReturnnumber = nLendnumber - nReturnnumber;
				trinfo = sb_returnDAO.Ins(Lendid, strDevicenumber, Devicename, Categories, Type, Configuration, Unit, nOldReturnnumber, strReturnnote, strLenderid, strLender, strManager);
			}
			else
			{
				trinfo.StrException = "未查到数据。";
				return trinfo;
			}

			return trinfo;
		}
		/// <summary>
		/// 归还
		/// </summary>
		/// <param name="strLenderid">借用人编号</param>
		/// <param name="strDevicenumber">设备编号</param>
		/// <param name="nNumber">归还数量</param>
		/// <param name="strRerurnNote">归还事由</param>
		/// <returns></returns>
		public TransitInfo PreReturn(string strLenderid, string strDevicenumber, int nNumber, string strRerurnNote, string strManager)
		{
			// The lender's lent ("已借") records for this device are the candidates. nNumber is
			// spread across them in table order until it is used up.
			dsinfo = sb_lendDAO.SelectLend(strLenderid, strDevicenumber, "已借");
			if (dsinfo.StrException != null)
			{
				trinfo.StrException = dsinfo.StrException;
				return trinfo;
			}
			if (dsinfo.Ds.Tables[0].Rows.Count == 0)
			{
				trinfo.StrException = "未查到借用设备，请重新提交。";
				return trinfo;
			}
			DataTable tableLend = dsinfo.Ds.Tables[0];
			// The lender's pending returns show which loans already have a return row waiting, so
			// that row is increased instead of a second one being inserted.
			dsinfo = sb_returnDAO.SelectReturn(strLenderid, "待还");
			if (dsinfo.StrException != null)
			{
				trinfo.StrException = dsinfo.StrException;
				return trinfo;
			}
			DataTable tableReturn = dsinfo.Ds.Tables[0];
			// Field<int> requires lendid to be an integer column. The array is used only for the
			// membership test below.
			int[] fiLendid = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<int>("lendid")).ToArray();
			for (int i = 0; i < tableLend.Rows.Count; i++)
			{
				// Loans lent out for testing ("送检借出") are skipped because this path does not
				// return them.
				if (string.Equals(tableLend.Rows[i]["lendnote"].ToString(), "送检借出", StringComparison.Ordinal))
				{
					continue;
				}
				// Each branch below either breaks or brings nNumber to 0, so this loop body runs
				// at most once per loan. An nNumber of zero or less skips it, and the outer loop
				// then stops at the first loan that is not skipped.
				while (nNumber > 0)
				{
					int nBalance1 = 0;
					int nBalance0 = Convert.ToInt32(tableLend.Rows[i]["lendnumber"].ToString().Trim());
					int nBalanceOld = 0;
					if (!string.IsNullOrWhiteSpace(tableLend.Rows[i]["returnnumber"].ToString().Trim()))
						nBalanceOld = Convert.ToInt32(tableLend.Rows[i]["returnnumber"].ToString().Trim(), mg.Cu());
					// A loan with a pending return row updates that row. Any other loan gets a new
					// return row.
					if (fiLendid.Contains(Convert.ToInt32(tableLend.Rows[i]["id"].ToString(), mg.Cu())))
					{
						//处理批量归还中
						DataRow[] dr = tableReturn.Select("lendid='" + tableLend.Rows[i]["id"].ToString() + "'");
						if (!string.IsNullOrWhiteSpace(dr[0]["returnnumber"].ToString()))
							nBalance1 = Convert.ToInt32(dr[0]["returnnumber"].ToString().Trim(), mg.Cu());
						// Remaining = lent − returned − already pending. Example: lent 5, returned
						// 1, pending 2 gives 2. With nNumber 3 the pending row becomes 4 and
						// nNumber drops to 1 for the next loan.
						int nBalance = (nBalance0 - nBalanceOld - nBalance1);
						if (nBalance > 0)
						{
							if (nBalance > nNumber)
							{
								nBalance = nNumber;
							}
							trinfo = sb_returnDAO.UpdateReturn(dr[0]["lendid"].ToString(), nBalance + nBalance1, strManager);
							nNumber -= nBalance;
						}
						// Uncapped, nBalance + nBalance1 always equals the outstanding amount, so
						// this breaks to the next loan. When capped, nNumber has just reached 0
						// and the while ends anyway.
						if ((nBalance + nBalance1) == (nBalance0 - nBalanceOld)) break;
					}
					else
					{
						//处理归还不足借用
						int nBalance = (nBalance0 - nBalanceOld);
						// Example: two loans each owing 2 and nNumber 3. The first gets a new
						// return row of 2 and the second a row of 1, after which nNumber is 0.
						if (nBalance > 0)
						{
							if (nBalance > nNumber)
							{
								nBalance = nNumber;
							}

							trinfo = sb_returnDAO.Ins(
								tableLend.Rows[i]["id"].ToString(),
								strDevicenumber,
								tableLend.Rows[i]["devicename"].ToString(),
								tableLend.Rows[i]["categories"].ToString(),
								tableLend.Rows[i]["type"].ToString(),
								tableLend.Rows[i]["configuration"].ToString(),
								tableLend.Rows[i]["unit"].ToString(),
								(decimal)nBalance, strRerurnNote, strLenderid,
								tableLend.Rows[i]["Lender"].ToString(), strManager);
							nNumber -= nBalance;
						}
						// Breaks when the full outstanding amount was taken, including a zero or
						// negative outstanding amount that wrote nothing.
						if (nBalance == (nBalance0 - nBalanceOld)) break;
					}
				}
				// Stops going through loans once the requested quantity is used up. The result is
				// whatever the last DAO call returned.
				if (nNumber <= 0) break;
			}

			return trinfo;
		}

		/// <summary>
		/// 归还 归还拍照 去重
		/// </summary>
		/// <param name="strDevicenumber">设备编号</param>
		/// <returns></returns>
		public DataSetInfo SelectLendDevicenumberDistinctLender(string strDevicenumber)
		{
			return sb_returnDAO.SelectLendDevicenumberDistinctLender(strDevicenumber);
		}
		/// <summary>
		/// 删除归还信息
		/// </summary>
		/// <param name="id">记录编号</param>
		/// <returns></returns>
		public TransitInfo DelReturnA(string id)
		{
			return sb_returnDAO.DelReturnA(id);
		}
		/// <summary>
		/// 归还
		/// </summary>
		/// <param name="LendId">借用编号</param>
		/// <param name="strReturnnote">归还说明</param>
		/// <param name="strManager">经办人编号</param>
		/// <param name="Amount">归还数量</param>
		/// <returns></returns>
		public TransitInfo PreReturn(string LendId, string strReturnnote, string strManager, decimal Amount)
		{
			// Returns part of a single loan. Amount 0 means return one unit, or whatever is left
			// if that is less.
			dsinfo = sb_lendDAO.SelectLendId(LendId);
			if (dsinfo.StrException != null)
			{
				trinfo.StrException = dsinfo.StrException;
				return trinfo;
			}
			if (dsinfo.Ds.Tables[0].Rows.Count > 0)
			{
				DataTable tableLend = dsinfo.Ds.Tables[0];

				decimal SumLendReturnBalance, LendReturnBalance;
				int nLendnumber = Convert.ToInt32(tableLend.Rows[0]["lendnumber"].ToString().Trim(), mg.Cu());
				// As in ReturnAdmin, a blank returnnumber counts as zero returned so far.
				int nReturnnumber = 0;
				if (!string.IsNullOrWhiteSpace(tableLend.Rows[0]["returnnumber"].ToString()))
					nReturnnumber = Convert.ToInt32(tableLend.Rows[0]["returnnumber"].ToString().Trim(), mg.Cu());
				string strLenderid = tableLend.Rows[0]["lenderid"].ToString();
				string strLender = tableLend.Rows[0]["lender"].ToString();
				string strDevicenumber = tableLend.Rows[0]["devicenumber"].ToString();
				string Devicename = tableLend.Rows[0]["devicename"].ToString();
				string Categories = tableLend.Rows[0]["categories"].ToString();
				string Type = tableLend.Rows[0]["type"].ToString();
				string Configuration = tableLend.Rows[0]["configuration"].ToString();
				string Unit = tableLend.Rows[0]["unit"].ToString();
				// Looks up a pending return for this loan. If one exists, the amount is added to
				// it rather than creating a second row.
				// The lender's pending rows are read and the one of this loan is picked out.
				dsinfo = sb_returnDAO.SelectReturn(strLenderid, "待还");
				if (dsinfo.StrException != null)
				{
					trinfo.StrException = dsinfo.StrException;
					return trinfo;
				}
				// Picks this loan's pending row out of all the lender's pending returns. LendId
				// must parse as an integer for the filter.
				DataRow[] pendingReturn = dsinfo.Ds.Tables[0].Select("lendid = '" + Convert.ToInt32(LendId, mg.Cu()) + "'");
				if (pendingReturn.Length > 0)
				{
					DataRow rowReturn = pendingReturn[0];
					SumLendReturnBalance = Convert.ToDecimal(rowReturn["returnnumber"].ToString().Trim(), mg.Cu());
					LendReturnBalance = (nLendnumber - nReturnnumber) - SumLendReturnBalance;
					// Example: lent 5, returned 1, pending 2 gives a balance of 2. Amount 0
					// becomes 1, and the pending row goes to 3. Amount 5 is capped to 2, and the
					// row goes to 4.
					if (Amount == 0)
					{
						if (LendReturnBalance < 0)
						{
							return trinfo;
						}
						else if (LendReturnBalance > 1)
							Amount = 1;
						else
							Amount = LendReturnBalance;
					}
					else
					{
						if (Amount > LendReturnBalance)
							Amount = LendReturnBalance;
					}

					// Only adds to the pending row when at least one unit is still unclaimed.
					// Otherwise SuccessRows is set to −1 as the quantity-error signal, and nothing
					// is written.
					if (((decimal)(nLendnumber - nReturnnumber) - SumLendReturnBalance) >= 1)
					{
						trinfo = sb_returnDAO.UpdateReturn(rowReturn["lendid"].ToString(), SumLendReturnBalance + Amount, strManager);
						return trinfo;
					}
					else
					{
						//归还数量错误
						trinfo.SuccessRows = -1;
					}
				}
				else
				{
					// With no pending row, the whole outstanding amount (lent − returned) is
					// available, and the same Amount defaulting and capping applies before a new
					// row is inserted.
					LendReturnBalance = (nLendnumber - nReturnnumber);
					if (Amount == 0)
					{
						if (LendReturnBalance < 0)
						{
							return trinfo;
						}
						else if (LendReturnBalance > 1)
							Amount = 1;
						else
							Amount = LendReturnBalance;
					}
					else
					{
						if (Amount > LendReturnBalance)
							Amount = LendReturnBalance;
					}
					// The inserted row is linked to the loan by LendId and copies the loan's
					// descriptive fields.
					trinfo = sb_returnDAO.Ins(LendId, strDevicenumber, Devicename, Categories, Type, Configuration, Unit, Amount, strReturnnote,
					strLenderid, strLender, strManager);
				}
			}
			return trinfo;
		}

		/// <summary>
		/// 送检员送检设备归还
		/// </summary>
		/// <param name="ds"></param>
		/// <param name="strReturnnote"></param>
		/// <returns></returns>
		public TransitInfo PreReturnAdminTesting(DataSet ds, string strReturnnote)
		{
			// Only the first row of ds is used. It must carry the loan's id, lender, manager and
			// descriptive columns.
			string strLenderid = ds.Tables[0].Rows[0]["lenderid"].ToString();
			string strDevicenumber = ds.Tables[0].Rows[0]["devicenumber"].ToString();
			string Devicename = ds.Tables[0].Rows[0]["devicename"].ToString();
			string Categories = ds.Tables[0].Rows[0]["categories"].ToString();
			string Type = ds.Tables[0].Rows[0]["type"].ToString();
			string Configuration = ds.Tables[0].Rows[0]["configuration"].ToString();
			string Unit = ds.Tables[0].Rows[0]["unit"].ToString();
			int nLendnumber = Convert.ToInt32(ds.Tables[0].Rows[0]["lendnumber"].ToString().Trim(), mg.Cu());
			// Returns the full lent quantity. The manager comes from the loan row, not from a
			// parameter.
			trinfo = sb_returnDAO.Ins(
				ds.Tables[0].Rows[0]["id"].ToString().Trim(),
				strDevicenumber, Devicename, Categories, Type, Configuration, Unit, (decimal)nLendnumber,
				strReturnnote, strLenderid, ds.Tables[0].Rows[0]["Lender"].ToString().Trim(), ds.Tables[0].Rows[0]["manager"].ToString().Trim());
			return trinfo;
		}
		/// <summary>
		/// 归还
		/// </summary>
		/// <param name="strLenderid">归还人编号</param>
		/// <returns></returns>
		public DataSetInfo SelectReturn(string strLenderid, string strReturnstate)
		{
			dsinfo = sb_returnDAO.SelectReturn(strLenderid, strReturnstate);
			return dsinfo;
		}
		/// <summary>
		/// 归还待还
		/// </summary>
		/// <param name="strLenderid">归还人编号</param>
		/// <returns></returns>
		public DataSetInfo SelectReturnStaff(string strLenderid, string strReturnstate)
		{
			dsinfo = sb_returnDAO.SelectReturnStaff(strLenderid, strReturnstate);
			return dsinfo;
		}
		/// <summary>
		/// 查询送检员送检设备归还情况
		/// </summary>
		/// <param name="strLenderid"></param>
		/// <param name="strReturnstate"></param>
		/// <returns></returns>
		public DataSetInfo SelectReturnTesting(string strLenderid, string strReturnstate)
		{
			dsinfo = sb_returnDAO.SelectReturnTesting(strLenderid, strReturnstate);
			return dsinfo;
		}
		/// <summary>
		/// 查询送检员送检设备归还情况
		/// </summary>
		/// <param name="strLenderid"></param>
		/// <param name="strReturnstate"></param>
		/// <returns></returns>
		public int RowsReturnTesting(string strLenderid, string strDevicenumber, string strReturnstate) => sb_returnDAO.RowsReturnTesting(strLenderid, strDevicenumber, strReturnstate);
		/// <summary>
		/// 按归还状态查询记录
		/// </summary>
		/// <param name="strReturnstate">归还状态</param>
		/// <returns></returns>
		public DataSetInfo SelectReturnState(string strReturnstate)
		{
			dsinfo = sb_returnDAO.SelectReturnState(strReturnstate);
			return dsinfo;
		}
		/// <summary>
		/// 查询归还
		/// </summary>
		/// <param name="strReturnstate">归还状态</param>
		/// <returns></returns>
		public DataSetInfo SelectReturnState(int nRows, string strReturnstate, string strLenderid)
		{
			dsinfo = sb_returnDAO.SelectReturnState(nRows, strReturnstate, strLenderid);
			return dsinfo;
		}

		/// <summary>
		/// 归还查询
		/// </summary>
		/// <param name="Categories">类别</param>
		/// <param name="dtStar">开始时间</param>
		/// <param name="dtEnd">截止时间</param>
		/// <returns></returns>
		public DataSetInfo SelectCategories(string Categories, DateTime dtStar, DateTime dtEnd) => sb_returnDAO.SelectCategories(Categories, dtStar, dtEnd);

		/// <summary>
		/// 归还查询
		/// </summary>
		/// <param name="Device"></param>
		/// <returns></returns>
		public DataSetInfo SelectDevice(string Device) => sb_returnDAO.SelectDevice(Device);

		/// <summary>
		/// 字段重命名
		/// </summary>
		/// <param name="dsinfoDevice">查询结果集</param>
		/// <returns></returns>
		public DataSetInfo DeviceNameL(DataSetInfo dsinfoDevice)
		{
			// Renames the first table's columns in place to display headers and returns the same
			// object. Every one of the 17 columns must exist, because a missing name makes the
			// Columns indexer return null and the rename throw. After this, lookups by the old
			// English names fail.
			if (dsinfoDevice != null)
			{
				dsinfoDevice.Ds.Tables[0].Columns["id"].ColumnName = "序号";
				dsinfoDevice.Ds.Tables[0].Columns["iouid"].ColumnName = "借用凭证";
				dsinfoDevice.Ds.Tables[0].Columns["devicenumber"].ColumnName = "设备编号";
				dsinfoDevice.Ds.Tables[0].Columns["devicename"].ColumnName = "设备名称";
				dsinfoDevice.Ds.Tables[0].Columns["categories"].ColumnName = "类别";
				dsinfoDevice.Ds.Tables[0].Columns["type"].ColumnName = "型号";
				dsinfoDevice.Ds.Tables[0].Columns["configuration"].ColumnName = "配置";
				dsinfoDevice.Ds.Tables[0].Columns["unit"].ColumnName = "单位";
				dsinfoDevice.Ds.Tables[0].Columns["lendnumber"].ColumnName = "借用数量";
				dsinfoDevice.Ds.Tables[0].Columns["lenderid"].ColumnName = "借用人编号";
				dsinfoDevice.Ds.Tables[0].Columns["lender"].ColumnName = "借用人";
				dsinfoDevice.Ds.Tables[0].Columns["lendnote"].ColumnName = "借用说明";
				dsinfoDevice.Ds.Tables[0].Columns["lenddate"].ColumnName = "借用时间";
				dsinfoDevice.Ds.Tables[0].Columns["plansreturndate"].ColumnName = "计划归还日期";
				dsinfoDevice.Ds.Tables[0].Columns["devicestate"].ColumnName = "状态";
				dsinfoDevice.Ds.Tables[0].Columns["returnnumber"].ColumnName = "已还数量";
				dsinfoDevice.Ds.Tables[0].Columns["manager"].ColumnName = "办理人";
			}
			return dsinfoDevice;
		}

		/// <summary>
		/// Return-record counterpart of DeviceNameL. It renames 15 columns of the first table in
		/// place under the same rules: a null input passes through, and every named column must
		/// exist.
		/// </summary>
		public DataSetInfo DeviceName(DataSetInfo dsinfoDevice)
		{
			if (dsinfoDevice != null)
			{
				dsinfoDevice.Ds.Tables[0].Columns["devicenumber"].ColumnName = "设备编号";
				dsinfoDevice.Ds.Tables[0].Columns["devicename"].ColumnName = "设备名称";
				dsinfoDevice.Ds.Tables[0].Columns["categories"].ColumnName = "类别";
				dsinfoDevice.Ds.Tables[0].Columns["type"].ColumnName = "型号";
				dsinfoDevice.Ds.Tables[0].Columns["returnnumber"].ColumnName = "已还数量";
				dsinfoDevice.Ds.Tables[0].Columns["returnnote"].ColumnName = "归还说明";
				dsinfoDevice.Ds.Tables[0].Columns["unit"].ColumnName = "单位";
				dsinfoDevice.Ds.Tables[0].Columns["lenderid"].ColumnName = "借用人编号";
				dsinfoDevice.Ds.Tables[0].Columns["lender"].ColumnName = "姓名";
				dsinfoDevice.Ds.Tables[0].Columns["returndate"].ColumnName = "归还时间";
				dsinfoDevice.Ds.Tables[0].Columns["receiptid"].ColumnName = "归还凭证";
				dsinfoDevice.Ds.Tables[0].Columns["manager"].ColumnName = "接收人";
				dsinfoDevice.Ds.Tables[0].Columns["lendid"].ColumnName = "借用编号";
				dsinfoDevice.Ds.Tables[0].Columns["configuration"].ColumnName = "配置";
				dsinfoDevice.Ds.Tables[0].Columns["returnstate"].ColumnName = "归还状态";
			}
			return dsinfoDevice;
		}

		/// <summary>
		/// 归还查询
		/// </summary>
		/// <param name="Staff">人员</param>
		/// <param name="dtStar">开始时间</param>
		/// <param name="dtEnd">截止时间</param>
		/// <returns></returns>
		public DataSetInfo SelectStaff(string Staff, DateTime dtStar, DateTime dtEnd) => sb_returnDAO.SelectStaff(Staff, dtStar, dtEnd);

		/// <summary>
		/// 按归还凭证查询归还
		/// </summary>
		/// <param name="strReceiptid">归还凭证</param>
		/// <returns></returns>
		public DataSetInfo SelectReceiptId(string strReceiptid) => sb_returnDAO.SelectReceiptId(strReceiptid);
		/// <summary>
		/// 修改归还时的归还数量与归还说明
		/// </summary>
		/// <param name="Lendid">借用编号</param>
		/// <param name="Returnnumber">归还数量</param>
		/// <param name="strReturnnote">归还说明</param>
		/// <param name="strManager">经办人编号</param>
		/// <returns></returns>
		public TransitInfo UpdateReturn(string Lendid, decimal Returnnumber, string strReturnnote, string strManager) => sb_returnDAO.UpdateReturn(Lendid, Returnnumber, strReturnnote, strManager);

		/// <summary>
		/// 审批归还
		/// </summary>
		/// <param name="strLenderid">借用人编号</param>
		/// <returns></returns>
		public TransitInfo UpdateReturn(string strLenderid, string strManager)
		{
			// DelReturn0 runs first for this lender. If it reports an exception, no approval is
			// attempted.
			trinfo = sb_returnDAO.DelReturn0(strLenderid);
			if (trinfo.StrException != null) return trinfo;
			dsinfo = sb_returnDAO.SelectReturn(strLenderid, "待还");
			if (dsinfo.StrException != null)
			{
				trinfo.StrException = dsinfo.StrException;
				return trinfo;
			}
			if (dsinfo.Ds.Tables[0].Rows.Count > 0)
			{
				DataTable table = dsinfo.Ds.Tables[0];
				int TmpRows = table.Rows.Count;
				int nReturnnumber;
				// A receipt id is built from today's date in yyyy-MM-dd form, a hyphen and the id
				// of the first pending row. It is shared by all rows approved in this call.
				string strReceiptid = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu()) + "-" + table.Rows[0]["id"].ToString();
				for (int i = 0; i < table.Rows.Count; i++)
				{
					string strLendid = table.Rows[i]["lendid"].ToString();
					nReturnnumber = Convert.ToInt32(table.Rows[i]["returnnumber"].ToString(), mg.Cu());
					trinfo = sb_returnDAO.UpdateReturn(table.Rows[i]["id"].ToString(), strReceiptid, strLendid, nReturnnumber, strManager);
					// As in UpLend, a failure counts only if the row is still "待还" when re-read.
					// returnnumber must parse as an integer, or the loop throws.
					if (trinfo.StrException != null || trinfo.SuccessRows < 1)
					{
						dsinfo = new DataSetInfo();
						dsinfo = sb_returnDAO.SelectReturn(table.Rows[i]["id"].ToString());
						if (dsinfo.Ds.Tables[0].Rows[0]["returnstate"].ToString().Trim() == "待还") TmpRows--;
					}
				}
				// With no pending rows, this block is skipped and the result of DelReturn0 is
				// returned. When any row failed, the receipt id is blanked only if none succeeded.
				if (table.Rows.Count == TmpRows)
				{
					trinfo = new TransitInfo();
				}
				else
				{
					trinfo.StrException = "更新未成功。";
					if (TmpRows == 0) strReceiptid = "";
				}
				trinfo.Iouid = strReceiptid;
			}
			return trinfo;
		}
		/// <summary>
		/// 审批送检设备归还
		/// </summary>
		/// <param name="strLenderid"></param>
		/// <param name="strManager"></param>
		/// <param name="TestDate">送检时间</param>
		/// <returns></returns>
		public TransitInfo UpdateReturnTesting(string strLenderid, string strManager,
			DateTime TestDate)
		{
			// Approves pending returns of testing loans. Each approved row also records a passed
			// test ("检测合格").
			dsinfo = sb_returnDAO.SelectReturnTesting(strLenderid, "待还");
			if (dsinfo.StrException != null)
			{
				trinfo.StrException = dsinfo.StrException;
				return trinfo;
			}
			if (dsinfo.Ds.Tables[0].Rows.Count > 0)
			{
				DataTable table = dsinfo.Ds.Tables[0];
				int TmpRows = table.Rows.Count;
				int nReturnnumber;
				string strReceiptid = DateTime.Now.ToString("yyyy-MM-dd", mg.Cu())
				+ "-" + table.Rows[0]["id"].ToString();
				for (int i = 0; i < table.Rows.Count; i++)
				{
					string strLendid = table.Rows[i]["lendid"].ToString();
					nReturnnumber = Convert.ToInt32(table.Rows[i]["returnnumber"].ToString(), mg.Cu());
					trinfo = sb_returnDAO.UpdateReturn(table.Rows[i]["id"].ToString(), strReceiptid, strLendid, nReturnnumber, strManager);
					dsinfo = sb_returnDAO.SelectReturn(table.Rows[i]["id"].ToString());
					if (trinfo.StrException != null || trinfo.SuccessRows < 1)
					{
						if (dsinfo.Ds.Tables[0].Rows[0]["returnstate"].ToString().Trim() == "待还") TmpRows--;
					}
					else
					{
						// The test time is TestDate plus one day minus one second. For a TestDate
						// at 00:00 this is 23:59:59 of that same day. The quantity is the approved
						// returnnumber.
						trinfo = testingDAO.Ins(
							dsinfo.Ds.Tables[0].Rows[0]["devicenumber"].ToString(),
							Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["returnnumber"].ToString(), mg.Cu()),
							dsinfo.Ds.Tables[0].Rows[0]["unit"].ToString(),
							TestDate.AddDays(1).AddSeconds(-1).ToString(mg.Cu()),
						  "检测合格",
						   dsinfo.Ds.Tables[0].Rows[0]["lenderid"].ToString(),
							dsinfo.Ds.Tables[0].Rows[0]["lender"].ToString());
					}

				}
				if (table.Rows.Count == TmpRows)
				{
					trinfo = new TransitInfo();
				}
				else
				{
					trinfo.StrException = "未成功更新。";
					if (TmpRows == 0) strReceiptid = "";
				}
				trinfo.Iouid = strReceiptid;
			}
			return trinfo;
		}
		/// <summary>
		/// 删除归还信息
		/// </summary>
		/// <param name="strLendid">借用编号</param>
		/// <returns></returns>
		public TransitInfo DelReturn(string strLendid)
		{
			trinfo = sb_returnDAO.DelReturn(strLendid);
			return trinfo;
		}
		/// <summary>
		/// 清理过期预借
		/// </summary>
		/// <returns></returns>
		public TransitInfo ClearPreLend()
		{
			// Uses two settings: predate, the age in days used to select stale pre-lends, and
			// uppredate, the date the last cleanup ran.
			dsinfo = sb_systemDAO.GetSystem();
			if (dsinfo.StrException != null)
			{
				trinfo.StrException = dsinfo.StrException;
				return trinfo;
			}
			if (dsinfo.Ds.Tables[0].Rows.Count > 0)
			{
				// A blank or non-numeric predate leaves nPreDay at 0, which is passed on as is.
				int nPreDay = 0;
				if (!string.IsNullOrWhiteSpace(dsinfo.Ds.Tables[0].Rows[0]["predate"].ToString()))
				{
					try
					{
						nPreDay = Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[0]["predate"].ToString(), mg.Cu());
					}
					catch
					{
					}
				}
				try
				{
					// The cleanup runs only when uppredate is not today's date, and
					// UpdateUppredate marks it as done. A blank or unparseable uppredate throws
					// inside this try and the empty catch swallows the exception, so no cleanup
					// happens.
					if (Convert.ToDateTime(dsinfo.Ds.Tables[0].Rows[0]["uppredate"].ToString(), mg.Cu()).ToString("yyyy-MM-dd", mg.Cu())
						!= DateTime.Now.ToString("yyyy-MM-dd", mg.Cu()))
					{
						// Lists pre-lend records selected by the DAO using nPreDay.
						dsinfo = sb_lendDAO.SelectLendPreLend("预借", nPreDay);
						if (dsinfo.StrException != null)
						{
							trinfo.StrException = dsinfo.StrException;
							return trinfo;
						}
						if (dsinfo.Ds.Tables[0].Rows.Count > 0)
						{
							for (int k = 0; k < dsinfo.Ds.Tables[0].Rows.Count; k++)
							{
								// Each stale pre-lend is deleted through the
								// device/quantity/lender overload. The first failure returns at
								// once, and uppredate is then not updated, so the next call tries
								// again.
								trinfo = sb_lendDAO.DelLend(dsinfo.Ds.Tables[0].Rows[k]["devicenumber"].ToString(), Convert.ToInt32(dsinfo.Ds.Tables[0].Rows[k]["lendnumber"].ToString(), mg.Cu()), dsinfo.Ds.Tables[0].Rows[k]["lenderid"].ToString());
								if (trinfo.StrException != null)
								{
									return trinfo;
								}
							}
						}
						if (trinfo.StrException != null)
						{
							return trinfo;
						}
						// Marks today as cleaned, so that later calls on the same day do nothing.
						trinfo = sb_systemDAO.UpdateUppredate();
					}
				}
				catch
				{ }
			}
			return trinfo;
		}
		/// <summary>
		/// 查询送检员送检中的设备
		/// </summary>
		/// <returns></returns>
		public DataSetInfo SelectLendTesting()
		{
			dsinfo = sb_lendDAO.SelectLendTesting();
			return dsinfo;
		}
		#endregion
		#region 借用时间变更
		/// <summary>
		/// 提交变更归还日期申请
		/// </summary>
		/// <param name="nLendid">借用编号</param>
		/// <param name="DatePlansreturndate_new">新归还时间</param>
		/// <param name="strLenderid">借用人编号</param>
		/// <param name="strLlender">借用人名称</param>
		/// <returns></returns>
		public TransitInfo InsLLendDateChange(int nLendid, DateTime DatePlansreturndate_new, string strLenderid, string strLlender)
		{
			// Only one pending ("未审核") change request is allowed per loan. The DAO returns its id,
			// or an empty string when there is none.
			if (sb_lenddatechangeDAO.SelectLendDateChange(nLendid, "未审核") != string.Empty)
			{
				trinfo.StrException = "已经提交过延期申请。如需更改，请先取消后再重新提交。";
				return trinfo;
			}
			trinfo = sb_lenddatechangeDAO.InsLendDateChange(nLendid, DatePlansreturndate_new, strLenderid, strLlender);
			return trinfo;
		}
		/// <summary>
		/// 审批变更归还日期申请
		/// </summary>
		/// <param name="nLendid">借用编号</param>
		/// <param name="DatePlansreturndate_new">新归还时间</param>
		/// <param name="strManagerId">审批人编号</param>
		/// <param name="strManagerName">审批人名称</param>
		/// <returns></returns>
		public TransitInfo InsLendDateChangeRatified(int nLendid, DateTime DatePlansreturndate_new, string strManagerId, string strManagerName)
		{
			// An approver acting on a loan with a pending request approves that request. With no
			// request, a new record is inserted directly with the approver's id, name and the
			// current time.
			string Id = sb_lenddatechangeDAO.SelectLendDateChange(nLendid, "未审核");
			if (Id != string.Empty)
			{
				// Convert.ToDateTime on a DateTime returns the same value, so the new date passes
				// through unchanged.
				trinfo = sb_lenddatechangeDAO.UpdateLendDateChange(strManagerName, Id, System.Convert.ToDateTime(DatePlansreturndate_new, mg.Cu()), nLendid);
			}
			else
			{
				trinfo = sb_lenddatechangeDAO.InsLendDateChange(nLendid, System.Convert.ToDateTime(DatePlansreturndate_new, mg.Cu()), strManagerId, strManagerName, strManagerName, DateTime.Now.ToString());
			}
			return trinfo;
		}
		/// <summary>
		/// 修改变更归还日期申请
		/// </summary>
		/// <param name="strManager">审批人名称</param>
		/// <param name="Id">借用编号</param>
		/// <param name="DatePlansreturndate_new">新归还时间</param>
		/// <param name="nLendid">记录编号</param>
		/// <returns></returns>
		public TransitInfo UpdateLendDateChange(string strManager, string Id, DateTime DatePlansreturndate_new, int nLendid)
		{
			trinfo = sb_lenddatechangeDAO.UpdateLendDateChange(strManager, Id, DatePlansreturndate_new, nLendid);
			return trinfo;
		}
		/// <summary>
		/// 取消变更归还日期申请
		/// </summary>
		/// <param name="strManager">审批人名称</param>
		/// <param name="Id">记录编号</param>
		/// <returns></returns>
		public TransitInfo UpdateLendDateChange(string strManager, string Id)
		{
			trinfo = sb_lenddatechangeDAO.UpdateLendDateChange(strManager, Id);
			return trinfo;
		}
		/// <summary>
		/// 查询借用变更归还时间
		/// </summary>
		/// <param name="strLenderid">借用人编号</param>
		/// <param name="strRatify">审批状态</param>
		/// <param name="dtClaimStar">变更起始时间</param>
		/// <param name="dtClaimEnd">变更截止时间</param>
		/// <returns></returns>
		public DataSetInfo SelectLendDateChangeLenderId(string strLenderid, string strRatify, DateTime dtClaimStar, DateTime dtClaimEnd)
		{
			// "所有" means no approval-state filter. Any other value is passed to the DAO as the
			// filter.
			if (string.Equals(strRatify, "所有", StringComparison.Ordinal))
			{
				dsinfo = sb_lenddatechangeDAO.SelectLendDateChangeLenderId(strLenderid, dtClaimStar, dtClaimEnd);
			}
			else
			{
				dsinfo = sb_lenddatechangeDAO.SelectLendDateChangeLenderId(strLenderid, strRatify, dtClaimStar, dtClaimEnd);
			}
			return dsinfo;
		}
		/// <summary>
		/// 查询变更时间
		/// </summary>
		/// <param name="strLenderid">借用人编号</param>
		/// <returns></returns>
		public DataSetInfo SelectLendDateChangeLenderId(string strLenderid)
		{
			dsinfo = sb_lenddatechangeDAO.SelectLendDateChangeLenderId(strLenderid);
			return dsinfo;
		}
		/// <summary>
		/// 查询变更时间
		/// </summary>
		/// <param name="strManager">经办人编号</param>
		/// <returns></returns>
		public DataSetInfo SelectLendDateChangeManager(string strManager)
		{
			dsinfo = sb_lenddatechangeDAO.SelectLendDateChangeManager(strManager);
			return dsinfo;
		}
		/// <summary>
		/// 查询变更时间
		/// </summary>
		/// <param name="strRatify">审批状态</param>
		/// <param name="dtClaimStar">变更起始时间</param>
		/// <param name="dtClaimEnd">变更截止时间</param>
		/// <returns></returns>
		public DataSetInfo SelectLendDateChange(string strRatify, DateTime dtClaimStar, DateTime dtClaimEnd, int PageRows, int nPage)
		{
			int n;
			// A blank approval state means all states. The total count n is read first, so
			// GetStarRows can turn page number and page size into a starting row.
			if (string.IsNullOrWhiteSpace(strRatify))
			{
				n = sb_lenddatechangeDAO.SelectConn(dtClaimStar, dtClaimEnd);
				dsinfo = sb_lenddatechangeDAO.SelectLendDateChange(dtClaimStar, dtClaimEnd, LSPublicBLL.GetStarRows(n, PageRows, nPage), PageRows);
			}
			else
			{
				n = sb_lenddatechangeDAO.SelectConn(strRatify, dtClaimStar, dtClaimEnd);
				dsinfo = sb_lenddatechangeDAO.SelectLendDateChange(strRatify, dtClaimStar, dtClaimEnd, LSPublicBLL.GetStarRows(n, PageRows, nPage), PageRows);
			}
			// A null DataSet becomes a "未查到数据。" result. Otherwise DsRowsCount carries the full
			// match count for the pager.
			if (dsinfo.Ds == null)
			{
				dsinfo.StrException = "未查到数据。";
				return dsinfo;
			}
			// The row count comes from the count n just read.
			dsinfo.DsRowsCount = n;
			return dsinfo;
		}
		/// <summary>
		/// 查询变更时间
		/// </summary>
		/// <param name="strRatify">审批状态</param>
		/// <param name="dtClaimStar">变更起始时间</param>
		/// <param name="dtClaimEnd">变更截止时间</param>
		/// <returns></returns>
		public DataSetInfo SelectLendDateChange(string strRatify, DateTime dtClaimStar, DateTime dtClaimEnd)
		{
			// "未审核" uses the A variant of the query, "同意" and "未批准" share the filtered query, and
			// any other value, including blank, lists all states in the date range.
			switch (strRatify)
			{
				case "未审核":
					dsinfo = sb_lenddatechangeDAO.SelectLendDateChangeA(strRatify, dtClaimStar, dtClaimEnd);
					break;
				case "同意":
					dsinfo = sb_lenddatechangeDAO.SelectLendDateChange(strRatify, dtClaimStar, dtClaimEnd);
					break;
				case "未批准":
					dsinfo = sb_lenddatechangeDAO.SelectLendDateChange(strRatify, dtClaimStar, dtClaimEnd);
					break;
				default:
					dsinfo = sb_lenddatechangeDAO.SelectLendDateChange(dtClaimStar, dtClaimEnd);
					break;
			}
			return dsinfo;
		}
		/// <summary>
		/// 查询变更时间
		/// </summary>
		/// <param name="strRatify">审批状态</param>
		/// <param name="dtClaimStar">变更起始时间</param>
		/// <param name="dtClaimEnd">变更截止时间</param>
		/// <returns></returns>
		public DataSetInfo SelectLendDateChangeT(string strRatify, DateTime dtClaimStar, DateTime dtClaimEnd)
		{
			// A blank state means all states. Otherwise the query is filtered by that state.
			if (string.IsNullOrWhiteSpace(strRatify))
			{
				dsinfo = sb_lenddatechangeDAO.SelectLendDateChangeT(dtClaimStar, dtClaimEnd);
			}
			else
			{
				dsinfo = sb_lenddatechangeDAO.SelectLendDateChangeT(strRatify, dtClaimStar, dtClaimEnd);
			}
			return dsinfo;
		}
		/// <summary>
		/// 删除变更记录
		/// </summary>
		/// <param name="Id">记录编号</param>
		/// <returns></returns>
		public TransitInfo DelLendDateChange(string Id)
		{
			// Deletion is allowed only while the request is still unapproved. Once it has been
			// processed, the lookup finds nothing and an error is returned instead.
			dsinfo = sb_lenddatechangeDAO.SelectLendDateChangeId(Id, "未审核");
			if (dsinfo.StrException != null)
			{
				trinfo.StrException = dsinfo.StrException;
				return trinfo;
			}
			if (dsinfo.Ds.Tables[0].Rows.Count > 0)
				trinfo = sb_lenddatechangeDAO.DelLendDateChange(Id);
			else trinfo.StrException = "该申请不存在或已经处理。";
			return trinfo;
		}
		#endregion

		#region 扫描IC卡
		/// <summary>
		/// 预借情况下，管理员快速借用
		/// </summary>
		/// <param name="strStaffid">借用人编号</param>
		/// <returns></returns>
		public TransitInfo Lend(string strStaffid, string strManager)
		{
			// A card scan approves every pre-lend of this staff member at once through the batch
			// approval, so they share one voucher id.
			dsinfo = sb_lendDAO.SelectLend(strStaffid, "预借");
			if (dsinfo.StrException != null)
			{
				trinfo.StrException = dsinfo.StrException;
				return trinfo;
			}
			if (dsinfo.Ds.Tables[0].Rows.Count > 0)
			{
				trinfo = UpLend(dsinfo.Ds, strManager);
			}
			else
			{
				trinfo.StrException = "没查到预借记录，请先添加设备到预借";

			}
			return trinfo;
		}
		/// <summary>
		/// 送检员快速借出
		/// </summary>
		/// <param name="strStaffid"></param>
		/// <returns></returns>
		public TransitInfo LendTesting(string strStaffid, string strManager)
		{
			// Same as Lend, but takes the testing pre-lends and approves them through
			// UpLendTesting, so each one also gets a "送检中" testing record.
			dsinfo = sb_lendDAO.SelectLendTesting(strStaffid, "预借");
			if (dsinfo.StrException != null)
			{
				trinfo.StrException = dsinfo.StrException;
				return trinfo;
			}
			if (dsinfo.Ds.Tables[0].Rows.Count > 0)
			{
				trinfo = UpLendTesting(dsinfo.Ds, strManager);
			}
			else
			{
				trinfo.StrException = "没查到预借记录，请先添加设备到预借";

			}
			return trinfo;
		}
		#endregion
	}
}
