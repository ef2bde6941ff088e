using ADODB;
using MqDBTools404;
using MqUtilsNET;
using MqCenX20;
using System;

namespace MqCenUtilsNET
{
    /// <summary>
    /// Census Project enumerator
    /// </summary>
    public class ProjectEnumerator
    {
        /// <summary>
        /// Project types for enumeration
        /// </summary>
        private enum cenProjectType
        {
            allProjects = 0,
            slaProjects = 1,
            emailProjects = 2
        }

        // local data
        private IMqCenApp censusApp;
        private string[] projectList;
        private int index;

        /// <summary>
        /// Project enumerator constructor
        /// </summary>
        public ProjectEnumerator(IMqCenApp censusApp)
        {
            try
            {
                this.censusApp = censusApp;

                // A null application leaves the list null, and every call returns null instead of
                // throwing.
                if (censusApp != null)
                {
                    bool projectStatus = false;

                    // populate the project list
                    string pList = censusApp.Projects.ListProjects(ref projectStatus);
                    // With an empty list the array stays null, so the enumerator yields nothing
                    // rather than one blank name.
                    if (pList.Length > 0)
                        projectList = pList.Split(';');

                }
            }
            catch (Exception ex)
            {
                // Failures while listing are only logged, leaving an enumerator that yields
                // nothing.
                MqEventLog.LogWarning(ex);
            }
        }

        /// <summary>
        /// get next EMail Integration project
        /// </summary>
        /// <returns></returns>
        public CMqProject GetNextEMailIntegrationProject()
        {
            return GetNextProject(cenProjectType.emailProjects);
        }

        /// <summary>
        /// Get the next SLA project
        /// </summary>
        /// <returns></returns>
        public CMqProject GetNextSLAProject()
        {
            return GetNextProject(cenProjectType.slaProjects);
        }

        /// <summary>
        /// get the next project
        /// </summary>
        /// <returns></returns>
        public CMqProject GetNextProject()
        {
            return GetNextProject(cenProjectType.allProjects);
        }

        /// <summary>
        /// get the next project
        /// </summary>
        /// <returns>null when complete</returns>
        private CMqProject GetNextProject(cenProjectType projectType)
        {
            try
            {
                if (projectList != null)
                {
                    // Once the index passes the end, every later call returns null, and the
                    // enumerator cannot be restarted.
                    if (index < projectList.Length)
                    {
                        bool projOK = false;

                        // two records per project
                        do
                        {
                            CMqProject project = null;

                            try
                            {
                                // setup two parms
                                object oName = projectList[index];

                                // open the project
                                project = censusApp.OpenProject(ref oName, ref projOK);
                                // A project that opened but lacks the requested feature is closed
                                // here, so the caller only ever receives projects it is meant to
                                // close itself.
                                if(!ProjectSupportsType(project, projectType))
                                {
                                    // close project and set null
                                    project.CloseProject();
                                    project = null;
                                }
                            }
                            catch (Exception ex)
                            {
                                // generally just keep going
                                if (project != null)
                                {
                                    project.CloseProject();
                                }
                                project = null;

                                // check for common errors
                                int errorCode = 0;
                                // Only an exact COMException supplies an error code; any other
                                // exception keeps the code at zero and is always logged.
                                if (ex.GetType() == typeof(System.Runtime.InteropServices.COMException))
                                {
                                    errorCode = ((System.Runtime.InteropServices.COMException)ex).ErrorCode;
                                }

                                // This COM error code is skipped without a warning, since the
                                // inline note treats it as a duplicate project entry; every other
                                // failure is logged and the walk moves on.
                                if (errorCode != -2147221074)
                                {
                                    // if this is true then there is a duplicate project entry - ignore
                                    MqEventLog.LogWarning(String.Format("Could not open project {0} because an exception:\r\n{1}",
                                                                        projectList[index], ex.Message));
                                }
                            }

                            // next
                            index += 2;
                            if (project != null)
                            {
                                return project;
                            }
                        } while (index < projectList.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure outside a single project open ends the walk for this call and
                // returns null.
                MqEventLog.LogWarning(ex);
            }

            return null;
        }

        /// <summary>
        /// Can this project be used for EMail Integration
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public static bool ProjectSupportsEMailIntegration(CMqProject project)
        {
            return ProjectSupportsType(project, cenProjectType.emailProjects);
        }

        /// <summary>
        /// Tell whether the project supports SLA
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public static bool ProjectSupportsSLA(CMqProject project)
        {
            return ProjectSupportsType(project, cenProjectType.slaProjects);
        }

        /// <summary>
        /// Can this project be used for the given service
        /// </summary>
        /// <param name="project"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static bool ProjectSupportsType(CMqProject project, cenProjectType type)
        {
            try
            {
                if (type == cenProjectType.slaProjects)
                {
                    // setup a few params
                    string tableName = Constants.TBL_SLA;
                    // SLA support is judged from the data connection, while e-mail integration
                    // below is judged from the default connection.
                    Connection connection = MqCenUtils.GetDatConnection(project.GetAllDataStores());
                    CMqDTMgr dataTableMgr = new CMqDTMgr();

                    // check if SLA table exists
                    return dataTableMgr.TableExists(ref connection, ref tableName);
                }
                else if (type == cenProjectType.emailProjects)
                {
                    // table name
                    string tableName = Constants.TBL_MAIL_INTEGRATION;

                    // get the connection
                    Connection connection = MqCenUtils.GetDefConnection(project.GetAllDataStores());

                    // open data table mgr
                    CMqDTMgr dataTableMgr = new CMqDTMgr();

                    // verify table exists
                    return dataTableMgr.TableExists(ref connection, ref tableName);
                }
            }
            catch (Exception ex)
            {
                // Unlike the enumeration methods, a failed table check is logged and rethrown, so
                // the public Supports methods can throw.
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }

            // default supported
            return true;
        }
    }
}
