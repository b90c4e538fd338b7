/*
 * Pass-through to KhInfoDAO for the assessment settings, which hold two date-range values for
 * staff and admins. It also passes through to KhEvaluationSetDAO for assessment-date queries that
 * take a strLock argument. Each result is stored in a shared field and returned unchanged.
 */
using KH.DAL_SQL;
using GARTATRO.Model;

namespace KH.BLL
{
    public class KHSystem
    {
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        KhInfoDAO infoDAO = new KhInfoDAO();
        KhEvaluationSetDAO eveluationsetDAO = new KhEvaluationSetDAO();

        public DataSetInfo SelectKhInfo()
        {
            dsinfo = infoDAO.SelectKhInfo();
            return dsinfo;
        }
        public TransitInfo UpdateKhInfo(int nDaterangestaff, int nDaterangeadmin)
        {
            trinfo = infoDAO.Up(nDaterangestaff, nDaterangeadmin);
            return trinfo;
        }
        public DataSetInfo SelectEvaluationDateY(string strLock)
        {
            //执行劳动考核的数据库
            dsinfo = eveluationsetDAO.SelectEvaluationDateY(strLock);
            
            return dsinfo;
        }
        public DataSetInfo SelectEvaluationDateYear(string strEvaluationdate, string strLock)
        {
            dsinfo = eveluationsetDAO.SelectEvaluationDateYear(strEvaluationdate,strLock);
            return dsinfo;
        }
    }
}
