/*
 * Writes DRG grouping results as semicolon-separated lines to fixed CSV files in the SYLAVEL temp
 * folder, and reads them back. The data comes back either as DataTable rows or as an
 * Id-to-grouping-string map used to fill Grupperingsstreng on result objects. The per-type
 * subclasses each own a StreamWriter on one file and pass it to LagreDRGBeregningResultatTilFil.
 * The readers find those files only through the shared file names and HentTempMappe, so lines
 * still buffered in an open writer are not yet visible to them. The writer's column order fixes
 * the indexes both readers use: twelve fields, with Id at 0 and the grouping string at 3.
 */
using SYLAVEL.Modell.Enums;
using System.Data;
using SYLAVEL.Modell;

namespace SYLAVEL.Fil
{
    public class DRGBeregningFilaksess
    {
        /// <summary>
        /// These names are appended to the HentTempMappe path, which ends in a backslash, and the
        /// subclasses declare the same names for writing.
        /// </summary>
        private const string EpisodeFil = "Episode.csv";
        private const string OppholdFil = "Opphold.csv";
        private const string SærtjenesteFil = "Særtjeneste.csv";
        private const string TjenesteforløpFil = "Tjenesteforløp.csv";
        private const string SærtjenesteHReseptFil = "SærtjenesteHResept.csv";

