/*
 * Checks the MqCenUtils date, list and attachment helpers. It also checks how EMailAddressHelper
 * builds, parses and compares addresses, and how MqFieldColHelper picks a data view's store type
 * from a field collection.
 */
using System;
using System.IO;
using MqDBTools404;
using MqUtilsNET;
using Xunit;

namespace MqCenUtilsNET.Tests
{
	public class UtilsTests
	{
		[Fact]
		public void MergeDateAndTime_TakesTheDateOfOneAndTheTimeOfTheOther()
		{
			// The result keeps 2024-03-05 from the first value and 14:30:15 from the second.
			Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 15), MqCenUtils.MergeDateAndTime(new DateTime(2024, 3, 5, 9, 0, 0), new DateTime(1999, 1, 1, 14, 30, 15)));
		}

		[Fact]
		public void GetSeperatedString_SkipsEmptyItems()
		{
			// Both empty strings and null are dropped before joining.
			Assert.Equal("a,b", MqCenUtils.GetSeperatedString(new string[] { "", "a", null, "b", "" }, ","));
		}

		[Fact]
		public void AttachmentLists_ConvertFromFullToSimpleAndBack()
		{
			string folder = Directory.CreateTempSubdirectory().FullName;
			string first = Path.Combine(folder, "a.txt");
			string second = Path.Combine(folder, "b.txt");
			File.WriteAllText(first, "a");
			File.WriteAllText(second, "b");
			string files, path;
			// Entries are separated by ';'. missing.txt does not exist and has no folder, but it
			// is still kept by name.
			MqCenUtils.ConvertAttachmentList_FullToSimple(first + ";" + second + ";missing.txt", out files, out path);
			Assert.Equal("a.txt;b.txt;missing.txt", files);
			// The shared folder comes back on its own, and SimpleToFull puts it before every name,
			// missing.txt included.
			Assert.Equal(folder, path);
			Assert.Equal(first + ";" + second + ";" + Path.Combine(folder, "missing.txt"), MqCenUtils.ConvertAttachmentList_SimpleToFull(files, path));
			// A null list fails inside the method and is reported as an MqException wrapping the
			// NullReferenceException.
			Assert.IsType<NullReferenceException>(Assert.Throws<MqException>(() => MqCenUtils.ConvertAttachmentList_SimpleToFull(null, path)).InnerException);
		}

		[Fact]
		public void EMailAddressHelper_Build_QuotesTheDisplayNameWhenThereIsOne()
		{
			Assert.Equal("\"Ann Lee\" <ann@example.com>", EMailAddressHelper.Build("Ann Lee", "ann@example.com"));
			Assert.Equal("ann@example.com", EMailAddressHelper.Build("", "ann@example.com"));
		}

		/// <summary>
		/// The third case shows that text with no angle-bracketed address gives neither a name nor
		/// an address. The fourth shows that a stray trailing '&lt;' is ignored.
		/// </summary>
		[Theory]
		[InlineData("\"Ann Lee\" <ann@example.com>", "Ann Lee", "ann@example.com")]
		[InlineData("ann@example.com", "", "ann@example.com")]
		[InlineData("Ann Lee", "", "")]
		[InlineData("\"Ann Lee\" <ann@example.com> <", "Ann Lee", "ann@example.com")]
		public void EMailAddressHelper_Parse_SplitsNameAndAddress(string fullAddress, string expectedName, string expectedEmail)
		{
			string displayName, email;
			EMailAddressHelper.Parse(fullAddress, out displayName, out email);
			Assert.Equal(expectedName, displayName);
			Assert.Equal(expectedEmail, email);
		}

		[Fact]
		public void EMailAddressHelper_CompareEMailAddresses_IgnoresDisplayNamesAndCase()
		{
			// Only the addresses are compared, ignoring case, so a display name and upper-case
			// letters make no difference.
			Assert.Equal(0, EMailAddressHelper.CompareEMailAddresses("\"Ann\" <ANN@example.com>", "ann@example.com"));
			Assert.NotEqual(0, EMailAddressHelper.CompareEMailAddresses("ann@example.com", "bob@example.com"));
		}

		[Fact]
		public void GetMainDSType_DataView_GivesTheStoreOfTheViewsFirstField()
		{
			CMqFieldCollection fields = new CMqFieldCollection();
			int collect = (int)cenDS_TypeDefs.cenDS_cenCollect;
			fields.Add(new CMqField { FieldID = 1, DataViewID = 2, TableName = "tblDef", DataStoreType = cenDataStoreType.cenDef });
			fields.Add(new CMqField { FieldID = 2, DataViewID = collect, TableName = "tblCollect", DataStoreType = cenDataStoreType.cenDat });
			fields.Add(new CMqField { FieldID = 3, DataViewID = collect, TableName = "tblUsers", DataStoreType = cenDataStoreType.cenUsers });
			// Field 2 is the view's first field, so its cenDat store wins over field 3's cenUsers.
			Assert.Equal(cenDataStoreType.cenDat, MqFieldColHelper.GetMainDSType_DataView(collect, fields));
			// Naming tblUsers picks the view's field in that table instead.
			Assert.Equal(cenDataStoreType.cenUsers, MqFieldColHelper.GetMainDSType_DataView(collect, fields, "tblUsers"));
			// No field has data view 3, so the result falls back to cenAny.
			Assert.Equal(cenDataStoreType.cenAny, MqFieldColHelper.GetMainDSType_DataView(3, fields));
		}
	}
}
