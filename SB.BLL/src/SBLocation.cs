/*
 * Keeps the list of storage locations: it lists them, adds a name under a generated id made of L
 * and a number, and deletes an id only when no stock row still uses it. A refusal puts a message
 * in StrException of the returned TransitInfo and skips the DAO call.
 */
using GARTATRO.Model;
using GARTATRO.DAL_SQL;
using SB.DAL_SQL;
namespace SB.BLL
{
    public class SBLocation
    {
        private readonly Mg mg = new Mg();  //公共函数类
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        readonly SBLocationDAO locationDAO = new SBLocationDAO();
        readonly LSPublicClassDAO lSPublicClassDAO = new LSPublicClassDAO();
        //1.1.1 获得存放地点
        public DataSetInfo SelectLocation()
        {
            dsinfo = locationDAO.SelectLocation();
            return dsinfo;
        }
        //1.1.2 添加存放地点
        public TransitInfo InsLocation(string strLocation)
        {
            if (lSPublicClassDAO.Rows("sb_location", "locationname", strLocation) == 0)
            {
                // The loop searches down from n for the first unused id. With n = 3, L3 and L2
                // taken and L1 free, it picks L1; if L1 is taken too, the i == 1 step gives L4.
                // For n of 0 or less the loop never runs and L followed by n is kept.
                int n = lSPublicClassDAO.GetMaxField("id", "sb_location");
                string strLocationid = "L" + n.ToString(mg.Cu());
                for (int i = n; i > 0; i--)
                {
                    strLocationid = "L" + i.ToString(mg.Cu());
                    if (lSPublicClassDAO.Rows("sb_location", "locationid", strLocationid) == 0)
                    {
                        break;
                    }
                    if (i == 1) { strLocationid = "L" + (n + 1).ToString(mg.Cu()); }
                }
                trinfo = locationDAO.Ins(strLocation, strLocationid);
            }
            else
                trinfo.StrException = "存放地点重复。";

            return trinfo;
        }
        //1.1.3 删除存放地点
        public TransitInfo DelLocation(string strLocationid)
        {
            // Stock rows store the location id in their location column, so the check matches the
            // id, not the name.
            if (lSPublicClassDAO.Rows("sb_storage", "location", strLocationid) > 0)
            {
                trinfo.StrException = "库存中已经存在此存放地点，不能删除。";
                return trinfo;
            }
            trinfo = locationDAO.Del(strLocationid);
            return trinfo;
        }
    }
}
