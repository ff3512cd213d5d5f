/*
 * Builds each tjenesteforløp's TFGGrupperingDiagnosekodeListe, an ordered list of code pairs, anew
 * on every run. The list starts with the triggering-event code and adds the main diagnosis
 * category plus an "HDG_" prefix code, taken from the triggering opphold or, when there is none,
 * from the triggering særtjeneste. It then walks the linked opphold and særtjenester in
 * Rangeringsverdi order, appending their DRG or STG codes and diagnosis pairs. Single codes are
 * stored with an empty Kode2, and each addition is checked against the pairs already in the list.
 */
using Newtonsoft.Json;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using Konfigurasjon = SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SYLAVEL.Regler
{
    public class TjenesteforløpOppbyggingAvDiagnosekodeliste : RegelBase, IRegelTjenesteForløp
    {
        public Guid Id => new Guid("6038ECFF-636A-4BB4-8F2C-A8DB0CAB9846");

        public string Beskrivelse => "Regel for oppbygging av DiagnosekodeListe for gruppering av Tjenesteforløp";

        public DateTime GyldigFraDato => new DateTime(2020, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public TjenesteforløpOppbyggingAvDiagnosekodeliste() : base()
        {

        }

        public TjenesteforløpOppbyggingAvDiagnosekodeliste(int sekvensNummer) : base(sekvensNummer)
        {

        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<Tjenesteforløp> tjenesteforløpListe, Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var tjenesteforløp in tjenesteforløpListe)
            {
                // Assigning a new list discards any earlier one, and the triggering-event code
                // always comes first.
                tjenesteforløp.TFGGrupperingDiagnosekodeListe = new List<DiagnosePar>()
                {
                    new DiagnosePar(tjenesteforløp.KodeUtløsendeHendelse, string.Empty)
                };

                // The triggering opphold takes precedence when both are set; the særtjeneste
                // branch below mirrors this one with the særtjeneste's DRG result.
                if (tjenesteforløp.UtløsendeOpphold != null)
                {
                    if (tjenesteforløp.UtløsendeOpphold.DRGBeregningResultat?.Hoveddiagnosekategori != null && !tjenesteforløp.TFGGrupperingDiagnosekodeListe.Exists(x => x.Kode1 == tjenesteforløp.UtløsendeOpphold.DRGBeregningResultat.Hoveddiagnosekategori && x.Kode2 == string.Empty))
                    {
                        tjenesteforløp.TFGGrupperingDiagnosekodeListe.Add
                            (
                            new DiagnosePar(tjenesteforløp.UtløsendeOpphold.DRGBeregningResultat.Hoveddiagnosekategori, string.Empty)
                            );
                    }

                    // Adds "HDG_" followed by the first two characters of the main diagnosis
                    // category, so a category "AB1" gives "HDG_AB". Substring(0, 2) needs a
                    // category at least two characters long.
                    if (!tjenesteforløp.TFGGrupperingDiagnosekodeListe.Exists(x => x.Kode1 == "HDG_" + tjenesteforløp.UtløsendeOpphold.DRGBeregningResultat?.Hoveddiagnosekategori?.Substring(0, 2) && x.Kode2 == string.Empty))
                    {
                        tjenesteforløp.TFGGrupperingDiagnosekodeListe.Add
                        (
                            new DiagnosePar("HDG_" + tjenesteforløp.UtløsendeOpphold.DRGBeregningResultat?.Hoveddiagnosekategori?.Substring(0, 2), string.Empty)
                        );
                    }
                }
                else if (tjenesteforløp.UtløsendeSærtjeneste != null)
                {
                    if (tjenesteforløp.UtløsendeSærtjeneste.DRGBeregningResultat?.Hoveddiagnosekategori != null && !tjenesteforløp.TFGGrupperingDiagnosekodeListe.Exists(x => x.Kode1 == tjenesteforløp.UtløsendeSærtjeneste.DRGBeregningResultat.Hoveddiagnosekategori && x.Kode2 == string.Empty))
                    {
                        tjenesteforløp.TFGGrupperingDiagnosekodeListe.Add
                            (
                            new DiagnosePar(tjenesteforløp.UtløsendeSærtjeneste.DRGBeregningResultat.Hoveddiagnosekategori, string.Empty)
                            );
                    }

                    if (!tjenesteforløp.TFGGrupperingDiagnosekodeListe.Exists(x => x.Kode1 == "HDG_" + tjenesteforløp.UtløsendeSærtjeneste.DRGBeregningResultat?.Hoveddiagnosekategori?.Substring(0, 2) && x.Kode2 == string.Empty))
                    {
                        tjenesteforløp.TFGGrupperingDiagnosekodeListe.Add
                        (
                            new DiagnosePar("HDG_" + tjenesteforløp.UtløsendeSærtjeneste.DRGBeregningResultat?.Hoveddiagnosekategori?.Substring(0, 2), string.Empty)
                        );
                    }
                }

                // Ascending Rangeringsverdi decides the order in which the linked events' codes
                // are appended. A coupling with an opphold always takes the opphold branch, even
                // if it also carries a særtjeneste.
                foreach (OppholdSærtjenesteTjenesteforløpKobling eventData in tjenesteforløp.OppholdSærtjenesteTjenesteforløpKoblinger.OrderBy(x => x.Rangeringsverdi))
                {
                    if (eventData.Opphold != null)
                    {
                        // An opphold without a DRG code adds nothing here, not even its diagnoses.
                        if (eventData.Opphold.DRGBeregningResultat?.DRG?.DRGKode != null)
                        {
                            if (!tjenesteforløp.TFGGrupperingDiagnosekodeListe.Exists(x => x.Kode1 == eventData.Opphold.DRGBeregningResultat.DRG.DRGKode && x.Kode2 == string.Empty))
                            {
                                tjenesteforløp.TFGGrupperingDiagnosekodeListe.Add
                                (
                                    new DiagnosePar(eventData.Opphold.DRGBeregningResultat.DRG.DRGKode, string.Empty)
                                );
                            }

                            // Diagnosis pairs are generated from the opphold's Tilstander using
                            // the configuration. Pairs whose Kode1 and Kode2 both match an entry
                            // already in the list are left out.
                            var d = new ListeMedDiagnosekodeverdier(konfigurasjon);
                            var listeMedDiagnosekodeverdier = d.Generer(eventData.Opphold.Tilstander, false);

                            tjenesteforløp.TFGGrupperingDiagnosekodeListe.AddRange(listeMedDiagnosekodeverdier.Where(nyttDiagnosePar => !tjenesteforløp.TFGGrupperingDiagnosekodeListe.Exists(y => y.Kode1 == nyttDiagnosePar.Kode1 && y.Kode2 == nyttDiagnosePar.Kode2)));
                        }
                    }
                    else if (eventData.Særtjeneste != null)
                    {
                        // A særtjeneste without STG skips its code but still goes on to the
                        // diagnosis step below.
                        if (eventData.Særtjeneste.STG != null && !tjenesteforløp.TFGGrupperingDiagnosekodeListe.Exists(x => x.Kode1 == eventData.Særtjeneste.STG.STGKode && x.Kode2 == string.Empty))
                        {
                            tjenesteforløp.TFGGrupperingDiagnosekodeListe.Add
                                (
                                 new DiagnosePar(eventData.Særtjeneste.STG.STGKode, string.Empty)
                                );
                        }

                        // Only the first TilstandsKoder entry whose (D, M) pair is not yet listed
                        // is added. Each særtjeneste therefore contributes at most one diagnosis
                        // pair, and none when all its pairs are present.
                        var tilstandsKode = eventData.Særtjeneste.TilstandsKoder.FirstOrDefault(x => !tjenesteforløp.TFGGrupperingDiagnosekodeListe.Exists(y => y.Kode1 == x.D && y.Kode2 == x.M));

                        if (tilstandsKode != null)
                        {
                            var diagnosePar = new DiagnosePar(tilstandsKode.D, tilstandsKode.M);

                            tjenesteforløp.TFGGrupperingDiagnosekodeListe.Add(diagnosePar);
                        }
                    }
                }
            }
        }
    }
}
