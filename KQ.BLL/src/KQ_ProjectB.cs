/*
 * Keeps the kq_project_b indicator list matched to the column names that selectIsnullfield reports
 * for kq_attendancelist. UpdateProjectB_Field deletes indicators with no matching column and adds
 * the missing ones through insField. insField numbers each new entry 10 above the current highest
 * 序号 and skips names already present. The other methods forward single edits and reads to
 * kq_projectB_DAO, leaving their result in the shared trinfo or dsinfo field.
 */
using GARTATRO.DAL_SQL;
using GARTATRO.Model;
using KQ.DAL_SQL;

namespace KQ.BLL
{
    public class KQ_ProjectB
    {
        #region 考勤B列指标
        public transitinfo UpdateProjectB_Field()
        {
            datasetinfo ds_notai = publicclassDAO.selectIsnullfield("kq_attendancelist");
            if (ds_notai.strException != null)
            {
                trinfo.strException = ds_notai.strException;
                return trinfo;
            }
            datasetinfo ds_field = projectB_DAO.selectFieldList();
            if (ds_field.strException != null)
            {
                trinfo.strException = ds_field.strException;
                return trinfo;
            }
            // Delete pass: an indicator whose 字段名称 matches no column-0 value of the column list is
            // removed. A failed delete returns the DAO's own result object.
            for (int i = 0; i <= ds_field.ds.Tables[0].Rows.Count - 1; i++)
            {
                bool isCon = false;
                for (int j = 0; j <= ds_notai.ds.Tables[0].Rows.Count - 1; j++)
                {
                    if (ds_field.ds.Tables[0].Rows[i]["字段名称"].ToString() == ds_notai.ds.Tables[0].Rows[j][0].ToString())
                    {
                        isCon = true;
                    }
                }
                if (isCon == false)
                {
                    transitinfo trdel = projectB_DAO.delField(ds_field.ds.Tables[0].Rows[i]["字段名称"].ToString());
                    if (trdel.strException != null)
                    {
                        return trdel;
                    }

                }
            }

            // The insert pass walks the indicator list read before the deletes. The removed names
            // matched no column, so they cannot hide a missing one.
            for (int j = 0; j <= ds_notai.ds.Tables[0].Rows.Count - 1; j++)
            {
                bool isCon = false;
                for (int i = 0; i <= ds_field.ds.Tables[0].Rows.Count - 1; i++)
                {
                    if (ds_notai.ds.Tables[0].Rows[j][0].ToString() == ds_field.ds.Tables[0].Rows[i]["字段名称"].ToString())
                    {

                        isCon = true;
                    }
                }
                if (isCon == false)
                {
                    transitinfo trins = insField(ds_notai.ds.Tables[0].Rows[j][0].ToString());
                    if (trins.strException != null)
                    {
                        trinfo.strException = trins.strException;
                        return trinfo;
                    }
                }

            }
            // On success this is whatever the last insField call left in trinfo, or the field's
            // earlier value when nothing was inserted.
            return trinfo;
        }


        //查询考勤B列指标
        public datasetinfo selectFieldList()
        {

            dsinfo = projectB_DAO.selectFieldList();
            return dsinfo;
        }



        //添加考勤B列指定指标
        public transitinfo insField(string strField)
        {
            //查询序号
            transitinfo trinfo2 = publicclassDAO.selectMaxId("[序号]", "[kq_project_b]");
            if (trinfo2.strException != null)
            {
                return trinfo2;
            }
            // The highest 序号 comes back in rowscount; if it is 30, the new indicator gets 40.
            int nId = trinfo2.rowscount + 10;
            //检查指标是否已存在
            transitinfo trinfo1 = projectB_DAO.selectFieldrows(strField);
            if (trinfo1.strException != null)
            {
                return trinfo1;
            }
            // An existing name is not inserted again and is not treated as an error. The shared
            // trinfo gets the match count in rowscount and is returned, so callers that check only
            // strException carry on.
            if (trinfo1.rowscount > 0)
            {
                trinfo.rowscount = trinfo1.rowscount;
                return trinfo;
            }
            trinfo = projectB_DAO.insField(nId, strField);
            return trinfo;
        }




        //修改考勤B列指定指标
        public transitinfo updateFieldId(string strField, int nFieldId)
        {
            // These edit methods forward their arguments unchanged and leave the DAO result in
            // trinfo.
            trinfo = projectB_DAO.updateFieldId(strField, nFieldId);
            return trinfo;
        }

        public transitinfo updateField(string strOldField, string strNewField)
        {
            trinfo = projectB_DAO.updateField(strOldField, strNewField);
            return trinfo;
        }




        //删除考勤B列指定指标
        public transitinfo delField(string strField)
        {
            trinfo = projectB_DAO.delField(strField);
            return trinfo;
        }
        #endregion

        ls_publicclass publicclassDAO = new ls_publicclass();
        ls_departmentDAO departmentDAO = new ls_departmentDAO();
        kq_projectB_DAO projectB_DAO = new kq_projectB_DAO();

        /// <summary>
        /// Written by insField, the edit methods and the sync; UpdateProjectB_Field returns it on
        /// success.
        /// </summary>
        GARTATRO.Model.transitinfo trinfo = new transitinfo();
        GARTATRO.Model.datasetinfo dsinfo = new datasetinfo();
    }
}
