/*
 * Tests creating and finding customers through MySQLDataProvider and copying a customer onto a
 * booking. The constructor runs getListePaysCiviliteNorverex before each test, and the tests then
 * check that the civility and country keys passed as strings come back as a civility label and a
 * country name. One test covers a customer created in CLIENT. The other covers a partner customer
 * written twice to CLIENT_NORVEREX, where the second write replaces the first.
 */
using System;
using System.Data;
using Norvatro.Norverex.DataProvider;
using Xunit;

namespace Norvatro.Tests.DataProvider
{
    /// <summary>
    /// A partner's customer created in CLIENT and CLIENT_NORVEREX, found again and copied onto a
    /// booking; the partner's civility and country keys go through the shipped lists.
    /// </summary>
    [Collection("DataProvider")]
    public class ClientTests
    {
        private readonly DataProviderFixture db;
        private readonly MySQLDataProvider provider;

        public ClientTests(DataProviderFixture fixture)
        {
            db = fixture;
            provider = new MySQLDataProvider(db.ConnectionString);
            provider.getListePaysCiviliteNorverex();
        }

        [Fact]
        public void ClientCreeEtRetrouve()
        {
            // The two flags true and false read back as -1 and 0 in ECRIRE_PERSO and EMAILING. The
            // last three string arguments are checked through the civility and country keys found
            // below.
            string cle = provider.CreationFicheClient("Lefèvre", "Hélène", "0102", "", "0611", "3 rue d'Alsace", "", "", "", "", "67000", "Strasbourg",
                "", "h.lefevre@example.org", 5, "", true, false, new DateTime(1980, 5, 6), "1", "7", "1");
            // A non-empty key means the customer row was created.
            Assert.NotEqual(string.Empty, cle);

            // The search uses the name and first name without their accents and still finds the
            // accented record.
            DataTable trouves = provider.FindPersonneFromEmailNomPrenomWeb("h.lefevre@example.org", "Lefevre", "Helene", "", "");
            DataRow c = trouves.Rows[0];
            Assert.Equal(cle, c["CLE_CLIENT"].ToString());
            Assert.Equal(db.Scalar("SELECT CLE_CIVILITE FROM CIVILITE WHERE LIBELLE_CIVILITE = 'Madame'").ToString(), c["CLE_CIVILITE"].ToString());
            Assert.Equal(db.Scalar("SELECT CLE_PAYS FROM PAYS WHERE NOM_PAYS = 'FRANCE'").ToString(), c["CLE_PAYS"].ToString());
            Assert.Equal(new DateTime(1980, 5, 6), Convert.ToDateTime(c["DATE_NAISSANCE"]));
            Assert.Equal("-1|0", db.Scalar("SELECT CONCAT(ECRIRE_PERSO, '|', EMAILING) FROM CLIENT WHERE CLE_CLIENT = " + cle));
            Assert.Equal(cle, provider.FindPersonneFromNomWeb("Lefevre").Rows[0]["CLE_CLIENT"].ToString());
            Assert.True(provider.MajClient(cle, "4 place Kleber", "67000", "Strasbourg", "", new DateTime(1980, 5, 6), "", "0622", "0102"));

            int resa = db.Insert("INSERT INTO RESERVATION (CLE_REPRESENTATION, STATUT_RESA) VALUES (0, 'P')");
            // With true, MajClientReservation copies the customer's name, the address just
            // updated, the country name and the new mobile onto a bare booking row. A customer key
            // of 0 makes it return false.
            Assert.True(provider.MajClientReservation(resa, Convert.ToInt64(cle), true));
            Assert.Equal("Lefevre Helene|4 place Kleber|FRANCE|0622", db.Scalar("SELECT CONCAT(NOM_RESERVATION, '|', ADRESSE_RESERVATION, '|', PAYS, '|', TEL_PORTABLE) FROM RESERVATION WHERE CLE_RESERVATION = " + resa));
            Assert.False(provider.MajClientReservation(resa, 0, true));
        }

        [Fact]
        public void ClientPartenaireRemplaceEtCopie()
        {
            // The same partner key 9001 is written twice with a different mobile and last
            // argument. One row remains, holding the second mobile, civility Mademoiselle and an
            // empty PAYS.
            provider.CreationClientWeb("9001", "Roux", "Anne", "", "", "0633", "1 rue Haute", "Bat B", "", "", "75001", "Paris", "", "a.roux@example.org",
                new DateTime(1990, 1, 2), "1", "6", "3");
            provider.CreationClientWeb("9001", "Roux", "Anne", "", "", "0644", "1 rue Haute", "Bat B", "", "", "75001", "Paris", "", "a.roux@example.org",
                new DateTime(1990, 1, 2), "1", "6", "99");
            Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM CLIENT_NORVEREX WHERE CLE_CLIENT = 9001")));
            Assert.Equal("Mademoiselle|0644|", db.Scalar("SELECT CONCAT(CIV, '|', TELMOB, '|', PAYS) FROM CLIENT_NORVEREX WHERE CLE_CLIENT = 9001"));

            int resa = db.Insert("INSERT INTO RESERVATION (CLE_REPRESENTATION, STATUT_RESA) VALUES (0, 'P')");
            // With false, key 9001 is found, and in this test it exists only in CLIENT_NORVEREX.
            // The two address lines are joined with CRLF in ADRESSE_RESERVATION.
            Assert.True(provider.MajClientReservation(resa, 9001, false));
            Assert.Equal("Roux Anne|1 rue Haute\r\nBat B", db.Scalar("SELECT CONCAT(NOM_RESERVATION, '|', ADRESSE_RESERVATION) FROM RESERVATION WHERE CLE_RESERVATION = " + resa));
        }
    }
}
