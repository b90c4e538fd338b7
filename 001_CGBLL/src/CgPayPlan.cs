using System;

namespace CG.BLL
{
    /// <summary>
    /// Business layer over CgPayPlanDAO for a purchase order's payment plan; each method forwards
    /// to the DAO and returns its result unchanged.
    /// </summary>
    public class CgPayPlan
    {
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private CG.DAL_SQL.CgPayPlanDAO CgPayPlanDAO = new CG.DAL_SQL.CgPayPlanDAO();

        /// <summary>
        /// The result is also kept in trinfo, so a later call on the same instance replaces it.
        /// </summary>
        public GARTATRO.Model.transitinfo insPayPlan(string iouid, string conname, int payorder, double price, double cumulativescale, DateTime paydate)
        {
            trinfo = CgPayPlanDAO.insPayPlan(iouid, conname, payorder, price, cumulativescale, paydate);
            return trinfo;
        }

        public GARTATRO.Model.datasetinfo selectPayPlan(string iouid)
        {
            dsinfo = CgPayPlanDAO.selectPayPlan(iouid);
            return dsinfo;
        }
        public GARTATRO.Model.datasetinfo selectPay(string iouid)
        {
            dsinfo = CgPayPlanDAO.selectPay(iouid);
            return dsinfo;
        }
        /// <summary>
        /// Returns the DAO's figure for the amount payable on iouid as of dt, with no rounding or
        /// checks here.
        /// </summary>
        public double SelectPayable(string iouid, DateTime dt)
        {
            return CgPayPlanDAO.SelectPayable(iouid, dt);
        }
        public GARTATRO.Model.transitinfo delPayPlan(string iouid, string payorder)
        {
            trinfo = CgPayPlanDAO.delPayPlan(iouid, payorder);
            return trinfo;
        }
    }
}
