/*
 * Gives the purchasing web pages shared helpers. It tells checkers and applicants about a purchase
 * application by email or SMS, and it saves, opens and deletes attachments in a folder per
 * application. It also fills drop-down lists and grids from permission and system data, and works
 * out a final price. Notification runs as a chain: SendMessageApp finds the pending checker,
 * SendToStaff or SendMessageApp0 reads that person's channel through LsC.GetMessage, and the
 * SendEmail/SendSms methods load the application row and send. Each query or send overwrites the
 * shared dsinfo and trinfo fields, so every method reads them straight after the call that filled
 * them.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using CG.BLL;
using GARTATRO.BLL;
using GARTATRO.Model;

namespace Web
{
    /// <summary>
    /// Holds one instance of each business-logic helper it calls, created with the object, so each
    /// page that creates a CgClass gets its own set.
    /// </summary>
    class CgClass
    {
        private readonly CGSystem CgSystemBLL = new CGSystem();
        private readonly LSPermission LSPermissionBLL = new LSPermission();
        private readonly LSPublic LSPublicBLL = new LSPublic();
        private readonly CgPayPlan CgPayPlanBLL = new CgPayPlan();
        private readonly CGContract CGContractBLL = new CGContract();
        private readonly CGPmCheck CGPmCheckBLL = new CGPmCheck();
        private readonly CGAudit CGAuditBLL = new CGAudit();
        private readonly Mg mg = new Mg();
        private readonly LsClass LsC = new LsClass();
        private readonly CGCheck checkBLL = new CGCheck();
        private readonly CGApplication cgApplicationBLL = new CGApplication();
        private readonly CGPermissioncCategories permissioncategoriesBLL = new CGPermissioncCategories();
        /// <summary>
        /// Mutable result slots reused by almost every method; a query result is only valid until
        /// the next method call on the same instance replaces it.
        /// </summary>
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        private readonly LSEmail emailBLL = new LSEmail();
        private readonly LSSms smsBLL = new LSSms();
        private readonly SmsApi sms = new SmsApi();

        //发送邮件给审批人
        public string SendEmailAppCheck0(string strStaffname, string emailname, string strIouid, string type, string checklevel)
        {
            // Returns "邮件、" (email plus an enumeration comma) only when the send reports no
            // exception; any other path returns an empty string.
            string strm = "";
            // Nothing is sent unless a sender name is configured and an application id is given.
            if (emailBLL.GetEmailName() != string.Empty && !string.IsNullOrWhiteSpace(strIouid))
            {
                dsinfo = cgApplicationBLL.SelectApplicationAppIouid(strIouid);
                // The application must load without error and have at least one row; only row 0 is
                // used.
                if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // The subject puts the recipient name first, then the check level (for example
                    // 审核) and the item type passed by the caller.
                    string stSubject = strStaffname + "，有需要您" + checklevel + "的" + type;
                    string stBody = "<DIV style=\"FONT-SIZE: 14px\">采购项目：" + dsinfo.Ds.Tables[0].Rows[0]["title"].ToString() +
                        "<BR>预估金额：" + dsinfo.Ds.Tables[0].Rows[0]["budget"].ToString() +
                        "<BR>申请人：" + dsinfo.Ds.Tables[0].Rows[0]["staff"].ToString() + " " + dsinfo.Ds.Tables[0].Rows[0]["department"].ToString() +
                        "<BR>申请时间" + dsinfo.Ds.Tables[0].Rows[0]["applicationdate"].ToString() +
                        "<BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + System.DateTime.Now + "</DIV>";

                    // Sending counts as successful only when TransitInfo.StrException stays null.
                    trinfo = emailBLL.ToEmail(emailname, stSubject, stBody);
                    if (trinfo.StrException == null) { strm = "邮件、"; }
                }
            }
            return strm;
        }

        //发送邮件给审批人
        public string SendEmailAppCheck(string strStaffname, string emailname, string strIouid, string strAudited, string checklevel)
        {
            string strm = "";
            if (emailBLL.GetEmailName() != string.Empty && !string.IsNullOrWhiteSpace(strIouid))
            {
                dsinfo = cgApplicationBLL.SelectApplicationAppIouid(strIouid);
                if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    // checklevel appears in both the subject and the result line, so the caller's
                    // wording sets both texts.
                    string stSubject = strStaffname + "，您提交的采购申请已经" + checklevel;
                    string stBody = "<DIV style=\"FONT-SIZE: 14px\">采购事由：" + dsinfo.Ds.Tables[0].Rows[0]["title"].ToString() +
                        "<BR>预估金额：" + dsinfo.Ds.Tables[0].Rows[0]["budget"].ToString() +
                        "<BR>" + checklevel + "结果：" + strAudited +
                        "<BR><BR>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp; " + DateTime.Now.ToString(new Mg().Cu()) + "</DIV>";

                    trinfo = emailBLL.ToEmail(emailname, stSubject, stBody);
                    if (trinfo.StrException == null) { strm = "邮件、"; }
                }
            }
            return strm;
        }

        //发送短信给审批人
        public string SendSmsAppCheck(string strStaffname, string mobile, string strIouid)
        {
            string strm = "";
            // The number must be exactly 11 digits starting with 1 (for example 13800000000), and
            // at least one row of ls_smslist must have status "T". A null mobile makes
            // Regex.IsMatch throw rather than return false.
            if (System.Text.RegularExpressions.Regex.IsMatch(mobile, "^1\\d{10}$") && !string.IsNullOrWhiteSpace(strIouid) &&
                LSPublicBLL.Rows("ls_smslist", "status", "T") > 0)
            {
                // Loads the SMS template row named 采购申请审核通知. Its three columns are copied out
                // before dsinfo is reused for the application query.
                dsinfo = smsBLL.SelectSmsNotice("采购申请审核通知");
                if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string strsmsname = dsinfo.Ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                    string straccount = dsinfo.Ds.Tables[0].Rows[0]["template"].ToString().Trim();
                    string strsmssign = dsinfo.Ds.Tables[0].Rows[0]["smssign"].ToString().Trim();

                    // Replaces dsinfo with the application row; the template values read above are
                    // already in local strings.
                    dsinfo = cgApplicationBLL.SelectApplicationAppIouid(strIouid);
                    if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        string title = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                        string budget = dsinfo.Ds.Tables[0].Rows[0]["budget"].ToString();
                        string staff = dsinfo.Ds.Tables[0].Rows[0]["staff"].ToString();
                        string department = dsinfo.Ds.Tables[0].Rows[0]["department"].ToString();
                        string applicationdate = dsinfo.Ds.Tables[0].Rows[0]["applicationdate"].ToString();
                        // The array order is the order the values reach SmsMT: recipient name,
                        // title, budget, applicant, department, application date.
                        string[] arr = { strStaffname, title, budget, staff, department, applicationdate };
                        // Only the exact reply text "发送成功" counts as success; any other reply
                        // leaves the result empty.
                        if (string.Equals(sms.SmsMT(arr, mobile, straccount, strsmssign, strsmsname), "发送成功"))
                        { strm = "短信、"; }
                    }
                }
            }
            return strm;
        }

        //发送短信给审批人
        public string SendSmsAppCheck(string strStaffname, string mobile, string strIouid, string strAudited)
        {
            string strm = "";
            if (System.Text.RegularExpressions.Regex.IsMatch(mobile, "^1\\d{10}$") && !string.IsNullOrWhiteSpace(strIouid) &&
                LSPublicBLL.Rows("ls_smslist", "status", "T") > 0)
            {
                dsinfo = smsBLL.SelectSmsNotice("采购申请审核通知");
                if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                {
                    string strsmsname = dsinfo.Ds.Tables[0].Rows[0]["smsname"].ToString().Trim();
                    string straccount = dsinfo.Ds.Tables[0].Rows[0]["template"].ToString().Trim();
                    string strsmssign = dsinfo.Ds.Tables[0].Rows[0]["smssign"].ToString().Trim();

                    dsinfo = cgApplicationBLL.SelectApplicationAppIouid(strIouid);
                    if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
                    {
                        string title = dsinfo.Ds.Tables[0].Rows[0]["title"].ToString();
                        // Three values here against six in the other overload, even though both
                        // read the same template row.
                        string[] arr = { strStaffname, title, strAudited };
                        if (string.Equals(sms.SmsMT(arr, mobile, straccount, strsmssign, strsmsname), "发送成功"))
                        { strm = "短信、"; }
                    }
                }
            }
            return strm;
        }

        //发送审、批人的邮件或短信
        public string SendMessageApp0(string strIouid, string type, string state)
        {
            // type0 is the wording used in email text; the value "申请" is widened to "采购申请", and
            // other values pass through unchanged.
            string type0 = type;
            if (string.Equals(type, "申请")) { type0 = "采购申请"; }
            string chMessage = "";
            // GetChecker returns the id of the person whose state matches, or an empty string when
            // there is none, which ends the method.
            string chk = checkBLL.GetChecker(strIouid, type, state);
            if (chk != string.Empty)
            {
                // GetMessage gives an array whose index 0 is the channel, index 1 the address and
                // index 2 the display name. All three must be non-blank before anything is sent.
                string[] message = LsC.GetMessage(chk);
                if (!string.IsNullOrWhiteSpace(message[0]) && !string.IsNullOrWhiteSpace(message[1]) && !string.IsNullOrWhiteSpace(message[2]))
                {
                    switch (message[0])
                    {
                        case "邮件":
                            chMessage = SendEmailAppCheck0(message[2], message[1], strIouid, type0, "审核");
                            break;
                        case "短信":
                            // SMS goes out only for type "申请". For other types the "短信" channel
                            // returns an empty string.
                            if (type == "申请") { chMessage = SendSmsAppCheck(message[2], message[1], strIouid); }
                            break;
                    }
                }
            }
            return chMessage;
        }

        //发送邮件、短信给审核或审批人
        public string SendToStaff(string strIouid, string checker, string checklevel)
        {
            // Unlike SendMessageApp0, the email always names the item "申请", and the SMS is sent
            // whatever the item type.
            string chMessage = "";
            string[] message = LsC.GetMessage(checker);
            if (!string.IsNullOrWhiteSpace(message[0]) && !string.IsNullOrWhiteSpace(message[1]) && !string.IsNullOrWhiteSpace(message[2]))
            {
                switch (message[0])
                {
                    case "邮件":
                        chMessage = SendEmailAppCheck0(message[2], message[1], strIouid, "申请", checklevel);
                        break;
                    case "短信":
                        chMessage = SendSmsAppCheck(message[2], message[1], strIouid);
                        break;
                }
            }
            return chMessage;
        }

        //发送审核或审批人邮件或短信,采购申请及修改
        public string SendMessageApp(string strIouid)
        {
            string message = "";
            // The reviewer stage comes before the approver stage: when someone is 待审核, the
            // approver is not asked, so one call notifies at most one person.
            string chk = checkBLL.GetChecker(strIouid, "申请", "待审核");
            //审核人：待审核
            if (chk != string.Empty)
            {
                message = SendToStaff(strIouid, chk, "审核");
            }
            else
            {
                chk = checkBLL.GetChecker(strIouid, "申请", "待审批");
                //审批人：待审批
                if (chk != string.Empty)
                {
                    message = SendToStaff(strIouid, chk, "审批");
                }
            }
            return message;
        }

        //发送审核或审批人邮件或短信,采购申请
        public string SendMessageApp(string strIouid,string strAudited,string checklevel)
        {
            string message = "";
            // Notifies the applicant found by GetStaffId instead of a checker; an empty id sends
            // nothing.
            string staffid = cgApplicationBLL.GetStaffId(strIouid);
            //"采购员"
            if (staffid != string.Empty)
            {
                string[] messageStaffid = LsC.GetMessage(staffid);
                if (!string.IsNullOrWhiteSpace(messageStaffid[0]) && !string.IsNullOrWhiteSpace(messageStaffid[1]) && !string.IsNullOrWhiteSpace(messageStaffid[2]))
                {
                    switch (messageStaffid[0])
                    {
                        case "邮件":
                            message = SendEmailAppCheck(messageStaffid[2], messageStaffid[1], strIouid, strAudited, checklevel);
                            break;
                        case "短信":
                            message = SendSmsAppCheck(messageStaffid[2], messageStaffid[1], strIouid, strAudited);
                            break;
                    }
                }
            }
            return message;
        }

        //附件
        public void UploadFile(FileUpload fu, CheckBoxList cbl, string Iouid, string FileType)
        {
            // A blank file name or a blocked extension is ignored silently, and the checkbox list
            // is left unchanged.
            if (!string.IsNullOrWhiteSpace(fu.FileName) && IsAllowedFile(fu.FileName))
            {
                // The stored name is type, timestamp and original name joined by underscores, for
                // example 合同_20xx…_plan.pdf. The prefix keeps names apart across types and
                // seconds.
                string strFile = FileType + "_" + DateTime.Now.ToString("yyyyMMddHHmmss", new Mg().Cu()) + "_" + fu.FileName;

                // The folder is cg\item\{first 10 characters of Iouid}\{Iouid}; Iouid must have at
                // least 10 characters, or Substring throws.
                string filepath = LsC.FileMappath() + "cg\\item\\" + Iouid.Substring(0, 10) + "\\" + Iouid;
                if (!System.IO.Directory.Exists(filepath))
                { System.IO.Directory.CreateDirectory(filepath); }

                string uploadPathPath = filepath + "\\" + strFile;
                fu.SaveAs(uploadPathPath);

                // Adds the new name to the list and ticks it, so the page's selection includes the
                // upload at once.
                cbl.Items.Add(strFile);
                cbl.Items.FindByValue(strFile).Selected = true;
            }
        }
        /// <summary>
        /// Same storage as the overload above, but it returns the stored name and returns an empty
        /// string when nothing was saved.
        /// </summary>
        public string UploadFile(FileUpload fu, string Iouid, string FileType)
        {
            string str = "";
            if (!string.IsNullOrWhiteSpace(fu.FileName) && IsAllowedFile(fu.FileName))
            {
                str = FileType + "_" + DateTime.Now.ToString("yyyyMMddHHmmss", new Mg().Cu()) + "_" + fu.FileName;
                string filepath = LsC.FileMappath() + "cg\\item\\" + Iouid.Substring(0, 10) + "\\" + Iouid;
                if (!System.IO.Directory.Exists(filepath))
                { System.IO.Directory.CreateDirectory(filepath); }

                string uploadPathPath = filepath + "\\" + str;
                fu.SaveAs(uploadPathPath);

            }
            return str;
        }
        public string UploadFileQuota(FileUpload fu, string dir)
        {
            string str = "";
            if (!string.IsNullOrWhiteSpace(fu.FileName) && IsAllowedFile(fu.FileName))
            {
                // The timestamp comes first here, so the first four characters of the name are the
                // year and form the sub-folder under cg\{dir}.
                str = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + fu.FileName;
                string filepath = LsC.FileMappath() + "cg\\" + dir + "\\" + str.Substring(0, 4);
                if (!System.IO.Directory.Exists(filepath))
                { System.IO.Directory.CreateDirectory(filepath); }

                string uploadPathPath = filepath + "\\" + str;
                fu.SaveAs(uploadPathPath);
            }
            return str;
        }
        //附件类型 服务器可执行类型不保存
        private static bool IsAllowedFile(string fileName)
        {
            // Any name holding ':' is refused before the extension is looked at.
            if (fileName.IndexOf(':') >= 0) return false;
            // Trailing dots and spaces are stripped first, then the extension is lower-cased. For
            // example "a.ASPX. " becomes "a.ASPX", giving ".aspx", which is refused.
            string ext = System.IO.Path.GetExtension(fileName.TrimEnd('.', ' ')).ToLowerInvariant();
            string[] denied = { ".aspx", ".asp", ".ashx", ".asmx", ".ascx", ".asax", ".axd", ".config", ".cshtml", ".vbhtml", ".svc", ".rem", ".soap", ".cer", ".asa", ".cdx", ".shtml", ".shtm", ".stm", ".php", ".jsp", ".exe", ".dll", ".bat", ".cmd", ".com", ".ps1", ".vbs", ".wsf" };
            // The check is a deny list: every extension not listed, including none, is accepted.
            return Array.IndexOf(denied, ext) < 0;
        }

        //人员权限审批级别
        public void ShowPermission(string Role, string Department, GridView Gv)
        {
            // Binds the permission categories for the role and department straight to the grid.
            Gv.DataSource = permissioncategoriesBLL.Select(Role, Department); Gv.DataBind();
        }
     
        //审核审批根据权限绑定部门
        public void SetDepAll(DropDownList Ddl ,string StaffId)
        {
            // Staff holding the "所有" purchasing permission get every department; others get only
            // the departments granted to them.
            if (LSPermissionBLL.ExistStaff(StaffId, "采购", "所有"))
            {
                LsC.SetDepAll(Ddl);
            }
            else
            {
                Ddl.DataSource = LSPermissionBLL.GetDepartment(StaffId, "采购"); Ddl.DataBind();
            }
        }

        //绑定采购部门
        public void SetDep(DropDownList Ddl, string StaffId)
        {
            if (LSPermissionBLL.ExistStaff(StaffId, "采购", "所有"))
            {
                LsC.SetDep(Ddl);
            }
            else
            {
                Ddl.DataSource = LSPermissionBLL.GetDepartment(StaffId, "采购"); Ddl.DataBind();
            }

            // The "--" placeholder is added only when some department was bound, so an empty list
            // stays empty.
            if (Ddl.Items.Count>0)
            {
                Ddl.Items.Insert(0, "--");
            }
        }

        //文件路径
        public string GetCgPath(string Iouid)
        {
            // Relative form of the folder used by the upload methods, with a trailing backslash.
            // It has the same 10-character requirement on Iouid.
            return "cg\\item\\" + Iouid.Substring(0, 10) + "\\" + Iouid + "\\";
        }

        //下载
        public void DownFile(string Iouid, string FileName,System.Web.UI.Page p)
        {
            //打开
            if (string.Equals(FileName.Substring(FileName.Length - 3).ToLower(new Mg().Cu()), "pdf"))
            {
                LsC.OpenPDF(GetCgPath(Iouid), FileName, p); 
            }
            else
            {
                LsC.DownFile(GetCgPath(Iouid), FileName, p);
            }
        }

        //删除
        public void DelFile(string Iouid, string FileName)
        {
            string path = LsC.FileMappath() + "cg\\item\\" + Iouid.Substring(0, 10) + "\\" + Iouid;

            //路径
            if (System.IO.Directory.Exists(path))
            {
                //文件
                System.IO.File.Delete(path + "\\" + FileName);
            }
        }

        //删除审批路径
        public void DelPath(string Iouid)
        {
            string path = LsC.FileMappath() + "cg\\item\\" + Iouid.Substring(0, 10) + "\\" + Iouid;

            if (System.IO.Directory.Exists(path))
            {
                // Recursive delete removes the folder with every attachment in it.
                System.IO.Directory.Delete(path, true);
            }
        }

        //单位
        public void SetUnit(DropDownList Ddl)
        {
            Ddl.DataSource = CgSystemBLL.SelectUnit(); Ddl.DataTextField = "unit"; Ddl.DataBind();
            // The "--" placeholder is always inserted, even when no unit exists.
            Ddl.Items.Insert(0, "--");
        }

        //采购人
        public void SetManager(DropDownList Ddl, string Role, string Department)
        {
            // Clearing first lets the list be rebuilt when role or department changes without
            // repeating entries.
            Ddl.Items.Clear();

            DataTable dt = permissioncategoriesBLL.GetPermission(Role, Department);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ListItem li = new ListItem
                {
                    Text = dt.Rows[i]["staffid"].ToString() + " " + dt.Rows[i]["staff"].ToString(),
                    Value = dt.Rows[i]["staffid"].ToString()
                };
                Ddl.Items.Add(li);
            }
            // "所有" is always appended last, so the list is never empty even when no staff match.
            ListItem li0 = new ListItem { Value = "所有", Text = "所有采购人" };
            Ddl.Items.Add(li0);
        }

        //绑定管理部门
        public void SetDepM(DropDownList Ddl, string ManagerId)
        {
            Ddl.Items.Clear(); 

            // Departments granted to the person directly come first; the group table is read only
            // when that array is empty.
            string[] managedep = LSPermissionBLL.GetDepartment(ManagerId, "采购");
             
            if (managedep.Length > 0)
            {
                 
                    // A "所有" entry anywhere in the array gives the full department list instead of
                    // binding the array itself.
                    if (managedep.Contains("所有"))
                    {
                        LsC.SetDep(Ddl);
                    }
                    else
                    {
                        Ddl.DataSource = managedep; Ddl.DataBind();
                    }

            }else
            //从组表读managedepartment
            {
                dsinfo = permissioncategoriesBLL.SelectPermissionG(ManagerId, "采购");
                // When the group query fails or returns no rows, the list stays cleared and empty.
                if (dsinfo.StrException == null)
                {
                    string[] managedepG = dsinfo.Ds.Tables[0].AsEnumerable().Select(d => d.Field<string>("managedepartment")).ToArray(); 
                    if (managedepG.Length > 0)
                    {
                        if (managedepG.Contains("所有"))
                        {
                            LsC.SetDep(Ddl);
                        }
                        else
                        {
                            Ddl.DataSource = managedepG; Ddl.DataBind();
                        }
                    }
                }
            }
        }
        //年
        public void ShowYears(DropDownList Ddl)
        {
            Ddl.Items.Clear();
            DataTable dt = CgSystemBLL.GetYears();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ListItem li = new ListItem
                {
                    Text = dt.Rows[i]["years"].ToString() + "年",
                    Value = dt.Rows[i]["years"].ToString()
                };
                Ddl.Items.Add(li);
            }

            // When no years are stored, the current year is offered, so the list always has one
            // entry.
            if (Ddl.Items.Count == 0)
            {
                ListItem li = new ListItem
                {
                    Text = DateTime.Now.Year.ToString(new Mg().Cu()) + "年",

                    Value = DateTime.Now.Year.ToString(new Mg().Cu())
                };
                Ddl.Items.Add(li);
            }

            // "所有年度" is offered only when there are at least two years to choose between.
            if (Ddl.Items.Count > 1)
            {
                ListItem li = new ListItem
                {
                    Text = "所有年度",
                    Value = "所有"
                };
                Ddl.Items.Add(li);
            }
        }

        //最终金额
        public string[] GetFinalPriceArr(string Iouid)
        {
            // Default result is an empty label with "0", returned when there is no contract and
            // the pay plans sum to zero or less.
            string[] str = { string.Empty, "0" };
            DataTable dt = CGContractBLL.Select(Iouid);
            if (dt.Rows.Count > 0)
            {
                decimal dAuditPrice = CGAuditBLL.GetAuditPrice(Iouid);
                // The audited price wins only when the contract's audit flag is "是" and the price
                // is above zero. For example, flag "是" with price 0 falls through to the
                // settlement check.
                if (string.Equals(dt.Rows[0]["audit"].ToString(), "是") && dAuditPrice > 0)
                {
                    str[0] = "审计金额";
                    str[1] = dAuditPrice.ToString();
                }
                else
                {
                    decimal dFinalPrice = CGPmCheckBLL.GetFinalPrice(Iouid);
                    // The settlement price is used under the same rule; otherwise the contract's
                    // own price column is returned as stored.
                    if (string.Equals(dt.Rows[0]["checkstate"].ToString(), "是") && dFinalPrice > 0)
                    {
                        str[0] = "结算金额";
                        str[1] = dFinalPrice.ToString();

                    }
                    else
                    {
                        str[0] = "合同金额";
                        str[1] = dt.Rows[0]["price"].ToString();
                    }
                }
            }
            else
            {
                // With no contract row, the sum of the pay plans is used, labelled "金额".
                decimal dec = CgPayPlanBLL.GetSumPrice(Iouid);
                if (dec > 0)
                {
                    str[0] = "金额";
                    str[1] = dec.ToString();
                }
            }

            return str;
        }

        //最终金额
        public decimal GetFinalPrice(string strAppId)
        {
            decimal dec;
            // The price is chosen by which table holds a row for the id, not by the flags
            // GetFinalPriceArr reads: audit first, then settlement check, then contract (matched
            // on conid), then the pay-plan sum.
            if (LSPublicBLL.ExistValue("cg_audit", "appiouid", strAppId))
            {
                dec = CGAuditBLL.GetAuditPrice(strAppId);
            }
            else if (LSPublicBLL.ExistValue("cg_pmcheck", "appiouid", strAppId))
            {
                dec = CGPmCheckBLL.GetFinalPrice(strAppId);
            }
            else if (LSPublicBLL.ExistValue("cg_contract", "conid", strAppId))
            {
                dec = CGContractBLL.GetPrice(strAppId);
            }
            else
            {
                dec = CgPayPlanBLL.GetSumPrice(strAppId);
            }
            return dec;
        }

    }
}
