namespace Tests
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Xml.Schema;
    using telbeTo.Inbound;
    using Xunit;

    /// <summary>
    /// 004 telbeTo: reading an inbound fax delivery (inbound.xml beside this file, copied to the
    /// output folder 004_telbeTo).
    /// </summary>
    public class InboundClientTests : IDisposable
    {
        private static readonly string DataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "004_telbeTo");
        private static readonly string SampleFile = Path.Combine(DataDir, "inbound.xml");
        private readonly string outDir = Path.Combine(Path.GetTempPath(), "telbeTo-" + Guid.NewGuid().ToString("N"));

        public InboundClientTests()
        {
            Directory.CreateDirectory(outDir);
        }

        public void Dispose()
        {
            Directory.Delete(outDir, true);
        }

        private static string PageSplitSample()
        {
            return File.ReadAllText(SampleFile).Replace("<FileContents>SUkqAAgAAAA=</FileContents>",
                "<PageSplits><Page>SUkqAAEAAAA=</Page><Page>SUkqAAIAAAA=</Page></PageSplits>");
        }

        [Theory]
        [InlineData("string")]
        [InlineData("file")]
        [InlineData("stream")]
        public void LoadsTheDeliveryFromEachSource(string source)
        {
            // The root's attribute stands on a line of its own.
            string sample = Path.Combine(outDir, "inbound.xml");
            File.WriteAllText(sample, File.ReadAllText(SampleFile).Replace("<InboundFax>", "<InboundFax\nVersion=\"1\">"));
            InboundClient client = new InboundClient();
            if (source == "string")
                client.LoadXML(File.ReadAllText(sample));
            else if (source == "file")
                client.LoadXML(new java.io.File(sample));
            else
                client.LoadXML(new StreamReader(sample));

            Assert.Equal("acme", client.GetUserName());
            Assert.Equal("1001", client.GetAccountID());
            Assert.Equal("5550100", client.GetNumberDialed());
            Assert.Equal("fax001", client.GetFaxName());
            Assert.Equal("tif", client.GetFileType());
            Assert.Equal(2, client.GetPageCount());
            Assert.Equal("SENDER-CSID", client.GetCSID());
            Assert.Equal("987", client.GetMCFID());
            Assert.True(client.HasUserFields());
            Assert.Equal(2, client.GetUserFieldsRead());
            Hashtable fields = client.GetUserFields();
            Assert.Equal("Sales", fields["Dept"]);
            Assert.Equal("PO-4711", fields["Ref"]);
        }

        [Fact]
        public void GivesBarcodesByPageClampedToThePageCount()
        {
            InboundClient client = new InboundClient(new java.io.File(SampleFile));

            Assert.True(client.HasBarcodes());
            Assert.Equal(2, client.GetBarcodesRead());
            Barcode first = (Barcode)Assert.Single(client.GetBarcodesByPage(1));
            Assert.Equal("ABC123", first.GetKey());
            Assert.Equal("Code39", first.GetSymbology());
            Assert.Equal("112", first.GetXEndPointB());
            Barcode last = (Barcode)Assert.Single(client.GetBarcodesByPage(9));
            Assert.Equal("XYZ789", last.GetKey());
        }

        [Fact]
        public void GivesDatesInTheChosenFormatAndAsDateTime()
        {
            InboundClient client = new InboundClient(File.ReadAllText(SampleFile));

            Assert.Equal("06/15/2007 14:30:00", client.GetRequestDateAsString());
            Assert.Equal("June 15, 2007 02:30:00 PM", client.GetRequestDateAsString(InboundClient.DF_13));
            Assert.Equal("2007/06/15 14:29", client.GetDateReceivedAsString(InboundClient.DF_07));
            Assert.Equal("Jun 15, 2007", client.GetDateReceivedAsString(InboundClient.DF_20));
            Assert.Equal(new DateTime(2007, 6, 15, 14, 30, 0), client.GetRequestDateAsDate());
            Assert.Equal(new DateTime(2007, 6, 15, 14, 29, 10), client.GetDateReceivedAsDate());

            // As Java parses, the stored date may have fewer digits than the pattern's fields.
            client = new InboundClient(File.ReadAllText(SampleFile).Replace("06/15/2007 14:30:00", "6/5/2022 9:05:00"));
            Assert.Equal("June 5, 2022 09:05:00 AM", client.GetRequestDateAsString(InboundClient.DF_13));
        }

        [Fact]
        public void GivesTheWholeDocumentAsBase64BytesAndFile()
        {
            InboundClient client = new InboundClient(File.ReadAllText(SampleFile));
            byte[] expected = { 0x49, 0x49, 0x2A, 0x00, 0x08, 0x00, 0x00, 0x00 };

            Assert.False(client.IsPageSplitting());
            Assert.Equal("SUkqAAgAAAA=", client.GetDocumentAsBase64());
            Assert.Equal(expected, client.GetDocumentAsBytes());
            client.GetDocumentAsFile(outDir + Path.DirectorySeparatorChar);
            Assert.Equal(expected, File.ReadAllBytes(Path.Combine(outDir, "fax001.tif")));
            java.lang.Exception e = Assert.Throws<java.lang.Exception>(() => client.GetPageAsBase64(1));
            Assert.Contains("not set to returned page splits", e.Message);
        }

        /// <summary>
        /// The page file names are built with a backslash; under Mono, MONO_IOMAP=all (as the
        /// README's test command sets) lets them land inside the folder.
        /// </summary>
        [Fact]
        public void WritesSplitPagesAsNumberedFiles()
        {
            InboundClient client = new InboundClient(PageSplitSample());

            Assert.True(client.IsPageSplitting());
            Assert.Equal(new byte[] { 0x49, 0x49, 0x2A, 0x00, 0x02, 0x00, 0x00, 0x00 }, client.GetPageAsBytes(2));
            client.GetPagesAsFiles(outDir);
            Assert.Equal(Convert.FromBase64String("SUkqAAEAAAA="), File.ReadAllBytes(Path.Combine(outDir, "fax001-0001.tif")));
            Assert.Equal(Convert.FromBase64String("SUkqAAIAAAA="), File.ReadAllBytes(Path.Combine(outDir, "fax001-0002.tif")));
            java.lang.Exception e = Assert.Throws<java.lang.Exception>(() => client.GetDocumentAsBytes());
            Assert.Contains("getPageAsBytes(int)", e.Message);
        }

        [Fact]
        public void ValidatesAgainstTheGivenSchema()
        {
            string xsd = Path.Combine(DataDir, "inbound.xsd");
            InboundClient client = new InboundClient(File.ReadAllText(SampleFile), xsd);
            Assert.Equal("acme", client.GetUserName());

            string noPageCount = File.ReadAllText(SampleFile).Replace("<PageCount>2</PageCount>", "");
            Assert.ThrowsAny<XmlSchemaException>(() => client.LoadXML(noPageCount));
            Assert.Throws<java.lang.Exception>(() => client.LoadXML(noPageCount, Path.Combine(outDir, "missing.xsd")));
        }
    }
}
