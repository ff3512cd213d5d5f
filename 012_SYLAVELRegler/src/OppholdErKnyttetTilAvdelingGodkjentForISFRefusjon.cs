/*
 * Copies, for each stay, whether its main episode was performed by a department approved for ISF
 * refund into ErUtførtAvISFGodkjentAvdeling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Logg;

namespace SYLAVEL.Regler
{
    public class OppholdErKnyttetTilAvdelingGodkjentForISFRefusjon : RegelBase, IRegelOpphold
    {
        public Guid Id => new Guid("BE7E046A-83A8-438A-9851-2B40913A4CFF");

        public string Beskrivelse => "Regel for evaluering av om Oppholdet er knyttet til avdeling godkjent for ISF-refusjon";

        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        public OppholdErKnyttetTilAvdelingGodkjentForISFRefusjon()
        {
        }

        public OppholdErKnyttetTilAvdelingGodkjentForISFRefusjon(int sekvensNummer) : base(sekvensNummer)
        {
        }

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Reset first, so the flag is false whenever no main episode can be found.
                opphold.ErUtførtAvISFGodkjentAvdeling = false;

                // Looks up the main episode by EpisodeId within the stay's own episodes. A null
                // Hovedepisode, or an id not in the list, yields null and leaves the flag false.
                var hovedepisode = opphold.Episoder.FirstOrDefault(x => opphold.Hovedepisode != null && x.EpisodeId == opphold.Hovedepisode.EpisodeId);

                if (hovedepisode != null)
                {
                    opphold.ErUtførtAvISFGodkjentAvdeling = hovedepisode.Resultat.ErUtførtAvISFGodkjentAvdeling;
                }
            }
        }
    }
}
