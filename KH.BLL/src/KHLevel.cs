/*
 * Thin pass-through to KHLevelDAO for reading, deleting and inserting assessment levels; each call
 * stores the DAO result in a field and returns it unchanged.
 */
using GARTATRO.Model;
using KH.DAL_SQL;
namespace KH.BLL
{    public class KHLevel
    {
        TransitInfo trinfo = new TransitInfo();
        DataSetInfo dsinfo = new DataSetInfo();
        KHLevelDAO levelDAO = new KHLevelDAO();
        public DataSetInfo SelectLevel()
        {
            //etdsinfo这个是执行结果表，把他的表信息，赋给这个dsinfo这个表，
            dsinfo = levelDAO.SelectLevel();
            //返回dsinfo这个表的相关信息
            return dsinfo;
        }
        public TransitInfo DelLevel(string strLevelname)
        {
            trinfo = levelDAO.DelEvel(strLevelname);
            return trinfo;
        }
        public TransitInfo InsLevel(string strLevelname, string strLevelnum)
        {
            // The level value is passed as a string, as InsExample does with "85".
            trinfo = levelDAO.InsLevel(strLevelname, strLevelnum);
            return trinfo;
        }
    }
}
