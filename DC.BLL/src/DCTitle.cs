/*
 * Exposes title records to callers by forwarding to DcTitleDAO and the related DAOs, returning
 * their TransitInfo or DataSetInfo results, where a non-null StrException signals failure instead
 * of a thrown exception. DelTitle chains deletions across several stores and stops at the first
 * failure. The year listing with a manager adds a "range" column built from DcRangeDAO for each
 * title row. Results pass through the shared fields trinfo and dsinfo, so each call overwrites
 * what the previous call on the same instance left there.
 */
using System;
using System.Text;
using System.Data;

using GARTATRO.Model;

using DC.DAL_SQL;

namespace DC.BLL
{
    public class DCTitle
    {
        public GARTATRO.Model.TransitInfo Addtitle(string strTitle,string strRemarks,DateTime dStart,DateTime dEnd,string manager)
        {
            trinfo = titleDAO.Addtitle(strTitle, strRemarks, dStart, dEnd, manager);

            return trinfo;
        }

        /// <summary>
        /// Deletes in a fixed order: list entries, each linked project, the title row, runtime
        /// data, ranges, and finally the title–project links. Each step runs only if every earlier
        /// step left StrException null, and an early return leaves the earlier deletions in place.
        /// </summary>
        public GARTATRO.Model.TransitInfo DelTitle(string strId)
        {
            trinfo = listDAO.DelTitleId(strId);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            // The linked project ids are read here, before dcdcprojectDAO.DelTitleId removes the
            // links at the end, so that each project can still be found and deleted.
            dsinfo = dcdcprojectDAO.SelectProject(strId);
            if (dsinfo.StrException != null)
            {
                // The method returns a TransitInfo, so the query error is copied into trinfo to
                // reach the caller.
                trinfo.StrException = dsinfo.StrException;
                return trinfo;
            }

            DataTable dt = dsinfo.Ds.Tables[0];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string strpid = dt.Rows[i]["projectid"].ToString();
                // Only the first failing project deletion is reported, and projects after it are
                // not attempted.
                trinfo = projectBLL.Del(strId, strpid);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }

            trinfo = titleDAO.DelTitle(strId);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = runtimeDAO.DelDc(strId);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = rangeDAO.DelRange(strId);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = dcdcprojectDAO.DelTitleId(strId);
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            return trinfo;
        }

        public GARTATRO.Model.TransitInfo EditTitle(string strTitle, string strRemarks, DateTime dStart, DateTime dEnd,string strState,string strId)
        {
            return titleDAO.EditTitle(strTitle, strRemarks, dStart, dEnd, strState,strId);
        }

        /// <summary>
        /// Updates only the state of the title, leaving the other fields untouched.
        /// </summary>
        public GARTATRO.Model.TransitInfo EditTitle(string strState, string strId)
        {
            trinfo = titleDAO.EditTitle(strState, strId);
            return trinfo;
        }

        public GARTATRO.Model.DataSetInfo SelectTitleYear()
        {
            dsinfo = titleDAO.SelectTitleYear();
            return dsinfo;
        }

        public GARTATRO.Model.DataSetInfo SelectTitleYear(string manager)
        {
            // A blank manager falls back to the unfiltered overload rather than filtering on an
            // empty name.
            if (string.IsNullOrWhiteSpace(manager))
            {
                dsinfo = titleDAO.SelectTitleYear();
            }
            else
            {
                dsinfo = titleDAO.SelectTitleYear(manager);
            }
            
            return dsinfo;
        }

        public GARTATRO.Model.DataSetInfo SelectTitle(string strState,string strRange)
        {
            dsinfo = titleDAO.SelectTitle(strState,strRange);
            return dsinfo;
        }

        public GARTATRO.Model.DataSetInfo SelectTitle(string strState)
        {
            return titleDAO.SelectTitle(strState);
        }

        public GARTATRO.Model.DataSetInfo SelectTitleId(string strId)
        {
            dsinfo = titleDAO.SelectTitleId(strId);
            return dsinfo;
        }

        public string GetRemarks(string strId)
        {
            return titleDAO.GetRemarks(strId);
        }

        public string GetState(string strId)
        {
            return titleDAO.GetState(strId);
        }

        public string GetTitle(string strId)
        {
            return titleDAO.GetTitle(strId);
        }

        public GARTATRO.Model.DataSetInfo SelectTitleYear(string strYear,string manager)
        {
            // A blank or whitespace manager lists the campaigns of all managers.
            if (string.IsNullOrWhiteSpace(manager))
            {
                dsinfo = titleDAO.SelectTitleYearA(strYear);
            }
            else
            {
                dsinfo = titleDAO.SelectTitleYear(strYear,manager);
            }
            // Returns the query error before ds is read.
            if(dsinfo.StrException!=null)
            {
                return dsinfo;
            }

            DataSet ds = dsinfo.Ds;
            // The added column starts null in every row, and rows with no range entries keep that
            // null because the value is written only when something was appended.
            ds.Tables[0].Columns.Add("range");
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                StringBuilder sbstr = new StringBuilder();
                DcRangeDAO range = new DcRangeDAO();
                // This reassigns dsinfo, so after the loop it holds the last range lookup, or the
                // title query if there were no rows. The assignment before the return puts the
                // title DataSet back into whichever object that is.
                dsinfo = range.SelectRange(ds.Tables[0].Rows[i]["id"].ToString());
                if (dsinfo.StrException == null)
                {
                    for (int j = 0; j < dsinfo.Ds.Tables[0].Rows.Count; j++)
                    {
                        // Ranges "A" and "B" build "A、B、", which the trim below turns into "A、B".
                        sbstr.Append(dsinfo.Ds.Tables[0].Rows[j]["range"].ToString() + "、");
                    }
                    
                }

                if (sbstr.Length > 0)
                {
                    ds.Tables[0].Rows[i]["range"] = sbstr.ToString().TrimEnd('、');
                }
            }

            dsinfo.Ds = ds;

            return dsinfo;
        }

       public GARTATRO.Model.DataSetInfo SelectTitle(string strState, string strYear,string manager)
        {
            // A blank manager selects through SelectTitleA, which takes no manager argument.
            if (string.IsNullOrWhiteSpace(manager))
            {
                dsinfo = titleDAO.SelectTitleA(strState, strYear);
            }
            else
            {
                dsinfo = titleDAO.SelectTitle(strState, strYear, manager);
            }
            return dsinfo;
        }

        private readonly DcRangeDAO rangeDAO = new DcRangeDAO();
        private readonly DcTitleDAO titleDAO = new DcTitleDAO();
        /// <summary>
        /// Shared by all methods, which overwrite it on each call, so concurrent use of one
        /// instance mixes results.
        /// </summary>
        private GARTATRO.Model.TransitInfo trinfo = new GARTATRO.Model.TransitInfo();
        private GARTATRO.Model.DataSetInfo dsinfo = new GARTATRO.Model.DataSetInfo();
        private readonly DcListDAO listDAO = new DcListDAO();
        private readonly DcRruntimeDAO runtimeDAO = new DcRruntimeDAO();
        private readonly DcDcProjectDAO dcdcprojectDAO = new DcDcProjectDAO();
        /// <summary>
        /// Used by DelTitle to delete each project linked to the title.
        /// </summary>
        private readonly DCProject projectBLL = new DCProject();
    }
}
