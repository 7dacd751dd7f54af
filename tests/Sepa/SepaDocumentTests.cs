/*
 * Builds pain.008 direct-debit files through SepaDocumentWrapper, writes them to a per-test
 * temporary folder and reads the XML back. Every written file passes through Write, which checks
 * element order and required children against the local Sequences and Choices tables. When a
 * matching XSD exists in XsdFolder, Write also validates the file against it. The tests then
 * compare single values found by local name with All and Path1. Each one covers a revision
 * difference (2 or 4), an optional block such as amendment or ultimate-creditor details, or a
 * failure return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Schema;
using Norvatro.Tools.Sepa.Com;
using Xunit;

namespace Norvatro.Tests.Sepa
{
    /// <summary>
    /// Drives SepaDocumentWrapper as the VB6 program does and reads the pain.008 file it writes.
    /// </summary>
    public class SepaDocumentTests : IDisposable
    {
        private const string Creditor = "Theatre du Port", CreditorBic = "BNPAFRPPXXX", CreditorIban = "FR7630004000031234567890143", Ics = "FR12ZZZ123456";
        // The official ISO 20022 schemas, as Debian's tryton-modules-account-payment-sepa ships them.
        private static readonly string XsdFolder = Environment.GetEnvironmentVariable("NORVATRO_SEPA_XSD_DIR")
            ?? "/usr/lib/python3/dist-packages/trytond/modules/account_payment_sepa/tests";
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own empty folder,
        /// created by the constructor and deleted recursively by Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "sepa-tests-" + Guid.NewGuid().ToString("N"));

        public SepaDocumentTests() { Directory.CreateDirectory(this.folder); }

        public void Dispose() { Directory.Delete(this.folder, true); }

        /// <summary>
        /// Header and instruction both declare 42.75 over 2 transactions, the sum of
        /// WritesTwoTransactions' 12.5 + 30.25. Any creation or instruction failure stops the test
        /// here. isB2B defaults to false, which gives the CORE local instrument.
        /// </summary>
        private static IDocumentHelper NewDocument(int revision, bool isB2B = false)
        {
            IDocumentHelper document = new SepaDocumentWrapper();
            Assert.True(document.CreateDocumentHelper(revision));
            document.AddGroupHeaderWithICS(42.75, 2, Creditor, Ics, "MSG1");
            Assert.True(document.AddInstruction("PMT1", 2, 42.75, new DateTime(2027, 1, 5), Creditor, CreditorBic, CreditorIban, Ics, isB2B));
            return document;
        }

        /// <summary>
        /// The file is named after the message id, so the default name matches the "MSG1" that
        /// NewDocument passes. The schema file name is the namespace's last segment:
        /// "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02" gives "pain.008.001.02.xsd". Any
        /// validation message fails the test.
        /// </summary>
        private XDocument Write(IDocumentHelper document, string name = "MSG1.xml")
        {
            Assert.True(document.WriteToDisk(this.folder));
            XDocument xml = XDocument.Load(Path.Combine(this.folder, name));
            CheckOrder(xml.Root);
            string ns = xml.Root.Name.NamespaceName, xsd = Path.Combine(XsdFolder, ns.Substring(ns.LastIndexOf(':') + 1) + ".xsd");
            if (File.Exists(xsd))
            {
                XmlSchemaSet schemas = new XmlSchemaSet();
                schemas.Add(ns, xsd);
                xml.Validate(schemas, (sender, e) => Assert.Fail(e.Message));
            }
            return xml;
        }

        /// <summary>
        /// Matching on local name ignores the namespace, which differs between revision 2 and 4, so
        /// the same lookups serve both.
        /// </summary>
        private static IEnumerable<XElement> All(XDocument xml, string name)
        {
            return xml.Descendants().Where(e => e.Name.LocalName == name);
        }

        /// <summary>
        /// Single throws when a step is missing or repeated, so every call also asserts that the
        /// path exists exactly once.
        /// </summary>
        private static string Path1(XElement e, params string[] names)
        {
            foreach (string n in names) e = e.Elements().Single(c => c.Name.LocalName == n);
            return e.Value;
        }

        /// <summary>
        /// Revision 2 names the debtor bank element BIC and revision 4 names it BICFI. Amounts are
        /// written with two decimals (12.5 becomes "12.50") in EUR. Only one Ustrd appears, because
        /// the second transaction's remittance text is empty.
        /// </summary>
        [Theory]
        [InlineData(2, "BIC", "pain.008.001.02")]
        [InlineData(4, "BICFI", "pain.008.001.04")]
        public void WritesTwoTransactions(int revision, string bicElement, string schema)
        {
            IDocumentHelper document = NewDocument(revision);
            Assert.True(document.AddTransactionToInstruction("PMT1", "1", "CMD7", 12.5, "Jean Dupont", "CCBPFRPPXXX", "FR1420041010050500013M02606", "Abonnement", 0, "RUM0001", new DateTime(2024, 1, 15)));
            Assert.True(document.AddTransactionToInstruction("PMT1", "2", "CMD7", 30.25, "Marie Curie", "AGRIFRPP882", "FR7630006000011234567890189", "", 1, "RUM0002", new DateTime(2023, 6, 1)));
            XDocument xml = Write(document);

            Assert.Equal("urn:iso:std:iso:20022:tech:xsd:" + schema, xml.Root.Name.NamespaceName);
            XElement header = All(xml, "GrpHdr").Single();
            Assert.Equal("2", Path1(header, "NbOfTxs"));
            Assert.Equal("42.75", Path1(header, "CtrlSum"));
            Assert.Equal(Ics, Path1(header, "InitgPty", "Id", "PrvtId", "Othr", "Id"));
            XElement instruction = All(xml, "PmtInf").Single();
            Assert.Equal(Ics, Path1(instruction, "CdtrSchmeId", "Id", "PrvtId", "Othr", "Id"));
            Assert.Equal(CreditorIban, Path1(instruction, "CdtrAcct", "Id", "IBAN"));
            Assert.Equal("CORE", Path1(instruction, "PmtTpInf", "LclInstrm", "Cd"));
            Assert.Equal("2027-01-05", Path1(instruction, "ReqdColltnDt"));

            XElement[] tx = All(xml, "DrctDbtTxInf").ToArray();
            Assert.Equal(2, tx.Length);
            Assert.Equal(new[] { "12.50", "30.25" }, tx.Select(t => Path1(t, "InstdAmt")));
            Assert.Equal(new[] { "FR1420041010050500013M02606", "FR7630006000011234567890189" }, tx.Select(t => Path1(t, "DbtrAcct", "Id", "IBAN")));
            Assert.Equal(new[] { "CCBPFRPPXXX", "AGRIFRPP882" }, tx.Select(t => Path1(t, "DbtrAgt", "FinInstnId", bicElement)));
            Assert.Equal(new[] { "RUM0001", "RUM0002" }, tx.Select(t => Path1(t, "DrctDbtTx", "MndtRltdInf", "MndtId")));
            Assert.Equal("2024-01-15", Path1(tx[0], "DrctDbtTx", "MndtRltdInf", "DtOfSgntr"));
            Assert.Equal("EUR", tx[0].Elements().Single(e => e.Name.LocalName == "InstdAmt").Attribute("Ccy").Value);
            Assert.Equal(new[] { "Abonnement" }, All(xml, "Ustrd").Select(e => e.Value));
        }

        /// <summary>
        /// Only revisions 2 and 4 are accepted. After the refused creation, WriteToDisk throws
        /// NullReferenceException instead of returning false.
        /// </summary>
        [Fact]
        public void RefusesOtherRevisions()
        {
            IDocumentHelper document = new SepaDocumentWrapper();
            Assert.False(document.CreateDocumentHelper(3));
            Assert.Throws<NullReferenceException>(() => document.WriteToDisk(Path.GetTempPath()));
        }

        /// <summary>
        /// Codes map per revision as the rows show: 0 is FRST and 3 is OOFF under revision 2, 2 is
        /// FNAL and 4 is RPRE under revision 4. Code 4 under revision 2 and code 5 under revision 4
        /// throw ArgumentException, so revision 4 accepts one code more.
        /// </summary>
        [Theory]
        [InlineData(2, 0, "FRST")]
        [InlineData(2, 3, "OOFF")]
        [InlineData(2, 4, null)]
        [InlineData(4, 2, "FNAL")]
        [InlineData(4, 4, "RPRE")]
        [InlineData(4, 5, null)]
        public void SequenceTypes(int revision, int code, string expected)
        {
            IDocumentHelper document = NewDocument(revision);
            if (expected == null)
            {
                Assert.Throws<ArgumentException>(() => document.AddTransactionToInstruction("PMT1", "1", "C", 1, "N", "CCBPFRPPXXX", "FR1420041010050500013M02606", "", code));
                return;
            }
            Assert.True(document.AddTransactionToInstruction("PMT1", "1", "C", 1, "N", "CCBPFRPPXXX", "FR1420041010050500013M02606", "", code));
            XDocument xml = Write(document);
            // Revision 2 carries the sequence type on the instruction, revision 4 on each transaction.
            string owner = revision == 2 ? "PmtInf" : "DrctDbtTxInf";
            Assert.Equal(expected, Path1(All(xml, owner).Single(), "PmtTpInf", "SeqTp"));
            Assert.Equal("SEPA", Path1(All(xml, owner).Single(), "PmtTpInf", "SvcLvl", "Cd"));
        }

        /// <summary>
        /// The B2B flag is written as the local instrument code on the instruction under both
        /// revisions.
        /// </summary>
        [Theory]
        [InlineData(2)]
        [InlineData(4)]
        public void LocalInstrumentB2B(int revision)
        {
            IDocumentHelper document = NewDocument(revision, true);
            document.AddTransactionToInstruction("PMT1", "1", "C", 1, "N", "CCBPFRPPXXX", "FR1420041010050500013M02606", "", 1);
            Assert.Equal("B2B", Path1(All(Write(document), "PmtInf").Single(), "PmtTpInf", "LclInstrm", "Cd"));
        }

        /// <summary>
        /// Only the first transaction carries original mandate data, so it alone gets AmdmntInd
        /// true and the single AmdmntInfDtls block. The second, with empty originals, gets false.
        /// With an empty old bank, both revisions write OrgnlDbtrAcct and no SMNDA marker. With an
        /// old bank, revision 2 writes SMNDA under OrgnlDbtrAgt instead of the old account, while
        /// revision 4 writes both.
        /// </summary>
        [Theory]
        [InlineData(2, "", false, true)]
        [InlineData(2, "CCBPFRPPXXX", true, false)]
        [InlineData(4, "", false, true)]
        [InlineData(4, "CCBPFRPPXXX", true, true)]
        public void AmendmentDetails(int revision, string oldBank, bool smnda, bool oldAccount)
        {
            IDocumentHelper document = NewDocument(revision);
            Assert.True(document.AddTransactionToInstruction("PMT1", "1", "C", 9.9, "N", "CCBPFRPPXXX", "FR1420041010050500013M02606", "", 1,
                "RUM2", "RUM1", "Ancien Theatre", "FR98ZZZ999999", "FR7630006000011234567890189", oldBank, new DateTime(2024, 1, 15)));
            Assert.True(document.AddTransactionToInstruction("PMT1", "2", "C", 1, "N", "CCBPFRPPXXX", "FR1420041010050500013M02606", "", 1,
                "RUM3", "", "", "", "", "", new DateTime(2024, 1, 15)));
            XDocument xml = Write(document);

            XElement[] mandates = All(xml, "MndtRltdInf").ToArray();
            Assert.Equal(new[] { "true", "false" }, mandates.Select(m => Path1(m, "AmdmntInd")));
            Assert.Single(All(xml, "AmdmntInfDtls"));
            XElement details = All(xml, "AmdmntInfDtls").Single();
            Assert.Equal("RUM1", Path1(details, "OrgnlMndtId"));
            Assert.Equal("Ancien Theatre", Path1(details, "OrgnlCdtrSchmeId", "Nm"));
            Assert.Equal("FR98ZZZ999999", Path1(details, "OrgnlCdtrSchmeId", "Id", "PrvtId", "Othr", "Id"));
            Assert.Equal(oldAccount, details.Elements().Any(e => e.Name.LocalName == "OrgnlDbtrAcct"));
            Assert.Equal(smnda, All(xml, "OrgnlDbtrAgt").Any(e => Path1(e, "FinInstnId", "Othr", "Id") == "SMNDA"));
        }

        /// <summary>
        /// Identifying the initiating party by BIC puts it under OrgId, as BICOrBEI in revision 2
        /// and AnyBIC in revision 4. The longer AddInstruction overload adds an ultimate creditor:
        /// its name goes to Nm and the IBAN argument appears as the Othr identifier. The creditor
        /// scheme id still comes from the ICS argument.
        /// </summary>
        [Theory]
        [InlineData(2)]
        [InlineData(4)]
        public void UltimateCreditor(int revision)
        {
            IDocumentHelper document = new SepaDocumentWrapper();
            document.CreateDocumentHelper(revision);
            document.AddGroupHeaderWithBicOrBei(1, 1, Creditor, CreditorBic, "MSG1");
            document.AddInstruction("PMT1", 1, 1, DateTime.Today, Creditor, CreditorBic, CreditorIban, "Festival", "AGRIFRPP882", "FR7630006000011234567890189", Ics, false);
            document.AddTransactionToInstruction("PMT1", "1", "C", 1, "N", "CCBPFRPPXXX", "FR1420041010050500013M02606", "", 1);
            XDocument xml = Write(document);

            Assert.Equal(CreditorBic, Path1(All(xml, "InitgPty").Single(), "Id", "OrgId", revision == 2 ? "BICOrBEI" : "AnyBIC"));
            XElement instruction = All(xml, "PmtInf").Single();
            Assert.Equal("Festival", Path1(instruction, "UltmtCdtr", "Nm"));
            Assert.Equal("FR7630006000011234567890189", Path1(instruction, "UltmtCdtr", "Id", "OrgId", "Othr", "Id"));
            Assert.Equal(Ics, Path1(instruction, "CdtrSchmeId", "Id", "PrvtId", "Othr", "Id"));
        }

        /// <summary>
        /// Both failures are reported as false returns: a transaction for an instruction id never
        /// added, and a target folder that does not exist.
        /// </summary>
        [Fact]
        public void UnknownInstructionAndMissingFolder()
        {
            IDocumentHelper document = NewDocument(4);
            Assert.False(document.AddTransactionToInstruction("PMT9", "1", "C", 1, "N", "CCBPFRPPXXX", "FR1420041010050500013M02606", "", 1));
            Assert.False(document.WriteToDisk(Path.Combine(this.folder, "missing")));
        }

        /// <summary>
        /// Without a message id, the id is the codique, then the computer id, then 17 digits. That
        /// id names the file and is also written as MsgId, so both must be equal.
        /// </summary>
        [Fact]
        public void GeneratedMessageIdNamesTheFile()
        {
            IDocumentHelper document = new SepaDocumentWrapper();
            document.CreateDocumentHelper(2);
            document.SetCodique("075012");
            document.SetComputerId("CAISSE3");
            document.AddGroupHeaderWithICS(1, 1, Creditor, Ics);
            document.AddInstruction("PMT1", 1, 1, DateTime.Today, Creditor, CreditorBic, CreditorIban, Ics, false);
            document.AddTransactionToInstruction("PMT1", "1", "C", 1, "N", "CCBPFRPPXXX", "FR1420041010050500013M02606", "", 1);
            Assert.True(document.WriteToDisk(this.folder));
            string file = Path.GetFileNameWithoutExtension(Directory.GetFiles(this.folder).Single());
            Assert.Matches("^075012CAISSE3[0-9]{17}$", file);
            Assert.Equal(file, Path1(All(XDocument.Load(Directory.GetFiles(this.folder).Single()), "GrpHdr").Single(), "MsgId"));
        }

        // Element order of the pain.008.001.02/.04 types written here, checked also where the schemas are not installed ("!" = required); a choice lists its alternatives.
        private static readonly Dictionary<string, string> Sequences = new Dictionary<string, string>
        {
            { "Document", "CstmrDrctDbtInitn!" }, { "CstmrDrctDbtInitn", "GrpHdr! PmtInf!" },
            { "GrpHdr", "MsgId! CreDtTm! Authstn NbOfTxs! CtrlSum InitgPty! FwdgAgt" },
            { "PmtInf", "PmtInfId! PmtMtd! BtchBookg NbOfTxs CtrlSum PmtTpInf ReqdColltnDt! Cdtr! CdtrAcct! CdtrAgt! CdtrAgtAcct UltmtCdtr ChrgBr ChrgsAcct ChrgsAcctAgt CdtrSchmeId DrctDbtTxInf!" },
            { "PmtTpInf", "InstrPrty SvcLvl LclInstrm SeqTp CtgyPurp" },
            { "DrctDbtTxInf", "PmtId! PmtTpInf InstdAmt! ChrgBr DrctDbtTx UltmtCdtr DbtrAgt! DbtrAgtAcct Dbtr! DbtrAcct! UltmtDbtr InstrForCdtrAgt Purp RgltryRptg Tax RltdRmtInf RmtInf" },
            { "PmtId", "InstrId EndToEndId!" }, { "DrctDbtTx", "MndtRltdInf CdtrSchmeId PreNtfctnId PreNtfctnDt" },
            { "MndtRltdInf", "MndtId DtOfSgntr AmdmntInd AmdmntInfDtls ElctrncSgntr FrstColltnDt FnlColltnDt Frqcy" },
            { "AmdmntInfDtls", "OrgnlMndtId OrgnlCdtrSchmeId OrgnlCdtrAgt OrgnlCdtrAgtAcct OrgnlDbtr OrgnlDbtrAcct OrgnlDbtrAgt OrgnlDbtrAgtAcct OrgnlFnlColltnDt OrgnlFrqcy" },
            { "Party", "Nm PstlAdr Id CtryOfRes CtctDtls" }, { "Account", "Id! Tp Ccy Nm" }, { "Agent", "FinInstnId! BrnchId" },
            { "FinInstnId", "BIC BICFI ClrSysMmbId Nm PstlAdr Othr" }, { "OrgId", "BICOrBEI AnyBIC Othr" }, { "PrvtId", "DtAndPlcOfBirth Othr" },
            { "Othr", "Id! SchmeNm Issr" }, { "RmtInf", "Ustrd Strd" },
        };

        /// <summary>
        /// A choice element must have exactly one child, taken from its list. "Id" covers both
        /// party ids (OrgId, PrvtId, Othr) and account ids (IBAN, Othr).
        /// </summary>
        private static readonly Dictionary<string, string> Choices = new Dictionary<string, string>
        {
            { "Id", "IBAN Othr OrgId PrvtId" }, { "SvcLvl", "Cd Prtry" }, { "LclInstrm", "Cd Prtry" }, { "SchmeNm", "Cd Prtry" },
        };

        /// <summary>
        /// Folds element names that share one schema type onto a single table key. The listed party
        /// roles become Party, names ending in "Acct" (CdtrAcct, OrgnlDbtrAcct) become Account, and
        /// names ending in "Agt" become Agent. Any other name is its own key.
        /// </summary>
        private static string TypeOf(string name)
        {
            if (Regex.IsMatch(name, "^(InitgPty|Cdtr|Dbtr|UltmtCdtr|UltmtDbtr|CdtrSchmeId|OrgnlCdtrSchmeId)$")) return "Party";
            if (name.EndsWith("Acct")) return "Account";
            if (name.EndsWith("Agt")) return "Agent";
            return name;
        }

        /// <summary>
        /// Elements without child elements are leaves and are not checked. For a sequence, every
        /// child must appear in the spec and child positions must never decrease. Equal positions
        /// are allowed, so repeated elements such as several DrctDbtTxInf pass. Then each "!" entry
        /// must be present. Any element with children whose key is in neither table fails as
        /// unknown.
        /// </summary>
        private static void CheckOrder(XElement element)
        {
            string[] children = element.Elements().Select(c => c.Name.LocalName).ToArray();
            if (children.Length == 0) return;
            string type = TypeOf(element.Name.LocalName), spec;
            if (element.Name.LocalName == "CdtrSchmeId" && element.Parent.Name.LocalName == "DrctDbtTx") type = "Party";
            if (Choices.TryGetValue(type, out spec))
                Assert.True(children.Length == 1 && spec.Split(' ').Contains(children[0]), element.Name.LocalName + ": " + string.Join(",", children));
            else
            {
                Assert.True(Sequences.TryGetValue(type, out spec), "unknown element " + element.Name.LocalName);
                List<string> order = spec.Replace("!", "").Split(' ').ToList();
                int[] positions = children.Select(c => order.IndexOf(c)).ToArray();
                // Zip pairs each position with the next one. For example, PmtInfId, ReqdColltnDt,
                // PmtMtd gives 0, 6, 1, and the drop from 6 to 1 fails the check.
                Assert.True(positions.All(p => p >= 0) && positions.Zip(positions.Skip(1), (a, b) => a <= b).All(ok => ok),
                    element.Name.LocalName + ": " + string.Join(",", children));
                foreach (string required in spec.Split(' ').Where(s => s.EndsWith("!")))
                    Assert.Contains(required.TrimEnd('!'), children);
            }
            // The check recurses, so the whole tree below the root is checked in one call from
            // Write.
            foreach (XElement child in element.Elements()) CheckOrder(child);
        }
    }
}
