/*
 * Collects DRG grouping results into an in-memory DataTable and passes it to the inherited
 * LagreTabell. There is one Lagre overload each for episode results, stays, special services and
 * service courses. Every overload builds the same table shape through
 * LagDRGBeregningResultatTabell and then fills it in one of two ways, chosen by
 * lagreDrgGrupperingStreng. When the flag is true, the passed collection is ignored and
 * DRGBeregningFilaksess fills the table from file for the matching file type. When it is false,
 * each item's DRGBeregningResultat becomes one row via the protected LeggTilDRGBeregningResultat;
 * each call times itself, logs, and disposes its table when the using block ends.
 */
using System.Data;
using SYLAVEL.Logg;
using SYLAVEL.Modell;
using SYLAVEL.Fil;
using SYLAVEL.Modell.Enums;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace SYLAVEL.DataAksess.Ado
{
    /// <summary>
    /// The only instance state is the injected logger, so each Lagre call creates, fills and
    /// disposes its own table and no rows carry over from one call to the next.
    /// </summary>
    [ExcludeFromCodeCoverage(Justification = "Inneholder logikk som må kjøre mot databasen for å kunne testes")]
    internal class DrgBeregningAdo : AdoBase
    {
        private readonly ISylavelLogger _logger;

        internal DrgBeregningAdo(ISylavelLogger logger) => _logger = logger;

        /// <summary>
        /// Episode overload. It is the only overload that also logs memory usage before saving; the
        /// others log memory only afterwards.
        /// </summary>
        internal void Lagre(IEnumerable<EpisodeResultat> resultater, bool lagreDrgGrupperingStreng)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Episode.DRGBeregningResultat");
            _logger.LogMemory("før lagring av tabell Episode.DRGBeregningResultat");

            using (DataTable tabell = LagDRGBeregningResultatTabell())
            {
                // When true, the resultater argument is never enumerated; rows come only from the
                // EpisodeResultat file.
                if (lagreDrgGrupperingStreng)
                {
                    // DRGBeregningResultatet ligger i filene. Vi henter det kun fra fil for hele episodelisten som sendes inn.
                    LeggTilDRGBeregningResultat(tabell, DrgBeregningFilaksessFiltype.EpisodeResultat);
                }
                else
                {
                    int lagreAv200 = 0;
                    foreach (EpisodeResultat resultat in resultater)
                    {
                        // A null DRGBeregningResultat adds no row, so episodes without a result
                        // are left out of the table without any log entry.
                        LeggTilDRGBeregningResultat(tabell, resultat.DRGBeregningResultat);

                        var verdi = lagreAv200++;
                        if (verdi == LagrePerRad)
                        {
                            LagreTabell(tabell);
                        }
                    }
                }

                // Saves the rows the table holds at this point. With an empty input and the flag
                // false, the table handed over has no rows.
                LagreTabell(tabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Episode.DRGBeregningResultat: " + stopwatch.Elapsed.ToString());
            _logger.LogMemory("etter lagring av tabell Episode.DRGBeregningResultat");
        }

        /// <summary>
        /// Stay overload. It follows the same two-path pattern as the episode overload but logs
        /// memory only after saving.
        /// </summary>
        internal void Lagre(IEnumerable<Opphold> oppholdsListe, bool lagreDrgGrupperingStreng)
        {
            var stopwatch = Stopwatch.StartNew();
            this._logger.Info("Lagrer tabell Opphold.DRGBeregningResultat");
            using (var tabell = this.LagDRGBeregningResultatTabell())
            {
                if (lagreDrgGrupperingStreng)
                {
                    // DRGBeregningResultatet ligger i filene. Vi henter det kun fra fil for hele oppholdslisten som sendes inn.
                    this.LeggTilDRGBeregningResultat(tabell, DrgBeregningFilaksessFiltype.OppholdResultat);
                }
                else
                {
                    // Only stays whose Episoder count is not exactly 1 contribute rows. For stays
                    // with 1, 2 and 0 episodes, only the second and third are written. Episoder
                    // must be non-null here, or reading Count throws.
                    foreach (Opphold opphold in oppholdsListe.Where(opphold => opphold.Episoder.Count != 1))
                    {
                        this.LeggTilDRGBeregningResultat(tabell, opphold.DRGBeregningResultat);
                    }
                }

                this.LagreTabell(tabell);
            }

            stopwatch.Stop();
            this._logger.Info("Lagringstid for Opphold.DRGBeregningResultat: " + stopwatch.Elapsed);
            // The nameof expressions produce the text Opphold.DRGBeregningResultat, the same form
            // the other overloads write as a literal.
            this._logger.LogMemory($"etter lagring av tabell {nameof(Opphold)}.{nameof(DRGBeregningResultat)}");
        }

        /// <summary>
        /// Special-service overload: every special service with a non-null result becomes one row,
        /// with no filtering.
        /// </summary>
        internal void Lagre(IEnumerable<Særtjeneste> særtjenester, bool lagreDrgGrupperingStreng)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Særtjeneste.DRGBeregningResultat");
            using (DataTable tabell = LagDRGBeregningResultatTabell())
            {
                if (lagreDrgGrupperingStreng)
                {
                    // DRGBeregningResultatet ligger i filene. Vi henter det kun fra fil for hele særtjenestelisten som sendes inn.
                    LeggTilDRGBeregningResultat(tabell, DrgBeregningFilaksessFiltype.SærtjenesteResultat);
                }
                else
                {
                    foreach (Særtjeneste særtjeneste in særtjenester)
                    {
                        LeggTilDRGBeregningResultat(tabell, særtjeneste.DRGBeregningResultat);
                    }
                }

                LagreTabell(tabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Særtjeneste.DRGBeregningResultat: " + stopwatch.Elapsed.ToString());
            _logger.LogMemory("etter lagring av tabell Særtjeneste.DRGBeregningResultat");
        }

        /// <summary>
        /// Service-course overload: same as the special-service overload, with every non-null
        /// result written.
        /// </summary>
        internal void Lagre(IEnumerable<Tjenesteforløp> tjenesteforløpListe, bool lagreDrgGrupperingStreng)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Tjenesteforløp.DRGBeregningResultat");
            using (DataTable tabell = LagDRGBeregningResultatTabell())
            {
                if (lagreDrgGrupperingStreng)
                {
                    // DRGBeregningResultatet ligger i filene. Vi henter det kun fra fil for hele tjenesteforløplisten som sendes inn.
                    LeggTilDRGBeregningResultat(tabell, DrgBeregningFilaksessFiltype.TjenesteforløpResultat);
                }
                else
                {
                    foreach (Tjenesteforløp tjenesteforløp in tjenesteforløpListe)
                    {
                        LeggTilDRGBeregningResultat(tabell, tjenesteforløp.DRGBeregningResultat);
                    }
                }

                LagreTabell(tabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Tjenesteforløp.DRGBeregningResultat: " + stopwatch.Elapsed.ToString());
            _logger.LogMemory("etter lagring av tabell Tjenesteforløp.DRGBeregningResultat");
        }

        /// <summary>
        /// Creates a new DRGBeregningFilaksess on each call and lets it append rows to tabell for
        /// the given file type. Every caller passes two arguments, so the third parameter is always
        /// the default true. The compiler picks this overload over the protected one because the
        /// second argument is a DrgBeregningFilaksessFiltype, not a DRGBeregningResultat.
        /// </summary>
        private void LeggTilDRGBeregningResultat(DataTable tabell, DrgBeregningFilaksessFiltype filtype, bool lagreDrgGrupperingStreng = true)
        {
            var drgBeregningFilaksess = new DRGBeregningFilaksess();
            drgBeregningFilaksess.HentDRGBeregningResultatFraFil(tabell, filtype, lagreDrgGrupperingStreng);
        }

        /// <summary>
        /// Defines the column names and types that both fill paths must match. Id is Int64; DRG_Id,
        /// STG_Id and TFG_Id are Int64 and allow DBNull; the three count and level columns are
        /// Int32 and reject DBNull; the rest are strings. Assigning a value that cannot be
        /// converted to a column's type throws at assignment.
        /// </summary>
        private System.Data.DataTable LagDRGBeregningResultatTabell()
        {
            var tabell = new DataTable("DRGBeregningResultat");

            var idKolonne = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(idKolonne);

            var drg_Id = new DataColumn("DRG_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(drg_Id);

            var grupperingsregel = new DataColumn("Grupperingsregel");
            grupperingsregel.DataType = Type.GetType("System.String");

            tabell.Columns.Add(grupperingsregel);

            var grupperingsstreng = new DataColumn("Grupperingsstreng");
            grupperingsstreng.DataType = Type.GetType("System.String");
            tabell.Columns.Add(grupperingsstreng);

            var returkode = new DataColumn("Returkode");
            returkode.DataType = Type.GetType("System.String");
            tabell.Columns.Add(returkode);

            var hoveddiagnosekategori = new DataColumn("Hoveddiagnosekategori");
            hoveddiagnosekategori.DataType = Type.GetType("System.String");
            tabell.Columns.Add(hoveddiagnosekategori);

            // With AllowDBNull false, assigning DBNull to CCNivå or to the two count columns below
            // throws, so every row must carry a number in all three.
            var ccNivå = new DataColumn("CCNivå") { DataType = Type.GetType("System.Int32"), AllowDBNull = false };
            tabell.Columns.Add(ccNivå);

            var antallDiagnoseegenskaper = new DataColumn("AntallDiagnoseegenskaper") { DataType = Type.GetType("System.Int32"), AllowDBNull = false };
            tabell.Columns.Add(antallDiagnoseegenskaper);

            var antallKomplikasjonsegenskaper = new DataColumn("AntallKomplikasjonsegenskaper") { DataType = Type.GetType("System.Int32"), AllowDBNull = false };
            tabell.Columns.Add(antallKomplikasjonsegenskaper);

            var sTG_Id = new DataColumn("STG_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(sTG_Id);

            var tFG_Id = new DataColumn("TFG_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(tFG_Id);

            var andreGrupperingsegenskaper = new DataColumn("AndreGrupperingsegenskaper");
            andreGrupperingsegenskaper.DataType = Type.GetType("System.String");

            tabell.Columns.Add(andreGrupperingsegenskaper);

            return tabell;
        }

        /// <summary>
        /// Maps one result to one row, and a null result adds nothing. A missing DRG, STG or TFG
        /// reference is written as DBNull in its id column. For example, a result whose DRG has Id
        /// 42 and whose STG is null gives DRG_Id 42 and STG_Id DBNull. The (object) cast lets ??
        /// combine a long with DBNull.Value.
        /// </summary>
        protected void LeggTilDRGBeregningResultat(DataTable tabell, DRGBeregningResultat? drgBeregningResultat)
        {
            if (drgBeregningResultat == null)
            {
                return;
            }

            var rad = tabell.NewRow();
            rad["Id"] = drgBeregningResultat.Id;
            rad["DRG_Id"] = drgBeregningResultat.DRG?.Id ?? (object)DBNull.Value;
            rad["Grupperingsregel"] = drgBeregningResultat.Grupperingsregel;
            rad["Grupperingsstreng"] = drgBeregningResultat.Grupperingsstreng;
            rad["Returkode"] = drgBeregningResultat.Returkode;
            rad["Hoveddiagnosekategori"] = drgBeregningResultat.Hoveddiagnosekategori;
            rad["CCNivå"] = drgBeregningResultat.CCNivå;
            rad["AntallDiagnoseegenskaper"] = drgBeregningResultat.AntallDiagnoseegenskaper;
            rad["AntallKomplikasjonsegenskaper"] = drgBeregningResultat.AntallKomplikasjonsegenskaper;
            rad["STG_Id"] = drgBeregningResultat.STG?.Id ?? (object)DBNull.Value;
            rad["TFG_Id"] = drgBeregningResultat.TFG?.Id ?? (object)DBNull.Value;
            rad["AndreGrupperingsegenskaper"] = drgBeregningResultat.AndreGrupperingsegenskaper;

            // NewRow only creates a detached row with the table's schema; the row becomes part of
            // the saved data only once it is added here.
            tabell.Rows.Add(rad);
        }
    }
}
