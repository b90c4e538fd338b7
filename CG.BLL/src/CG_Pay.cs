/*
 * Forwards payment-schedule operations to cg_payDAO, with one wrapper per DAO overload. Only two
 * read overloads add logic: each turns a catch-all sentinel value into a call to the DAO overload
 * that omits that filter. Writes return transitinfo and reads return datasetinfo, with any error
 * in strException.
 */
using System;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using CG.DAL_SQL;
namespace CG.BLL
{
    public class CG_Pay
    {
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();
        private CG.DAL_SQL.cg_payDAO payDAO = new CG.DAL_SQL.cg_payDAO();

        /// <summary>
        /// Records a planned instalment only: its plan date, planned amount and planned cumulative
        /// scale, with no actual payment data.
        /// </summary>
        public transitinfo insPay(string strConid, string strConname, string strDepartment, string funds, int payorder, DateTime dtPlanpaydate, double dplanMoney, double dplanCumulativescale, string strState, string strManagerid, string strManagername)
        {
            trinfo = payDAO.insPay(strConid, strConname, strDepartment, funds, payorder, dtPlanpaydate, dplanMoney, dplanCumulativescale, strState, strManagerid, strManagername);

            return trinfo;
        }

        /// <summary>
        /// Records an instalment together with its actual payment date, amount, cumulative scale,
        /// document id and note.
        /// </summary>
        public transitinfo insPay(string strConid, string strConname, string strDepartment, string funds, int payorder, DateTime dtPlanpaydate, double dplanMoney, double dplanCumulativescale, DateTime Paydate, double dMoney, double dCumulativescale, string docid, string strPayNote, string strState, string strManagerid, string strManagername)
        {
            trinfo = payDAO.insPay(strConid, strConname, strDepartment, funds, payorder, dtPlanpaydate, dplanMoney, dplanCumulativescale, Paydate, dMoney, dCumulativescale, docid, strPayNote, strState, strManagerid, strManagername);
            return trinfo;
        }


        /// <summary>
        /// Full update including state and the accountant fields; the five-argument overload below
        /// changes only the payment date, document id, note and accountantDateLast, and leaves
        /// state alone.
        /// </summary>
        public transitinfo updatepay(string strPayid, string strState, DateTime strPaydate, double dMoney, double dCumulativescale, string docid, string StrPayNote, string accountantId, string accountantName, DateTime accountantDate, DateTime accountantDateLast)
        {
            trinfo = payDAO.updatepay(strPayid, strState, strPaydate, dMoney, dCumulativescale, docid, StrPayNote, accountantId, accountantName, accountantDate, accountantDateLast);
            return trinfo;
        }

        public transitinfo updatepay(string strPayid, DateTime strPaydate, string docid, string StrPayNote, DateTime accountantDateLast)
        {
            return payDAO.updatepay(strPayid,  strPaydate, docid, StrPayNote, accountantDateLast);
        }
   
        /// <summary>
        /// 根据合同Id查询相应的付款数据集
        /// </summary>
        /// <param name="strConid"></param>
        /// <returns></returns>
        public datasetinfo selectPay(string strConid)
        {
            dsinfo = payDAO.selectPay(strConid);
            return dsinfo;
        }
        //返回行
        public int SelectRows(string Iouid)
        {
            // Returns the DAO's count for the given Iouid directly, with no error wrapper.
            return payDAO.SelectRows(Iouid);
        }

        public datasetinfo selectPay(string strConid,string state)
        {
            return payDAO.selectPay(strConid, state);
         } 
        public datasetinfo select_Payid(string strId)
        {
            dsinfo = payDAO.select_Payid(strId);
            return dsinfo;
        }
        /// <summary>
        /// The sentinel 所有支付类别 means no funds filter. Example: funds set to 所有支付类别 calls the
        /// three-argument DAO query, while any other value, including an empty string, is passed on
        /// as a filter.
        /// </summary>
        public datasetinfo selectPay(string managerid, string state, DateTime planpaydate, string funds)
        {
            if (funds == "所有支付类别")
            {
                dsinfo = payDAO.selectPay(managerid, state, planpaydate);

            }
            else
            {
                dsinfo = payDAO.selectPay(managerid, state, planpaydate, funds);
            }
            return dsinfo;
        }
        /// <summary>
        /// 查询所有待付款付款清单
        /// </summary>
        /// <param name="state"></param>
        /// <param name="planpaydate"></param>
        /// <param name="strDepartment"></param>
        /// <param name="funds"></param>
        /// <returns></returns>
        public datasetinfo selectPay(string state, DateTime planpaydate,string strDepartment,string funds)
        {
            // Both strDepartment and funds pass through unchanged, with no sentinel handling. This
            // overload is told apart from the manager overload above only by where the DateTime
            // sits in the argument list.
            dsinfo = payDAO.selectPay(state, planpaydate,strDepartment,funds);
            return dsinfo;
        }
        /// <summary>
        /// 会计查询已付款清单
        /// </summary>
        /// <param name="state"></param>
        /// <param name="planpaydate"></param>
        /// <param name="planpaydate1"></param>
        /// <param name="strDepartment"></param>
        /// <param name="funds"></param>
        /// <returns></returns>
        public datasetinfo selectPay(string state, DateTime planpaydate, DateTime planpaydate1, string strDepartment, string funds)
        {
            dsinfo = payDAO.selectPay(state, planpaydate, planpaydate1, strDepartment, funds);
            return dsinfo;
        }
        /// <summary>
        /// 查询所有待付款付款清单
        /// </summary>
        /// <param name="state"></param>
        /// <param name="planpaydate"></param>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public datasetinfo selectPay(string state, DateTime planpaydate,string strDepartment)
        {
            // The sentinel 所有 drops the department filter; any other value, including null, is
            // sent as the department.
            if (strDepartment == "所有")
            {
                dsinfo= payDAO.selectPay(state, planpaydate);
            }
            else
            {
                dsinfo= payDAO.selectPay(state, planpaydate,strDepartment);
            }
           return dsinfo;
        }
        public transitinfo delPay(string strPayid)
        {
            trinfo = payDAO.delPay(strPayid);
            return trinfo;
        }

        public transitinfo delPayIouid(string Iouid)
        {
            trinfo = payDAO.delPayIouid(Iouid);
            

            return trinfo;
        }

        public transitinfo delPayIouid(string Iouid, int payorder)
        {
            // Deletes by Iouid and payorder together, unlike the overload above that takes Iouid
            // alone.
            trinfo = payDAO.delPayIouid(Iouid, payorder);


            return trinfo;
        }

        public transitinfo updatepay(string PayId, string strState)
        {
            // Changes only the state of one payment row, identified by PayId.
            trinfo = payDAO.updatepay(PayId, strState);
            return trinfo;
        }
    }
}
