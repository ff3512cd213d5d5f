using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Regler
{
    /// <summary>
    /// Regelklasse for bygging av særtjenester av typen pasientadministrert peritonealdialyse
    /// </summary>
    public class SærtjenestePasientadministrertPeritonealdialyse : RegelBase, IRegelSærtjeneste
    {
        /// <summary>
        /// This STG code constant is not referenced in the shown code.
        /// </summary>
        private const string PasientadministrertPeritonealdialyseSTGKode = "MS01";

        /// <summary>
        /// Id til regelen
        /// </summary>
        public Guid Id
        {
            get
            {
                return new Guid("BDDB6D10-1BBD-4B72-AD75-AB5F9CF76236");
            }
        }

        /// <summary>
        /// Beskrivelse av hva regelen gjør
        /// </summary>
        public string Beskrivelse
        {
            get
            {
                return "Regel for konstruksjon av særtjenester av type pasientadministrert peritonealdialyse";
            }
        }

        /// <summary>
        /// Konstruktør
        /// </summary>
        public SærtjenestePasientadministrertPeritonealdialyse() : base()
        {
                
        }

        /// <summary>
        /// Konstruktør som setter sekvensnummer i RegelBase
        /// </summary>
        /// <param name="sekvensnummer"></param>
        public SærtjenestePasientadministrertPeritonealdialyse(int sekvensnummer) : base(sekvensnummer)
        {
                
        }

        /// <summary>
        /// Dato for første gyldighet
        /// </summary>
        public DateTime GyldigFraDato
        {
            // Valid only during 2014, while the other special-service rules run until the end of
            // 2019.
            get { return new DateTime(2014, 1, 1); }
        }

        /// <summary>
        /// Dato for siste gyldighet
        /// </summary>
        public DateTime GyldigTilDato
        {
            // The last valid date is the end of 2014.
            get { return new DateTime(2014, 12, 31); }
        }

        /// <summary>
        /// Utfører logikken
        /// </summary>
        /// <param name="episoder"></param>
        /// <param name="særtjenester"></param>
        /// <param name="opphold"></param>
        /// <param name="konfigurasjon"></param>
        /// <param name="logger"></param>
        public void Utfør(List<Episode> episoder, List<Særtjeneste> særtjenester, List<Opphold> opphold, SYLAVEL.Model.Konfigurasjon.Konfigurasjon konfigurasjon, ILogger logger)
        {
            
        }
    }
}
