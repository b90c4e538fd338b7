using System;

namespace CG.BLL
{
    /// <summary>
    /// Business layer for department spending quotas; most methods forward to CgQuotaDAO.
    /// </summary>
    public class CGQuota
    {
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private CG.DAL_SQL.CgQuotaDAO CgQuotaDAO = new CG.DAL_SQL.CgQuotaDAO();
         GARTATRO.DAL_SQL.ls_publicclass LsPublicClassDAO = new GARTATRO.DAL_SQL.ls_publicclass();
        public GARTATRO.Model.transitinfo InsQuota(string department, double money, string appid, string appname, string payid, string note, string annex, string state,string managerid, string manager)
        {
            trinfo = CgQuotaDAO.InsQuota(department, money, appid, appname, payid, note, annex, state, managerid, manager);
            return trinfo;
        }

        public GARTATRO.Model.datasetinfo SelectQuota(string strType, string QuotaState, string strDepartment, DateTime date1, DateTime date2)
        {
            dsinfo = CgQuotaDAO.SelectQuota(strType, QuotaState, strDepartment, date1, date2);
            return dsinfo;
        }

        public int GetQuotaRows(string Appid, string State)
        {
            return CgQuotaDAO.GetQuotaRows(Appid, State);
        }

        public GARTATRO.Model.datasetinfo SelectQuota(string Appid, string State)
        {
            return CgQuotaDAO.SelectQuota(Appid, State);
        }

        /// <summary>
        /// The state "未完成" is matched ordinally and uses the DAO overload without a state argument,
        /// so that state is not passed through as a filter; any other value, null included, goes to
        /// the DAO as given.
        /// </summary>
        public GARTATRO.Model.datasetinfo SelectQuotaPayId(string PayId, string state)
        {
            if (string.Equals(state, "未完成", StringComparison.Ordinal))
            {
                dsinfo = CgQuotaDAO.SelectQuotaPayId(PayId);
            }
            else
            {
                dsinfo = CgQuotaDAO.SelectQuotaPayId(PayId, state);
            }
            return dsinfo;
        }

        public GARTATRO.Model.datasetinfo SelectQuotaId(string QuotaId)
        {
            dsinfo = CgQuotaDAO.SelectQuotaId(QuotaId);
            return dsinfo;
        }

        /// <summary>
        /// Reads "balance" from the row selectLastRow returns for cg_quota. Yields 0 when the query
        /// reports an exception, when no row comes back, or when the value will not convert, so
        /// callers cannot tell these cases from a real zero balance.
        /// </summary>
        public double DBalance()
        {
            double res = 0;
            dsinfo = LsPublicClassDAO.selectLastRow("cg_quota");
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    try
                    {
                        // Converts through the value's string form with the current culture, so a
                        // DBNull gives an empty string, which fails to convert and falls to 0.
                        res = Convert.ToDouble(dsinfo.ds.Tables[0].Rows[0]["balance"].ToString());
                    }
                    catch
                    {
                        res = 0;
                    }
                }
            }
            return res;
        }

        public GARTATRO.Model.transitinfo UpdateQuota(string StrId, string StrState,string note)
        {
            trinfo = CgQuotaDAO.UpdateQuota(StrId, StrState,note);
            return trinfo;
        }
    }
}
