/*
 * Tests configuration reads: DataProviderFactory handing out a cached MySQL provider, the partner
 * settings and site preference rows, the sync date kept per sync type, and which contingents count
 * as the partner's for a performance. Parametrer resets PARAM_NORVEREX and SITE before the tests
 * that read them, because the database is shared across the collection.
 */
using System;
using System.Data;
using Norvatro.Norverex.DataProvider;
using Xunit;

namespace Norvatro.Tests.DataProvider
{
    /// <summary>
    /// The factory, the partner settings row, site preferences, the sync cursor and the
    /// contingent list the settings row gives to the performance queries.
    /// </summary>
    [Collection("DataProvider")]
    public class ParametrageTests
    {
        private readonly DataProviderFixture db;

        public ParametrageTests(DataProviderFixture fixture)
        {
            db = fixture;
        }

        private void Parametrer(int ctgNorverex, int ctgFnac)
        {
            // Deleting first leaves exactly one row in each table, so Rows[0] in the tests is this
            // row. The two contingent keys are chosen per test to match the seats' contingents.
            db.Exec("DELETE FROM PARAM_NORVEREX; DELETE FROM SITE; " +
                "INSERT INTO PARAM_NORVEREX (CLE_UTILISATEUR, USER_TRANSMISSION, URL_TRANSMISSION, TYPE_VENTE, CLE_CONTINGENT, CLE_CTG_INDIV, CLE_CONTINGENT_FNAC) " +
                "VALUES (12, 'box', 'http://127.0.0.1/de', -1, " + ctgNorverex + ", 0, " + ctgFnac + "); " +
                "INSERT INTO SITE (UTILISE_COMPTECLIENT, LIBERE_HC, LIMITE_RAPATRIEMENT) VALUES (1, 0, 50)");
        }

        [Fact]
        public void FactoryEtParametrage()
        {
            Parametrer(31, 32);
            // Initialise is called first with the fixture's database. The parameterless
            // GetDataProvider then returns the same instance on repeated calls, while calls with
            // two different strings return two distinct instances.
            DataProviderFactory.Initialise(db.ConnectionString, DataBaseType.MySQL);
            IDataProvider provider = DataProviderFactory.GetDataProvider();
            Assert.IsType<MySQLDataProvider>(provider);
            Assert.Same(provider, DataProviderFactory.GetDataProvider());
            Assert.NotSame(DataProviderFactory.GetDataProvider("a"), DataProviderFactory.GetDataProvider("b"));

            DataRow p = provider.getDefaultParametrageNorverex().Rows[0];
            Assert.Equal("box", p["USER_TRANSMISSION"]);
            Assert.Equal("-1", p["TYPE_VENTE"].ToString());
            DataRow site = provider.getPreferencesSites().Rows[0];
            Assert.Equal("1", site["UTILISE_COMPTECLIENT"].ToString());
            Assert.Equal(50, Convert.ToInt32(site["LIMITE_RAPATRIEMENT"]));
        }

        [Fact]
        public void CurseurDeSynchronisation()
        {
            MySQLDataProvider provider = new MySQLDataProvider(db.ConnectionString);
            db.Exec("DELETE FROM SYNCDATA");
            // With SYNCDATA empty, the provider returns a fixed default date instead of failing.
            // Each UpdateSyncDate overwrites the stored value for its type, and another type stays
            // at the default.
            Assert.Equal(new DateTime(1900, 1, 1), provider.GetLastSyncDate(SyncType.NorverexReceive));

            DateTime d1 = new DateTime(2026, 3, 4, 10, 11, 12);
            Assert.True(provider.UpdateSyncDate(SyncType.NorverexReceive, d1));
            Assert.Equal(d1, provider.GetLastSyncDate(SyncType.NorverexReceive));
            Assert.True(provider.UpdateSyncDate(SyncType.NorverexReceive, d1.AddDays(1)));
            Assert.Equal(d1.AddDays(1), provider.GetLastSyncDate(SyncType.NorverexReceive));
            Assert.Equal(new DateTime(1900, 1, 1), provider.GetLastSyncDate(SyncType.IMR_Rapatriement));
        }

        /// <summary>
        /// The Fnac contingent belongs to the partner's list on the web sales channel only.
        /// </summary>
        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 2)]
        public void ContingentsDuPartenaire(bool canalWeb, int attendus)
        {
            // Contingent 41 is the settings row's main key and 42 its second one. Both seats go to
            // status 7, and the second seat is moved to contingent 42.
            Parametrer(41, 42);
            Seance s = db.CreerSeance("CURDATE() + INTERVAL 3 DAY", 41, 2);
            db.Exec("UPDATE PLACE_REPRESENTATION SET STATUT_PLACE = 7 WHERE CLE_REPRESENTATION = " + s.Representation + ";" +
                "UPDATE PLACE_REPRESENTATION SET CLE_CONTINGENT = 42 WHERE CLE_PLACEREPRESENTATION = " + s.Places[1]);
            MySQLDataProvider provider = new MySQLDataProvider(db.ConnectionString);

            // Off the web channel only contingent 41 counts, giving one row; on the web channel 42
            // is added, giving two. After the second seat returns to status 0,
            // GetContingentATransmettre gives 0 rows off the web channel and 1 on it.
            DataTable transmis = provider.GetContingentTransmit(canalWeb, s.Representation.ToString());
            Assert.Equal(attendus, transmis.Rows.Count);
            db.Exec("UPDATE PLACE_REPRESENTATION SET STATUT_PLACE = 0 WHERE CLE_PLACEREPRESENTATION = " + s.Places[1]);
            Assert.Equal(attendus - 1, provider.GetContingentATransmettre(canalWeb, s.Representation.ToString()).Rows.Count);
        }
    }
}
