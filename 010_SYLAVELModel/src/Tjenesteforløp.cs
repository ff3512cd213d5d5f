/*
 * Service course grouping stays and special services for one patient, with grouping inputs, counts
 * and points. The constructor takes the next Id from a static counter, creates a new Pasient and
 * TjenesteforløpPoeng that each advance their own counters, and fills the lists other than the two
 * TFG grouping code lists.
 */
using SYLAVEL.Model.Konfigurasjon;
using System;
using System.Collections.Generic;

namespace SYLAVEL.Model
{
    public class Tjenesteforløp
    {
        static Tjenesteforløp()
        {
            IdTeller = 1;
        }

        public Tjenesteforløp()
        {
            Id = IdTeller++;
            // A fresh Pasient with no Nr; its Id comes from the counter shared by every Pasient.
            Pasient = new Pasient();
            OppholdSærtjenesteTjenesteforløpKoblinger = new List<OppholdSærtjenesteTjenesteforløpKobling>();
            Opphold = new List<Opphold>();
            Særtjenester = new List<Særtjeneste>();
            Poeng = new TjenesteforløpPoeng();
            TFG = new Konfigurasjon.TFG();
        }
        public long Id { get; set; }
        public DateTime StartDato { get; set; }
        public DateTime? SluttDato { get; set; }
        public Pasient Pasient { get; set; }
        public List<Opphold> Opphold { get; set; }
        public List<Særtjeneste> Særtjenester { get; set; }
        public List<OppholdSærtjenesteTjenesteforløpKobling> OppholdSærtjenesteTjenesteforløpKoblinger { get; set; }
        public int? AntallOpphold { get; set; }
        public int? AntallSærtjenester { get; set; }
        public int? AntallOppholdISF { get; set; }
        public int? AntallSærtjenesterISF { get; set; }
        public TFG TFG { get; set; }
        public string KodeUtløsendeHendelse { get; set; }
        public long? IdUtløsendeOpphold { get; set; }
        public long? IdUtløsendeSærtjeneste { get; set; }
        public Opphold UtløsendeOpphold { get; set; }
        public Særtjeneste UtløsendeSærtjeneste { get; set; }
        public string Kommunenummer { get; set; }
        public int? År { get; set; }
        public string Periodetype { get; set; }
        public int? Periodenummer { get; set; }
        public TjenesteforløpPoeng Poeng { get; set; }
        public int? TFGGrupperingAlder { get; set; }
        public string Grupperingsregel { get; set; }
        public int? TFGGrupperingVarighet { get; set; }
        public List<DiagnosePar> TFGGrupperingDiagnosekodeListe { get; set; }
        public List<string> TFGGrupperingProsedyrekodeListe { get; set; }
        public string Grupperingsstreng { get; set; }
        public int? VarighetDager { get; set; }
        public int? VarighetDagerISF { get; set; }

        public DRGBeregningResultat DRGBeregningResultat { get; set; }

        /// <summary>
        /// Although an instance method, it resets the static counter for all Tjenesteforløp, so the
        /// next one created gets Id 1 again and may repeat Ids issued before; the Pasient and
        /// TjenesteforløpPoeng counters are not reset.
        /// </summary>
        public void ResettId()
        {
            IdTeller = 1;
        }

        private static long IdTeller { get; set; }
    }
}
