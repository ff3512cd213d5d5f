/*
 * Decides, for each episode, whether it may create a særtjeneste, using the user-configured
 * episode-selection conditions. Every episode is first reset to false. It is set to true only when
 * the condition for its kind exists and has both ErDominantForOppholdsbeskrivelse and
 * ErGyldigForOppholdskonstruksjon set: condition number 2 for PHV or TSB episodes, number 6 for
 * all others. The result is written onto each episode's Resultat rather than returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class EpisodeErGyldigForOpprettelseAvSærtjeneste : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("8FC0FD1A-0889-4605-98A2-00EBA10097B1");
        public string Beskrivelse => "Regel for evaluering av om når Episode skal kunne opprette en særtjeneste";
        public DateTime GyldigFraDato => new DateTime(2022, 1, 1);
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);
        public EpisodeErGyldigForOpprettelseAvSærtjeneste() : base() { }
        public EpisodeErGyldigForOpprettelseAvSærtjeneste(int sekvensNummer) : base(sekvensNummer) { }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, SYLAVEL.Model.Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            // An empty list leaves every episode at false. The lookups below take the first entry
            // with a given VilkårNr, so any later entries with the same number are ignored.
            List<EpisodeseleksjonVilkår> vilkårListe = konfigurasjon.Brukerkonfigurasjon.EpisodeseleksjonVilkårListe;

            // Because of the reset below, a rerun over the same episodes never keeps an earlier
            // true value.
            foreach (Episode episode in episoder)
            {
                // Alltid start med at Eposoden ikke skal få opprette en særtjeneste
                episode.Resultat.ErGyldigForOpprettelseAvSærtjeneste = false;

                //Hvis episoden skulle få opprette særtjenester:
                if (vilkårListe.Count > 0)
                {
                    //For HjemmebasertBehandling
                    if (episode.Resultat.ErPHVEllerTSB)
                    {
                        //Vilkår for HjemmebehandlingVilkår = 2
                        EpisodeseleksjonVilkår hjemmebehandling = vilkårListe.FirstOrDefault(p => p.VilkårNr == 2);
                        // Both flags must be true. A missing condition 2, or one with either flag
                        // false, leaves the episode at false.
                        if (hjemmebehandling != null && hjemmebehandling.ErDominantForOppholdsbeskrivelse && hjemmebehandling.ErGyldigForOppholdskonstruksjon)
                        {
                            episode.Resultat.ErGyldigForOpprettelseAvSærtjeneste = true;
                        }
                    }

                    // For sykehusinterntransport
                    if (!episode.Resultat.ErPHVEllerTSB)
                    {
                        //Vilkår for SykehusintertransportVilkår = 6
                        EpisodeseleksjonVilkår interntransport = vilkårListe.FirstOrDefault(p => p.VilkårNr == 6);
                        // Only reached when the PHV/TSB branch was skipped, so each episode is
                        // tested against exactly one of the two conditions.
                        if (interntransport != null && interntransport.ErDominantForOppholdsbeskrivelse && interntransport.ErGyldigForOppholdskonstruksjon)
                        {
                            episode.Resultat.ErGyldigForOpprettelseAvSærtjeneste = true;
                        }
                    }
                }
            }
        }
    }
}
