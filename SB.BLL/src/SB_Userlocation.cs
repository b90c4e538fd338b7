/*
 * Handles the locations that staff may use, kept in the sb_T1 table through sb_t1DAO.
 * selectLocation_staff resolves a name to exactly one person before returning that person's
 * locations, insLocation checks the name and picks a free "L" id, and the two updateLocation
 * overloads rename a location or reassign it to a person by id. Deletion passes straight to the
 * DAO.
 */
using GARTATRO.BLL ;
using GARTATRO.Model;
using SB.DAL_SQL;
using CALDATO.DAL_SQL;

namespace SB.BLL
{
    public class SB_Userlocation
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        sb_t1DAO sb_t1DAO = new sb_t1DAO();
        GARTATRO.DAL_SQL.ls_publicclass publicDAO = new GARTATRO.DAL_SQL.ls_publicclass();
        GARTATRO.DAL_SQL.ls_publicclass publicclassDAO = new GARTATRO.DAL_SQL.ls_publicclass();
        /// <summary>
        /// 查找员工可用的存放地点
        /// </summary>
        /// <returns></returns>
        public datasetinfo selectLocation()
        {
            dsinfo = sb_t1DAO.selectLocation();
            return dsinfo;
        }
        /// <summary>
        /// 查询人员已经分配的地点。应该保证一个人名最多匹配出一个人输入的位置
        /// </summary>
        /// <param name="strStaff"></param>
        /// <returns></returns>
        public datasetinfo selectLocation_staff(string strStaff)
        {
            // The distinct-staff query decides the outcome: no match returns a not-found message,
            // more than one asks for a full name or staff number, and exactly one runs the detail
            // query for that name. Both messages come back in strException alongside the first
            // query's dataset.
            dsinfo = sb_t1DAO.selectLocation_distinctstaff(strStaff);
            if (dsinfo.strException != null) { return dsinfo; }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                if (dsinfo.ds.Tables[0].Rows.Count == 1)
                {
                    // 选唯一的人名记录
                    dsinfo = sb_t1DAO.selectLocation_staff(strStaff);
                }
                else
                { dsinfo.strException = "查到多名人员，请输入完整姓名或按人员编号查询。"; return dsinfo; }
            }
            else
            {
                dsinfo.strException = "未查到这个人员，请确认人员编号或姓名无误。";
                return dsinfo;
            }
            return dsinfo;
        }
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="strLocation"></param>
        /// <returns></returns>
        public transitinfo insLocation(string strLocation)
        {
            // 如果本地点没有使用
            trinfo = sb_t1DAO.selectconn(strLocation);
            if (trinfo.strException != null) { return trinfo; }
            // 如果Id未被使用
            trinfo = publicDAO.selectMaxId("id", "sb_T1");
            if (trinfo.strException != null) { return trinfo; }
            int strId = trinfo.rowscount;
            // The default is one past the maximum id, used when every id from the maximum down to
            // L1 is taken or when the maximum is 0, which gives L1. The loop scans downward and
            // keeps the first free id: with a maximum of 4, L4 taken and L3 free, the result is
            // L3.
            string strLocationId = "L" + (strId + 1);
            for (int i = strId; i > 0; i--)
            {
                trinfo = sb_t1DAO.selectconn_id("L" + i);
                if (trinfo.strException != null) { return trinfo; }
                if (trinfo.rowscount == 0)
                {
                    strLocationId = "L" + i;
                    break;
                }
            }
            trinfo = sb_t1DAO.insLocation(strLocation, strLocationId);
            return trinfo;
        }
        /// <summary>
        /// 按存放地点修改存放地点
        /// </summary>
        /// <param name="strOld"></param>
        /// <param name="strnew"></param>
        /// <returns></returns>
        public transitinfo updateLocation(string strOld, string strnew)
        {
            // The new name is checked with selectconn before the rename, and only an exception
            // from that check stops it.
            trinfo = sb_t1DAO.selectconn(strnew);
            if (trinfo.strException != null) { return trinfo; }
            trinfo = sb_t1DAO.updateLocation(strOld, strnew);
            return trinfo;
        }
        /// <summary>
        /// 按Id修改存放地点、人员
        /// </summary>
        /// <param name="strUserlocationid"></param>
        /// <param name="strUserid"></param>
        /// <param name="strUsername"></param>
        /// <returns></returns>
        public transitinfo updateLocation(string strUserlocationid, string strUserid, string strUsername)
        {
            // Changes the person linked to a location id, with no check on the name or id
            // beforehand.
            trinfo = sb_t1DAO.updateLocation(strUserlocationid, strUserid, strUsername);
            return trinfo;
        }
        /// <summary>
        /// 删除存放地点
        /// </summary>
        /// <param name="strLocationid"></param>
        /// <returns></returns>
        public transitinfo delLocation(string strLocationid)
        {
            trinfo = sb_t1DAO.delLocation(strLocationid);
            return trinfo;
        }
    }
}
