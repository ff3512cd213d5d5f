/*
 * Works out each stay's ISF points from validity flags that earlier rules have set on
 * opphold.Poeng. A stay counts as an ISF stay only when all eight flags are true. A counting stay
 * receives its Poengsum as ISFPoeng unless its DRG service type is missing or is a "Feilgruppe"
 * variant. OppholdErGyldigEnhetOgDRGForISF_2018 in this document sets one of these flags, so it
 * has to run before this rule.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Regler
{
    public class OppholdISFPoeng_2018 : RegelBase, IRegelOpphold
    {
        public Guid Id
        {
            get
            {
                return new Guid("D9A1D31B-69FF-4EE3-95EB-F93CA98C0418");
            }
        }

        public string Beskrivelse
        {
            get
            {
                return "Regel for beregning av Oppholdets ISF-poeng";
            }
        }

        public DateTime GyldigFraDato
        {
            get
            {
                return new DateTime(2018, 1, 1);
            }
        }

        public DateTime GyldigTilDato
        {
            get
            {
                return new DateTime(2099, 12, 31);
            }
        }
        public OppholdISFPoeng_2018() : base()
        {
        }

        public OppholdISFPoeng_2018(int sekvensNummer) : base(sekvensNummer)
        {
        }

        /// <summary>
        /// Both outputs are overwritten for every stay, so the result depends only on the flags and
        /// on Poengsum at the time of this call.
        /// </summary>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (Opphold opphold in oppholdsListe)
            {
                //Opphold må være tellende ISF-opphold for å få poeng
                opphold.Poeng.ErTellendeISFOpphold = false;
                // The points are zeroed up front, so a stay that fails any flag, or hits the
                // Feilgruppe check, ends with 0 and not a leftover value.
                opphold.Poeng.ISFPoeng = 0M;

                //Opphold må være tellende ISF-opphold for å få poeng
                if (opphold.Poeng.ErGyldigBostedForISF && opphold.Poeng.ErGyldigHelsepersonOgDRGForISF && opphold.Poeng.ErGyldigOppholdsavslutningForISF && opphold.Poeng.ErGyldigTjenesteområdeForISF && opphold.Poeng.ErGyldigFinansieringsmåteForISF && opphold.Poeng.ErGyldigEnhetOgDRGForISF && opphold.ErUtførtAvISFGodkjentAvdeling && opphold.Poeng.ErGyldigTjenesteinnholdForISF)
                {
                    // A stay can count as an ISF stay and still get 0 points: this happens when
                    // DRGTjenestetype is null, empty or begins with "Feilgruppe". Otherwise
                    // ISFPoeng becomes a direct copy of Poengsum.
                    opphold.Poeng.ErTellendeISFOpphold = true;

                    //Opphold skal ikke få poeng dersom DRG-type er feilgruppe
                    if (!string.IsNullOrEmpty(opphold.DRGBeregningResultat?.DRG?.DRGTjenestetype) && !opphold.DRGBeregningResultat.DRG.DRGTjenestetype.StartsWith("Feilgruppe"))  // Sjekk alle varianter som reprsenteres av ISFKonstanter.Feilgruppe
                    {
                        //ISF-poeng
                        opphold.Poeng.ISFPoeng = opphold.Poeng.Poengsum;
                    }
                }
            }
        }
    }
}
