/*
 * Manages location rows in the sb_locationuser table through SBLocationUserDAO, with
 * LSPublicClassDAO counting rows for duplicate checks. InsLocation checks the location name first,
 * then uses GetLocationId to pick the next unused "L"-prefixed id before inserting.
 * SelectLocationStaff checks how many distinct staff match a name before running the query.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using SB.DAL_SQL;
using System;

namespace SB.BLL
{
    public class SBLocationUsercs
    {
        #region CRUD

        /// <summary>
        /// 查询用户管理仓库列表
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectLocation()
        {
            dsinfo = SBLocationUserDAO.SelectLocation();
            return dsinfo;
        }

        /// <summary>
        /// 按姓名查找地点
        /// </summary>
        /// <param name="strStaff"></param>
        /// <returns></returns>
        public DataSetInfo SelectLocationStaff(string strStaff)
        {
            // Returns rows only when exactly one distinct staff member matches; zero or several
            // matches leave an error message in the shared dsinfo instead.
            int nRow = SBLocationUserDAO.SelectLocationDistinctStaff(strStaff);
            if (nRow > 0)
            {
                if (nRow == 1)
                {
                    dsinfo = SBLocationUserDAO.SelectLocationStaff(strStaff);
                }
                else
                {
                    // The message is written into whatever DataSetInfo dsinfo holds from an
                    // earlier call, so any data already in it stays there.
                    dsinfo.StrException = "查到多人，请输入完整姓名或按人员编号查询。";
                    return dsinfo;
                }
            }
            else
            {
                dsinfo.StrException = "未查到，请确认人员编号或姓名无误。";
                return dsinfo;
            }

            return dsinfo;
        }

        /// <summary>
        /// 插入用户管理仓库
        /// </summary>
        /// <param name="strLocation"></param>
        /// <returns></returns>
        public TransitInfo InsLocation(string strLocation)
        {
            // Only inserts when no row already has this location name; on a duplicate a fresh
            // TransitInfo is returned.
            if (lSPublicClassDAO.Rows("sb_locationuser", "location", strLocation) == 0)
            {
                // The id is chosen only after the name check passes, so no id is computed for a
                // duplicate name.
                trinfo = SBLocationUserDAO.InsLocation(strLocation, GetLocationId());
            }
            else
            {
                trinfo = new TransitInfo();
            }
            return trinfo;
        }

        /// <summary>
        /// 获取最大编号，并加1返回。
        /// </summary>
        /// <returns>string</returns>
        public string GetLocationId()
        {
            string UserGet = SBLocationUserDAO.GetLocationMaxId();
            string strReturn;

            if (string.IsNullOrWhiteSpace(UserGet))
            {
                // With no existing id, numbering starts at "L1".
                strReturn = "L1";
            }
            else
            {
                strReturn = UserGet;
            }

            // Increases the numeric part until an unused id is found: if "L7" is the maximum and
            // exists, the next try is "L8", and if that also exists, "L9". The text after the
            // first character must parse as an integer, or Convert.ToInt32 throws.
            while (lSPublicClassDAO.Rows("sb_locationuser", "locationid", strReturn) > 0)
            {
                UserGet = strReturn;
                strReturn = "L" + (Convert.ToInt32(UserGet.Substring(1, UserGet.Length - 1)) + 1).ToString();
            }

            return strReturn;
        }

        /// <summary>
        /// 更新用户管理仓库
        /// </summary>
        /// <param name="strUserlocationid"></param>
        /// <param name="strUserid"></param>
        /// <param name="strUsername"></param>
        /// <param name="Location"></param>
        /// <returns></returns>
        public TransitInfo UpdateLocation(string strUserlocationid, string strUserid, string strUsername, string Location)
        {
            return SBLocationUserDAO.UpdateLocation(strUserlocationid, strUserid, strUsername, Location);
        }

        /// <summary>
        /// 删除用户管理仓库
        /// </summary>
        /// <param name="strLocationid"></param>
        /// <returns></returns>
        public TransitInfo DelLocation(string strLocationid)
        {
            trinfo = SBLocationUserDAO.DelLocation(strLocationid);
            return trinfo;
        }

        /// <summary>
        /// LSPublicClassDAO对象的实例化
        /// </summary>
        private readonly LSPublicClassDAO lSPublicClassDAO = new LSPublicClassDAO();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// 用于SBLocationUserDAO类
        /// </summary>
        private readonly SBLocationUserDAO SBLocationUserDAO = new SBLocationUserDAO();
        #endregion
    }
}
