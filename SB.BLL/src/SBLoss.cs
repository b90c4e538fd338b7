/*
 * Handles equipment loss reports: it creates reports, passes handling and review decisions to the
 * DAO, and returns report lists filtered by state, cause, kind and category. Each filtered list
 * builds one condition string through lossDAO.SelectStr and hands it to the DAO query for the
 * chosen staff role or device. Both SelectLoss overloads then pass the result through DeviceName,
 * which swaps raw column names for Chinese display headers. The remaining methods forward their
 * arguments to SBLossDAO unchanged.
 */
using GARTATRO.Model;
using SB.DAL_SQL;
namespace SB.BLL
{
    public class SBLoss
    {
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Holds the last list fetched by the role-based SelectLoss. A StaffType with no matching
        /// case leaves it as the previous call's result, or the empty DataSetInfo made here, and
        /// that is what gets renamed and returned.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        readonly SBLossDAO lossDAO = new SBLossDAO();
        public TransitInfo InsLoss(string strDevicenumber, string strDevicename, string strCategories, string strType, string strConfiguration, string strUnit, decimal nLossnumber, string strLosscause, string strLossnote, string strApplicantkinds, string strLossapplicantid, string strLossapplicant, string strManager, string strManagerdecided, string strManagernote, string strOriginaldataid, bool blFinal)
        {

            // blFinal picks the DAO entry point: InsCheck when true, Ins otherwise. Both receive
            // the same sixteen values.
            if (blFinal)
            {
                trinfo = lossDAO.InsCheck(strDevicenumber, strDevicename, strCategories, strType, strConfiguration, strUnit, nLossnumber, strLosscause, strLossnote, strApplicantkinds, strLossapplicantid, strLossapplicant, strManager, strManagerdecided, strManagernote, strOriginaldataid);
            }
            else
            {
                trinfo = lossDAO.Ins(strDevicenumber, strDevicename, strCategories, strType, strConfiguration, strUnit, nLossnumber, strLosscause, strLossnote, strApplicantkinds, strLossapplicantid, strLossapplicant, strManager, strManagerdecided, strManagernote, strOriginaldataid);
            }

            return trinfo;
        }
        public DataSetInfo SelectLossChecker(string checkdecided)
        {
            return lossDAO.SelectLossChecker(checkdecided);
        }
        public DataSetInfo SelectLossManager(string managerdecided)
        {
            return lossDAO.SelectLossManager(managerdecided);
        }
        public DataSetInfo SelectLossConditions()
        {
            return lossDAO.SelectLossConditions();
        }
        public DataSetInfo SelectLossLenderId(string strLenderid, string strRatify, System.DateTime dtClaimStar, System.DateTime dtClaimEnd)
        {
            return lossDAO.SelectLossLenderId(strLenderid, strRatify, dtClaimStar, dtClaimEnd);
        }

