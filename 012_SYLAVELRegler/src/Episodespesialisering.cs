/*
 * Assigns each episode a specialisation based on which of its references is present. A department
 * stay wins over a contact, and an episode with neither stops the run with an exception.
 */
using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using static SYLAVEL.Model.Enums;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    public class Episodespesialisering : RegelBase, IRegelOpphold
    {
        #region IRegelOpphold Members

        public Guid Id { get { return new Guid("BFA8B231-9034-46FB-96A0-A78F87E4B8A1"); } }
        public string Beskrivelse { get { return "Regel for å bestemme episodens spesialisering"; } }
        public DateTime GyldigFraDato { get { return new DateTime(2014, 1, 1); } }
        public DateTime GyldigTilDato { get { return new DateTime(2099, 12, 31); } }

        public Episodespesialisering() { }

        public Episodespesialisering(int sekvensNummer) : base(sekvensNummer)
        {
        }

        #endregion

        #region IRegelOpphold Members

        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var episode in episoder)
            {
                // Checked first, so an episode holding both a department stay and a contact is
                // classed as a department stay.
                if (episode.Avdelingsopphold != null)
                {
                    episode.Resultat.Spesialisering = EpisodeSpesialisering.Avdelingsopphold;
                }
                else if (episode.Kontakt != null)
                {
                    episode.Resultat.Spesialisering = EpisodeSpesialisering.Kontakt;
                }
                else
                {
                    // The exception ends the whole loop: episodes already handled keep their new
                    // value and later ones are not touched. The message names the episode id and
                    // patient number so the record can be found.
                    throw new Exception("Episoden med id: " + episode.EpisodeId + " og pasient nr: " + episode.Pasient.Nr + " er uten gyldig spesialisering");
                }
            }
        }

        #endregion
    }
}
