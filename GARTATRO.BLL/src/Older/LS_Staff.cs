using System;
using System.Data;
using System.Globalization;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 旧版名称：人员，交给 LSStaff。
    /// </summary>
    public class LS_Staff : LSStaff
    {
        /// <summary>
        /// 姓名
        /// </summary>
        public string getstaffname(string strStaffId)
        {
            return GetStaffName(strStaffId);
        }

        /// <summary>
        /// 旧版解密人员信息；新版人员信息不加密，原样返回
        /// </summary>
        public datasetinfo ds_decry(datasetinfo dsinfo)
        {
            return dsinfo;
        }

        #region 登录

        /// <summary>
        /// 登录（按登录名或人员编号）：errormessage 0 成功、1 无此人员、2 密码错误（testnum 为还可输错的次数）、3 禁用或锁定；
        /// 成功时 shenfenzheng 为人员编号（旧版称证件号）。
        /// </summary>
        public logininfo login(string strLogin, string strPsd, string strIp)
        {
            string[] result = Login(GetStaffId(strLogin), strPsd, strIp);
            logininfo info = new logininfo();
            info.errormessage = Convert.ToInt32(result[0], CultureInfo.InvariantCulture);
            info.loginname = strLogin;
            info.shenfenzheng = result[1];
            info.name = result[2];
            info.rank = result[3];
            int testnum;
            if (int.TryParse(result[5], out testnum)) info.testnum = testnum;
            return info;
        }

        /// <summary>
        /// 写一条登录日志；旧版不分登录方式
        /// </summary>
        public transitinfo insls_log(string strStaffId, string strLogin, string strName, string strIp)
        {
            return OlderInfo.Old(Ins(strStaffId, string.Empty, strName, strIp));
        }

        #endregion

        #region 查询

        public datasetinfo selectstaff()
        {
            return OlderInfo.Old(GetStaff());
        }

        /// <summary>
        /// 按登录名或人员编号查询一个人员的全部信息
        /// </summary>
        public datasetinfo selectstaff(string strLogin)
        {
            return OlderInfo.Old(GetStaffStaffId(GetStaffId(strLogin)));
        }

        /// <summary>
        /// 按记录 id 查询一个人员的全部信息
        /// </summary>
        public datasetinfo selectstaff(int nId)
        {
            return OlderInfo.Old(GetStaff(nId.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// 按关键字与机构分页查询，dsrowscount 为总条数；旧版的单位类别（industry）新版没有，不用
        /// </summary>
        public datasetinfo selectstaff(int nRows, int nPage, string strKey, string strDepartment, string strIndustry)
        {
            return OlderInfo.Old(GetStaffDepartment(strKey, strDepartment, nPage, nRows));
        }

        /// <summary>
        /// 按关键字与机构查询全部；单位类别不用
        /// </summary>
        public datasetinfo selectstaff_Department(string strKey, string strDepartment, string strIndustry)
        {
            return OlderInfo.Old(GetStaff(strDepartment, strKey));
        }

        /// <summary>
        /// 按人员编号（旧版称证件号）查询一个人员的全部信息
        /// </summary>
        public datasetinfo selectstaff_zhengjian(string strStaffId)
        {
            return OlderInfo.Old(GetStaffStaffId(strStaffId));
        }

        /// <summary>
        /// 查找人员（人员编号、智能卡等，见 LSStaff.SelectStaff）
        /// </summary>
        public datasetinfo selectstaff_notname(string strKey)
        {
            return OlderInfo.Old(SelectStaff(strKey));
        }

        public datasetinfo select_staff_cardid(string strCardId)
        {
            return OlderInfo.Old(SelectCardId(strCardId));
        }

        /// <summary>
        /// 登录名（或人员编号）、姓名、电话都相符的人员（找回密码）
        /// </summary>
        public datasetinfo select_staff_Mobile(string strLogin, string strName, string strMobile)
        {
            datasetinfo dsinfo = selectstaff(strLogin);
            if (dsinfo.strException != null) return dsinfo;
            DataTable dt = dsinfo.ds.Tables[0];
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                if (dt.Rows[i]["姓名"].ToString().Trim() != (strName ?? string.Empty).Trim() || dt.Rows[i]["电话"].ToString().Trim() != (strMobile ?? string.Empty).Trim())
                {
                    dt.Rows.RemoveAt(i);
                }
            }
            dsinfo.dsrowscount = dt.Rows.Count;
            return dsinfo;
        }

        /// <summary>
        /// 某机构的人数
        /// </summary>
        public int selectconnDepartment(string strDepartment)
        {
            return new LSPublic().Rows("ls_staff", "所属机构", strDepartment);
        }

        public datasetinfo selectstafflog_Login(string strStaffId)
        {
            return OlderInfo.Old(SelectStaffLog(strStaffId));
        }

        #endregion

        #region 添加、修改、删除

        /// <summary>
        /// 添加人员；rowscount>0 表示人员编号或登录名已存在。单位类别不用
        /// </summary>
        public transitinfo insstaff(string strStaffId, string strLogin, string strPsd, string strName, string strDepartment, string strIndustry, string strPost, string strTel, string strEmail)
        {
            return OlderInfo.Old(Ins(strStaffId, strLogin, strPsd, string.Empty, strName, strDepartment, strPost, strTel, strEmail));
        }

        /// <summary>
        /// 导入人员（Tables["all"]），dsrowscount 为导入的行数；单位类别不用
        /// </summary>
        public datasetinfo insstaff(DataSet ds, string strIndustry)
        {
            return OlderInfo.Old(InsStaff(ds));
        }

        public datasetinfo dsformant(DataSet ds)
        {
            return OlderInfo.Old(DsFormant(ds));
        }

        /// <summary>
        /// 修改密码（按记录 id），不要求下次登录修改；rowsnum 与 rowscount 都为修改的行数
        /// </summary>
        public transitinfo updatestaff(string strId, string strPsd)
        {
            transitinfo trinfo = OlderInfo.Old(UpStaffPsd(new LSStaffDAO().GetStaffIdById(strId), strPsd, string.Empty));
            trinfo.rowscount = trinfo.rowsnum;
            return trinfo;
        }

        public transitinfo updatestaff(int nId, string strPsd)
        {
            return updatestaff(nId.ToString(CultureInfo.InvariantCulture), strPsd);
        }

        /// <summary>
        /// 本人修改登录名、电话、邮箱（按记录 id）；rowscount>0 表示登录名与他人重复
        /// </summary>
        public transitinfo updatestaff(string strId, string strLogin, string strTel, string strEmail)
        {
            return OlderInfo.Old(UpdateStaff(strId, strLogin, strTel, strEmail));
        }

        public transitinfo updatestaff(int nId, string strLogin, string strTel, string strEmail)
        {
            return updatestaff(nId.ToString(CultureInfo.InvariantCulture), strLogin, strTel, strEmail);
        }

        /// <summary>
        /// 修改人员信息（按记录 id）；旧版没有的智能卡、unionid、openid、wxopenid 保持原值，旧版的登录选择即在职状态，单位类别不用
        /// </summary>
        public transitinfo updatestaff(int nId, string strStaffId, string strLogin, string strName, string strDepartment, string strIndustry, string strPost, string strTel, string strEmail, string strZhuangtai, string strLoginSelect)
        {
            string id = nId.ToString(CultureInfo.InvariantCulture);
            DataSetInfo old = GetStaff(id);
            if (old.StrException != null || old.Ds.Tables[0].Rows.Count == 0) return OlderInfo.Old(new TransitInfo { StrException = old.StrException });
            DataRow row = old.Ds.Tables[0].Rows[0];
            return OlderInfo.Old(UpdateStaff(id, strStaffId, strLogin, row["智能卡"].ToString(), row["unionid"].ToString(), row["openid"].ToString(), row["wxopenid"].ToString(),
                strName, strDepartment, strPost, strTel, strEmail, strZhuangtai, strLoginSelect));
        }

        public transitinfo delstaff_id(string strId)
        {
            return OlderInfo.Old(Del(strId));
        }

        #endregion

        #region 找回密码

        /// <summary>
        /// 记下找回码（登录名或人员编号）
        /// </summary>
        public transitinfo update_loginforgetreset(string strLogin, string strCode)
        {
            return OlderInfo.Old(UpdateForget(GetStaffId(strLogin), strCode + "|" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// 核对找回码：不符或过期时 strException 为提示文字，相符时 rowsnum 为 1
        /// </summary>
        public transitinfo forgetviewreset(string strLogin, string strCode)
        {
            transitinfo trinfo = new transitinfo();
            string check = ForgetViewReset(GetStaffId(strLogin), strCode);
            if (check == "OK") trinfo.rowsnum = 1;
            else trinfo.strException = check;
            return trinfo;
        }

        /// <summary>
        /// 核对找回码后重设密码
        /// </summary>
        public transitinfo forgetreset(string strLogin, string strCode, string strPsd)
        {
            return OlderInfo.Old(ForgetViewReset(GetStaffId(strLogin), strCode, strPsd));
        }

        #endregion
    }
}
