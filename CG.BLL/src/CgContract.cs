/*
 * Manages contracts from creation through review and signing to the hand-off into project work.
 * InsContract copies the counterparty's details from the enterprise table into the new contract,
 * and Up(Iouid, EnterpriseId) refreshes them later. Submitting details with State "待审核" creates
 * one check row per "合同" reviewer in the department. With no reviewer, it records an automatic
 * pass and calls Htgl, which adds a randomly chosen "合同管理" approver or approves automatically,
 * then writes the resulting state. UpCheck1 records that approver's decision, and the signing
 * overload opens a project list entry once the contract reaches "项目实施".
 */
using System;
using System.Data;
using GARTATRO.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CGContract
    {
        private readonly Mg mg = new Mg();
        private DataSetInfo dsinfo = new DataSetInfo();
        private TransitInfo trinfo = new TransitInfo();
        
        private readonly CGContractDAO ContractDAO = new CGContractDAO();
        private readonly CGCheckDAO CheckDAO = new CGCheckDAO();
        private readonly CGPermissionDAO CgPermissionDAO = new CGPermissionDAO();
        private readonly CGPmListDAO PmListDAO = new CGPmListDAO();
        private readonly CgEnterpriseDAO CgEnterpriseDAO = new CgEnterpriseDAO();

        public DataTable Select(string Iouid)
        {
            return ContractDAO.SelectContract(Iouid);
        }

        public decimal GetPrice(string Iouid)
        {
            return ContractDAO.GetPrice(Iouid);
        }

        public string GetCheckState(string Iouid)
        {
            return ContractDAO.GetCheckState(Iouid);
        }

        public string GetFixedPrice(string Iouid)
        {
            return ContractDAO.GetFixedPrice(Iouid);
        }

        public string GetAudit(string Iouid)
        {
            return ContractDAO.GetAudit(Iouid);
        }

        public string GetTitle(string Iouid)
        {
            return ContractDAO.GetTitle(Iouid);
        }

        /// <summary>
        /// An ordinal match on "所有" keeps the widest fixed range. Any other value is parsed as a
        /// year, giving a window from its first day to the first day of the next year; a value that
        /// is not a year makes Convert.ToDateTime throw. This overload also passes Checker to the
        /// query.
        /// </summary>
        public DataSetInfo SelectCheck(string ContractName, string Com,string Years,string Checker)
        {
            DateTime Start = Convert.ToDateTime("1900-1-1",mg.Cu());
            DateTime End = Convert.ToDateTime("9999-12-31",mg.Cu());
            if (!String.Equals(Years, "所有", StringComparison.Ordinal))
            {
                Start = Convert.ToDateTime(Years + "-01-01",mg.Cu());
                End = Start.AddYears(1);
            }
            dsinfo = ContractDAO.SelectContractCheck(ContractName, Com, Start, End, Checker);
            return dsinfo;
        }

        /// <summary>
        /// Uses the same year handling as the overload above, written as an if/else, and adds no
        /// checker filter.
        /// </summary>
        public DataSetInfo SelectCheck(string ontractName, string Com, string Years)
        {
            DateTime Start, End;
            if (String.Equals(Years, "所有", StringComparison.Ordinal))
            {
                Start = Convert.ToDateTime("1900-1-1",mg.Cu());
                End = Convert.ToDateTime("9999-12-31",mg.Cu());
            }
            else
            {
                Start = Convert.ToDateTime(Years + "-01-01",mg.Cu());
                End = Start.AddYears(1);
            }
            dsinfo = ContractDAO.SelectContractCheck(ontractName, Com, Start, End);
            return dsinfo;
        }

        /// <summary>
        /// Uses a rolling window that ends now and starts one calendar month earlier. AddMonths
        /// clamps the day, so a call made on the 31st starts the window on the last day of a
        /// shorter previous month.
        /// </summary>
        public DataSetInfo SelectCheck( string Checker)
        {
            DateTime Days = DateTime.Now;
            DateTime Before = Days.AddMonths(-1);
            dsinfo = ContractDAO.SelectContractCheck( Before,Days, Checker);
            return dsinfo;
        }


        public DataSetInfo SelectCheckM(string ContractName, string Com, string Years ,string ManagerId, string Department)
        {
            dsinfo = ContractDAO.SelectContractM(ContractName, Com, Years, ManagerId, Department);
            return dsinfo;
        }

        /// <summary>
        /// Party fields start as empty strings. They are filled from the first row of the
        /// enterprise lookup only when both Department and Company are non-blank and the lookup
        /// returns at least one row. Without a match, the contract is still inserted with blank
        /// party details. A lookup error copies its message onto the trinfo field and returns
        /// before any insert.
        /// </summary>
        public TransitInfo InsContract(string Iouid, string ConName, decimal Price, string Company, 
            string ManagerId, string ManagerName, string State,string Department,string FixedPrice)
        {
            string Companyid="";
            string Liaison="";
            string Address="";
            string Tel="";
            string Email="";
            string Signer="";
            string DepositBank="";
            string BankAccount="";
            if (!string.IsNullOrWhiteSpace(Department)&&!string.IsNullOrWhiteSpace(Company))
            {
                dsinfo=CgEnterpriseDAO.Select(Department, Company);
                if(dsinfo.StrException!=null)
                {
                    trinfo.StrException=dsinfo.StrException;
                    return trinfo;
                }
                if(dsinfo.Ds.Tables[0].Rows.Count>0)
                {
                    Companyid = dsinfo.Ds.Tables[0].Rows[0]["companyid"].ToString();
                    Liaison= dsinfo.Ds.Tables[0].Rows[0]["contacts"].ToString();
                    Address= dsinfo.Ds.Tables[0].Rows[0]["address"].ToString();
                    Tel= dsinfo.Ds.Tables[0].Rows[0]["tel"].ToString();
                    Email= dsinfo.Ds.Tables[0].Rows[0]["email"].ToString();
                    Signer= dsinfo.Ds.Tables[0].Rows[0]["signatory"].ToString();
                    DepositBank= dsinfo.Ds.Tables[0].Rows[0]["bank"].ToString();
                    BankAccount= dsinfo.Ds.Tables[0].Rows[0]["bankid"].ToString();
                }

            }
            return ContractDAO.Insert(Iouid, ConName, Price, Company, ManagerId, ManagerName, State, Department, Companyid, Liaison, Address, Tel, Email, 
                Signer, DepositBank, BankAccount, FixedPrice);
        }

        /// <summary>
        /// Copies company, contact, address, bank and signatory details from the enterprise row
        /// with EnterpriseId onto contract Iouid. A new TransitInfo is created first, so a failed
        /// or empty lookup returns it without calling UpdateParties.
        /// </summary>
        public TransitInfo Up(string Iouid, string EnterpriseId)
        {
            trinfo = new TransitInfo();
            dsinfo = CgEnterpriseDAO.SelectId(EnterpriseId);
            if (dsinfo.StrException == null && dsinfo.Ds.Tables[0].Rows.Count > 0)
            {
                trinfo = ContractDAO.UpdateParties(dsinfo.Ds.Tables[0].Rows[0]["company"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["contacts"].ToString(),
                    dsinfo.Ds.Tables[0].Rows[0]["address"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["tel"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["email"].ToString(),
                    dsinfo.Ds.Tables[0].Rows[0]["companyid"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["signatory"].ToString(),
                    dsinfo.Ds.Tables[0].Rows[0]["bank"].ToString(), dsinfo.Ds.Tables[0].Rows[0]["bankid"].ToString(), Iouid);
            }

            return trinfo;
        }

        /// <summary>
        /// Saves contract details and, when State is "待审核", starts the review. One "待审核" check row
        /// is added per "合同" reviewer in Department, carrying their id, name and rank, and the loop
        /// stops at the first insert error. UpdateDetails has already stored the submitted State,
        /// so reassigning it in the else branch only affects the system check row and Htgl.
        /// </summary>
        public TransitInfo Up(string ConName, string Company, string Liaison, string Address, string Tel, 
            string Email, string BusinessLicense, string ContractPlan, string CheckState,string Audit, decimal Price,
            string Manager, string ManagerName, string State, string Iouid,string Department,string FixedPrice)
        {
            trinfo = ContractDAO.UpdateDetails(ConName, Company, Liaison, Address, Tel, Email, BusinessLicense, ContractPlan, 
                CheckState,Audit, Price, Manager, ManagerName, State, Iouid,FixedPrice);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            if(State=="待审核")
            {
                DataTable dt = CgPermissionDAO.SelectPermission("合同", Department);
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        trinfo = CheckDAO.InsertCheck("合同", Iouid, dt.Rows[i]["staffid"].ToString(), dt.Rows[i]["staff"].ToString(), dt.Rows[i]["rank"].ToString(), State, "");
                        if (trinfo.StrException != null)
                        {
                            return trinfo;
                        }
                    }
                }
                else
                {
                    // No departmental reviewer exists. The system records an automatic pass, and
                    // Htgl then opens the management stage; any non-blank error text it returns is
                    // copied onto the result.
                    State = "审核通过";
                    trinfo = CheckDAO.InsertCheck("合同", Iouid, "system", "系统", "0", State, "自动审核");
                    if (trinfo.StrException != null)
                    {
                        return trinfo;
                    }
                    string strException = Htgl(Iouid);
                    if (!string.IsNullOrWhiteSpace(strException))
                    {
                        trinfo.StrException = strException;
                        return trinfo;
                    }
                }
            }
            return trinfo;
        }

        /// <summary>
        /// Saves signing data. An incoming "完成" is stored as "项目实施". Whenever the stored state is
        /// "项目实施", a project list entry is inserted with ConId, Title and the manager fields; this
        /// is the only use of Title. If the signing update fails, no entry is created.
        /// </summary>
        public TransitInfo Up(string ConOtherId, string ConSigner, string DepositBank, string BankAccount, string SignName,
            string SignDate, string EndDate, string Manager, string ManagerName, string State, string ConId, 
            string Title,string Attachment)
        {
            if(String.Equals(State, "完成", StringComparison.Ordinal))
            {
                State="项目实施";
            }
            trinfo = ContractDAO.UpdateSigning(ConOtherId, ConSigner, DepositBank, BankAccount, SignName, SignDate, EndDate, 
                Manager, ManagerName, State, ConId,Attachment);
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            if(String.Equals(State,"项目实施",StringComparison.Ordinal))
            {
                trinfo = PmListDAO.Ins(ConId, Title, State, Manager, ManagerName);
            }
            return trinfo;
        }

        public int Rows(string StaffId,string State)
        {
            return ContractDAO.Rows(StaffId, State);
        }
        public DataSetInfo SeletContracting(string StaffId)
        {
            dsinfo = ContractDAO.SeletContracting(StaffId);
            return dsinfo;
        }

        public DataSetInfo Select(string Checker, string CheckState)
        {
            dsinfo = ContractDAO.SelectContract(Checker, CheckState);
            return dsinfo;
        }
        public DataSetInfo SelectContract(string CheckState)
        {
            dsinfo = ContractDAO.SelectContractA(CheckState);
            return dsinfo;
        }

        /// <summary>
        /// Applies the "合同管理" approver's decision in three steps. It updates the "待审批" check row
        /// for Checker, writes CheckDecided as the contract state, then deletes the contract's
        /// remaining unchecked rows. Each step runs only if the previous one reported no exception.
        /// </summary>
        public TransitInfo UpCheck1(string Iouid, string Checker, string CheckDecided, string CheckNote)
        {
            trinfo = CheckDAO.UpdateCheck(Iouid, Checker, CheckDecided, CheckNote, "待审批","合同");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo=ContractDAO.UpdateState(Iouid, CheckDecided);
            if(trinfo.StrException!=null)
            {
                return trinfo;
            }
            trinfo = CheckDAO.DelNotCheck(Iouid, "合同");
            return trinfo;
        }

        public TransitInfo Del(string Iouid)
        {
            trinfo = ContractDAO.Del(Iouid);
            return trinfo;
        }
        /// <summary>
        /// Sets the contract state directly, without creating or changing any check row.
        /// </summary>
        public TransitInfo Up1(string Iouid,string State)
        {
            trinfo=ContractDAO.UpdateState(Iouid, State);
            return trinfo;
        }

        public TransitInfo UpPrice(string Iouid, decimal Price)
        {
            return ContractDAO.UpPrice(Iouid, Price);
        }

        public TransitInfo UpEndDate(string Iouid, DateTime EndDate)
        {
            return ContractDAO.UpEndDate(Iouid, EndDate);
        }

        /// <summary>
        /// Returns null or the error text. If staff hold "合同管理", Random.Next(count) picks an index
        /// from 0 to count-1 (two holders give 0 or 1), and that person gets a "待审批" row. If none
        /// do, a system row records "审批通过". Either way, UpdateState then writes the chosen state to
        /// the contract.
        /// </summary>
        public string Htgl(string Iouid)
        {
            string state = "审批通过";
            DataTable dt = CgPermissionDAO.SelectPermission("合同管理");
            if(dt.Rows.Count>0)
            {
                state = "待审批";
                Random random = new Random();
                int j = random.Next(dt.Rows.Count);
                trinfo = CheckDAO.InsertCheck("合同", Iouid, dt.Rows[j]["staffid"].ToString(), dt.Rows[j]["staff"].ToString(), dt.Rows[j]["rank"].ToString(), state, "");
                if (trinfo.StrException!=null)
                {
                    return trinfo.StrException;
                }
            }
            else
            {
                trinfo = CheckDAO.InsertCheck("合同", Iouid, "system", "系统", "0", state, "自动审批");
                if (trinfo.StrException != null)
                {
                    return trinfo.StrException;
                }
            }
            trinfo = ContractDAO.UpdateState(Iouid, state);
            return trinfo.StrException;
        }

        public DataSetInfo SelectNoAudit(string StaffId)
        {
            return ContractDAO.SelectNoAudit(StaffId);
        }
        public DataSetInfo SelectNoPayPlan(string StaffId)
        {
            return ContractDAO.SelectNoPayPlan(StaffId);
        }
    }
}
