/*
 * Stores one settlement record for a dispensed medicine: bill id, patient number, birth year, sex,
 * municipality, dispensing date, ATC code, refund code and requesting business, tied to a patient
 * and a reporting unit. EpisodeSærtjenesteKoblinger holds the links that join it to episodes as a
 * special service.
 */
using System;
using System.Collections.Generic;

namespace SYLAVEL.Model
{
    public class HReseptOppgjørsdata
    {
        public long Id { get; set; }
        public long EnkeltregningId { get; set; }
        public string Pasientløpenummer { get; set; }
        /// <summary>
        /// Pasientens fødselsår.
        /// </summary>
        public int Fødselsår { get; set; }
        public int Kjønn { get; set; }
        public string Kommunenr { get; set; }
        public DateTime Utleveringsdato { get; set; }
        public string ATCKode { get; set; }
        /// <summary>
        /// EGEN_BET = 1, EGEN_BET_LAV = 2, NAV_ENKELTVEDTAK = 3, H_RESEPT = 4, REFUNDERT_MVA = 5, HELSEREFORM = 6, REFUSJON_BI = 7
        /// </summary>
        public string Refusjonskode { get; set; }
        /// <summary>
        /// Nullable; stays null when no requesting business is given.
        /// </summary>
        public int? Rekvirentvirksomhet { get; set; }

        public virtual Pasient Pasient { get; set; }

        public virtual Rapporteringsenhet Rapporteringsenhet { get; set; }
        public List<EpisodeSærtjenesteKobling> EpisodeSærtjenesteKoblinger { get; set; }
    }
}
