/*
 * Tests the duplicate finder window against the database from SqlServerFixture. Each test seeds
 * Name rows under its own ID prefix and opens the merge form through StartUpTests.Open. It then
 * drives the finder's private controls through Dialogs.Field and reads back the finder's result
 * table or tree. Dialogs collects the text of every message box, so tests can assert on it, and it
 * supplies answers to prompts. The fixture is shared by the whole class, so rows from other tests
 * stay in the database, and results are filtered by ID prefix. A few tests call the providers from
 * CServiceLocator directly, without showing the window.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenlelix.IdupeFinder.Application.Domain;
using Zenlelix.IdupeFinder.Application.Forms;
using Zenlelix.IdupeFinder.Common;
using Zenlelix.IdupeFinder.Domain;
using Zenlelix.IdupeFinder.Domain.Settings;
using Zenlelix.IdupeFinder.Domain.Validations;

namespace iMerge.Tests
{
    /// <summary>
    /// One SqlServerFixture instance serves every test in this class, so names inserted by one test
    /// are visible to the others.
    /// </summary>
    public class DuplicateFinderTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture _db;

        public DuplicateFinderTests(SqlServerFixture db)
        {
            _db = db;
        }

        /// <summary>The Duplicate Finder as iMerge opens it, on a database iMerge has prepared.</summary>
        private (iMergeForm, MainForm) Open(Dialogs dialogs)
        {
            // The merge form is opened first, so the locator lookup runs after start-up. The
            // finder is cast to MainForm so its private controls can be reached, and it is shown
            // so those controls exist before the tests click them.
            var imerge = StartUpTests.Open(_db, dialogs: dialogs);
            var finder = (MainForm)CServiceLocator.GetInstance<IMainForm>();
            finder.Show();
            return (imerge, finder);
        }

        private void AddName(string id, string last, string first, string status = "A")
        {
            // LAST_FIRST is built as "last, first" and FULL_NAME as "first last", with member type
            // M. Status defaults to A, and the purge test passes D instead. The values are spliced
            // into the SQL text, so an argument must not contain a single quote.
            _db.Execute($"INSERT Name (ID, LAST_NAME, FIRST_NAME, LAST_FIRST, FULL_NAME, MEMBER_TYPE, STATUS) VALUES ('{id}', '{last}', '{first}', '{last}, {first}', '{first} {last}', 'M', '{status}')");
        }

        /// <summary>The IDs the finder lists as duplicates, by match key.</summary>
        private static List<string[]> Find(MainForm finder, string formula, bool checkForForeignCharacters = false)
        {
            // The foreign-character box is set before Find is clicked, so the search uses it. The
            // list always shows ID and LAST_FIRST, and the filter is left empty.
            Dialogs.Field<CheckBox>(finder, "checkBoxCheckForForeignCharacters").Checked = checkForForeignCharacters;
            Dialogs.Field<TextBox>(finder, "textBoxFindListFields").Text = "Name.ID,Name.LAST_FIRST";
            Dialogs.Field<TextBox>(finder, "textBoxDuplicateRecordCheckFormula").Text = formula;
            Dialogs.Field<TextBox>(finder, "textBoxDuplicateRecordFilterFormula").Text = "";
            Dialogs.Field<TextBox>(finder, "textBoxFindListMaximum").Text = "0";
            Dialogs.Field<Button>(finder, "buttonFind").PerformClick();
            var found = Dialogs.Field<DataTable>(finder, "_dataTable");
            // Rows are grouped by their first column, the match key. Each group becomes its IDs in
            // sorted order, so rows 602 then 601 yield { "601", "602" }. Groups keep the order in
            // which their keys first appear in the table.
            return found.Rows.Cast<DataRow>().GroupBy(r => r[0]).Select(g => g.Select(r => (string)r["ID"]).OrderBy(i => i).ToArray()).ToList();
        }

        [Fact]
        public void FindGroupsNamesByTheProfilesFormulaAndHidesKnownNonDuplicates()
        {
            AddName("601", "Doe", "John");
            AddName("602", "DOE", "John");
            AddName("603", "Roe", "Jane");
            using (var dialogs = new Dialogs())
            {
                var (imerge, finder) = Open(dialogs);
                using (imerge)
                using (finder)
                {
                    var pairs = CServiceLocator.GetInstance<IExcludeDuplicatePairProvider>();
                    // Other tests of this class add names of their own; these are the 60x ones.
                    List<string[]> Groups() => Find(finder, "UPPER(Name.LAST_NAME)+Name.FIRST_NAME").Where(g => g.Any(id => id.StartsWith("60"))).ToList();
                    // 601 and 602 match because UPPER folds Doe and DOE to the same key. 603 has
                    // no partner, so it is not listed.
                    Assert.Equal(new[] { new[] { "601", "602" } }, Groups());

                    // Recording the pair as a known non-duplicate hides the only 60x group, even
                    // though it is given as 602 to 601, the reverse of the sorted order.
                    var pair = new CDuplicatePair { ContactId = "602", ReciprocalContactId = "601" };
                    pairs.Add(pair);
                    Assert.Empty(Groups());

                    // Deleting the same pair brings the group back on the next Find, so exclusions
                    // are read again on each search.
                    pairs.Delete(pair);
                    Assert.Equal(new[] { new[] { "601", "602" } }, Groups());
                    // Messages holds every message box text. None of them may mention an
                    // exception.
                    Assert.DoesNotContain(dialogs.Messages, m => m.Contains("Exception"));
                }
            }
        }

        [Fact]
        public void CheckForForeignCharactersMatchesAccentedAndPlainNames()
        {
            AddName("641", "Müller", "Hans");
            AddName("642", "Muller", "Hans");
            using (var dialogs = new Dialogs())
            {
                var (imerge, finder) = Open(dialogs);
                using (imerge)
                using (finder)
                {
                    // The formula is the same in both calls, and only the check box changes.
                    // Without the check, Müller and Muller give different keys and no 64x group
                    // appears. With the check, they fall into one group.
                    List<string[]> Groups(bool check) => Find(finder, "UPPER(Name.LAST_NAME+Name.FIRST_NAME)", check).Where(g => g.Any(id => id.StartsWith("64"))).ToList();
                    Assert.Empty(Groups(false));
                    Assert.Equal(new[] { new[] { "641", "642" } }, Groups(true));
                }
            }
        }

        [Fact]
        public void NamesThatDifferOnlyInCaseAreListedTogether()
        {
            AddName("651", "Smith", "John");
            AddName("652", "SMITH", "John");
            using (var dialogs = new Dialogs())
            {
                var (imerge, finder) = Open(dialogs);
                using (imerge)
                using (finder)
                {
                    // This formula has no UPPER, yet Smith and SMITH must still be listed in one
                    // group.
                    Find(finder, "Name.LAST_NAME+Name.FIRST_NAME");
                    var tree = Dialogs.Field<TreeView>(finder, "treeViewResults");
                    // Nodes[0] is the root node. Its children are match-key groups, and their
                    // children are ID nodes. Each group is cut down to its 65x IDs, and groups
                    // with none are dropped, so every remaining group must hold exactly 651 and
                    // 652.
                    var lists = tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Nodes.Cast<TreeNode>().Select(id => id.Text).Where(id => id.StartsWith("65")).ToArray())
                                    .Where(ids => ids.Length > 0).ToList();
                    Assert.NotEmpty(lists);
                    Assert.All(lists, ids => Assert.Equal(new[] { "651", "652" }, ids));
                }
            }
        }

        [Fact]
        public void FormulasThatAreMoreThanOneExpressionAreRefused()
        {
            AddName("661", "Hill", "Amy");
            AddName("662", "Hill", "Amy");
            // The "OK" passed in answers the message boxes that the refused formulas raise.
            using (var dialogs = new Dialogs("OK"))
            {
                var (imerge, finder) = Open(dialogs);
                using (imerge)
                using (finder)
                {
                    // A first valid search fills _dataTable before the invalid formulas are tried.
                    Find(finder, "Name.LAST_NAME");
                    // Appending a second statement to the check formula must be refused, with a
                    // message asking for a single expression.
                    Dialogs.Field<TextBox>(finder, "textBoxDuplicateRecordCheckFormula").Text = "Name.LAST_NAME SELECT 1";
                    Dialogs.Field<Button>(finder, "buttonFind").PerformClick();
                    Assert.Contains(dialogs.Messages, m => m.Contains("must be a single expression"));
                    Dialogs.Field<TextBox>(finder, "textBoxDuplicateRecordCheckFormula").Text = "Name.LAST_NAME";
                    // The filter formula gets the same treatment, with a message asking for a
                    // single condition.
                    Dialogs.Field<TextBox>(finder, "textBoxDuplicateRecordFilterFormula").Text = "Name.STATUS = 'A' SELECT 1";
                    Dialogs.Field<Button>(finder, "buttonFind").PerformClick();
                    Assert.Contains(dialogs.Messages, m => m.Contains("must be a single condition"));
                    // A filter that starts with AND is accepted: the search runs and 661 appears
                    // among the result IDs.
                    Dialogs.Field<TextBox>(finder, "textBoxDuplicateRecordFilterFormula").Text = "AND Name.STATUS = 'A'";
                    Dialogs.Field<Button>(finder, "buttonFind").PerformClick();
                    Assert.Contains("661", Dialogs.Field<DataTable>(finder, "_dataTable").Rows.Cast<DataRow>().Select(r => (string)r["ID"]));
                }
            }
        }

        [Fact]
        public void PriorityPreferenceIsReadBackUnderADayFirstCulture()
        {
            // CurrentCulture belongs to the thread, so it is restored in finally to keep en-GB
            // from leaking into later tests.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                // en-GB reads dates day first. The stored date's day and month differ, so a
                // day/month swap anywhere in writing or reading would fail the first assert. The
                // value 1.5 checks that the fraction survives the round trip.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
                var preferences = CServiceLocator.GetInstance<Zenlelix.IdupeFinder.Domain.Application.IPriorityPreferenceProvider>();
                preferences.Update(new Zenlelix.IdupeFinder.Domain.Application.CPriorityPreference { Date = new System.DateTime(2026, 3, 4), Days = 1.5 });
                var read = preferences.GetItem();
                Assert.Equal(new System.DateTime(2026, 3, 4), read.Date);
                Assert.Equal(1.5, read.Days);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void DefaultFillsTheProfileFromTheImisDefaultsWithoutTheForeignCharacterFunction()
        {
            using (var dialogs = new Dialogs())
            {
                var (imerge, finder) = Open(dialogs);
                using (imerge)
                using (finder)
                {
                    Dialogs.Field<ToolStripMenuItem>(finder, "editToolStripMenuItem").PerformClick();
                    Dialogs.Field<Button>(finder, "buttonProfileDefault").PerformClick();

                    // Default fills a maximum of 500, the ID and FULL_NAME columns, and a
                    // case-folded last-plus-first formula with no foreign-character function
                    // wrapped around it.
                    Assert.Equal("500", Dialogs.Field<TextBox>(finder, "textBoxFindListMaximum").Text);
                    Assert.Equal("Name.ID,Name.FULL_NAME", Dialogs.Field<TextBox>(finder, "textBoxFindListFields").Text);
                    Assert.Equal("(UPPER(Name.LAST_NAME+Name.FIRST_NAME))", Dialogs.Field<TextBox>(finder, "textBoxDuplicateRecordCheckFormula").Text);

                    // After the parameter's ShortValue is set to NULL, the find-list maximum
                    // provider returns 0 rather than failing.
                    _db.Execute("UPDATE System_Params SET ShortValue = NULL WHERE ParameterName = 'Member_Control.FindListMaximum'");
                    Assert.Equal(0, CServiceLocator.GetInstance<Zenlelix.IdupeFinder.Domain.MemberControl.IFindListMaximumProvider>().GetItem());
                }
            }
        }

        [Fact]
        public void MergeInTheFinderMergesTheSelectedGroupThroughImerge()
        {
            AddName("631", "Moe", "Al");
            AddName("632", "Moe", "Al");
            using (var dialogs = new Dialogs())
            {
                var (imerge, finder) = Open(dialogs);
                using (imerge)
                using (finder)
                {
                    Find(finder, "Name.LAST_NAME+Name.FIRST_NAME");
                    var tree = Dialogs.Field<TreeView>(finder, "treeViewResults");
                    // A group node's Tag holds its match key, LAST_NAME followed by FIRST_NAME
                    // with no separator, which here is MoeAl.
                    var group = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => (string)n.Tag == "MoeAl");
                    tree.SelectedNode = group;
                    // Selecting the group picks 632 as the duplicate, so the merge goes from 632
                    // into 631.
                    Assert.Equal("632", Dialogs.Field<ComboBox>(finder, "comboBoxDuplicateId").SelectedValue);
                    Dialogs.Field<Button>(finder, "buttonMerge").PerformClick();

                    // The merge is recorded once in zenlelix_MergedRecords, and the merged group
                    // is greyed out in the tree.
                    Assert.Equal(1, _db.Scalar("SELECT COUNT(*) FROM zenlelix_MergedRecords WHERE DuplicateID = '632' AND MergeToID = '631'"));
                    Assert.Equal(System.Drawing.SystemColors.GrayText, group.ForeColor);
                }
            }
        }

        [Fact]
        public void ConnectionTimeoutIsAskedForAndKept()
        {
            using (var dialogs = new Dialogs())
            {
                var (imerge, finder) = Open(dialogs);
                using (imerge)
                using (finder)
                {
                    // Handler is offered each dialog window and returns false for any window it
                    // does not handle. For the timeout form it sets 45 seconds and presses OK.
                    dialogs.Handler = form =>
                    {
                        if (!(form is Zenlelix.IdupeFinder.Application.Forms.Dialogs.ConnectionTimeoutForm)) return false;
                        Dialogs.Field<NumericUpDown>(form, "numericUpDownTimeout").Value = 45;
                        Dialogs.Field<Button>(form, "buttonOk").PerformClick();
                        return true;
                    };
                    var menu = Dialogs.Field<ToolStripMenuItem>(finder, "connectionTimeoutToolStripMenuItem");
                    menu.PerformClick();
                    // The new value appears both in the menu text and in the stored user
                    // preference.
                    Assert.Equal("Connection Timeout: 45 seconds", menu.Text);
                    Assert.Equal(45, CServiceLocator.GetInstance<Zenlelix.IdupeFinder.Domain.Application.IUserPreferenceProvider>().GetItem().ConnectionTimeout);
                }
            }
        }

        [Fact]
        public void ProfileIsSavedChangedAndReadBack()
        {
            using (var dialogs = new Dialogs())
            using (StartUpTests.Open(_db, dialogs: dialogs))
            {
                // Only start-up is needed to reach the providers, so the finder window is not
                // opened here.
                var profiles = CServiceLocator.GetInstance<IProfileProvider>();
                var profile = new CProfile { Name = "Surname", Settings = new CSettings { FindListMaximum = 50, FindListFields = "Name.ID", DuplicateRecordCheckFormula = "Name.LAST_NAME", DuplicateRecordFilterFormula = "", CheckForForeignCharacters = "N" } };
                // Add returns the new sequence number. It must be stored on the profile before
                // Update, so that Update changes the right row.
                profile.SequenceNumber = profiles.Add(profile);
                ((CSettings)profile.Settings).DuplicateRecordCheckFormula = "Name.LAST_NAME+Name.ZIP";
                ((CSettings)profile.Settings).DuplicateRecordFilterFormula = null;
                // The changed check formula and a null filter formula are written back in one
                // Update.
                profiles.Update(profile);

                var saved = profiles.GetItem(profile.SequenceNumber);
                Assert.Equal("Surname", saved.Name);
                Assert.Equal("Name.LAST_NAME+Name.ZIP", saved.Settings.DuplicateRecordCheckFormula);
                Assert.Equal(50, saved.Settings.FindListMaximum);
                // GetList must include the saved profile alongside any others in the shared
                // database.
                Assert.Contains(profiles.GetList(), p => p.SequenceNumber == profile.SequenceNumber);
            }
        }

        [Fact]
        public void SaveAsKeepsTheSettingsAndSavesUnderTheTypedName()
        {
            using (var dialogs = new Dialogs())
            {
                var (imerge, finder) = Open(dialogs);
                using (imerge)
                using (finder)
                {
                    var check = Dialogs.Field<CheckBox>(finder, "checkBoxCheckForForeignCharacters");
                    var save = Dialogs.Field<Button>(finder, "buttonProfileSave");
                    // The box is checked before Save As to show that Save As keeps the current
                    // settings.
                    check.Checked = true;
                    // The button sits in the profile details panel, which a test does not unfold.
                    typeof(MainForm).GetMethod("buttonProfileSaveAs_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                                    .Invoke(finder, new object[] { Dialogs.Field<Button>(finder, "buttonProfileSaveAs"), System.EventArgs.Empty });
                    // After Save As the box is still checked, and Save stays disabled until a
                    // profile name is typed.
                    Assert.True(check.Checked);
                    Assert.False(save.Enabled);

                    Dialogs.Field<ComboBox>(finder, "comboBoxProfile").Text = "Copy with accents";
                    Assert.True(save.Enabled);
                    save.PerformClick();

                    // GetList finds the profile by name, and GetItem loads its full settings,
                    // where the checked box is stored as Y.
                    var saved = CServiceLocator.GetInstance<IProfileProvider>().GetList().Single(p => p.Name == "Copy with accents");
                    Assert.Equal("Y", CServiceLocator.GetInstance<IProfileProvider>().GetItem(saved.SequenceNumber).Settings.CheckForForeignCharacters);
                }
            }
        }

        [Fact]
        public void PurgeRemovesPairsWhoseRecordsAreGoneOrMarkedForDeletion()
        {
            // 612 is marked D, and 619 has no Name row at all.
            AddName("611", "Poe", "Edgar");
            AddName("612", "Poe", "Edgar", "D");
            AddName("613", "Poe", "Edgar");
            using (var dialogs = new Dialogs())
            using (StartUpTests.Open(_db, dialogs: dialogs))
            {
                var pairs = CServiceLocator.GetInstance<IExcludeDuplicatePairProvider>();
                pairs.Add(new CDuplicatePair { ContactId = "611", ReciprocalContactId = "619" });
                pairs.Add(new CDuplicatePair { ContactId = "611", ReciprocalContactId = "612" });
                pairs.Add(new CDuplicatePair { ContactId = "611", ReciprocalContactId = "613" });

                // With false, only the pair whose other record is missing (619) is listed, not the
                // pair with the record marked D.
                Assert.Equal(new[] { "619" }, pairs.GetListToPurge(false).Select(p => p.ReciprocalContactId));
                // With true, the purge also drops the pair with 612, leaving only the pair with
                // 613.
                pairs.Purge(true);
                Assert.Equal(new[] { "613" }, pairs.GetList().Where(p => p.ContactId == "611").Select(p => p.ReciprocalContactId));
            }
        }

        [Fact]
        public void ExportWritesTheRows()
        {
            // The value holds a comma and quotes. WriteFile quotes every field and doubles
            // embedded quotes, as the expected second line shows.
            var table = new DataTable();
            table.Columns.Add("ID");
            table.Columns.Add("LAST_FIRST");
            table.Rows.Add("601", "Doe, \"Jack\"");
            var file = Path.GetTempFileName();
            DataGridViewProvider.WriteFile(file, table);
            Assert.Equal(new[] { "\"ID\",\"LAST_FIRST\"", "\"601\",\"Doe, \"\"Jack\"\"\"" }, File.ReadAllLines(file));
            File.Delete(file);
        }

        [Fact]
        public void BatchListMergesThroughTheHandlerImergeSets()
        {
            AddName("621", "Loe", "Ann");
            AddName("622", "Loe", "Ann");
            AddName("623", "Loe", "Bob");
            // Dialogs answers OK and then No to the messages the batch raises.
            using (var dialogs = new Dialogs("OK", "No"))
            {
                var (imerge, finder) = Open(dialogs);
                using (imerge)
                using (finder)
                {
                    // The second pair names 623 on both sides. It is not merged and stays in the
                    // list, while the first pair is merged.
                    var batch = new List<IDuplicatePair>
                    {
                        new CDuplicatePair { ContactId = "622", ReciprocalContactId = "621" },
                        new CDuplicatePair { ContactId = "623", ReciprocalContactId = "623" }
                    };
                    using (var form = new BatchMergeForm(batch, finder, CServiceLocator.GetInstance<IRecordInfoProvider>()))
                    {
                        form.Show();
                        // IsOpened is read from the type, not from this form.
                        Assert.True(BatchMergeForm.IsOpened);
                        Dialogs.Field<Button>(form, "buttonMerge").PerformClick();

                        Assert.Equal(1, _db.Scalar("SELECT COUNT(*) FROM zenlelix_MergedRecords WHERE DuplicateID = '622' AND MergeToID = '621'"));
                        // The merged pair leaves both the list passed in and the grid, so one row
                        // remains.
                        Assert.Equal(new[] { "623" }, batch.Select(p => p.ContactId));
                        Assert.Equal(1, Dialogs.Field<DataGridView>(form, "dataGridViewBatch").Rows.Count);
                    }
                }
            }
        }
    }
}
