/*
 * Links a Tjenesteforløp to an Opphold and/or Særtjeneste, carrying a rank and the rule type and
 * rule number behind the link; Id is not assigned here.
 */
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.Model
{
    public class OppholdSærtjenesteTjenesteforløpKobling
    {
        public long Id { get; set; }
        public int Rangeringsverdi { get; set; }
        public string Regeltype { get; set; }
        public long Regelnummer { get; set; }

        public virtual Tjenesteforløp Tjenesteforløp { get; set; }
        public virtual Opphold Opphold { get; set; }
        public virtual Særtjeneste Særtjeneste { get; set; }
    }
}
