/*
 * CGQuota passes quota inserts, searches, counts, state and money lookups, and updates straight to
 * CgQuotaDAO and returns its results unchanged. DBalance alone does its own work: it reads the
 * last cg_quota row through LSPublicClassDAO and parses its balance column with the culture that
 * CultureHelper gives. All three helpers are created with each instance, so nothing is shared
 * between instances.
 */
using System;
using CG.DAL_SQL;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace CG.BLL
{
    /// <summary>
    /// Business layer for department spending quotas; most methods forward to CgQuotaDAO.
    /// </summary>
    public class CGQuota
    {
        /// <summary>
        /// Supplies the culture that DBalance uses to parse the balance text.
        /// </summary>
        private readonly CultureHelper mg = new CultureHelper();
        private readonly CgQuotaDAO CgQuotaDAO = new CgQuotaDAO();
        private readonly LSPublicClassDAO LsPublicClassDAO = new LSPublicClassDAO();

        public TransitInfo InsQuota(string Department, decimal Money, string Appid, string AppName, string PayId, string Note, string Annex, string State, string ManagerId, string Manager)
        {
            return CgQuotaDAO.InsertQuota(Department, Money, Appid, AppName, PayId, Note, Annex, State, ManagerId, Manager);
        }

        public DataSetInfo SelectQuota(string Type, string QuotaState, string Department, DateTime Date1, DateTime Date2, string ConName)
        {
            return CgQuotaDAO.SelectQuota(Type, QuotaState, Department, Date1, Date2, ConName);
        }

        public DataSetInfo SelectQuota(string Appid, string State)
        {
            return CgQuotaDAO.SelectQuota(Appid, State);
        }

        public int Rows(string PayId, string State)
        {
            return CgQuotaDAO.Rows(PayId, State);
        }

        public int RowsNotFinish(string PayId)
        {
            return CgQuotaDAO.RowsNotFinish(PayId);
        }

        public string GetState(string QuotaId)
        {
            return CgQuotaDAO.GetState(QuotaId);
        }

        public decimal GetMoney(string Id)
        {
            return CgQuotaDAO.GetMoney(Id);
        }

        /// <summary>
        /// Reads "balance" from the last cg_quota row. Yields 0 when the query reports an
        /// exception, when no row comes back, or when the value will not convert.
        /// </summary>
        public decimal DBalance()
        {
            decimal res = 0;
            DataSetInfo dsinfo = LsPublicClassDAO.LastRow("cg_quota");
            // The exception is checked first so Ds is read only after a query that reported no
            // error; the row count guards Rows[0] against an empty table.
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                try
                {
                    // The value is turned into text and parsed with mg.Cu(), so the decimal
                    // separator must match that culture; for example, "1234.50" gives 1234.50 only
                    // where '.' is the separator.
                    res = Convert.ToDecimal(dsinfo.Ds.Tables[0].Rows[0]["balance"].ToString(), mg.Cu());
                }
                catch
                {
                    res = 0;
                }
            }
            return res;
        }

        public TransitInfo UpdateQuota(string StrId, string StrState, string Note)
        {
            return CgQuotaDAO.UpdateQuota(StrId, StrState, Note);
        }
    }
}