        /// <summary>
        /// Writes one line of twelve fields, and a null result writes nothing. A missing DRG, STG
        /// or TFG leaves an empty field because string.Join treats null as an empty string. For
        /// example, an Id of 42 with no STG gives a line whose tenth field is empty between two
        /// semicolons.
        /// </summary>
        public void LagreDRGBeregningResultatTilFil(DRGBeregningResultat drgBeregningResultat, StreamWriter sw)
        {
            if (drgBeregningResultat == null)
            {
                return;
            }

            var linje = string.Join(";",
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

            sw.WriteLine(linje);
        }

        /// <summary>
        /// File.Delete does nothing when the file does not exist, so deleting twice is harmless.
        /// </summary>
        public void SlettDRGBeregningResultatFil(string filsti)
        {
            File.Delete(filsti);
        }

        /// <summary>
        /// Appends one DataRow per line of the type's file or files, so the table must already
        /// contain the twelve named columns. Empty DRG, STG or TFG fields are stored as DBNull
        /// rather than as empty strings, and Særtjeneste rows from both files end up in the same
        /// table.
        /// </summary>
        public void HentDRGBeregningResultatFraFil(DataTable tabell, DrgBeregningFilaksessFiltype filtype, bool lagreDrgGrupperingStreng = true)
        {
            string[] filnavnListe = new string[2]; // Særtjeneste har to filer som inneholder grupperingsstrenger

            switch (filtype)
            {
                case DrgBeregningFilaksessFiltype.Episode:
                    filnavnListe[0] = EpisodeFil;
                    break;
                case DrgBeregningFilaksessFiltype.Opphold:
                    filnavnListe[0] = OppholdFil;
                    break;
                case DrgBeregningFilaksessFiltype.Særtjeneste:
                    filnavnListe[0] = SærtjenesteFil;
                    filnavnListe[1] = SærtjenesteHReseptFil;
                    break;
                case DrgBeregningFilaksessFiltype.Tjenesteforløp:
                    filnavnListe[0] = TjenesteforløpFil;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(filtype), filtype, "Kan ikke hente grupperingstreng fra fil pga manglende filtype");
            }

            // For types with one file, the second slot stays null. The path then becomes the
            // folder itself, and File.Exists returns false for a directory, so that slot is
            // skipped.
            foreach (var filnavn in filnavnListe)
            {
                // When the flag is false, HentTempMappe only builds the path, so a folder that was
                // never created simply yields no files.
                string filsti = FilAksess.HentTempMappe(lagreDrgGrupperingStreng) + filnavn;
                if (File.Exists(filsti))
                {
                    using (StreamReader sr = File.OpenText(filsti))
                    {
                        string? linje;

                        // The written files have no header, so every line is treated as data.
                        while ((linje = sr.ReadLine()) != null)
                        {
                            string[] verdi = linje.Split(';');

                            DataRow row = tabell.NewRow();

                            row["Id"] = verdi[0];
                            row["DRG_Id"] = string.IsNullOrEmpty(verdi[1]) ? DBNull.Value : verdi[1];
                            row["Grupperingsregel"] = verdi[2];
                            row["Grupperingsstreng"] = verdi[3];
                            row["Returkode"] = verdi[4];
                            row["Hoveddiagnosekategori"] = verdi[5];
                            row["CCNivå"] = verdi[6];
                            row["AntallDiagnoseegenskaper"] = verdi[7];
                            row["AntallKomplikasjonsegenskaper"] = verdi[8];
                            row["STG_Id"] = string.IsNullOrEmpty(verdi[9]) ? DBNull.Value : verdi[9];
                            row["TFG_Id"] = string.IsNullOrEmpty(verdi[10]) ? DBNull.Value : verdi[10];
                            row["AndreGrupperingsegenskaper"] = verdi[11];

                            tabell.Rows.Add(row);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the grouping string of every episode whose Id is in the file, even when one
        /// is already set, unlike the other three fill methods.
        /// </summary>
        public void HentGrupperingsstrengFraEpisodeFil(Resultat resultat, bool lagreDrgGrupperingStreng = true)
        {
            var drgBeregningGrupperingslista = HentGrupperingstrengFraFil(DrgBeregningFilaksessFiltype.Episode, lagreDrgGrupperingStreng);

            foreach (var episodeResultat in resultat.EpisodeResultater)
            {
                if (episodeResultat.DRGBeregningResultat != null && drgBeregningGrupperingslista.ContainsKey(episodeResultat.DRGBeregningResultat.Id))
                {
                    episodeResultat.DRGBeregningResultat.Grupperingsstreng = drgBeregningGrupperingslista[episodeResultat.DRGBeregningResultat.Id];
                }
            }

        }

        /// <summary>
        /// Fills only results whose grouping string is still null or empty, so a value that is
        /// already present is kept.
        /// </summary>
        public void HentGrupperingsstrengFraOppholdsFil(Resultat resultat, bool lagreDrgGrupperingStreng = true)
        {
            var drgBeregningGrupperingslista = HentGrupperingstrengFraFil(DrgBeregningFilaksessFiltype.Opphold, lagreDrgGrupperingStreng);

            foreach (var opphold in resultat.OppholdListe)
            {
                if (opphold.DRGBeregningResultat != null && string.IsNullOrEmpty(opphold.DRGBeregningResultat.Grupperingsstreng) && drgBeregningGrupperingslista.ContainsKey(opphold.DRGBeregningResultat.Id))
                {
                    opphold.DRGBeregningResultat.Grupperingsstreng = drgBeregningGrupperingslista[opphold.DRGBeregningResultat.Id];
                }
            }
        }


        /// <summary>
        /// Looks up entries from both Særtjeneste files in one map, and also copies the string onto
        /// the Særtjeneste itself so both places hold the same value.
        /// </summary>
        public void HentGrupperingsstrengFraSærtjenesteFil(Resultat resultat, bool lagreDrgGrupperingStreng = true)
        {
            var drgBeregningGrupperingslista = HentGrupperingstrengFraFil(DrgBeregningFilaksessFiltype.Særtjeneste, lagreDrgGrupperingStreng);

            foreach (var særtjeneste in resultat.Særtjenester)
            {
                if (særtjeneste.DRGBeregningResultat != null && string.IsNullOrEmpty(særtjeneste.DRGBeregningResultat.Grupperingsstreng) && drgBeregningGrupperingslista.ContainsKey(særtjeneste.DRGBeregningResultat.Id))
                {
                    særtjeneste.DRGBeregningResultat.Grupperingsstreng = drgBeregningGrupperingslista[særtjeneste.DRGBeregningResultat.Id];
                    særtjeneste.Grupperingsstreng = særtjeneste.DRGBeregningResultat.Grupperingsstreng;
                }
            }

        }

        /// <summary>
        /// Uses the same fill-only-if-empty rule, and also copies the string onto the
        /// Tjenesteforløp.
        /// </summary>
        public void HentGrupperingsstrengFraTjenesteforløpFil(Resultat resultat, bool lagreDrgGrupperingStreng = true)
        {
            var drgBeregningGrupperingslista = HentGrupperingstrengFraFil(DrgBeregningFilaksessFiltype.Tjenesteforløp, lagreDrgGrupperingStreng);

            foreach (var tjenesteforløp in resultat.TjenesteforløpListe)
            {
                if (tjenesteforløp.DRGBeregningResultat != null && string.IsNullOrEmpty(tjenesteforløp.DRGBeregningResultat.Grupperingsstreng) && drgBeregningGrupperingslista.ContainsKey(tjenesteforløp.DRGBeregningResultat.Id))
                {
                    tjenesteforløp.DRGBeregningResultat.Grupperingsstreng = drgBeregningGrupperingslista[tjenesteforløp.DRGBeregningResultat.Id];
                    tjenesteforløp.Grupperingsstreng = tjenesteforløp.DRGBeregningResultat.Grupperingsstreng;
                }
            }

        }

        /// <summary>
        /// Retunerer Dictionary med DRGBeregningResultattabellid => grupperingstreng
        /// </summary>
        private Dictionary<long, string> HentGrupperingstrengFraFil(DrgBeregningFilaksessFiltype filtype, bool lagreDrgGrupperingStreng = true)
        {
            string[] filnavnListe = new string[2]; // Særtjeneste har to filer som inneholder grupperingsstrenger

            switch (filtype)
            {
                case DrgBeregningFilaksessFiltype.Episode:
                    filnavnListe[0] = EpisodeFil;
                    break;
                case DrgBeregningFilaksessFiltype.Opphold:
                    filnavnListe[0] = OppholdFil;
                    break;
                case DrgBeregningFilaksessFiltype.Særtjeneste:
                    filnavnListe[0] = SærtjenesteFil;
                    filnavnListe[1] = SærtjenesteHReseptFil;
                    break;
                case DrgBeregningFilaksessFiltype.Tjenesteforløp:
                    filnavnListe[0] = TjenesteforløpFil;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(filtype), filtype, "Kan ikke hente grupperingstreng fra fil pga manglende filtype");
            }

            // Keys come from the Id column and values from the fourth column, so a line starting
            // "7;12;R1;ABC" maps 7 to "ABC". Add throws ArgumentException when an Id appears
            // twice, including across the two Særtjeneste files, and int.Parse throws
            // FormatException on a non-numeric Id.
            var  returverdi = new Dictionary<long, string>();

            foreach (var filnavn in filnavnListe)
            {
                string filsti = FilAksess.HentTempMappe(lagreDrgGrupperingStreng) + filnavn;
                if (File.Exists(filsti))
                {
                    foreach (var line in File.ReadAllLines(filsti))
                    {
                        string[] verdi = line.Split(';');

                        int drgBeregningTabellId =  int.Parse(verdi[0]);
                        string drgBeregningGrupperingsstreng = verdi[3];

                        returverdi.Add(drgBeregningTabellId, drgBeregningGrupperingsstreng);
                    }
                }

            }

            return returverdi;
        }

    }
}
