using System.Data;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：管理员，交给 LSManager。旧版把模块等级以“|”连接存在 rank 中，新版 rank 只存“超级管理员”，
    /// 模块等级另记（InsRank / UpRank）。
    /// </summary>
    public class LS_Manager : LSManager
    {
        private const string SuperRank = "超级管理员";

        /// <summary>
        /// 可选的等级：超级管理员及各模块登记的等级，ds.Tables[0] 一列 rank
        /// </summary>
        public datasetinfo ManagerRankSelect()
        {
            datasetinfo dsinfo = new ls_managersDAO().ManagerRankSelect();
            if (dsinfo.strException != null) return dsinfo;
            DataRow row = dsinfo.ds.Tables[0].NewRow();
            row["rank"] = SuperRank;
            dsinfo.ds.Tables[0].Rows.InsertAt(row, 0);
            dsinfo.dsrowscount = dsinfo.ds.Tables[0].Rows.Count;
            return dsinfo;
        }

        /// <summary>
        /// 全部管理员（id、managersloginname、managersname、shenfenzheng、rank、zhuangtai）
        /// </summary>
        public datasetinfo selectmanager_staff()
        {
            return OlderInfo.Old(SelectManagerStaff());
        }

        /// <summary>
        /// 按 id 查询一个管理员，rank 含其模块等级
        /// </summary>
        public datasetinfo selectmanager(int nId)
        {
            datasetinfo dsinfo = selectmanager_staff();
            if (dsinfo.strException != null) return dsinfo;
            DataTable dt = dsinfo.ds.Tables[0];
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                if (dt.Rows[i]["id"].ToString() != nId.ToString()) dt.Rows.RemoveAt(i);
            }
            dsinfo.dsrowscount = dt.Rows.Count;
            return dsinfo;
        }

        public datasetinfo selectrank(string strRank)
        {
            return OlderInfo.Old(SelectRank(strRank));
        }

        /// <summary>
        /// 添加管理员；strRank 为“超级管理员”或以“|”连接的模块等级
        /// </summary>
        public transitinfo inssmanager(string strLogin, string strPsd, string strName, string strIdNo, string strRank, string strZhuangtai)
        {
            bool super = strRank == SuperRank;
            TransitInfo trinfo = InsManager(strLogin, strPsd, strName, strIdNo, super ? SuperRank : string.Empty, strZhuangtai);
            if (!super && trinfo.StrException == null && trinfo.SuccessRows > 0)
            {
                InsRank(strLogin.Trim(), (strRank ?? string.Empty).Split('|'));
            }
            return OlderInfo.Old(trinfo);
        }

        /// <summary>
        /// 修改管理员；strRank 同 inssmanager
        /// </summary>
        public transitinfo updatemanager(int nId, string strLogin, string strName, string strIdNo, string strRank, string strZhuangtai)
        {
            datasetinfo old = selectmanager(nId);
            bool super = strRank == SuperRank;
            TransitInfo trinfo = UpdateManager(nId.ToString(), strLogin, strName, strIdNo, super ? SuperRank : string.Empty, strZhuangtai);
            if (trinfo.StrException == null && trinfo.SuccessRows > 0)
            {
                if (old.strException == null && old.dsrowscount > 0 && old.ds.Tables[0].Rows[0]["managersloginname"].ToString() != strLogin)
                {
                    DelRank(old.ds.Tables[0].Rows[0]["managersloginname"].ToString());
                }
                UpRank(strLogin, super ? new string[0] : (strRank ?? string.Empty).Split('|'));
            }
            return OlderInfo.Old(trinfo);
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        public transitinfo updatemanager(int nId, string strPsd)
        {
            return OlderInfo.Old(UpdateManager(nId.ToString(), strPsd));
        }

        /// <summary>
        /// 删除管理员（按 id）；删除最后一个超级管理员时不删，rowscount 为 1
        /// </summary>
        public transitinfo delmanager(int nId)
        {
            transitinfo trinfo = new transitinfo();
            datasetinfo dsinfo = selectmanager(nId);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                trinfo.nException = 1;
                return trinfo;
            }
            if (dsinfo.dsrowscount == 0) return trinfo;
            string login = dsinfo.ds.Tables[0].Rows[0]["managersloginname"].ToString();
            if (dsinfo.ds.Tables[0].Rows[0]["rank"].ToString() == SuperRank && SelectRank(SuperRank).DsRowsCount <= 1)
            {
                trinfo.rowscount = 1;
                return trinfo;
            }
            trinfo = OlderInfo.Old(DelManager(login));
            if (trinfo.strException == null) DelRank(login);
            return trinfo;
        }

        public datasetinfo selectmanagerlog(int nPage)
        {
            return OlderInfo.Old(SelectManagerLog(nPage));
        }

        public transitinfo clearmanagerlog(string strLogin)
        {
            return OlderInfo.Old(ClearManagerLog(strLogin));
        }
    }
}
