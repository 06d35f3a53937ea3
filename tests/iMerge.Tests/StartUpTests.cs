/*
 * Checks how the main form's constructor behaves at start-up against the shared database from
 * SqlServerFixture. Open resets static connection settings and builds the form. The theory inserts
 * rows that should make start-up refuse. It then expects the form to be disposed and a dialog
 * message giving the reason. The fact seeds an old settings row and checks the tables, procedures,
 * version parameters and permissions the form's start-up leaves behind.
 */
using Xunit;
using Zenlelix.IdupeFinder.Application.Setup;

namespace iMerge.Tests
{
    public class StartUpTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture _db;

        public StartUpTests(SqlServerFixture db)
        {
            _db = db;
        }

        /// <summary>
        /// When no Dialogs is passed, a new one is created for the construction and disposed as
        /// soon as the constructor returns.
        /// </summary>
        internal static iMergeForm Open(SqlServerFixture db, string user = "MANAGER", Dialogs dialogs = null)
        {
            // These static fields keep their values between tests, so they are reset before every
            // form is built.
            iMergeInitialize._superConnectionString = "";
            Imerge.ConnectionString = db.ConnectionString;
            using (var answers = dialogs == null ? new Dialogs() : null)
                return new iMergeForm(db.ConnectionString, null, user, false);
        }

        [Theory]
        [InlineData("INSERT Users (UserId, LevelMembership) VALUES ('CLERK', 2)", "CLERK", "does not have the permissions")]
        [InlineData("INSERT System_Params (ParameterName, ShortValue) VALUES ('ZENLELIX.iMerge.Version', '99.0.0.0')", "MANAGER", "upgraded by iMerge 99.0.0.0")]
        public void StartUpRefusesAndClosesTheWindow(string setUp, string user, string reason)
        {
            _db.Execute(setUp);
            try
            {
                using (var dialogs = new Dialogs())
                using (var form = Open(_db, user, dialogs))
                {
                    // A form that is already disposed after construction shows that start-up
                    // refused to continue.
                    Assert.True(form.IsDisposed);
                    Assert.Contains(dialogs.Messages, m => m.Contains(reason));
                }
            }
            finally
            {
                // One fixture serves the whole class, so the version row is removed here, or later
                // tests would meet it too.
                _db.Execute("DELETE System_Params WHERE ParameterName = 'ZENLELIX.iMerge.Version'");
            }
        }

        [Fact]
        public void StartUpPreparesTheDatabase()
        {
            _db.Execute("INSERT Gen_Tables (TABLE_NAME, CODE, DESCRIPTION) VALUES ('CSICONFIG/IDUPEFINDER', 'PROFILE/1', 'Old settings')");
            using (var dialogs = new Dialogs("OK"))
            using (var form = Open(_db, dialogs: dialogs))
            {
                // On failure, the collected dialog messages become the assertion text.
                Assert.False(form.IsDisposed, string.Join("\n", dialogs.Messages));
                // COUNT(*) comes back as int; the pattern widens it to long, and any other type
                // gives -1, which fails the check.
                Assert.Equal(3L, _db.Scalar("SELECT COUNT(*) FROM sysobjects WHERE type = 'U' AND name IN ('zenlelix_AMM_AdditionalFields', 'zenlelix_MergedRecords', 'zenlelix_iMerge_DuplicateFinder')") is int n ? (long)n : -1);
                Assert.Equal("4.2.1.0", _db.Scalar("SELECT ShortValue FROM System_Params WHERE ParameterName = 'ZENLELIX.iMerge.zenlelix_sp_iMerge_UpdateTrans'"));
                Assert.Equal("4.1.23", _db.Scalar("SELECT ShortValue FROM System_Params WHERE ParameterName = 'ZENLELIX.iMerge.zenlelix_sp_MergeWebAccount'"));
                Assert.Equal("4.4.3.0", _db.Scalar("SELECT ShortValue FROM System_Params WHERE ParameterName = 'ZENLELIX.iMerge.zenlelix_sp_iMerge_UpdateCommunications'"));
                Assert.Equal(3, _db.Query("SELECT name FROM sys.procedures").Rows.Count);
                Assert.Equal(System.Windows.Forms.Application.ProductVersion, _db.Scalar("SELECT ShortValue FROM System_Params WHERE ParameterName = 'ZENLELIX.iMerge.Version'"));
                // The seeded Gen_Tables row should reappear here with its description intact.
                Assert.Equal("Old settings", _db.Scalar("SELECT DESCRIPTION FROM zenlelix_iMerge_DuplicateFinder WHERE CODE = 'PROFILE/1'"));
                // Gen_Tables should be left empty.
                Assert.Equal(0, _db.Scalar("SELECT COUNT(*) FROM Gen_Tables"));
                Assert.Equal(15, _db.Scalar("SELECT COUNT(*) FROM sys.database_permissions WHERE OBJECT_NAME(major_id) IN ('EventGuest','EventRegistrant','EventRegistrationAnswer')"));
            }
        }
    }
}
