// Stand-in for the product's MqCenX20 COM server, the host application with its projects and
// settings, which is not on this machine and is not rebuilt: a plain stand-in that lets the
// library's code run, with only the members that the library calls.
namespace MqCenX20
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using ADODB;
    using MqDBTools404;

    public interface IMqCenApp
    {
        CMqProjects Projects { get; }
        CMqProject OpenProject(ref object projectName, ref bool projectOK);
    }

    public class CMqCensusSession : IMqCenApp
    {
        private readonly CMqProjects projects = new CMqProjects();
        private readonly Dictionary<cenSetting, string> settings = new Dictionary<cenSetting, string>();

        public CMqProjects Projects
        {
            get { return projects; }
        }

        public Dictionary<cenSetting, string> Settings
        {
            get { return settings; }
        }

        /// <summary>
        /// The project of that name; an unknown name sets projectOK false and throws.
        /// </summary>
        public CMqProject OpenProject(ref object projectName, ref bool projectOK)
        {
            string name = (string)projectName;
            CMqProject project = projects.Find(candidate => candidate.ProjectName == name);
            projectOK = project != null;
            if (project == null)
            {
                throw new COMException("There is no project " + name + ".");
            }
            return project;
        }

        public string GetSettingValue(ref cenSetting setting)
        {
            string value;
            return settings.TryGetValue(setting, out value) ? value : "";
        }
    }

    public class CMqProjects : List<CMqProject>
    {
        /// <summary>
        /// Two records a project, its name and its folder, joined with ';'.
        /// </summary>
        public string ListProjects(ref bool listOK)
        {
            List<string> records = new List<string>();
            foreach (CMqProject project in this)
            {
                records.Add(project.ProjectName);
                records.Add(project.ProjectFolder);
            }
            listOK = true;
            return string.Join(";", records);
        }
    }

    public class CMqProject
    {
        private readonly CMqDataStoreCollection dataStores;

        public CMqProject(string name, string folder, CMqDataStoreCollection dataStores, CMqFieldCollection fields)
        {
            ProjectName = name;
            ProjectFolder = folder;
            this.dataStores = dataStores;
            Fields = fields;
        }

        public string ProjectName { get; private set; }
        public string ProjectFolder { get; private set; }
        public CMqFieldCollection Fields { get; private set; }

        public CMqDataStoreCollection GetAllDataStores()
        {
            return dataStores;
        }

        public void CloseProject()
        {
            CMQADOUtilities adoUtilities = new CMQADOUtilities();
            foreach (CMqDataStore dataStore in (Array)dataStores.ItemsArray())
            {
                cenDSConnectionReturnEnum noAction = cenDSConnectionReturnEnum.cenDSNoAction;
                Connection connection = dataStore.GetConnection(ref noAction);
                adoUtilities.CloseConnection(ref connection);
            }
        }
    }
}
