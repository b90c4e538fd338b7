using System;
using CG.DAL_SQL;
using GARTATRO.Model;

namespace CG.BLL
{
    /// <summary>
    /// Business layer for supplementary approval checks on a purchase order, keyed by Iouid.
    /// </summary>
    public class CgSupplementCheck
    {
        private readonly CultureHelper mg = new CultureHelper();
        private readonly CgSupplementCheckDAO CgSupplementCheckDAO = new CgSupplementCheckDAO();

        public TransitInfo Ins(string Iouid, string Checker, string CheckerName, string Rank, string CheckDecided, string CheckNote)
        {
            return CgSupplementCheckDAO.InsertSupplementCheck(Iouid, Checker, CheckerName, Rank, CheckDecided, CheckNote);
        }

        public DataSetInfo SelectList(string Iouid)
        {
            return CgSupplementCheckDAO.SelectList(Iouid);
        }

        public DataSetInfo SelectListChecker(string Checker, string Rank, string Years)
        {
            // Years is a year number such as "2023": the range is 2023-01-01 to 2024-01-01.
            DateTime d1 = Convert.ToDateTime(Years + "-01-01", mg.Cu());
            DateTime d2 = d1.AddYears(1);
            return CgSupplementCheckDAO.SelectListChecker(Checker, Rank, d1, d2);
        }

        public TransitInfo DelIouid(string Iouid)
        {
            return CgSupplementCheckDAO.DelIouid(Iouid);
        }
    }
}
