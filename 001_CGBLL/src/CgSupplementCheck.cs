using System;

namespace CG.BLL
{
    /// <summary>
    /// Business layer for supplementary approval checks on a purchase order, keyed by Iouid.
    /// </summary>
    public class CgSupplementCheck
    {
        private GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        private GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        private GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();
        private CG.DAL_SQL.CgSupplementCheckDAO CgSupplementCheckDAO = new CG.DAL_SQL.CgSupplementCheckDAO();

        public GARTATRO.Model.transitinfo ins(string Iouid, string Checker, string Checkername, string Rank, string Checkdecided, string Checknote)
        {
            trinfo = CgSupplementCheckDAO.ins(Iouid, Checker, Checkername, Rank, Checkdecided, Checknote);
            return trinfo;
        }

        public GARTATRO.Model.datasetinfo selectList(string Iouid)
        {
            dsinfo = CgSupplementCheckDAO.selectList(Iouid);
            return dsinfo;
        }

        public GARTATRO.Model.datasetinfo selectListChecker(string Checker, string Rank, string Years)
        {
            // Years must be a year number such as "2023"; parsing uses the culture from mg.cu()
            // and throws on text it cannot read.
            DateTime d1 = System.Convert.ToDateTime(Years + "-01-01", mg.cu()); //开始年度
            // Gives a one-year range, e.g. 2023-01-01 to 2024-01-01, for the DAO to filter checks
            // by checker and rank.
            DateTime d2 = d1.AddYears(1);//结束年度
            dsinfo = CgSupplementCheckDAO.selectListChecker(Checker, Rank,d1,d2);
            return dsinfo;
        }

        public GARTATRO.Model.transitinfo delIouid(string Iouid)
        {
            trinfo = CgSupplementCheckDAO.delIouid(Iouid);
            return trinfo;
        }
    }
}
