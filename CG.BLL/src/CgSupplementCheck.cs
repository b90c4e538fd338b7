/*
 * Wraps supplement-check records by forwarding calls to one CgSupplementCheckDAO. The only local
 * logic is in SelectListChecker, which turns a year string into a start and end date one year
 * apart before querying. That year string is parsed with the culture that mg supplies.
 */
using System;
using CG.DAL_SQL;
using GARTATRO.Model;

namespace CG.BLL
{
    public class CgSupplementCheck
    {
        /// <summary>
        /// Used only to supply the culture for parsing the year in SelectListChecker.
        /// </summary>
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
            // Years must be a year number such as "2023"; parsing uses the culture from mg.Cu()
            // and throws on text it cannot read.
            DateTime d1 = System.Convert.ToDateTime(Years + "-01-01", mg.Cu()); //开始年度
            // For Years "2023", d1 is 2023-01-01 and d2 is 2024-01-01.
            DateTime d2 = d1.AddYears(1);//结束年度
            // Both range bounds go to the DAO, which decides how the end date is compared.
            return CgSupplementCheckDAO.SelectListChecker(Checker, Rank, d1, d2);
        }

        public TransitInfo DelIouid(string Iouid)
        {
            return CgSupplementCheckDAO.DelIouid(Iouid);
        }
    }
}
