/*
 * Gives each project a Def and a Dat store that hold only marker tables, then walks sessions with
 * ProjectEnumerator and checks which projects each Next method yields. Each enumerator keeps its
 * own position, so a call returns the next matching project after the last one given, and null
 * once the list is used up. The SLA and e-mail integration filters decide by the tables in a
 * project's stores. The filtered walk skips a project whose store cannot be opened.
 */
using System.IO;
using MqCenX20;
using MqDBTools404;
using MqUtilsNET;
using Xunit;

namespace MqCenUtilsNET.Tests
{
	public class ProjectTests
	{
		private static CMqProject Project(string name, string defSql, string datSql)
		{
			return Stores.Project(name, new CMqFieldCollection(), Stores.Make(cenDataStoreType.cenDef, defSql), Stores.Make(cenDataStoreType.cenDat, datSql));
		}

		private static CMqCensusSession Session(params CMqProject[] projects)
		{
			CMqCensusSession session = new CMqCensusSession();
			session.Projects.AddRange(projects);
			return session;
		}

		/// <summary>
		/// Plain and sla differ only by tblSLA in the Dat store. Plain and mail differ only by
		/// tblMailIntegration in place of tblProperty in the Def store, so each filter is pinned to
		/// one table.
		/// </summary>
		private readonly CMqProject plain = Project("Plain", "CREATE TABLE tblProperty (nID INT)", "CREATE TABLE tblCollect (nID INT)");
		private readonly CMqProject sla = Project("Sla", "CREATE TABLE tblProperty (nID INT)", "CREATE TABLE tblSLA (nID INT)");
		private readonly CMqProject mail = Project("Mail", "CREATE TABLE tblMailIntegration (nID INT)", "CREATE TABLE tblCollect (nID INT)");

		[Fact]
		public void GetNextProject_GivesEveryProjectThenNull()
		{
			ProjectEnumerator enumerator = new ProjectEnumerator(Session(plain, sla, mail));
			Assert.Same(plain, enumerator.GetNextProject());
			Assert.Same(sla, enumerator.GetNextProject());
			Assert.Same(mail, enumerator.GetNextProject());
			Assert.Null(enumerator.GetNextProject());
		}

		[Fact]
		public void GetNextSLAAndEMailIntegrationProject_GiveOnlyTheProjectsThatFit()
		{
			ProjectEnumerator slaProjects = new ProjectEnumerator(Session(plain, sla, mail));
			Assert.Same(sla, slaProjects.GetNextSLAProject());
			Assert.Null(slaProjects.GetNextSLAProject());
			// A fresh enumerator is needed because slaProjects has already passed the end of the
			// list.
			ProjectEnumerator mailProjects = new ProjectEnumerator(Session(plain, sla, mail));
			Assert.Same(mail, mailProjects.GetNextEMailIntegrationProject());
			Assert.Null(mailProjects.GetNextEMailIntegrationProject());
			Assert.True(ProjectEnumerator.ProjectSupportsSLA(sla));
			Assert.False(ProjectEnumerator.ProjectSupportsSLA(mail));
			Assert.True(ProjectEnumerator.ProjectSupportsEMailIntegration(mail));
			Assert.False(ProjectEnumerator.ProjectSupportsEMailIntegration(plain));
		}

		[Fact]
		public void EmptyOrNullSession_GivesNoProject()
		{
			Assert.Null(new ProjectEnumerator(Session()).GetNextProject());
			// A null session is treated like one with no projects.
			Assert.Null(new ProjectEnumerator(null).GetNextProject());
		}

		[Fact]
		public void GetNextSLAProject_SkipsAProjectWhoseStoreCannotBeOpened()
		{
			// The data source points into a folder that does not exist, so opening the Dat store
			// fails.
			CMqProject broken = Stores.Project("Broken", new CMqFieldCollection(), new CMqDataStore(cenDataStoreType.cenDat, cenProviderType.cenJetDataStore, "Data Source=" + Path.Combine(Stores.Folder, "missing", "dat.db")));
			Assert.Throws<MqException>(() => ProjectEnumerator.ProjectSupportsSLA(broken));
			// GetNextSLAProject absorbs that failure for broken and moves on to sla.
			Assert.Same(sla, new ProjectEnumerator(Session(broken, sla)).GetNextSLAProject());
		}

		[Fact]
		public void SMTP_ServerHasBeenSet_TellsWhetherTheSettingHasAValue()
		{
			CMqCensusSession session = Session();
			Assert.False(MqCenUtils.SMTP_ServerHasBeenSet(session));
			session.Settings[cenSetting.cenSMTPserver] = "mail.example.com";
			Assert.True(MqCenUtils.SMTP_ServerHasBeenSet(session));
			Assert.Throws<MqException>(() => MqCenUtils.SMTP_ServerHasBeenSet(null));
		}
	}
}
