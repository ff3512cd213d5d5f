/*
 * Parses one semicolon-separated row into a DRG entry with its cost weight, trim point, base
 * points and flags.
 */
using System;

namespace SYLAVEL.Model.Konfigurasjon
{
    public class DRG
    {
        public long Id { get; set; }
        public string DRGKode { get; set; }
        public string DRGNavn { get; set; }
        public decimal Kostnadsvekt { get; set; }
        public int TrimpunktØvre { get; set; }
        public string ProsedyreinnholdsType { get; set; }
        public decimal DRGBasispoeng { get; set; }
        public int HDGKode { get; set; }
        public Boolean ErGyldigForSekundærRehabilitering { get; set; }
        public string DRGTjenestetype { get; set; }
        public bool ErGyldigForPoengtilleggAmbulantBehandling { get; set; }

        public DRG()
        {
        }

        /// <summary>
        /// The row needs at least nine fields, in the fixed order assigned below, or indexing
        /// throws. Convert.ToDecimal and Convert.ToInt32 use the current culture and throw
        /// FormatException on text they cannot read.
        /// </summary>
        public DRG(string rad)
        {
            var DRGDataListe = rad.Split(';');
            DRGKode = DRGDataListe[0];
            DRGNavn = DRGDataListe[1];
            Kostnadsvekt = Convert.ToDecimal(DRGDataListe[2]);
            TrimpunktØvre = Convert.ToInt32(DRGDataListe[3]);
            ProsedyreinnholdsType = DRGDataListe[4];
            DRGBasispoeng = Convert.ToDecimal(DRGDataListe[5]);
            HDGKode = Convert.ToInt32(DRGDataListe[6]);
            // The flag is read as an integer first, so "0" gives false and any other integer, such
            // as "1", gives true. Non-numeric text throws.
            ErGyldigForSekundærRehabilitering = Convert.ToBoolean(Convert.ToInt32(DRGDataListe[7]));
            DRGTjenestetype = DRGDataListe[8];
            // The tenth field is optional. A nine-field row leaves this flag at its default of
            // false.
            if (DRGDataListe.Length >= 10)
            {
                ErGyldigForPoengtilleggAmbulantBehandling = Convert.ToBoolean(Convert.ToInt32(DRGDataListe[9]));
            }
        }
    }
}
