/*
 * Business-layer wrapper around CGPayDAO for payment records. Each method passes its arguments to
 * one DAO call and returns that call's result unchanged: inserts, updates and deletes return
 * TransitInfo, and queries return a DataTable, DataSetInfo, decimal or string. Several SelectPay
 * overloads pick between two DAO queries depending on whether Company is null or empty. The trinfo
 * and dsinfo fields only hold the result of the latest call that stores into them.
 */
using System;
using CG.DAL_SQL;
using System.Data;
using GARTATRO.Model;

namespace CG.BLL
{
    public class CGPay
    {
        /// <summary>
        /// Overwritten by SelectPayId, so it holds the last DataSetInfo returned on this instance.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        /// <summary>
        /// Replaced by each insert, update and delete that stores its result here, and then
        /// returned. Up with five arguments, UpdateAttachment and UpQuotaId return their DAO result
        /// directly and leave this field alone.
        /// </summary>
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Each CGPay instance creates its own DAO, and every method below goes through it.
        /// </summary>
        private readonly CGPayDAO PayDAO = new CGPayDAO();

        //增加付款信息  
        public TransitInfo Ins(string Iouid, string ConName, string Department, string Funds, int PayOrder, DateTime PlanPayDate, decimal PlanMoney, string State, string ManagerId, string ManagerName, string PayNote)
        {
            // This overload records only the plan: it passes the planned date and amount, with no
            // actual pay date, amount or Docid.
            trinfo = PayDAO.InsertPay(Iouid, ConName, Department, Funds, PayOrder, PlanPayDate, PlanMoney, State, ManagerId, ManagerName, PayNote);
            return trinfo;
        }
        //增加付款信息  
        public TransitInfo Ins(string Iouid, string ConName, string Department, string Funds, int PayOrder, DateTime PlanPayDate, decimal PlanMoney,
            DateTime PayDate, decimal Money, string Docid, string PayNote, string State, string ManagerId, string Managername)
        {
            // This overload stores the planned figures and the actual payment (PayDate, Money,
            // Docid) in one insert.
            trinfo = PayDAO.InsertPaidRecord(Iouid, ConName, Department, Funds, PayOrder, PlanPayDate, PlanMoney, PayDate, Money, Docid, PayNote, State, ManagerId, Managername);
            return trinfo;
        }

        //更新付款信息
        public TransitInfo Up(string PayId, string State, DateTime PayDate, decimal Money, string Docid, string PayNote, string AccountantId, string AccountantName, DateTime AccountantDate, DateTime AccountantDateLast)
        {
            // The accountant fields (AccountantId, AccountantName, AccountantDate,
            // AccountantDateLast) are written together with the state and the actual payment
            // values.
            trinfo = PayDAO.UpdatePaidRecord(PayId, State, PayDate, Money, Docid, PayNote, AccountantId, AccountantName, AccountantDate, AccountantDateLast);
            return trinfo;
        }
        

        //更新付款信息
        public TransitInfo Up(string Payid, DateTime PayDate, string Docid, string PayNote, DateTime AccountantDateLast)
        {
            // This narrower update changes only the pay date, Docid, note and AccountantDateLast
            // for one PayId. The DAO result is returned without being stored in trinfo.
            return PayDAO.UpdatePaymentDetails(Payid, PayDate,Docid,PayNote, AccountantDateLast);
         
        }
        

        //查询IOUid付款信息
        public System.Data.DataTable SelectPay(string Iouid)
        {
            return PayDAO.SelectPay(Iouid);
        }
        /// <summary>
        /// Paid total is keyed by Iouid.
        /// </summary>
        public decimal GetPaySum(string Iouid)
        {
            return PayDAO.GetPaySum(Iouid);
        }
        /// <summary>
        /// Planned total is keyed by a contract id (ConId), not by Iouid.
        /// </summary>
        public decimal GetPayPlanSum(string ConId)
        {
            return PayDAO.GetPayPlanSum(ConId);
        }
        //查询IOUid付款信息
        public System.Data.DataTable SelectPay(string Iouid, string State)
        {
            return PayDAO.SelectPay(Iouid, State);
        }
        //付款信息ById
        public DataSetInfo SelectPayId(string Id)
        {
            dsinfo = PayDAO.SelectPayId(Id);
            return dsinfo;
        }


