using System;
using System.Collections.Generic;
using System.Linq;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// OppholdErGyldigTjenesteinnholdForISF
    /// </summary>
    public class OppholdErGyldigTjenesteinnholdForISF : RegelBase, IRegelOpphold
    {
        #region Egenskaper

        /// <summary>
        /// OppholdErGyldigTjenesteinnholdForISF
        /// {6C73A5CB-8FF3-4EDE-883F-F36BE045B3BD}
        /// </summary>
        public Guid Id => new Guid("6C73A5CB-8FF3-4EDE-883F-F36BE045B3BD");

        /// <summary>
        /// Regel om gyldig tjenesteinnhold for ISF-poeng
        /// </summary>
        public string Beskrivelse => "Regel om gyldig tjenesteinnhold for ISF-poeng";

        /// <summary>
        /// 01.01.2014
        /// </summary>
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        /// <summary>
        /// 31.12.2099
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2099, 12, 31);

        #endregion

        #region Konstruktør

        /// <summary>
        /// Initializes a new instance of the <see cref="OppholdErGyldigTjenesteinnholdForISF" /> class.
        /// </summary>
        public OppholdErGyldigTjenesteinnholdForISF() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OppholdErGyldigTjenesteinnholdForISF" /> class.
        /// </summary>
        /// <param name="sekvensNummer">Regelens plass i sekvensen av regler i Regelmotoren</param>
        public OppholdErGyldigTjenesteinnholdForISF(int sekvensNummer) : base(sekvensNummer) { }

        #endregion

        #region Metoder
        /// <summary>
        /// Regel for å sette om det registrert tjenesteinnhold er gyldig
        /// </summary>
        /// <param name="episoder">Opphold.Episoder</param>
        /// <param name="oppholdsListe">Behandlingsforløp.Opphold</param>
        /// <param name="konfigurasjon">Regelmotorens konfigurasjonsinformasjon</param>
        /// <param name="logger">Mekanisme som sørger for at alle meldinger logges til logg for regelmotoren</param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            // Starts at valid, so an opphold with no main condition stays valid.
            foreach (var opphold in oppholdsListe)
            {
                opphold.Poeng.ErGyldigTjenesteinnholdForISF = true;

                // Only the first condition flagged as main is checked. A null flag counts as not
                // main.
                var tilstand = opphold.Tilstander.FirstOrDefault(p => p.ErHovedtilstand.HasValue && p.ErHovedtilstand.Value);

                //Hvis tilstand ikke er null og at opphold inneholder denne type kode er tjenesteinnhold ikke gyldig
                if (tilstand == null)
                    continue;

                // Exceptions are chosen by an exact type text, so a configuration entry with other
                // spelling or case is ignored. The query is deferred and runs again for each code
                // tested below.
                var kodeUnntaksListe = konfigurasjon.Brukerkonfigurasjon.KodeUnntaksListe.Where(x => x.Unntakstype == "Hovedtilstandskoder som reflekterer tjenesteinnhold utenfor ISF-grunnlaget");

                //Hvis tilstanden inneholder kodeUnntaksListe så representerer den en kode som reflekterer et tjenesteinnhold som ikke gir grunnlag for ISF-poeng.
                if (tilstand.Koder.Any(h => kodeUnntaksListe.Any(x => x.Kode == h.Verdi)))
                {
                    // A single matching code on the main condition is enough to make the service
                    // content invalid.
                    opphold.Poeng.ErGyldigTjenesteinnholdForISF = false;
                }
            }
        }

        #endregion
    }
}
