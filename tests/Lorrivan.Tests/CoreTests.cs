using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Lorrivan.Core;
using Xunit;
using CoreDataSet = Lorrivan.Core.DataSet;

namespace Lorrivan.Tests
{
    public class CoreTests
    {
        public enum Fruit { Apple, Pear }

        public class Inner { public string Name { get; set; } public DateTime When { get; set; } public int? Count { get; set; } }

        public class Outer { public Inner Child { get; set; } }

        public class Row { public string Name { get; set; } public int? Size { get; set; } }

        public class Node { public decimal Amount { get; set; } public Node Next { get; set; } }

        [Fact]
        public void BasicConvertsWordsNumbersAndColors()
        {
            // Surrounding and inner spaces are ignored, so "T R U E" counts as true.
            foreach (var word in new object[] { "true", " Yes ", "1", "T R U E" })
                Assert.True(word.GetBoolValue());
            // The default applies only to words that are not recognised, so "no" is false even
            // with a default of true.
            Assert.False("no".GetBoolValue(true));
            Assert.True("maybe".GetBoolValue(true));
            Assert.False(((object)null).GetBoolValue());
            Assert.True(new XAttribute("a", "yes").GetBoolValue());

            // Trailing NUL bytes are cut from the decoded text.
            Assert.Equal("abc", System.Text.Encoding.UTF8.GetBytes("abc\0\0").GetStringValue());
            Assert.Null(((object)null).GetStringValue());
            Assert.Equal("x", ((object)null).GetStringValue("x"));

            Assert.Equal(Color.Red.ToArgb(), "#FF0000".GetColorFromHtml().ToArgb());
            Assert.Equal(Color.Empty, ((object)null).GetColorFromHtml());
            Assert.Equal(Color.Blue, "not a colour".GetColorFromHtml(Color.Blue));
            // Bad text gives the default when one is given and throws when none is.
            Assert.ThrowsAny<Exception>(() => "not a colour".GetColorFromHtml());

            Assert.Equal(Fruit.Pear, "pear".As<Fruit>());
            Assert.Equal(12, "12".As<int>());
            // Input that fails to convert gives null, as does a null string.
            Assert.Null("x".As<int>());
            Assert.Null(((string)null).As<Fruit>());

            Assert.Equal(new DateTime(2020, 1, 2), "2020-01-02".GetDateTimeValue());
            Assert.Null("junk".GetDateTimeValueNullable());
            Assert.Equal(new DateTime(2000, 1, 1), "junk".GetDateTimeValue(new DateTime(2000, 1, 1)));
        }

        [Fact]
        public void IntegersAndDoublesReadTextAndByteArrays()
        {
            Assert.Equal(5, new byte[] { 5 }.GetIntValue());
            // Bytes are little-endian: {2, 1} is 2 + 1 * 256 = 258. A three-byte array gives the
            // default, and null gives int.MinValue.
            Assert.Equal(258, new byte[] { 2, 1 }.GetIntValue());
            Assert.Equal(65536, BitConverter.GetBytes(65536).GetIntValue());
            Assert.Equal(-7, new byte[] { 1, 2, 3 }.GetIntValue(-7));
            Assert.Equal(int.MinValue, ((object)null).GetIntValue());
            Assert.Equal(9, "abc".GetIntValue(9));
            Assert.Equal(42, "42".GetIntValue());
            // 17 with factor 5 gives 20.
            Assert.Equal(20, 17.RoundToNearestFactor(5));
            Assert.Equal((short)258, new byte[] { 2, 1 }.GetShortValue());

            Assert.Equal(2.5, BitConverter.GetBytes(2.5).GetDoubleValue());
            Assert.True(double.IsNaN(((object)null).GetDoubleValue()));
            Assert.Equal(3, "abc".GetDoubleValue(3));
            Assert.Equal(1.5, "1.5".GetDoubleValue());
            // Parsing does not follow the thread culture: under de-DE "1.5" is still 1.5.
            Engine.UnderCulture("de-DE", () => Assert.Equal(1.5, "1.5".GetDoubleValue()));
        }