        /// <summary>
        ///经办人付款计划查询
        /// </summary>
        /// <param name="ManagerId">经办人</param>
        /// <param name="State">状态</param>
        /// <param name="PlanPayDate">付款计划日期期间</param>
        /// <returns>返回DT</returns>
        public System.Data.DataTable SelectPay(string ManagerId, string State, DateTime PlanPayDate, string Funds, string ConName, string Company)
        {
            // If Company is null or "", SelectPayA runs without a company filter. For example,
            // Company = "" calls SelectPayA, and Company = "X" calls the six-argument SelectPay.
            if (string.IsNullOrEmpty(Company))
            {
                return PayDAO.SelectPayA(ManagerId, State, PlanPayDate, Funds, ConName);
            }
            else
            {
                return PayDAO.SelectPay(ManagerId, State, PlanPayDate, Funds, ConName, Company);
            }
        }

        /// <summary>
        /// 管理员查询付款计划
        /// </summary>
        /// <param name="State">状态</param>
        /// <param name="PlanPayDate">付款起始日期</param>
        /// <param name="ArrDep">机构范围</param>
        /// <returns>返回DT</returns>
        public DataTable SelectPay(string State, DateTime PlanPayDate, string[] ArrDep, string Funds, string ConName, string Company)
        {
            // Same company split for the admin query: SelectPayC runs without a company filter,
            // and SelectPayD runs with one. ArrDep supplies the departments in scope.
            if (string.IsNullOrEmpty(Company))
            {
                return PayDAO.SelectPayC(State, PlanPayDate, ArrDep, Funds, ConName);
            }
            else
            {
                return PayDAO.SelectPayD(State, PlanPayDate, ArrDep, Funds, ConName, Company);
            }
        }
        /// <summary>
        /// 查询付款计划
        /// </summary>
        /// <param name="State">状态</param>
        /// <param name="PlanPayDate">最晚付款日期</param>
        /// <param name="PlanPayDate1">付款日期查询结束</param>
        /// <param name="ArrDep">机构范围</param>
        /// <param name="Funds">资金类型</param>
        /// <returns></returns>
        public DataTable SelectPay(string State, DateTime PlanPayDate, DateTime PlanPayDate1, string[] ArrDep, string Funds, string Docid,string ConName, string Company,string ManagerId,string Att)
        {
            // Both branches call DAO overloads named SelectPay and are told apart only by whether
            // Company is passed. Docid, ManagerId and Att reach both branches.
            if (string.IsNullOrEmpty(Company))
            {
                return PayDAO.SelectPay(State, PlanPayDate, PlanPayDate1, ArrDep, Funds, Docid, ConName, ManagerId, Att);
            }
            else
            {
                return PayDAO.SelectPay(State, PlanPayDate, PlanPayDate1, ArrDep, Funds, Docid, ConName, Company, ManagerId, Att);
            }
        }

        public DataTable SelectPay(string State, DateTime PlanPayDate1, string Department,string ConName, string Company)
        {
            // A missing Company routes to SelectPayB with a single Department string rather than a
            // department array.
            if (string.IsNullOrEmpty(Company))
            {
                return PayDAO.SelectPayB(State, PlanPayDate1, Department,ConName);
            }
            else
            {
                return PayDAO.SelectPay(State, PlanPayDate1, Department, ConName, Company);
            }
        }

        /// <summary>
        /// Removes one payment by its PayId.
        /// </summary>
        public TransitInfo Del(string PayId)
        {
            trinfo = PayDAO.Del(PayId);
            return trinfo;
        }
        /// <summary>
        /// Passes an Iouid to DelIouid, so it targets the payments of that Iouid rather than a
        /// single PayId.
        /// </summary>
        public TransitInfo DelId(string Iouid)
        {
            trinfo = PayDAO.DelIouid(Iouid);
            return trinfo;
        }

       

        /// <summary>
        /// Despite its name, this only changes State, through UpdateAuditState.
        /// </summary>
        public TransitInfo UpdatePay(string PayId, string State)
        {
            trinfo = PayDAO.UpdateAuditState(PayId, State);
            return trinfo;
        }

        /// <summary>
        /// Writes the attachment value for one PayId. GetAtt reads it back.
        /// </summary>
        public TransitInfo UpdateAttachment(string PayId, string Attachment)
        {
            return PayDAO.UpAttachment(PayId, Attachment);
        }

        /// <summary>
        /// Writes the quota id for one PayId. GetQuoId reads it back.
        /// </summary>
        public TransitInfo UpQuotaId(string PayId, string QuotaId)
        {
            return PayDAO.UpQuotaId(PayId, QuotaId);
        }
        
        public string GetQuoId(string Id)
        {
            return PayDAO.GetQuoId(Id);
        }

        public string GetAtt(string Id)
        {
            return PayDAO.GetAtt(Id);
        }


    }


}
