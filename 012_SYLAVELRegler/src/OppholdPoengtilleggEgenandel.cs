/*
 * Gives the configured own-contribution point supplement to one stay per patient and discharge
 * date. A stay qualifies only if it is PHV or TSB, has a grouping age below 9700, has no
 * department stays, and has a DRG service type that is non-empty and does not start with
 * "Feilgruppe". Qualifying stays are grouped by patient number and the date part of their
 * discharge time. In each group, the stay that sorts first by Id gets the supplement, and the
 * other stays' values are not touched.
 */
namespace SYLAVEL.Regler
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using SYLAVEL.Logg;
    using SYLAVEL.Model;
    using SYLAVEL.Model.Konfigurasjon;

    public class OppholdPoengtilleggEgenandel : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("{0480642F-3230-4E7D-80D5-914C362E73E3}");

        public string Beskrivelse => "Regel for beregning av poengtillegg for bortfall av egenandel";

        public DateTime GyldigFraDato => new DateTime(2025, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public OppholdPoengtilleggEgenandel() : base() { }

        public OppholdPoengtilleggEgenandel(int sekvensNummer) : base(sekvensNummer) { }

        /// <summary>
        /// For hver pasient og utdato gis poengtillegg for bortfall av egenandel til første grupperbare PHV/TSB-opphold uten avdelingsopphold
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Model.Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            // The supplement value is read from the user configuration's parameters, so every
            // favoured stay receives the same amount.
            Parametere parametere = konfigurasjon.Brukerkonfigurasjon.Parametere;

            // The key pairs a patient number with a discharge date. A stay with no discharge time
            // gets a null date, so all such stays of one patient fall into one group.
            var phvTsbGrupperbare = new Dictionary<(string id, DateTime? dato), List<Opphold>>();

            foreach (Opphold opphold in oppholdsListe)
            {
                if (opphold.ErPHVEllerTSB)
                {
                    if (opphold.DRGGrupperingAlder is < 9700 && opphold.AntallAvdelingsopphold == 0)
                    {
                        if (!string.IsNullOrEmpty(opphold.DRGBeregningResultat?.DRG?.DRGTjenestetype) && !opphold.DRGBeregningResultat.DRG.DRGTjenestetype.StartsWith("Feilgruppe"))
                        {
                            // Two stays of the same patient discharged at different times on the
                            // same day share a key, because only the Date part is used.
                            if (!phvTsbGrupperbare.ContainsKey((opphold.Pasient.Nr, opphold.UtDatoTid?.Date)))
                            {
                                phvTsbGrupperbare[(opphold.Pasient.Nr, opphold.UtDatoTid?.Date)] = new List<Opphold>();
                            }

                            phvTsbGrupperbare[(opphold.Pasient.Nr, opphold.UtDatoTid?.Date)].Add(opphold);
                        }
                    }
                }
            }

            foreach (var oppholdene in phvTsbGrupperbare.Values)
            {
                if (oppholdene.Count > 1)
                {
                    // Ordering by Id makes the choice independent of the order of oppholdsListe.
                    // For a group of two stays, only the one that sorts first by Id gets the
                    // supplement, and the other keeps whatever value it had.
                    Opphold tilgodeoppholdet = oppholdene.OrderBy(o => o.Id).FirstOrDefault();

                    if (tilgodeoppholdet != null)
                    {
                        tilgodeoppholdet.Poeng.PoengtilleggEgenandel = parametere.Egenandel_Poengtillegg.Value;
                    }
                }
                else if (oppholdene.Count == 1)
                {
                    Opphold tilgodeoppholdet = oppholdene.OrderBy(o => o.Id).FirstOrDefault();

                    if (tilgodeoppholdet != null)
                    {
                        tilgodeoppholdet.Poeng.PoengtilleggEgenandel = parametere.Egenandel_Poengtillegg.Value;
                    }
                }
            }
        }
    }
}