        [Fact]
        public void StringsHelpers()
        {
            Assert.Equal("Parse Xml File", "ParseXmlFile".MakeHumanReadable());
            Assert.Equal("Hello World", "hELLO  wORLD".UpperCaseFirstLetters());
            Assert.Equal(new[] { "hello", "world" }, "hello world".SplitOn(5));
            Assert.Empty("".SplitOn(5));
            Assert.Equal(255, "FF".ConvertHexToInt32());
            // A character outside ASCII becomes 63.
            Assert.Equal(new byte[] { 65, 63 }, "Aé".ToByteArray());
            var sc = new StringCollection { "a", "b", "a" };
            Assert.Equal(new[] { "a", "b" }, sc.Distinct().Cast<string>());
            Assert.Equal("a" + Environment.NewLine + Environment.NewLine, "a".AddExtraLines(2));
            // Lines holding only whitespace are removed, and each kept line ends with a newline.
            Assert.Equal("a" + Environment.NewLine + "b" + Environment.NewLine, "a\r\n  \r\nb".RemoveBlankLines());
            Assert.Equal("abc", "a-b.c".Compress(new[] { '-', '.' }));
            Assert.Equal("a\tb", "a \t b".Compress());
            Assert.Equal("ab c", "a,b c!".RemovePunctuation());
            // Each troublesome character is replaced on its own, so ".-" gives two underscores.
            Assert.Equal("a__b", "a.-b".RemoveTroublesomeCharacters("_"));
            // Spaces, brackets and the dot become underscores, with runs collapsed to one: " ("
            // and ")." each give a single "_".
            Assert.Equal("my_file_v2_txt", "my file (v2).txt".CreateValidFileName());
            Assert.Equal("ab", "abc".TrimLastCharacter());
            Assert.Equal("", "".TrimLastCharacter());
        }

