/*
 * Writes DRG grouping results as semicolon-separated lines to CSV files in the temp folder and
 * reads them back. The data is read either as rows into a DataTable or as an Id-to-grouping-string
 * map. That map is copied onto the results of episodes, stays, special services and service
 * courses. The writer and both readers share one field order of twelve columns, with the Id in
 * field 0 and the grouping string in field 3. The Særtjeneste type reads two files into the same
 * target, and any file that does not exist is skipped, so reading before any writing gives an
 * empty table or leaves the results unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Håndterer DRG-beregning filaksess
    /// </summary>
    public class DRGBeregningFilaksess
    {
        /// <summary>
        /// These are file names only; each reader appends one directly to the path returned by
        /// FilAksess.HentTempMappe().
        /// </summary>
        private const string EpisodeFil = "Episode.csv";
        private const string OppholdFil = "Opphold.csv";
        private const string SærtjenesteFil = "Særtjeneste.csv";
        private const string TjenesteforløpFil = "Tjenesteforløp.csv";
        private const string SærtjenesteHReseptFil = "SærtjenesteHResept.csv";

        // CSharpier-ignore-start
        /// <summary>
        /// Lagrer resultatet fra DRG-beregning til fil.
        /// </summary>
        /// <param name="drgBeregningResultat">DRG-beregning resultatet.</param>
        /// <param name="sw">StreamWrtiter objektet som skriver til temp-mappe</param>
        public void LagreDRGBeregningResultatTilFil(DRGBeregningResultat drgBeregningResultat, StreamWriter sw)
        {
            // A null result writes nothing, so no empty line reaches the file for the readers to
            // split.
            if (drgBeregningResultat == null)
            {
                return;
            }

            // The field order here must match the indexes used in HentDRGBeregningResultatFraFil
            // and HentGrupperingstrengFraFil. A null DRG, STG or TFG gives an empty field: a
            // result with Id 42 and no DRG starts "42;;", which the table reader turns back into
            // DBNull for DRG_Id.
            var drgBeregningResultatString = string.Join(
                ";",
                drgBeregningResultat.Id,
                drgBeregningResultat.DRG?.Id,
                drgBeregningResultat.Grupperingsregel,
                drgBeregningResultat.Grupperingsstreng,
                drgBeregningResultat.Returkode,
                drgBeregningResultat.Hoveddiagnosekategori,
                drgBeregningResultat.CCNivå,
                drgBeregningResultat.AntallDiagnoseegenskaper,
                drgBeregningResultat.AntallKomplikasjonsegenskaper,
                drgBeregningResultat.STG?.Id,
                drgBeregningResultat.TFG?.Id,
                drgBeregningResultat.AndreGrupperingsegenskaper);

            // Each result goes on its own line; the caller owns the writer and decides which file
            // it points at.
            sw.WriteLine(drgBeregningResultatString);
        }
        // CSharpier-ignore-end

        /// <summary>
        /// Sletter DRG-beregning filene.
        /// </summary>
        /// <param name="filsti">Filstien.</param>
        public void SlettDRGBeregningResultatFil(string filsti)
        {
            // File.Delete does not throw when the file is absent, but it does throw when the
            // directory part of the path does not exist.
            File.Delete(filsti);
        }

        // CSharpier-ignore-start
        /// <summary>
        /// Henter og legger DRG-beregning og grupperingsdata fra fil inn i tabell
        /// </summary>
        /// <param name="tabell">Tabellen</param>
        /// <param name="filtype">filtype som skal hentes</param>
        public void HentDRGBeregningResultatFraFil(DataTable tabell, DrgBeregningFilaksessFiltype filtype)
        {
            List<string> filer = new List<string>();

            // This is the same filetype-to-files mapping as in HentGrupperingstrengFraFil; a
            // Særtjeneste read takes rows from the Særtjeneste file and then the
            // SærtjenesteHResept file into one table.
            switch (filtype)
            {
                case DrgBeregningFilaksessFiltype.Episode:
                    filer.Add(EpisodeFil);
                    break;
                case DrgBeregningFilaksessFiltype.Opphold:
                    filer.Add(OppholdFil);
                    break;
                case DrgBeregningFilaksessFiltype.Særtjeneste:
                    filer.Add(SærtjenesteFil);
                    filer.Add(SærtjenesteHReseptFil);
                    break;
                case DrgBeregningFilaksessFiltype.Tjenesteforløp:
                    filer.Add(TjenesteforløpFil);
                    break;
                default:
                    // Any filtype outside the four handled values throws before any file is
                    // opened.
                    throw new ArgumentOutOfRangeException(nameof(filtype), filtype,
                        "Kan ikke hente grupperingstreng fra fil pga manglende filtype");
            }

            foreach (var fil in filer)
            {
                var filsti = FilAksess.HentTempMappe() + fil;

                // A file that does not exist is skipped, leaving the table unchanged for that
                // file.
                if (File.Exists(filsti))
                {
                    using (StreamReader sr = File.OpenText(filsti))
                    {
                        string liste;
                        while ((liste = sr.ReadLine()) != null)
                        {
                            // Each line must hold at least twelve fields; a shorter line throws
                            // IndexOutOfRangeException and stops the read, with the rows added so
                            // far left in the table.
                            var felt = liste.Split(';');
                            // The table must already have columns with exactly these names, or the
                            // row indexer throws.
                            DataRow rad = tabell.NewRow();
                            rad["Id"] = felt[0];
                            // Only the three Id references become DBNull when empty; other empty
                            // fields are stored as empty strings, and conversion to the column
                            // types is left to the DataTable.
                            rad["DRG_Id"] = string.IsNullOrEmpty(felt[1]) ? (object)DBNull.Value : felt[1];
                            rad["Grupperingsregel"] = felt[2];
                            rad["Grupperingsstreng"] = felt[3];
                            rad["Returkode"] = felt[4];
                            rad["Hoveddiagnosekategori"] = felt[5];
                            rad["CCNivå"] = felt[6];
                            rad["AntallDiagnoseegenskaper"] = felt[7];
                            rad["AntallKomplikasjonsegenskaper"] = felt[8];
                            rad["STG_Id"] = string.IsNullOrEmpty(felt[9]) ? (object)DBNull.Value : felt[9];
                            rad["TFG_Id"] = string.IsNullOrEmpty(felt[10]) ? (object)DBNull.Value : felt[10];
                            rad["AndreGrupperingsegenskaper"] = felt[11];

                            tabell.Rows.Add(rad);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Henter grupperingsstreng fra Episodenivåfil
        /// </summary>
        /// <param name="resultat">Resultatobjektet som skal benyttes</param>
        public void HentGrupperingsstrengFraEpisodeFil(Resultat resultat)
        {
            var grupperingstrengFraFil = HentGrupperingstrengFraFil(DrgBeregningFilaksessFiltype.Episode);

            foreach (var episodeResultat in resultat.EpisodeResultater)
            {
                // Unlike the other three methods, this one overwrites any grouping string already
                // set on the episode result.
                if (episodeResultat.DRGBeregningResultat != null && grupperingstrengFraFil.ContainsKey(episodeResultat.DRGBeregningResultat.Id))
                {
                    episodeResultat.DRGBeregningResultat.Grupperingsstreng = grupperingstrengFraFil[episodeResultat.DRGBeregningResultat.Id];
                }
            }
        }

        /// <summary>
        /// Henter grupperingsstreng fra Oppholdsnivåfil
        /// </summary>
        /// <param name="resultat">Resultatobjektet som skal benyttes</param>
        public void HentGrupperingsstrengFraOppholdsFil(Resultat resultat)
        {
            var grupperingstrengFraFil = HentGrupperingstrengFraFil(DrgBeregningFilaksessFiltype.Opphold);

            foreach (var opphold in resultat.OppholdListe)
            {
                // Only results with an empty grouping string are filled, so a value that is
                // already set is kept.
                if (opphold.DRGBeregningResultat != null && string.IsNullOrEmpty(opphold.DRGBeregningResultat.Grupperingsstreng) && grupperingstrengFraFil.ContainsKey(opphold.DRGBeregningResultat.Id))
                {
                    opphold.DRGBeregningResultat.Grupperingsstreng = grupperingstrengFraFil[opphold.DRGBeregningResultat.Id];
                }
            }
        }

        /// <summary>
        /// Henter grupperingsstreng fra Særtjenestenivåfil
        /// </summary>
        /// <param name="resultat">Resultatobjektet som skal benyttes</param>
        public void HentGrupperingsstrengFraSærtjenesteFil(Resultat resultat)
        {
            var grupperingstrengFraFil = HentGrupperingstrengFraFil(DrgBeregningFilaksessFiltype.Særtjeneste);

            foreach (var særtjeneste in resultat.Særtjenester)
            {
                if (særtjeneste.DRGBeregningResultat != null && string.IsNullOrEmpty(særtjeneste.DRGBeregningResultat.Grupperingsstreng) && grupperingstrengFraFil.ContainsKey(særtjeneste.DRGBeregningResultat.Id))
                {
                    særtjeneste.DRGBeregningResultat.Grupperingsstreng = grupperingstrengFraFil[særtjeneste.DRGBeregningResultat.Id];
                    // The string is also copied onto the Særtjeneste itself, so both hold the same
                    // value.
                    særtjeneste.Grupperingsstreng = særtjeneste.DRGBeregningResultat.Grupperingsstreng;
                }
            }
        }

        /// <summary>
        /// Henter grupperingsstreng fra tjenesteforløpnivåfil
        /// </summary>
        /// <param name="resultat">Resultatobjektet som skal benyttes</param>
        public void HentGrupperingsstrengFraTjenesteforløpFil(Resultat resultat)
        {
            var grupperingstrengFraFil = HentGrupperingstrengFraFil(DrgBeregningFilaksessFiltype.Tjenesteforløp);

            foreach (var tjenesteforløp in resultat.TjenesteforløpListe)
            {
                if (tjenesteforløp.DRGBeregningResultat != null && string.IsNullOrEmpty(tjenesteforløp.DRGBeregningResultat.Grupperingsstreng) && grupperingstrengFraFil.ContainsKey(tjenesteforløp.DRGBeregningResultat.Id))
                {
                    tjenesteforløp.DRGBeregningResultat.Grupperingsstreng = grupperingstrengFraFil[tjenesteforløp.DRGBeregningResultat.Id];
                    // The string is also copied onto the Tjenesteforløp itself, as is done for
                    // Særtjeneste.
                    tjenesteforløp.Grupperingsstreng = tjenesteforløp.DRGBeregningResultat.Grupperingsstreng;
                }
            }
        }

        // CSharpier-ignore-end

        /// <summary>
        /// Henter grupperingsstreng fra fil.
        /// </summary>
        /// <param name="filtype">Filtype som skal hentes</param>
        /// <returns>Ordbok med grupperingsstreng og idene til de dataene som gruppereren skal kjøres på.</returns>
        private Dictionary<long, string> HentGrupperingstrengFraFil(DrgBeregningFilaksessFiltype filtype)
        {
            List<string> filer = new List<string>();

            switch (filtype)
            {
                case DrgBeregningFilaksessFiltype.Episode:
                    filer.Add(EpisodeFil);
                    break;
                case DrgBeregningFilaksessFiltype.Opphold:
                    filer.Add(OppholdFil);
                    break;
                case DrgBeregningFilaksessFiltype.Særtjeneste:
                    filer.Add(SærtjenesteFil);
                    filer.Add(SærtjenesteHReseptFil);
                    break;
                case DrgBeregningFilaksessFiltype.Tjenesteforløp:
                    filer.Add(TjenesteforløpFil);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(filtype), filtype, "Kan ikke hente grupperingstreng fra fil pga manglende filtype");
            }

            // One dictionary collects the lines from every file in the list, so the Særtjeneste
            // case merges both of its files into one map.
            Dictionary<long, string> grupperingstrengFraFil = new Dictionary<long, string>();

            // Legge til fra flere filer
            foreach (var fil in filer)
            {
                var filsti = FilAksess.HentTempMappe() + fil;

                if (File.Exists(filsti))
                {
                    // ReadAllLines loads the whole file at once, unlike the line-by-line read in
                    // HentDRGBeregningResultatFraFil.
                    var linjer = File.ReadAllLines(filsti);

                    foreach (var linje in linjer)
                    {
                        var felt = linje.Split(';');

                        // The Id is parsed as an int and widened to the long key, so a non-numeric
                        // Id throws FormatException and one beyond int range throws
                        // OverflowException.
                        var idStreng = int.Parse(felt[0]);
                        var grupperingsstreng = felt[3];

                        // Add throws ArgumentException on a repeated Id, including an Id that
                        // appears in both Særtjeneste files.
                        grupperingstrengFraFil.Add(idStreng, grupperingsstreng);
                    }
                }
            }

            return grupperingstrengFraFil;
        }
    }
}
