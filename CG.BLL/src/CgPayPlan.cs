/*
 * Exposes pay-plan operations as a thin layer that forwards each call unchanged to one
 * CgPayPlanDAO held by the instance. No validation, rounding or conversion happens here, so the
 * arguments and results are exactly what the DAO takes and returns. Most calls are keyed by Iouid.
 */
using System;
using System.Data;
using CG.DAL_SQL;
using GARTATRO.Model;

namespace CG.BLL
{
    public class CgPayPlan
    {
        /// <summary>
        /// Created together with each CgPayPlan instance, and every method below delegates to it.
        /// </summary>
        private readonly CgPayPlanDAO CgPayPlanDAO = new CgPayPlanDAO();

        public TransitInfo Ins(string Iouid, string ConName, int PayOrder, decimal Price, string Note, DateTime PayDate)
        {
            // The insert result comes back as the DAO's TransitInfo, not as an exception raised
            // here.
            return CgPayPlanDAO.Ins(Iouid, ConName, PayOrder, Price, Note, PayDate);
        }

        public TransitInfo Del(string Id)
        {
            return CgPayPlanDAO.Del(Id);
        }

        /// <summary>
        /// Del hands the DAO a single record Id, while this passes an Iouid instead.
        /// </summary>
        public TransitInfo DelIouid(string Iouid)
        {
            return CgPayPlanDAO.DelIouid(Iouid);
        }

        public DataTable SelectPayPlan(string Iouid)
        {
            return CgPayPlanDAO.Select(Iouid);
        }

        /// <summary>
        /// Returns the DAO's figure for the amount payable on Iouid as of Dt, with no rounding or
        /// checks here.
        /// </summary>
        public decimal SelectPayable(string Iouid, DateTime Dt)
        {
            return CgPayPlanDAO.SelectPayable(Iouid, Dt);
        }

        public DataTable GetPayPlanTop1(string Iouid)
        {
            return CgPayPlanDAO.GetPayPlanTop1(Iouid);
        }

        public decimal GetSumPrice(string Iouid)
        {
            return CgPayPlanDAO.GetSumPrice(Iouid);
        }
    }
}
