/*
 * Every store file is created under one temp folder, made when the class is first used. Each
 * project gets a folder path named after it beneath that folder.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using MqCenX20;
using MqDBTools404;

namespace MqCenUtilsNET.Tests
{
	/// <summary>
	/// Makes SQLite data stores, and projects over them, in a temp folder of its own.
	/// </summary>
	internal static class Stores
	{
		internal static readonly string Folder = Directory.CreateTempSubdirectory("MqCenUtilsNET").FullName;

		internal static CMqDataStore Make(cenDataStoreType type, string sql, cenProviderType provider = cenProviderType.cenJetDataStore, string name = "")
		{
			// A new GUID file name on each call keeps every store in its own database.
			string connectionString = "Data Source=" + Path.Combine(Folder, Guid.NewGuid() + ".db");
			using (SqliteConnection connection = new SqliteConnection(connectionString))
			{
				connection.Open();
				SqliteCommand command = new SqliteCommand(sql, connection);
				// $name is always bound, with "" by default, so a script may use it or not.
				command.Parameters.AddWithValue("$name", name);
				command.ExecuteNonQuery();
			}
			// The store records the given provider type, cenJetDataStore unless stated, together
			// with the SQLite connection string.
			return new CMqDataStore(type, provider, connectionString);
		}

		internal static CMqDataStoreCollection Collection(params CMqDataStore[] dataStores)
		{
			CMqDataStoreCollection collection = new CMqDataStoreCollection();
			foreach (CMqDataStore dataStore in dataStores)
			{
				collection.Add(dataStore);
			}
			return collection;
		}

		internal static CMqProject Project(string name, CMqFieldCollection fields, params CMqDataStore[] dataStores)
		{
			return new CMqProject(name, Path.Combine(Folder, name), Collection(dataStores), fields);
		}
	}
}
