/*
 * Special service record for one period, with codes, tariffs, point results and links to service
 * courses; the class only stores values. The constructor fills every list and gives it its own STG
 * and Tjenesteforløp, so building one Særtjeneste advances the shared Opphold/Særtjeneste Id
 * counter and, through the new Tjenesteforløp, the Tjenesteforløp, Pasient and TjenesteforløpPoeng
 * counters too. Pasient, Rapporteringsenhet and DRGBeregningResultat start null.
 */
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SYLAVEL.Model
{
    public class Særtjeneste : OppholdSærtjenesteBase
    {
        public Særtjeneste()
        {
            Tilstander = new List<Tilstand>();
            TilstandsKoder = new List<Kodepar>();
            Prosedyrekoder = new List<string>();
            STG = new STG();
            Takster = new List<Takst>();
            OppholdSærtjenesteTjenesteforløpKoblinger = new List<OppholdSærtjenesteTjenesteforløpKobling>();
            Tjenesteforløp = new Tjenesteforløp();
        }
        public STG STG { get; set; }
        public string Periodetype { get; set; }
        public int? Periodenummer { get; set; }
        public DateTime PeriodeFraDato { get; set; }
        public DateTime PeriodeTilDato { get; set; }
        public List<Tilstand> Tilstander { get; set; }
        public Pasient Pasient { get; set; }
        public string Grupperingsregel { get; set; }
        public string Grupperingsstreng { get; set; }
        public bool ErTellendeSærtjenesteInnenPeriode { get; set; }
        public bool ErTellendeISFSærtjeneste { get; set; }
        public decimal ISFPoeng { get; set; }
        public decimal ABFPoeng { get; set; }
        public bool ErPasientBosattINorge { get; set; }
        public bool ErGyldigEnhetForISF { get; set; }
        /// <summary>
        /// Nullable but starts as true.
        /// </summary>
        public bool? ErUavhengigAvTjenesteforløpForISFBeregning { get; set; } = true;
        public string Kommunenummer { get; set; }
        public Rapporteringsenhet Rapporteringsenhet { get; set; }
        public List<Kodepar> TilstandsKoder { get; set; }
        public List<string> Prosedyrekoder { get; set; }

        public List<Takst> Takster { get; set; }
        public List<OppholdSærtjenesteTjenesteforløpKobling> OppholdSærtjenesteTjenesteforløpKoblinger { get; set; }

        public decimal? ISFPoengAndelForventet { get; set; }
        public decimal? ISFPoengAndelBeregnet { get; set; }
        public Tjenesteforløp Tjenesteforløp { get; set; }
        public string EOCRegler { get; set; }
        public DRGBeregningResultat DRGBeregningResultat { get; set; }
        /// <summary>
        /// Excluded from Entity Framework mapping, so it is not stored with the rest of the record.
        /// </summary>
        [NotMapped]
        public DateTime? TriggerDato { get; set; }
    }
}
