/*
 * Rebuilds the CMS schema one table at a time. Each Create method asks publicDAO whether the named
 * table exists, drops it through LS_installDAO, and then has installDAO create it. CreateTableCMS
 * runs all eight builders in a fixed order and finishes with InsExample, which seeds default
 * templates and the root channel. Failure is reported through a non-null StrException on the
 * returned TransitInfo, which each step checks before going on. Every method writes the same
 * trinfo field, so the value returned is whatever the last step that ran stored there.
 */
using System.Data.SqlClient;
using GARTATRO.Model;
using GARTATRO.DAL_SQL;

using CMS.DAL_SQL;

namespace CMS.BLL
{
    /// <summary>
    /// Builds the CMS tables. Every Create method drops an existing table of that name first, so
    /// running it against a live database deletes all of that table's data.
    /// </summary>
    public class CMSInstall
    {
        #region 新建表CMS
        public TransitInfo CreateTableContent()
        {
            // The name is used only for the existence check and the drop. The create call takes no
            // name, so a renamed table must also match the corresponding installDAO method.
            string tablename = "cms_content";
            // Drop, then create. If the drop fails, the method stops and the old table stays in
            // place.
            if (publicDAO.ExistTable(tablename))
            {
                trinfo = LS_installDAO.DelTable(tablename);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            // The create result is returned whether it succeeded or not, and the caller has to
            // inspect StrException. If the table was absent, the drop is skipped and this line
            // alone sets trinfo.
            trinfo = installDAO.CreateTableContent();
            return trinfo;
        }
        /// <summary>
        /// Same check, drop and create sequence as CreateTableContent, applied to cms_channel.
        /// </summary>
        public TransitInfo CreateTableChannel()
        {
            string tablename = "cms_channel";
            if (publicDAO.ExistTable(tablename))
            {
                trinfo = LS_installDAO.DelTable(tablename);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableChannel();
            return trinfo;
        }
        public TransitInfo CreateTableTemplate()
        {
            string tablename = "cms_template";
            if (publicDAO.ExistTable(tablename))
            {
                trinfo = LS_installDAO.DelTable(tablename);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableTemplate();
            return trinfo;
        }
        public TransitInfo CreateTableIpLock()
        {
            string tablename = "cms_iplock";
            if (publicDAO.ExistTable(tablename))
            {
                trinfo = LS_installDAO.DelTable(tablename);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableIpLock();
            return trinfo;
        }
        /// <summary>
        /// Follows the same pattern as the CreateTable methods, for cms_loginlog.
        /// </summary>
        public TransitInfo CreateLoginLog()
        {
            string tablename = "cms_loginlog";
            if (publicDAO.ExistTable(tablename))
            {
                trinfo = LS_installDAO.DelTable(tablename);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateLoginLog();
            return trinfo;
        }
        /// <summary>
        /// Same pattern again. cms_t1 and cms_t2 are rebuilt by separate methods even though they
        /// are built the same way.
        /// </summary>
        public TransitInfo CreateTableCmsT1()
        {
            string tablename = "cms_t1";
            if (publicDAO.ExistTable(tablename))
            {
                trinfo = LS_installDAO.DelTable(tablename);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableCmsT1();
            return trinfo;
        }
        public TransitInfo CreateTableSofttrialapply()
        {
            string tablename = "cms_softtrialapply";
            if (publicDAO.ExistTable(tablename))
            {
                trinfo = LS_installDAO.DelTable(tablename);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableSofttrialapply();
            return trinfo;
        }
        public TransitInfo CreateTableCmsT2()
        {
            string tablename = "cms_t2";
            if (publicDAO.ExistTable(tablename))
            {
                trinfo = LS_installDAO.DelTable(tablename);
                if (trinfo.StrException != null)
                {
                    return trinfo;
                }
            }
            trinfo = installDAO.CreateTableCmsT2();
            return trinfo;
        }

        //建表
        public TransitInfo CreateTableCMS()
        {


            // Tables are created one at a time, and the first failure ends the run. Tables already
            // rebuilt stay rebuilt, and later ones are left untouched.
            trinfo = CreateTableChannel();
            // Channel is rebuilt first, so a failure here leaves every other table untouched.
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableContent();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableTemplate();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            trinfo = CreateTableIpLock();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateLoginLog();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableCmsT1();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // This call list, not the order the methods are declared in, decides what has been
            // rebuilt when a failure stops the run. Here cms_t2 comes before cms_softtrialapply.
            trinfo = CreateTableCmsT2();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CreateTableSofttrialapply();
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            // Sample rows go in last, because they need the channel and template tables to exist.
            trinfo = InsExample();
            // InsExample's result is returned directly. If seeding fails, every table has already
            // been rebuilt but holds only the sample rows inserted before the failure.
            return trinfo;
        }
        
        /// <summary>
        /// Writes go straight through the DAOs, not through CmsTemplate.Ins, so the default flag is
        /// passed explicitly and not set by the first-of-type rule.
        /// </summary>
        public TransitInfo InsExample()
        {
            // Each sample template is flagged "是" as the default for its type, so pages can render
            // before anyone picks a template.
            trinfo = CmsTemplateDAO.Ins("首页模板", "index", "index", "是");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CmsTemplateDAO.Ins("栏目模板", "channel", "channel", "是");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }
            trinfo = CmsTemplateDAO.Ins("内容模板", "content", "content", "是");
            if (trinfo.StrException != null)
            {
                return trinfo;
            }

            // The home channel is the root: parent "0", grade 0, sequence number 1.
            trinfo = CmsChannelDAO.Ins("index", "首页", "0", "", 0, "是", 1);
            // If this channel insert fails, the three templates inserted above remain.
            return trinfo;
        }
        #endregion
        /// <summary>
        /// Used here only for the generic table drop.
        /// </summary>
        private readonly LSInstallDAO LS_installDAO = new LSInstallDAO();
        /// <summary>
        /// Holds one create method per CMS table, each taking no arguments.
        /// </summary>
        private readonly CmsInstallDAO installDAO = new CmsInstallDAO();
        private readonly CmsChannelDAO CmsChannelDAO = new CmsChannelDAO();
        private readonly CmsTemplateDAO CmsTemplateDAO = new CmsTemplateDAO();
        /// <summary>
        /// Overwritten by every step in this class, including nested Create calls made from
        /// CreateTableCMS.
        /// </summary>
        TransitInfo trinfo = new TransitInfo();
        /// <summary>
        /// Used here only for the ExistTable check that decides whether a drop is needed.
        /// </summary>
        private readonly LSPublicClassDAO publicDAO = new LSPublicClassDAO();
    }
}
