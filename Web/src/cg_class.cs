/*
 * Sends purchase-request notifications by email or SMS and stores purchase attachments on disk.
 * The entry points sendmessage_app0, sendtostaff and both sendmessage_app overloads find a
 * recipient through lspub.getMessage. They switch on the first element of its result to choose a
 * channel, then call the sendemail_ or sendsms_ helpers, which reload the application by Iouid to
 * fill the message. Every query writes into the shared dsinfo field, so each step reads the values
 * it needs before the next query replaces them. The file helpers build a folder from
 * lspub.filemappath(), cg\item, the first ten characters of Iouid and the full Iouid, and pass
 * every client file name through isAllowedFile before saving.
 */
using System;


using System.Web;

using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Web.UI.HtmlControls;

using System.Text.RegularExpressions;
using System.IO;

namespace Web
{
    class cg_class
    {
        GARTATRO.Model.mg mg = new GARTATRO.Model.mg();
        lspublic lspub = new lspublic();

        CG.BLL.CG_Check checkBLL = new CG.BLL.CG_Check();
        CG.BLL.CG_Application cgApplicationBLL = new CG.BLL.CG_Application();

        CG.BLL.CG_Permissioncategories permissioncategoriesBLL = new CG.BLL.CG_Permissioncategories();
        GARTATRO.BLL.LS_Staff staffBLL = new GARTATRO.BLL.LS_Staff();

        /// <summary>
        /// Shared result holder that every query in this class overwrites. Methods read rows from
        /// it right after each call because the next query replaces it.
        /// </summary>
        GARTATRO.Model.datasetinfo dsinfo = new GARTATRO.Model.datasetinfo();
        /// <summary>
        /// Holds the result of the last email send; the email helpers treat a null strException as
        /// success.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new GARTATRO.Model.transitinfo();

        #region email、sms、wechat
        GARTATRO.BLL.LS_Email emailBLL = new GARTATRO.BLL.LS_Email();
        GARTATRO.BLL.LS_Sms smsBLL = new GARTATRO.BLL.LS_Sms();
        GARTATRO.BLL.LS_Wechat wechatBLL = new GARTATRO.BLL.LS_Wechat();
        WeChatGetUserIdOpen WeChatGetUserIdOpen = new WeChatGetUserIdOpen();
        SmsApi sms = new SmsApi();
        #endregion

        #region 采购
        /// <summary>
        /// 权限
        /// </summary>
        /// <param name="strStaffid"></param>
        /// <param name="strRole"></param>
        /// <returns></returns>
        internal bool getstaffPermission(string strStaffid, string strRole)
        {
            // Returns true only when the staff-and-role query succeeds and returns at least one
            // row. A failed query, meaning a non-null strException, counts as no permission.
            dsinfo = permissioncategoriesBLL.selectPermission_staff(strStaffid, strRole);
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                return true;
            }

            return false;
        }

