// TXMLLoader data centers from XML text or Resources, and TLocalizationSystem tables.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Core.Tests
{
    [Collection("Core")]
    public class DataTests : CoreTestBase
    {
        /// <summary>
        /// The XML starts with a byte order mark and holds two TBuffItemData entries whose Number
        /// values are 1 and 2.
        /// </summary>
        private const string BuffXml =
            "\uFEFF<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<ArrayOfTBuffItemData>\n" +
            "  <TBuffItemData><Number>1</Number><BuffID>B01</BuffID><ItemType>2</ItemType><Target1Effect>150</Target1Effect></TBuffItemData>\n" +
            "  <TBuffItemData><Number>2</Number><BuffID>B02</BuffID><ItemType>3</ItemType><Target1Effect>200</Target1Effect></TBuffItemData>\n" +
            "</ArrayOfTBuffItemData>";

        /// <summary>
        /// Release clears the data center singleton, so the next test does not find it already
        /// loaded.
        /// </summary>
        public override void Dispose()
        {
            TBuffItemDataCenter.Release();
            base.Dispose();
        }

        [Fact]
        public void DataCenterLoadsXmlTextAndFindsEntryById()
        {
            // Here the first argument is the XML text itself, byte order mark included, not a
            // resource path.
            TBuffItemDataCenter.Initial(BuffXml, true);
            Assert.True(TBuffItemDataCenter.Instance.IsInitial());
            Assert.Equal(3, TBuffItemDataCenter.Instance.GetData("B02").ItemType);
            Assert.Equal(150, TBuffItemDataCenter.Instance.GetData("B01").Target1Effect);
            Assert.Null(TBuffItemDataCenter.Instance.GetData("B99"));
            // The int overload indexes the list rather than matching Number. Index 1 is the second
            // entry, B02, even though its Number is 2; index 2 is past the two entries and gives
            // null.
            Assert.Equal("B02", TBuffItemDataCenter.Instance.GetData(1).BuffID);
            Assert.Null(TBuffItemDataCenter.Instance.GetData(2));
        }

        [Fact]
        public void LoaderReadsTheApplicationsResourcesAndNothingWhenMissing()
        {
            Resources.RootPath = MakeResources(("xml/Buff.xml", BuffXml));
            var loader = new TXMLLoader<TBuffItemDataCenter.TBuffItemData>();
            // The path has no extension; the loader finds "xml/Buff.xml" under the resource root.
            loader.Initial("xml/Buff");
            Assert.Equal(2, loader.DataList.Count);

            var missing = new TXMLLoader<TBuffItemDataCenter.TBuffItemData>();
            missing.Initial("xml/NotThere");
            // A missing resource leaves DataList null rather than an empty list.
            Assert.Null(missing.DataList);
        }

        [Fact]
        public void LocalizationReturnsKeyTextPerLanguageAndEmptyForUnknownKey()
        {
            // The table is tab-separated, with a header row of KEY followed by one column per
            // language. The two-character sequence \n inside a cell is turned into a real newline
            // when read.
            Resources.RootPath = MakeResources(("Localization/SystemLocalization.txt",
                "\uFEFFKEY\tCHT\tENG\r\nTITLE_1\t開始\tStart\r\nMULTI\t一\\n二\tOne\\nTwo\r\n"));
            TLocalizationSystem.Initial();
            TLocalizationSystem.Instance.LoadData("Localization/SystemLocalization");

            // Until ChangeLanguage is called, text comes from the first language column after the
            // key.
            Assert.Equal("開始", TLocalizationSystem.Instance.GetText("TITLE_1"));
            Assert.Equal("一\n二", TLocalizationSystem.Instance.GetText("MULTI"));
            // An unknown key gives an empty string, not null and not the key.
            Assert.Equal(string.Empty, TLocalizationSystem.Instance.GetText("NO_SUCH_KEY"));

            int changed = 0;
            TLocalizationSystem.Instance.AddEvent(() => changed++);
            // Every event added with AddEvent runs once per ChangeLanguage, and the language
            // number picks the column.
            TLocalizationSystem.Instance.ChangeLanguage((int)TLocalizationButton.LANGUAGE_TYPE.ENG);
            Assert.Equal(1, changed);
            Assert.Equal("Start", TLocalizationSystem.Instance.GetText("TITLE_1"));
            // Column 5 is past the last column of this table, so every key gives an empty string.
            TLocalizationSystem.Instance.ChangeLanguage(5);
            Assert.Equal(string.Empty, TLocalizationSystem.Instance.GetText("TITLE_1"));
        }

        [Fact]
        public void LocalizationTablesByTextReplaceAndRemoveByName()
        {
            TLocalizationSystem.Initial();
            // A table loaded by text has no header row, so its first line is already data. Loading
            // again under the same name replaces the earlier table, so S_1 reads B.
            TLocalizationSystem.Instance.LoadDataByText("Scenario01", "S_1\tA\n");
            TLocalizationSystem.Instance.LoadDataByText("Scenario01", "S_1\tB\n");
            Assert.Equal("B", TLocalizationSystem.Instance.GetText("S_1"));
            // Removing the table by name removes its keys from lookups too.
            TLocalizationSystem.Instance.RemoveData("Scenario01");
            Assert.Equal(string.Empty, TLocalizationSystem.Instance.GetText("S_1"));
        }
    }
}
