using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// OppholdErGyldigTjenesteområdeForISF
    /// </summary>
    public class OppholdErGyldigTjenesteområdeForISF : RegelBase, IRegelOpphold
    {
        #region Egenskaper

        /// <summary>
        /// OppholdErGyldigTjenesteområdeForISF
        /// {E2334A57-BA35-4711-9ACF-0305CEE4F245}
        /// </summary>
        public Guid Id => new Guid("E2334A57-BA35-4711-9ACF-0305CEE4F245");

        /// <summary>
        /// Regel om gyldig tjenesteområde for ISF-poeng
        /// </summary>
        public string Beskrivelse => "Regel om gyldig tjenesteområde for ISF-poeng";

        /// <summary>
        /// 01.01.2014
        /// </summary>
        public DateTime GyldigFraDato => new DateTime(2014, 1, 1);

        /// <summary>
        /// 31.12.2016
        /// </summary>
        public DateTime GyldigTilDato => new DateTime(2016, 12, 31);

        #endregion

        #region Konstruktør

        /// <summary>
        /// Initializes a new instance of the <see cref="OppholdErGyldigTjenesteområdeForISF" /> class.
        /// </summary>
        public OppholdErGyldigTjenesteområdeForISF() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OppholdErGyldigTjenesteområdeForISF" /> class.
        /// </summary>
        /// <param name="sekvensNummer">Regelens plass i sekvensen av regler i Regelmotoren</param>
        public OppholdErGyldigTjenesteområdeForISF(int sekvensNummer) : base(sekvensNummer) { }

        #endregion

        #region Metoder

        /// <param name="episoder">Opphold.Episoder</param>
        /// <param name="oppholdsListe">Behandlingsforløp.Opphold</param>
        /// <param name="konfigurasjon">Regelmotorens konfigurasjonsinformasjon</param>
        /// <param name="logger">Mekanisme som sørger for at alle meldinger logges til logg for regelmotoren</param>
        public void Utfør(List<Episode> episoder, List<Opphold> oppholdsListe, Konfigurasjon konfigurasjon, ILogger logger)
        {
            foreach (var opphold in oppholdsListe)
            {
                // Both inputs are set by earlier rules, so this must run after them. Valid only
                // when the opphold is neither mental health or substance care nor a laboratory
                // service.
                opphold.Poeng.ErGyldigTjenesteområdeForISF = !opphold.ErPHVEllerTSB && !opphold.ErLaboratorietjeneste;
            }
        }

        #endregion
    }
}