        [Fact]
        public void DataTableHelpers()
        {
            var rows = new List<Row> { new Row { Name = "b", Size = 2 }, new Row { Name = "a", Size = 1 }, new Row { Name = "b", Size = 2 } };
            DataTable dt = rows.ToDataTable("T");
            Assert.Equal("T", dt.TableName);
            Assert.Equal(typeof(int), dt.Columns["Size"].DataType);
            Assert.Equal(3, dt.Rows.Count);
            // A null int? becomes DBNull in a column typed int.
            Assert.True(new List<Row> { new Row() }.ToDataTable("N").Rows[0].IsNull("Size"));

            // Duplicates collapse and the result comes back sorted: b, a, b gives a, b. Passing no
            // column names throws.
            DataTable distinct = dt.SelectDistinct("Name", "Size");
            Assert.Equal(new[] { "a", "b" }, distinct.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
            Assert.Throws<ArgumentNullException>(() => dt.SelectDistinct());

            DataTable copy = dt.Clone();
            copy.AddRows(dt.Select("Name = 'b'"));
            Assert.Equal(2, copy.Rows.Count);

            // String columns map to adVarChar and int columns to adInteger, and the recordset uses
            // a client cursor, positioned on the first row.
            ADODB.Recordset rs = CoreDataSet.ConvertToRecordset(dt);
            Assert.Equal(ADODB.CursorLocationEnum.adUseClient, rs.CursorLocation);
            Assert.Equal(ADODB.DataTypeEnum.adVarChar, rs.Fields[0].Type);
            Assert.Equal(ADODB.DataTypeEnum.adInteger, rs.Fields["Size"].Type);
            Assert.Equal("b", rs.Fields[0].Value);
            Assert.Equal(2, rs.Fields[1].Value);
        }

        [Fact]
        public void CreateDelimitedFileShortensHeadersAndFormatsDates()
        {
            var dt = new DataTable();
            // The long header is cut to 32 characters: "$", "-" and the vowels drop out, leaving
            // "cst" plus 29 of the 30 x's.
            dt.Columns.Add("$cost-" + new string('x', 30) + "aeiou", typeof(string));
            dt.Columns.Add("When", typeof(DateTime));
            dt.Rows.Add("v", new DateTime(2021, 3, 4, 13, 5, 6, 250));
            dt.Rows.Add("w", DBNull.Value);
            string file = Path.GetTempFileName();
            dt.CreateDelimitedFile(file);
            string[] lines = File.ReadAllLines(file);
            File.Delete(file);
            Assert.Equal("cst" + new string('x', 29) + "\tWhen", lines[0]);
            // Dates are written as ddMMMyyyy:HH:mm:ss.ffff, fields are tab-separated, and DBNull
            // gives an empty field.
            Assert.Equal("v\t04Mar2021:13:05:06.2500", lines[1]);
            Assert.Equal("w\t", lines[2]);
        }

        [Fact]
        public void BinaryWritesReadsAndSearches()
        {
            string file = Path.GetTempFileName();
            using (var bw = new BinaryWriter(File.Open(file, FileMode.Create)))
            {
                // Each write goes at its own offset over the 9s: the uint lands little-endian as 4
                // 3 2 1 at 2, "0A0B" becomes 10 11 at 8, and true becomes 1 at 10.
                bw.WriteHex(0, new byte[] { 9, 9, 9, 9, 9, 9, 9, 9, 9, 9, 9, 9 });
                bw.WriteHex(2, 0x01020304u);
                bw.WriteHex(8, "0A0B");
                bw.WriteHex(10, true);
            }
            byte[] all;
            using (var fs = File.OpenRead(file))
            {
                all = fs.ReadHex(0, 12);
                Assert.Equal(new byte[] { 4, 3 }, fs.ReadHex(2, 2));
            }
            File.Delete(file);
            Assert.Equal(new byte[] { 9, 9, 4, 3, 2, 1, 9, 9, 10, 11, 1, 9 }, all);

            Assert.Equal(2, all.GetFirstOccurrence(new byte[] { 4, 3, 2 }));
            Assert.Equal(-1, all.GetFirstOccurrence(new byte[] { 7, 7 }));
            // The last match wins: 9 9 10 11 starts at 6, and 9 9 4 3 occurs only at 0.
            Assert.Equal(6, all.GetLastOccurrence(new byte[] { 9, 9, 10, 11 }));
            Assert.Equal(0, all.GetLastOccurrence(new byte[] { 9, 9, 4, 3 }));
            Assert.Equal(-1, all.GetLastOccurrence(new byte[4]));
            Assert.Equal(new byte[] { 10, 11 }, all.Subset(8, 2));
            // A subset that runs past the end comes back as all zeros of the asked length, even
            // though byte 11 is 9. A negative start gives an empty array.
            Assert.Equal(new byte[] { 0, 0 }, all.Subset(11, 2));
            Assert.Empty(all.Subset(-1, 2));
        }

        [Fact]
        public void SasDateTimeCountsSecondsFrom1960()
        {
            // The double counts seconds from 1960-01-01: 86400 is one day after it, and -3600 is
            // one hour before it.
            Assert.Equal(new DateTime(1960, 1, 2), BitConverter.GetBytes(86400.0).GetSasDateTimeValue());
            Assert.Equal(new DateTime(1959, 12, 31, 23, 0, 0), BitConverter.GetBytes(-3600.0).GetSasDateTimeValue());
        }

        [Fact]
        public void ReflectionWalksNestedProperties()
        {
            var o = new Outer { Child = new Inner() };
            typeof(Outer).SetDeepValue(o, "Child.Name", "n");
            // The text is converted to the property's type, DateTime here.
            typeof(Outer).SetDeepValue(o, "Child.When", "2020-05-06");
            Assert.Equal("n", typeof(Outer).GetDeepValue(o, "Child.Name"));
            Assert.Equal(new DateTime(2020, 5, 6), o.Child.When);
            // The property is found from the type alone, so the object may be null.
            Assert.Equal(typeof(int?), typeof(Outer).GetDeepProperty(null, "Child.Count").PropertyType);
            Assert.Equal(typeof(int), typeof(Inner).GetProperty("Count").GetBaseType());
            Assert.Equal(typeof(string), typeof(Inner).GetProperty("Name").GetBaseType());
            // A null object along the path makes the set throw.
            Assert.ThrowsAny<Exception>(() => typeof(Outer).SetDeepValue(new Outer(), "Child.Name", "x"));
            // Node refers to itself, yet only two keys come back, so the walk does not recurse
            // into Next's own properties.
            Assert.Equal(new[] { "System.Node.Amount", "Lorrivan.Tests.Node.Next" }, typeof(Node).GetAllPropertyNames().Keys);
        }

        [Fact]
        public void XmlPrefixLookupsUseLocalNames()
        {
            XNamespace ns = "urn:x";
            var x = new XElement("r", new XAttribute("other", 1), new XAttribute(ns + "logFile", 2),
                new XElement("a"), new XElement(ns + "Sheet1"), new XElement("b", new XElement("Sheet2")));
            // Prefixes are matched on local names, so the namespaced "logFile" is found and
            // "other" is skipped.
            Assert.Equal("2", x.WhereAttributeNameStartsWith("log").Value);
            Assert.Equal("Sheet1", x.WhereElementNameStartsWith("Sheet").Name.LocalName);
            // Only direct children are searched, so Sheet2, nested under b, is not found.
            Assert.Null(x.WhereElementNameStartsWith("Sheet2"));
            Assert.Null(new XElement("e").WhereAttributeNameStartsWith("a"));
            Assert.Null(((XElement)null).WhereElementNameStartsWith("a"));
        }

        [Fact]
        public void FileOperationsListAndName()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            File.WriteAllText(Path.Combine(dir.FullName, "a.txt"), "");
            Directory.CreateDirectory(Path.Combine(dir.FullName, "sub"));
            File.WriteAllText(Path.Combine(dir.FullName, "sub", "b.txt"), "");
            File.WriteAllText(Path.Combine(dir.FullName, "sub", "c.log"), "");
            // Both listings include files in subfolders.
            Assert.Equal(new[] { "a.txt", "b.txt", "c.log" }, dir.GetFilesInDirectory().Select(f => f.Name).OrderBy(n => n));
            Assert.Equal(new[] { "a.txt", "b.txt" }, dir.GetFileNamesInDirectory("*.txt").Select(Path.GetFileName).OrderBy(n => n));
            Assert.False(new FileInfo(Path.Combine(dir.FullName, "a.txt")).IsLocked());
            dir.Delete(true);

            Assert.Equal("data", new FileInfo("/tmp/data.csv").GetFileNameWithoutExtension());
            Assert.Equal("noext", new FileInfo("/tmp/noext").GetFileNameWithoutExtension());
            // An empty path gives the root of the temp folder's drive.
            Assert.Equal(Path.GetPathRoot(Path.GetTempPath()), "".GetValidFile().FullName);
            Assert.Equal("x.xml", "/tmp/x.xml".GetValidFile().Name);
        }

        [Fact]
        public void DateTimeExtensionsParseAndCountWeeks()
        {
            Assert.True("2020-01-01".IsDateTime());
            Assert.False("nope".IsDateTime());
            Assert.True(((object)"2020-01-01").IsDateTime());
            Assert.False(((object)"nope").IsEpochalDateTime());
            Assert.False(((object)"2020-01-01").IsEpochalDateTime());
            // ISO-style week numbers: 2021-01-03 still falls in week 53, and 2021-01-04 starts
            // week 1.
            Assert.Equal(1, new DateTime(2021, 1, 4).GetWeekNumber());
            Assert.Equal(53, new DateTime(2021, 1, 3).GetWeekNumber());
            // The week start follows the culture's first day of the week and keeps the time of
            // day.
            DateTime start = new DateTime(2021, 1, 6, 10, 0, 0).GetWeekStart();
            Assert.Equal(System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek, start.DayOfWeek);
            Assert.Equal(10, start.Hour);
        }
    }
}
