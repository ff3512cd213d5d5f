/*
 * Holds the point figures and ISF validity flags for one Opphold; the class only stores them. Each
 * parameterless construction takes the next Id from a static counter of its own, starting at 1 and
 * separate from the Opphold counter, so an Opphold and its OppholdPoeng need not share an Id.
 */
namespace SYLAVEL.Model
{
    public class OppholdPoeng
    {
        static OppholdPoeng()
        {
            // Runs once before the first instance, so the first OppholdPoeng gets Id 1, the next
            // 2, and so on for the life of the process.
            IdTeller = 1;
        }

        public OppholdPoeng()
        {
            Id = IdTeller++;
        }

        public long Id { get; set; }
        public decimal ISFPoeng { get; set; }
        public decimal Poengsum { get; set; }
        public decimal DRGBasispoeng { get; set; }
        public decimal PoengtilleggRehabiliteringPrimærVanlig { get; set; }
        public decimal PoengtilleggRehabiliteringPrimærKompleks { get; set; }
        public decimal PoengtilleggRehabiliteringSekundær { get; set; }
        public decimal PoengtilleggLangLiggetid { get; set; }
        public decimal PoengtilleggOrgandonasjon { get; set; }
        public decimal PoengtilleggPalliativBehandling { get; set; }

        public decimal PoengtilleggGrupperettetPasientopplæring { get; set; }
        public decimal PoengtilleggMultipleLegekonsultasjoner { get; set; }
        public decimal PoengtilleggBrannskadebehandlingHaukeland { get; set; }
        public decimal PoengtilleggMedikamentellKreftbehandling { get; set; }
        public decimal PoengfradragRituellOmskjæring { get; set; }
        public decimal PoengfradragAssistertInseminasjon { get; set; }
        public decimal PoengfradragSteriliseringSomHovedtilstand { get; set; }
        public decimal PoengtilleggKonsentrerteTverrfagligeHelsetilbud { get; set; }

        public bool ErGyldigBostedForISF { get; set; }
        public bool ErGyldigHelsepersonOgDRGForISF { get; set; }
        public bool ErGyldigEnhetOgDRGForISF { get; set; }
        public bool ErGyldigOppholdsavslutningForISF { get; set; }
        public bool ErGyldigFinansieringsmåteForISF { get; set; }
        public bool ErGyldigTjenesteområdeForISF { get; set; }
        public bool ErGyldigTjenesteinnholdForISF { get; set; }
        /// <summary>
        /// Nullable but defaults to true, unlike the other flags, which start false.
        /// </summary>
        public bool? ErUavhengigAvTjenesteforløpForISFBeregning { get; set; } = true;
        public bool ErTellendeISFOpphold { get; set; }
        public decimal PoengtilleggSærskiltAmbulantKonsultasjon { get; set; }

        /// <summary>
        /// These three can be null, while the other point fields start at 0.
        /// </summary>
        public decimal? PoengfradragKorteOpphold { get; set; }
        public decimal? ISFPoengAndelForventet { get; set; }
        public decimal? ISFPoengAndelBeregnet { get; set; }
        public decimal PoengtilleggEgenandel { get; set; }

        private static long IdTeller { get; set; }
    }
}