        //申请人|审核人|办理人
        public DataSetInfo SelectLoss(string Staff, System.DateTime dtStar, System.DateTime dtEnd, string State, string Cause, string Kinds, string Categories, string StaffType)
        {
            // The four filters become one condition string, which is passed unchanged to whichever
            // role query runs below.
            string strCondition = lossDAO.SelectStr(State, Cause, Kinds, Categories);
            // StaffType is matched exactly against four role labels. Each label selects the DAO
            // query for that role, with the same staff value, date range and condition.
            switch (StaffType)
            {
                case "申请人":
                    dsinfo = lossDAO.SelectLossStaff(Staff, dtStar, dtEnd, strCondition);
                    break;
                case "办理人":
                    dsinfo = lossDAO.SelectLossManager(Staff, dtStar, dtEnd, strCondition);
                    break;
                case "审核人":
                    dsinfo = lossDAO.SelectLossChecker(Staff, dtStar, dtEnd, strCondition);
                    break;
                case "审批人":
                    dsinfo = lossDAO.SelectLossFinalchecker(Staff, dtStar, dtEnd, strCondition);
                    break;
                default:
                    break;

            }
            // DeviceName renames columns on the DataSet in place, so the object returned is the
            // one the DAO produced.
            return DeviceName(dsinfo);
        }
        public DataSetInfo DeviceName(DataSetInfo dsinfoDevice)
        {
            // Ds.Tables[0] must exist, since indexing an empty table collection throws. Every
            // column named below must also be present, because Columns[name] returns null for an
            // unknown name and the rename then throws.
            if (dsinfoDevice.Ds.Tables[0] != null)
            {
                dsinfoDevice.Ds.Tables[0].Columns["id"].ColumnName = "序号";
                dsinfoDevice.Ds.Tables[0].Columns["devicenumber"].ColumnName = "设备编号";
                dsinfoDevice.Ds.Tables[0].Columns["devicename"].ColumnName = "设备名称";
                dsinfoDevice.Ds.Tables[0].Columns["categories"].ColumnName = "类别";
                dsinfoDevice.Ds.Tables[0].Columns["configuration"].ColumnName = "设备详情";
                dsinfoDevice.Ds.Tables[0].Columns["type"].ColumnName = "型号";
                dsinfoDevice.Ds.Tables[0].Columns["unit"].ColumnName = "单位";
                dsinfoDevice.Ds.Tables[0].Columns["lossnumber"].ColumnName = "报损数量";
                dsinfoDevice.Ds.Tables[0].Columns["losscause"].ColumnName = "报损原因";
                dsinfoDevice.Ds.Tables[0].Columns["lossnote"].ColumnName = "报损说明";
                dsinfoDevice.Ds.Tables[0].Columns["applicantkinds"].ColumnName = "申请类别";
                dsinfoDevice.Ds.Tables[0].Columns["lossapplicantid"].ColumnName = "申请人编号";
                dsinfoDevice.Ds.Tables[0].Columns["lossapplicant"].ColumnName = "姓名";
                dsinfoDevice.Ds.Tables[0].Columns["applicanttime"].ColumnName = "申请时间";
                dsinfoDevice.Ds.Tables[0].Columns["manager"].ColumnName = "办理人";
                dsinfoDevice.Ds.Tables[0].Columns["managerdecided"].ColumnName = "办理意见";
                dsinfoDevice.Ds.Tables[0].Columns["managernote"].ColumnName = "办理备注";
                dsinfoDevice.Ds.Tables[0].Columns["managertime"].ColumnName = "办理时间";
                dsinfoDevice.Ds.Tables[0].Columns["checker"].ColumnName = "审核人";
                dsinfoDevice.Ds.Tables[0].Columns["checkdecided"].ColumnName = "审核意见";
                dsinfoDevice.Ds.Tables[0].Columns["checknote"].ColumnName = "审核备注";
                dsinfoDevice.Ds.Tables[0].Columns["checktime"].ColumnName = "审核时间";
                // originaldataid is removed after the renames, so it does not appear among the
                // display columns.
                dsinfoDevice.Ds.Tables[0].Columns.Remove("originaldataid");
            }
            return dsinfoDevice;
        }
        //登录者自己查询
        public DataSetInfo SelectLoss(string Device, string State, string Cause, string Kinds, string Categories)
        {
            // Uses the same condition string as the role-based overload, but the query is keyed on
            // the device value instead of a staff member and a date range.
            string strCondition = lossDAO.SelectStr(State, Cause, Kinds, Categories);
            DataSetInfo dsinfoDevice = lossDAO.SelectLoss(Device, strCondition);
            return DeviceName(dsinfoDevice);
        }
        public DataSetInfo SelectLossId(string strId)
        {
            return lossDAO.SelectLossId(strId);
        }

        public decimal SelectLossNumber(string applicantkinds, string nOriginaldataid)
        {
            return lossDAO.SelectLossNumber(applicantkinds, nOriginaldataid);
        }
        /// <summary>
        /// UpdateLossCheckerM takes a device number, while UpdateLossChecker takes a lending id and
        /// lending state instead. Both hand the reviewer, decision and note to the DAO unchanged.
        /// </summary>
        public TransitInfo UpdateLossCheckerM(string strDevicenumber, decimal nLossnumber, string checker, string checkdecided, string checknote, string nLossId)
        {
            return lossDAO.UpdateLossCheckerM(strDevicenumber, nLossnumber, checker, checkdecided, checknote, nLossId);
        }
        public TransitInfo UpdateLossChecker(decimal nLossnumber, string checker, string checkdecided, string checknote, string Lendid, string nLossId, string LendState)
        {
            return lossDAO.UpdateLossChecker(nLossnumber, checker, checkdecided, checknote, Lendid, nLossId, LendState);
        }
        public TransitInfo UpdateLossManager(string strManager, string strManagerdecided, string strManagernote, string nLossId)
        {
            return lossDAO.UpdateLossManager(strManager, strManagerdecided, strManagernote, nLossId);
        }
        public TransitInfo DelLoss(string nId)
        {
            trinfo = lossDAO.Del(nId);

            return trinfo;
        }
    }
}