        #region 消息
        /// <summary>
        /// 邮件 通知审核人
        /// </summary>
        /// <param name="email"></param>
        /// <param name="strIouid"></param>
        /// <returns></returns>
        public string sendemail_appcheck0(string strStaffname, string emailname, string strIouid,string type,string checklevel)
        {
            // Returns "邮件、" when the email went out and an empty string otherwise, so an empty
            // result means no email was sent.
            string sendres = "";

            dsinfo = emailBLL.selectemailset();
            // Sending needs a stored email setting whose emailname is not blank, plus a non-blank
            // Iouid. The setting row only gates the send; none of its values go into the message.
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["emailname"].ToString()) && !string.IsNullOrWhiteSpace(strIouid))
            {
                // This reassigns dsinfo, which is why the setting check above has to finish first.
                // Only the first application row supplies title, budget, applicant, department and
                // application date.
                dsinfo = cgApplicationBLL.selectapplication_appiouid(strIouid);
                if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    // The subject joins the recipient name, checklevel and type; for example,
                    // sendmessage_app0 passes checklevel "审核" with type "采购申请".
                    string Emailtitle = strStaffname + "，有需要您"+checklevel+"的"+type+"";
                    // The body is HTML with its fields separated by BR tags. The long run of nbsp
                    // pushes the send time to the right, and DateTime.Now.ToString() formats that
                    // time with the current culture.
                    string EmailBody = "<DIV style=\"FONT-SIZE: 14px\">采购项目：" + dsinfo.ds.Tables[0].Rows[0]["title"].ToString() + "<BR>预估金额：" + dsinfo.ds.Tables[0].Rows[0]["budget"].ToString() + "<BR>申请人：" + dsinfo.ds.Tables[0].Rows[0]["staff"].ToString() + " " + dsinfo.ds.Tables[0].Rows[0]["department"].ToString() + "<BR>申请时间" + dsinfo.ds.Tables[0].Rows[0]["applicationdate"].ToString() + "<BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + DateTime.Now.ToString() + "</DIV>";
                    trinfo = emailBLL.toEmail(emailname, Emailtitle, EmailBody);
                    // Only a null strException counts as success; no other part of the send result
                    // is checked.
                    if (trinfo.strException == null)
                    {
                        sendres = "邮件、";
                    }
                }

            }

            return sendres;
        }
        /// <summary>
        /// 邮件 通知申请人结果
        /// </summary>
        /// <param name="email"></param>
        /// <param name="strIouid"></param>
        /// <returns></returns>
        public string sendemail_appcheck(string strStaffname, string emailname, string strIouid, string strAudited,string checklevel)
        {
            // Tells the applicant the outcome and returns "邮件、" on success or an empty string
            // otherwise.
            string sendres = "";

            dsinfo = emailBLL.selectemailset();
            // Uses the same gating as the reviewer email: a non-blank emailname setting and a
            // non-blank Iouid.
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0 && !string.IsNullOrWhiteSpace(dsinfo.ds.Tables[0].Rows[0]["emailname"].ToString()) && !string.IsNullOrWhiteSpace(strIouid))
            {
                dsinfo = cgApplicationBLL.selectapplication_appiouid(strIouid);
                if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    string Emailtitle = strStaffname + "，您提交的采购申请已经"+ checklevel;
                    // Unlike the reviewer email, this body carries strAudited as the result and
                    // formats the time with mg.cu() instead of the current culture.
                    string EmailBody = "<DIV style=\"FONT-SIZE: 14px\">采购事由：" + dsinfo.ds.Tables[0].Rows[0]["title"].ToString() + "<BR>预估金额：" + dsinfo.ds.Tables[0].Rows[0]["budget"].ToString() + "<BR>"+ checklevel + "结果：" + strAudited + "<BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + DateTime.Now.ToString(mg.cu()) + "</DIV>";
                    trinfo = emailBLL.toEmail(emailname, Emailtitle, EmailBody);
                    if (trinfo.strException == null)
                    {
                        sendres = "邮件、";
                    }
                }

            }

            return sendres;
        }
        /// <summary>
        /// sms 通知审核人
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="strIouid"></param>
        /// <returns></returns>
        public string sendsms_appcheck(string strStaffname, string mobile, string strIouid)
        {
            // Returns "短信、" on success and an empty string otherwise.
            string sendres = "";

            // The mobile must be exactly 11 digits starting with 1, so a +86 prefix, spaces or a
            // 12-digit string skip the send. Regex.IsMatch throws ArgumentNullException if mobile
            // is null.
            if (System.Text.RegularExpressions.Regex.IsMatch(mobile, @"^1\d{10}$") && !String.IsNullOrWhiteSpace(strIouid))
            {
                // An SMS goes out only when a settings row with status "T" exists and a notice
                // template named "采购申请审核通知" is found.
                dsinfo = smsBLL.selectsmsset_status("T");
                if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo = smsBLL.selectsmsnotice("采购申请审核通知");
                    if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        // The template name, template parameter string and signature are copied to
                        // locals because the application query below overwrites dsinfo.
                        string SMS_TYPE = dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                        string StrParam = dsinfo.ds.Tables[0].Rows[0]["template"].ToString().Trim();
                        string Smssign = dsinfo.ds.Tables[0].Rows[0]["smssign"].ToString().Trim();

                        dsinfo = cgApplicationBLL.selectapplication_appiouid(strIouid);
                        if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            string title = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();
                            string budget = dsinfo.ds.Tables[0].Rows[0]["budget"].ToString();
                            string staff = dsinfo.ds.Tables[0].Rows[0]["staff"].ToString();
                            string department = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                            string applicationdate = dsinfo.ds.Tables[0].Rows[0]["applicationdate"].ToString();

                            // Six positional parameters, in this order: recipient name, title,
                            // budget, applicant, department and application date.
                            string[] strParams = { strStaffname, title, budget, staff, department, applicationdate };
                            // Success is recognised only by the exact reply "发送成功"; any other
                            // reply leaves the result empty.
                            if (string.Equals(sms.SmsMT(strParams, mobile, StrParam, Smssign, SMS_TYPE), "发送成功"))
                            {
                                sendres = "短信、";
                            }
                        }

                    }
                }
            }
            return sendres;
        }
        /// <summary>
        /// sms 通知申请人
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="strIouid"></param>
        /// <returns></returns>
        public string sendsms_appcheck(string strStaffname, string mobile, string strIouid,string strAudited)
        {
            // Applicant overload with the same mobile, settings and template checks as the
            // reviewer SMS, including the same template name.
            string sendres = "";

            if (System.Text.RegularExpressions.Regex.IsMatch(mobile, @"^1\d{10}$") && !String.IsNullOrWhiteSpace(strIouid))
            {
                dsinfo = smsBLL.selectsmsset_status("T");
                if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    dsinfo = smsBLL.selectsmsnotice("采购申请审核通知");
                    if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                    {
                        string SMS_TYPE = dsinfo.ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                        string StrParam = dsinfo.ds.Tables[0].Rows[0]["template"].ToString().Trim();
                        string Smssign = dsinfo.ds.Tables[0].Rows[0]["smssign"].ToString().Trim();
                        

                        dsinfo = cgApplicationBLL.selectapplication_appiouid(strIouid);
                        if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
                        {
                            string title = dsinfo.ds.Tables[0].Rows[0]["title"].ToString();

                            // Passes three parameters instead of six: recipient name, title and
                            // strAudited.
                            string[] strParams = { strStaffname, title, strAudited};
                            if (string.Equals(sms.SmsMT(strParams, mobile, StrParam, Smssign, SMS_TYPE), "发送成功"))
                            {
                                sendres = "短信、";
                            }
                        }

                    }
                }
            }
            return sendres;
        }
        /// <summary>
        /// 发送消息 审核人
        /// </summary>
        /// <param name="strIouid"></param>
        /// <returns></returns>
        public string sendmessage_app0(string strIouid,string type,string state)
        {
            // "申请" is widened to "采购申请" only for the email subject. The raw type still goes to the
            // check query and to the SMS test below.
            string strtype = type;
            if (string.Equals(type, "申请"))
            {
                strtype = "采购申请";
            }
            string strsendres = "";
            // Selects check rows by Iouid, type and state; only the first row's checker is
            // notified, even when several rows match.
            dsinfo = checkBLL.selectCheck_iouid(strIouid, type, state);

            if (dsinfo.strException != null) return strsendres;
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                string[] r = lspub.getMessage(dsinfo.ds.Tables[0].Rows[0]["checker"].ToString());
                // The getMessage result is read as channel, address and name. All three must be
                // non-blank or nothing is sent.
                if (!string.IsNullOrWhiteSpace(r[0]) && !string.IsNullOrWhiteSpace(r[1]) && !string.IsNullOrWhiteSpace(r[2]))
                {
                    switch (r[0])
                    {
                        case "邮件":
                            strsendres = sendemail_appcheck0(r[2], r[1], strIouid, strtype,"审核");
                            break;
                        case "短信":
                            // An SMS is sent only when type is exactly "申请"; for any other type an
                            // SMS recipient gets nothing and the result stays empty.
                            if (type =="申请")
                            {
                                strsendres = sendsms_appcheck(r[2], r[1], strIouid);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            return strsendres;
        }

        /// <summary>
        /// Notifies one checker through the channel that getMessage returns. Unlike
        /// sendmessage_app0, it always sends the SMS and always gives "申请" as the email type, with
        /// checklevel naming the stage.
        /// </summary>
        public string sendtostaff(string strIouid,string checker,string checklevel)
        {
            string strsendres = "";
            string[] r = lspub.getMessage(checker);
            if (!string.IsNullOrWhiteSpace(r[0]) && !string.IsNullOrWhiteSpace(r[1]) && !string.IsNullOrWhiteSpace(r[2]))
            {
                switch (r[0])
                {
                    case "邮件":
                        strsendres = sendemail_appcheck0(r[2], r[1], strIouid,"申请", checklevel);
                        break;
                    case "短信":
                        strsendres = sendsms_appcheck(r[2], r[1], strIouid);
                        break;
                    default:
                        break;
                }
            }

            return strsendres;
        }

        /// <summary>
        /// 发送消息 审核人
        /// </summary>
        /// <param name="strIouid"></param>
        /// <returns></returns>
        public string sendmessage_app(string strIouid)
        {
            string strsendres = "";
            // Looks for a pending "待审核" check first. Only when that query succeeds with no rows
            // does it try "待审批", so the message names the stage that was actually found.
            dsinfo = checkBLL.selectCheck_iouid(strIouid, "申请", "待审核");
            // If the first query fails, both stages are skipped and the second query never runs.
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    strsendres = sendtostaff(strIouid, dsinfo.ds.Tables[0].Rows[0]["checker"].ToString(), "审核");
                }
                else
                {
                    dsinfo = checkBLL.selectCheck_iouid(strIouid, "申请", "待审批");
                    if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count>0)
                    {
                        strsendres = sendtostaff(strIouid, dsinfo.ds.Tables[0].Rows[0]["checker"].ToString(), "审批");
                    }
                }
            }

            return strsendres;
        }
        /// <summary>
        /// 发送消息 申请人
        /// </summary>
        /// <param name="strIouid"></param>
        /// <param name="strAudited"></param>
        /// <param name="checklevel"></param>
        /// <returns></returns>
        public string sendmessage_app(string strIouid, string strAudited,string checklevel)
        {
            string strsendres = "";
            // The applicant is found through the staffid on the application row, not through a
            // check row.
            dsinfo = cgApplicationBLL.selectapplication_appiouid(strIouid);
            if (dsinfo.strException == null && dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                string[] r = lspub.getMessage(dsinfo.ds.Tables[0].Rows[0]["staffid"].ToString());

                // Same rule as for reviewers: channel, address and name must all be non-blank
                // before anything is sent.
                if (!string.IsNullOrWhiteSpace(r[0]) && !string.IsNullOrWhiteSpace(r[1]) && !string.IsNullOrWhiteSpace(r[2]))
                {
                    switch (r[0])
                    {
                        case "邮件":
                            strsendres = sendemail_appcheck(r[2], r[1], strIouid, strAudited, checklevel);
                            break;
                        case "短信":
                            strsendres = sendsms_appcheck(r[2], r[1], strIouid, strAudited);
                            break;
                        default:
                            break;
                    }
                }
            }

            return strsendres;
        }
        #endregion
        #endregion

        #region  fileupload
        /// <summary>
        /// 上传附件 带时间
        /// </summary>
        /// <param name="FileUpload1"></param>
        /// <param name="strFile"></param>
        /// <returns></returns>
        public void uploadfile(FileUpload fu, CheckBoxList cbl, string Iouid, string FileType)
        {
            //附件1
            if (!String.IsNullOrWhiteSpace(fu.FileName) && isAllowedFile(fu.FileName))
            {
                // The stored name is FileType, a yyyyMMddHHmmss timestamp and the client file name
                // joined by underscores. The same client name uploaded in a later second gets a
                // new name, while two uploads within the same second map to the same path.
                string strfilename1 = FileType + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + fu.FileName;
                // The folder is filemappath, then cg\item\, the first ten characters of Iouid, a
                // backslash and the full Iouid. An Iouid shorter than ten characters makes
                // Substring throw ArgumentOutOfRangeException.
                string strcgpath = lspub.filemappath() + @"cg\item\" + Iouid.Substring(0, 10) + @"\" + Iouid;//uplodfiles
                // CreateDirectory also creates any missing parent folders, so the first upload for
                // a new Iouid needs no setup.
                if (!System.IO.Directory.Exists(strcgpath))
                {
                    System.IO.Directory.CreateDirectory(strcgpath);
                }
                string mapPath = strcgpath + @"\" + strfilename1;

                fu.SaveAs(mapPath);
                // The saved name is added to the list and selected at once, so the new attachment
                // shows as checked. FindByValue finds it because Items.Add(string) sets the value
                // equal to the text.
                cbl.Items.Add(strfilename1);
                cbl.Items.FindByValue(strfilename1).Selected = true;
            }

        }
        /// <summary>
        /// Same naming and folder rules as the CheckBoxList overload, but this one returns the
        /// saved name. It returns an empty string when no file was chosen or isAllowedFile refused
        /// the name.
        /// </summary>
        public string uploadfile(FileUpload fu, string Iouid, string FileType)
        {
            string strfilename1 = "";
            //附件1
            if (!String.IsNullOrWhiteSpace(fu.FileName) && isAllowedFile(fu.FileName))
            {
                strfilename1 = FileType + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + fu.FileName;
                string strcgpath = lspub.filemappath() + @"cg\item\" + Iouid.Substring(0, 10) + @"\" + Iouid;//uplodfiles
                if (!System.IO.Directory.Exists(strcgpath))
                {
                    System.IO.Directory.CreateDirectory(strcgpath);
                }
                string mapPath = strcgpath + @"\" + strfilename1;

                fu.SaveAs(mapPath);
            }

            return strfilename1;
        }
        /// <summary>
        /// 报价附件上传
        /// </summary>
        /// <param name="fu"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        public string uploadfilequota(FileUpload fu, string dir)
        {
            string strfilename1 = "";
            //附件1
            if (!String.IsNullOrWhiteSpace(fu.FileName) && isAllowedFile(fu.FileName))
            {
                // No FileType prefix here. The first four characters of this name are the year
                // from the timestamp, and they pick the subfolder under cg\dir.
                strfilename1 = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + fu.FileName;
                string strcgpath = lspub.filemappath() + @"cg\" + dir + @"\" + strfilename1.Substring(0, 4);
                if (!System.IO.Directory.Exists(strcgpath))
                {
                    System.IO.Directory.CreateDirectory(strcgpath);
                }
                string mapPath = strcgpath + @"\" + strfilename1;

                fu.SaveAs(mapPath);
            }

            return strfilename1;
        }
        /// <summary>
        /// 上传路径
        /// </summary>
        /// <param name="strIouid"></param>
        /// <returns></returns>
        public string GetCgPath(string Iouid)
        {
            // Returns the attachment folder relative to filemappath(), ending in a backslash, to
            // match where the Iouid upload methods write. The same ten-character Iouid
            // precondition applies.
            return @"cg\item\" + Iouid.Substring(0, 10) + @"\" + Iouid + @"\";
        }
        /// <summary>
        /// 刪除附件
        /// </summary>
        /// <param name="Iouid"></param>
        /// <param name="FileName"></param>
        public void delFile(string Iouid, string FileName)
        {
            // Targets the same Iouid folder the uploads use.
            string path = lspub.filemappath() + @"cg\item\" + Iouid.Substring(0, 10) + @"\" + Iouid;
            // The delete runs only when the folder exists, and File.Delete does not throw when the
            // file itself is absent.
            if (System.IO.Directory.Exists(path))
            {
                System.IO.File.Delete(path + @"\" + FileName);
            }
        }
        /// <summary>
        /// 刪除路径
        /// </summary>
        /// <param name="Iouid"></param>
        public void delPath(string Iouid)
        {
            string path = lspub.filemappath() + @"cg\item\" + Iouid.Substring(0, 10) + @"\" + Iouid;
            if (System.IO.Directory.Exists(path))
            {
                // A recursive delete removes the Iouid folder and every attachment in it; the
                // parent folder named after the first ten characters is left in place.
                System.IO.Directory.Delete(path, true);
            }
        }
        /// <summary>
        /// 附件类型 服务器可执行类型不保存
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static bool isAllowedFile(string fileName)
        {
            // Any name containing a colon is refused before the extension is examined.
            if (fileName.IndexOf(':') >= 0) return false;
            // Trailing dots and spaces are trimmed before the extension is taken, so "a.ASPX. "
            // gives ".aspx" and is refused. A name with no extension gives an empty string, which
            // is not in the list, so it is allowed.
            string ext = Path.GetExtension(fileName.TrimEnd('.', ' ')).ToLowerInvariant();
            string[] denied = { ".aspx", ".asp", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".config", ".cshtml", ".vbhtml", ".svc", ".rem", ".soap", ".cer", ".asa", ".cdx", ".shtml", ".shtm", ".stm", ".php", ".jsp", ".exe", ".dll", ".bat", ".cmd", ".com", ".ps1", ".vbs", ".wsf" };
            // Any extension not in the denied list passes.
            return Array.IndexOf(denied, ext) < 0;
        }
        #endregion
    }
}
