/*
 * Decides for each stay whether its combination of health personnel and DRG qualifies for ISF
 * points, and writes the answer to Poeng.ErGyldigHelsepersonOgDRGForISF. A stay passes at the
 * first test it meets: it has department stays or is PHV/TSB, it has a health person whose
 * category is defined in UtførendeHelsepersonell_2023, or no combination is configured for its
 * DRG. Otherwise it passes only if one of its health persons matches the category of a configured
 * combination for that DRG.
 */
namespace SYLAVEL.Regler
{
    using System;
    using System.Linq;
    using SYLAVEL.Logg;
    using SYLAVEL.Model;
    using static SYLAVEL.Model.Enums;
    using SYLAVEL.Model.Konfigurasjon;

    /// <summary>
    /// Regel for å sjekke om et opphold har gyldig kombinasjon av helsepersonell og DRG for ISF-poeng
    /// </summary>
    public class OppholdErGyldigHelsepersonOgDRGForISF_2023 : RegelBase, IRegelOpphold
    {
        /// <inheritdoc />
        public Guid Id => new Guid("9B87EC46-2A0B-49CA-B39A-0A4A6C356B97");

        /// <inheritdoc />
        public string Beskrivelse => "Regel om gyldig kombinasjon av DRG og helsepersonell for ISF-poeng";

        /// <inheritdoc />
        public DateTime GyldigFraDato => new DateTime(2023, 1, 1);

        /// <inheritdoc />
        public DateTime GyldigTilDato => new DateTime(2023, 12, 31);

        /// <summary>
        /// Initierer en ny instans av klassen
        /// </summary>
        public OppholdErGyldigHelsepersonOgDRGForISF_2023()
        {
        }

        /// <summary>
        /// Initierer en ny instans av klassen.
        /// </summary>
        /// <param name="sekvensNummer">Rekkefølgen regelen skal kjøres i</param>
        public OppholdErGyldigHelsepersonOgDRGForISF_2023(int sekvensNummer)
            : base(sekvensNummer)
        {
        }

        /// <inheritdoc />
        public void Utfør(System.Collections.Generic.List<Episode> episoder, System.Collections.Generic.List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                if (opphold.AntallAvdelingsopphold > 0 || opphold.ErPHVEllerTSB)
                {
                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                    continue;
                }

                if (SjekkUtførendeHelsePerson(opphold))
                {
                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                    continue;
                }

                // Entries are selected by equality with the stay's DRG code, so every kept entry
                // has that code.
                var dagenesKombiInnslager =
                    konfigurasjon.Brukerkonfigurasjon.HelsepersonellOgDRGKombinasjonerListe.Where(
                        p => p.DRGKode == opphold.DRGBeregningResultat?.DRG.DRGKode).ToList();

                // Because of that filter, this test is true exactly when no entry was kept,
                // meaning no personnel restriction is configured for this DRG, and the stay is
                // accepted.
                if (dagenesKombiInnslager.All(p => p.DRGKode != opphold.DRGBeregningResultat.DRG.DRGKode))
                {
                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                    continue;
                }

                // The list is non-empty here, so the flag is always assigned: true as soon as any
                // combination's category matches a health person, otherwise false after the last
                // entry.
                foreach (var helsepersonellOgDRGKombinasjon in dagenesKombiInnslager)
                {
                    if (opphold.Helsepersoner.Any(p => p.UtførendeHelsepersonell == helsepersonellOgDRGKombinasjon.Helsepersonellkategori))
                    {
                        opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = true;
                        break;
                    }

                    opphold.Poeng.ErGyldigHelsepersonOgDRGForISF = false;
                }
            }
        }

        /// <summary>
        /// Sjekker om helsepersonen utfører helsehjelpen
        /// </summary>
        protected bool SjekkUtførendeHelsePerson(Opphold opphold)
        {
            bool harUtførendeHelsepersonell = false;
            // Returns true if any health person's value is defined in
            // UtførendeHelsepersonell_2023; an empty personnel list gives false, and the loop
            // checks every entry without stopping early.
            for (int i = 0; i < opphold.Helsepersoner.Count; i++)
            {
                if (Enum.IsDefined(typeof(UtførendeHelsepersonell_2023), opphold.Helsepersoner[i].UtførendeHelsepersonell))
                {
                    harUtførendeHelsepersonell = true;
                }
            }

            return harUtførendeHelsepersonell;
        }
    }
}
