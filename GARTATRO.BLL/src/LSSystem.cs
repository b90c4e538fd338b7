using System;
using System.IO;
using GARTATRO.DAL_SQL;
using GARTATRO.Model;

namespace GARTATRO.BLL
{
    /// <summary>
    /// 系统设置、异常日志、数据库备份、安装协议。
    /// </summary>
    public class LSSystem
    {
        private readonly Mg mg = new Mg();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();
        private readonly LSSystemDAO systemDAO = new LSSystemDAO();

        /// <summary>
        /// 系统设置（ls_information 的一行）
        /// </summary>
        public DataSetInfo SelectInformation()
        {
            dsinfo = systemDAO.SelectInformation();
            return dsinfo;
        }

        /// <summary>
        /// 修改系统设置
        /// </summary>
        public TransitInfo Up(string strDepartment, string strTel, string strEmail, string strBeian, string strLogErrNum, string strStaffLogNum,
            string strManagerLogNum, string strDirectory, string strDefaultStyle, string strA1, string strA2, string strPasswordStrength)
        {
            trinfo = systemDAO.Up(strDepartment, strTel, strEmail, strBeian, strLogErrNum, strStaffLogNum, strManagerLogNum, strDirectory,
                strDefaultStyle, strA1, strA2, strPasswordStrength);
            return trinfo;
        }

        /// <summary>
        /// 修改 IC 客户端起止 IP（12 位数字形式）
        /// </summary>
        public TransitInfo UpIc(string strIcStar, string strIcEnd)
        {
            trinfo = systemDAO.UpIc(strIcStar, strIcEnd);
            return trinfo;
        }

        /// <summary>
        /// 密码强度要求（1-4）
        /// </summary>
        public int PasswordStrength()
        {
            return systemDAO.PasswordStrength();
        }

        /// <summary>
        /// 该 IP 是否在 IC 客户端范围内；范围未设置时为否。
        /// </summary>
        /// <param name="strIp">IPv4 地址</param>
        public bool IsClient(string strIp)
        {
            string[] range = systemDAO.SelectIcClient();
            long ip = LSPublic.IpToNumber(strIp);
            long star, end;
            if (ip < 0 || !long.TryParse(range[0].Trim(), out star) || !long.TryParse(range[1].Trim(), out end))
            {
                return false;
            }
            return ip >= Math.Min(star, end) && ip <= Math.Max(star, end);
        }

        /// <summary>
        /// 登录页样式 "0"-"3"
        /// </summary>
        public string GetDefaultStyle()
        {
            return systemDAO.GetDefaultStyle();
        }

        /// <summary>
        /// 上传目录名，默认 "upload"
        /// </summary>
        public string SelectDirectory()
        {
            return systemDAO.SelectDirectory();
        }

        /// <summary>
        /// 上次清理临时文件的时间，未清理过为空串
        /// </summary>
        public string SelectUpdateTime()
        {
            return systemDAO.SelectUpdateTime();
        }

        /// <summary>
        /// 记下清理临时文件的时间
        /// </summary>
        public TransitInfo UdateTime()
        {
            trinfo = systemDAO.UdateTime();
            return trinfo;
        }

        /// <summary>
        /// 异常日志
        /// </summary>
        public DataSetInfo SelectException()
        {
            dsinfo = systemDAO.SelectException();
            return dsinfo;
        }

        /// <summary>
        /// 清理异常日志：保留最近 30 天
        /// </summary>
        public TransitInfo DelException()
        {
            trinfo = systemDAO.DelException(DateTime.Now.AddDays(-30));
            return trinfo;
        }

        /// <summary>
        /// 备份数据库到文件夹，返回备份文件名；失败时为空串。
        /// 备份文件由数据库服务写出，文件夹须在数据库服务所在的机器上。
        /// </summary>
        /// <param name="strFolder">备份文件夹（以 \ 结尾）</param>
        public string DataBack(string strFolder)
        {
            string fileName = "ls" + DateTime.Now.ToString("yyyyMMddHHmmss", mg.Cu()) + ".bak";
            trinfo = systemDAO.DataBack((strFolder ?? string.Empty) + fileName);
            return trinfo.StrException == null ? fileName : string.Empty;
        }

        /// <summary>
        /// 删除备份文件，成功返回 "OK"，否则为错误说明。
        /// </summary>
        /// <param name="strFolder">备份文件夹</param>
        /// <param name="strFileName">备份文件名（不含路径）</param>
        public string DataBackFileDel(string strFolder, string strFileName)
        {
            try
            {
                string path = Path.Combine(strFolder ?? string.Empty, Path.GetFileName(strFileName ?? string.Empty));
                if (!File.Exists(path))
                {
                    return "备份文件不存在。";
                }
                File.Delete(path);
                return "OK";
            }
            catch (Exception ex)
            {
                new LSExceptionDAO().InsException("LSSystem.cs DataBackFileDel", ex.Message);
                return "删除备份文件异常。";
            }
        }

        /// <summary>
        /// 安装与使用协议（HTML）
        /// </summary>
        public string Xieyi()
        {
            return "<h3>软件安装与使用协议</h3>"
                + "<p>请在安装前阅读本协议。继续安装即表示您同意以下条款。</p>"
                + "<p>一、本软件须在取得授权后使用；授权的单位、人数、期限与模块以授权信息为准。未经授权，不得复制、出租、转让或用于授权以外的用途。</p>"
                + "<p>二、安装程序将在您指定的数据库中建立数据表；所选模块在数据库中已有的数据表会被删除后重建，其中的数据将被清空。安装前请备份数据库。</p>"
                + "<p>三、数据库连接串与数据加密密码经加密后写入网站的配置文件。数据加密密码用于人员密码与工资等数据的加密，请妥善保管；遗失后已加密的数据无法恢复。</p>"
                + "<p>四、安装完成后请立即修改管理员密码，并删除安装目录（install、installup、managerset）。</p>"
                + "<p>五、因使用本软件或无法使用本软件而造成的数据丢失或其他损失，由使用单位自行负责备份与防范。</p>";
        }
    }
}
