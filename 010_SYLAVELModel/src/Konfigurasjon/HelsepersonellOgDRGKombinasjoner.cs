/*
 * Parses a row pairing a DRG code with an integer health-personnel category.
 */
using System;

namespace SYLAVEL.Model.Konfigurasjon
{
    public class HelsepersonellOgDRGKombinasjoner
    {
        public long Id { get; set; }
        public string DRGKode { get; set; }
        public int Helsepersonellkategori { get; set; }

        public HelsepersonellOgDRGKombinasjoner()
        {
        }

        /// <summary>
        /// Field 0 is the DRG code, and field 1 must be an integer or Convert.ToInt32 throws.
        /// </summary>
        public HelsepersonellOgDRGKombinasjoner(string rad)
        {
            var personellKategoriDrgListe = rad.Split(';');
            DRGKode = personellKategoriDrgListe[0];
            Helsepersonellkategori = Convert.ToInt32(personellKategoriDrgListe[1]);
        }

    }
}
