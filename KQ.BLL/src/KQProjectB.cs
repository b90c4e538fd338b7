/*
 * Keeps the kq_project_b list of attendance project names in step with kq_attendancelist, and
 * offers direct insert, rename, delete and read of that list. UpdateProjectBField compares the
 * names from publicclassDAO.SelectIsNullField with the stored 字段名称 values. It deletes stored names
 * that are absent and inserts missing ones through InsField, stopping at the first error.
 */
using GARTATRO.DAL_SQL;
using System.Data;
using GARTATRO.Model;
using KQ.DAL_SQL;

namespace KQ.BLL
{
    public class KQProjectB
    {
        private readonly KQProjectBDAO projectB_DAO = new KQProjectBDAO();
        private readonly LSPublicClassDAO publicclassDAO = new LSPublicClassDAO();
        private TransitInfo trinfo = new TransitInfo();
        private DataSetInfo dsinfo = new DataSetInfo();

        /// <summary>
        /// 更新KQ_ProjectB表
        /// </summary>
        /// <returns></returns>
        public TransitInfo UpdateProjectBField()
        {
            string[] strfields = publicclassDAO.SelectIsNullField("kq_attendancelist");
            // The stored rows are read once; the second loop compares against this snapshot, not
            // against the table after deletions.
            DataSetInfo tempDsinfo = projectB_DAO.Select();
            if (tempDsinfo.StrException != null)
            {
                trinfo.StrException = tempDsinfo.StrException;
                return trinfo;
            }
            //删除project中多余的项目
            for (int i = 0; i < tempDsinfo.Ds.Tables[0].Rows.Count; i++)
            {
                bool bRetun = false;
                for (int j = 0; j < strfields.Length; j++)
                {
                    if (tempDsinfo.Ds.Tables[0].Rows[i]["字段名称"].ToString() == strfields[j])
                    {
                        bRetun = true;
                    }
                }
                // A stored name matching no field is deleted; the inner loop keeps scanning after
                // a match, so duplicates do not change the outcome.
                if (bRetun == false)
                {
                    TransitInfo tempTrinfo = projectB_DAO.Del(tempDsinfo.Ds.Tables[0].Rows[i]["字段名称"].ToString());
                    if (tempTrinfo.StrException != null)
                    {
                        return tempTrinfo;
                    }
                }
            }
            //补充project中少缺的项目
            for (int i = 0; i < strfields.Length; i++)
            {
                bool bRetun = false;
                for (int j = 0; j < tempDsinfo.Ds.Tables[0].Rows.Count; j++)
                {
                    if (tempDsinfo.Ds.Tables[0].Rows[j]["字段名称"].ToString() == strfields[i])
                    {
                        bRetun = true;
                    }
                }
                // Missing names go through InsField, so each gets a 序号 and the duplicate check
                // there.
                if (bRetun == false)
                {
                    TransitInfo tempTrinfo = InsField(strfields[i]);
                    if (tempTrinfo.StrException != null)
                    {
                        trinfo.StrException = tempTrinfo.StrException;
                        return trinfo;
                    }
                }
            }
            return trinfo;
        }

        /// <summary>
        /// 查询字段list
        /// </summary>
        /// <returns></returns>
        public DataSetInfo SelectFieldList()
        {
            dsinfo = projectB_DAO.Select();
            return dsinfo;
        }

        /// <summary>
        /// 新增考勤项目
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        public TransitInfo InsField(string strField)
        {
            // New entries are numbered past the current maximum 序号: with a maximum of 30 the new
            // row gets 40.
            int nid = publicclassDAO.GetMaxField("[序号]", "[kq_project_b]") + 10;
            TransitInfo tempTrinfo = projectB_DAO.Rows(strField);
            if (tempTrinfo.StrException != null)
            {
                return tempTrinfo;
            }
            // An entry with this name already exists, so nothing is inserted; its count is
            // reported in RowsCount of the shared trinfo, whose other fields stay as an earlier
            // call left them.
            if (tempTrinfo.RowsCount > 0)
            {
                trinfo.RowsCount = tempTrinfo.RowsCount;
                return trinfo;
            }
            trinfo = projectB_DAO.Ins(nid, strField);
            return trinfo;
        }

        /// <summary>
        /// 修改考勤项目
        /// </summary>
        /// <param name="strOldField"></param>
        /// <param name="strNewField"></param>
        /// <returns></returns>
        public TransitInfo UpdateField(string strOldField, string strNewField)
        {
            // Only the kq_project_b entry is renamed; nothing here touches columns of
            // kq_attendancelist.
            trinfo = projectB_DAO.Up(strOldField, strNewField);
            return trinfo;
        }

        /// <summary>
        /// 删除考勤项目
        /// </summary>
        /// <param name="strField"></param>
        /// <returns></returns>
        public TransitInfo DelField(string strField)
        {
            trinfo = projectB_DAO.Del(strField);
            return trinfo;
        }
    }
}
