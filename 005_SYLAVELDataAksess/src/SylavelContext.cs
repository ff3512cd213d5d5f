/*
 * Maps the program's domain types to database tables for Entity Framework 6 Code First. The DbSet
 * properties expose the main tables for queries and saves. OnModelCreating sets keys, required
 * relations, string lengths, decimal precision, date columns and unmapped properties for these
 * types and for several more that have no DbSet. Entity Framework builds this model once, the
 * first time the context is used, and caches it, so these rules must match the existing database
 * schema.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;

namespace SYLAVEL.DataAksess
{
    public class SylavelContext : DbContext
    {
        #region DbSets

        /// <summary>
        /// In EF6 the table name comes from the entity class name, not from the DbSet property
        /// name, so sets such as DRGListe or KodeUnntaksListe still read tables named after their
        /// classes.
        /// </summary>
        public DbSet<Episode> Episode { get; set; }
        public DbSet<EpisodeResultat> EpisodeResultat { get; set; }
        public DbSet<Parametere> Parametere { get; set; }
        public DbSet<DRG> DRGListe { get; set; }
        public DbSet<STG> STGListe { get; set; }
        public DbSet<EpisodeseleksjonVilkår> EpisodeseleksjonVilkårListe { get; set; }
        public DbSet<HelsepersonellOgDRGKombinasjoner> HelsepersonellOgDRGKombinasjonerListe { get; set; }
        public DbSet<EnhetOgDRGKombinasjoner> EnhetOgDRGKombinasjonerListe { get; set; }
        public DbSet<Opphold> Opphold { get; set; }
        public DbSet<Særtjeneste> Særtjeneste { get; set; }
        public DbSet<KodeUnntak> KodeUnntaksListe { get; set; }
        public DbSet<HReseptOppgjørsdata> HReseptOppgjørsdata { get; set; }
        public DbSet<Pasient> Pasient { get; set; }
        public DbSet<Rapporteringsenhet> Rapporteringsenhet { get; set; }
        public DbSet<Tjenesteforløp> Tjenesteforløp { get; set; }
        public DbSet<TjenesteforløpPoeng> TjenesteforløpPoeng { get; set; }
        public DbSet<TFG> TFG { get; set; }
        public DbSet<Kommune> KommuneListe { get; set; }

        #endregion DbSets

        /// <summary>
        /// The parameterless base constructor leaves the connection to EF's convention, which looks
        /// for a connection string matching the context's name.
        /// </summary>
        public SylavelContext() : base()
        {
        }
        /// <summary>
        /// Types configured here through Entity&lt;T&gt;() become part of the model even without a
        /// DbSet, e.g. Kode, OppholdPoeng, Logg and the link types. They can be reached through
        /// navigation properties or Set&lt;T&gt;().
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            //Trengs for å kunne lese databasetabellen Ufirk$Person med stort forbokstov (og ikke Ufirk$person), 
            //som er standard for s Pluralizing Convention:
            //http://www.entityframeworktutorial.net/code-first/default-conventions-code-first.aspx
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();

            //EpisodeResultat
            modelBuilder.Entity<EpisodeResultat>().HasKey(p => p.Episode_Id);
            // With generation set to None the database assigns no key. The application must set
            // Episode_Id before SaveChanges, and two results with the same Episode_Id collide on
            // the primary key.
            modelBuilder.Entity<EpisodeResultat>().Property(p => p.Episode_Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);

            // Precision 19 and scale 3 give a decimal column with three places after the point and
            // up to 16 before it, so extra decimal digits are not kept. The same setting is used
            // for the other point and weight columns below.
            modelBuilder.Entity<EpisodeResultat>().Property(p => p.LOS24Timersperioder).HasPrecision(19, 3);

            // Limits the column to a single character.
            modelBuilder.Entity<EpisodeResultat>().Property(p => p.DRGGrupperingAvslutningsmåte).HasMaxLength(1);

            //EpisodeOppholdKobling
            modelBuilder.Entity<EpisodeOppholdKobling>().HasKey(p => p.Episode_Id);
            // Same rule as for EpisodeResultat: the link row's key is supplied by the code, not by
            // the database.
            modelBuilder.Entity<EpisodeOppholdKobling>().Property(p => p.Episode_Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);

            //Kode
            modelBuilder.Entity<Kode>().Property(p => p.Verdi).HasMaxLength(50);
            // Unlike Verdi and Kodeverk elsewhere, no IsRequired is set, so both columns stay
            // nullable.
            modelBuilder.Entity<Kode>().Property(p => p.Kodeverk).HasMaxLength(50);

            //Opphold
            modelBuilder.Entity<Opphold>().HasKey(p => p.Id);
            // Opphold ids are assigned by the application, so an id must be set before saving a
            // new stay.
            modelBuilder.Entity<Opphold>().Property(p => p.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            // Ignored properties get no column and are neither saved nor loaded. After a query
            // they hold only what the class sets itself, so code that fills them must run again on
            // loaded objects.
            modelBuilder.Entity<Opphold>().Ignore(p => p.Episoder);
            modelBuilder.Entity<Opphold>().Ignore(p => p.DRGGrupperingDiagnosekodeListeStreng);
            modelBuilder.Entity<Opphold>().Ignore(p => p.DRGGrupperingProsedyrekodeListeStreng);
            modelBuilder.Entity<Opphold>().Ignore(p => p.DRGGrupperingDiagnosekodeListe);
            modelBuilder.Entity<Opphold>().Ignore(p => p.DRGGrupperingProsedyrekodeListe);

            // Kommunenummer is capped at four characters; longer values fail on save.
            modelBuilder.Entity<Opphold>().Property(p => p.DRGGrupperingAvslutningsmåte).HasMaxLength(1);
            modelBuilder.Entity<Opphold>().Property(p => p.Kommunenummer).HasMaxLength(4);
            modelBuilder.Entity<Opphold>().Property(p => p.LOS24TimersperioderForPoengberegning).HasPrecision(19, 3);

            // HasRequired makes the foreign key non-nullable, so an Opphold cannot be saved
            // without a Pasient and a Rapporteringsenhet.
            modelBuilder.Entity<Opphold>().HasRequired(p => p.Pasient);
            modelBuilder.Entity<Opphold>().HasRequired(p => p.Rapporteringsenhet);
            // Each link row must point to an Opphold. Under EF6's default cascade convention for
            // required one-to-many relations, deleting an Opphold also deletes its link rows.
            modelBuilder.Entity<Opphold>().HasMany(p => p.EpisodeKoblinger).WithRequired(p => p.Opphold);

            //DRGBeregningResultat
            modelBuilder.Entity<DRGBeregningResultat>().Property(p => p.Grupperingsregel).HasMaxLength(50);
            // Grupperingsregel is both capped at 50 characters and not null; the two calls on one
            // property combine.
            modelBuilder.Entity<DRGBeregningResultat>().Property(p => p.Grupperingsregel).IsRequired();
            modelBuilder.Entity<DRGBeregningResultat>().Property(p => p.Grupperingsstreng).HasMaxLength(4000);
            modelBuilder.Entity<DRGBeregningResultat>().Property(p => p.Returkode).HasMaxLength(5);
            // Kostnadsvekt is kept in memory only and is not stored with the grouping result.
            modelBuilder.Entity<DRGBeregningResultat>().Ignore(p => p.Kostnadsvekt);
            modelBuilder.Entity<DRGBeregningResultat>().Property(p => p.AndreGrupperingsegenskaper).HasMaxLength(4000);
            modelBuilder.Entity<DRGBeregningResultat>().Property(p => p.Hoveddiagnosekategori).HasMaxLength(50);

            //Episode
            modelBuilder.Entity<Episode>().Ignore(p => p.Resultat);
            modelBuilder.Entity<Episode>().Ignore(p => p.DRGGrupperingDiagnosekodeListeStreng);
            modelBuilder.Entity<Episode>().Ignore(p => p.DRGGrupperingProsedyrekodeListeStreng);
            modelBuilder.Entity<Episode>().Ignore(p => p.DRGGrupperingDiagnosekodeListe);
            modelBuilder.Entity<Episode>().Ignore(p => p.DRGGrupperingProsedyrekodeListe);

            // Combined with the length below, EpisodeId becomes a required column of at most 50
            // characters.
            modelBuilder.Entity<Episode>().Property(p => p.EpisodeId).IsRequired();
            // Both relations are required, so every Episode needs a reporting unit and a patient
            // before it can be saved.
            modelBuilder.Entity<Episode>().HasRequired(p => p.Rapporteringsenhet);
            modelBuilder.Entity<Episode>().HasRequired(p => p.Pasient);

            modelBuilder.Entity<Episode>().Property(p => p.EpisodeId).HasMaxLength(50);
            // Holds a four-character municipality number, the same length used for
            // Opphold.Kommunenummer and HReseptOppgjørsdata.Kommunenr.
            modelBuilder.Entity<Episode>().Property(p => p.FolkeregistrertKommune).HasMaxLength(4);

            // WithOptional gives a nullable foreign key, so a special-service link can exist
            // without an Episode.
            modelBuilder.Entity<Episode>().HasMany(p => p.EpisodeSærtjenesteKoblinger).WithOptional(p => p.Episode);

            //Rapporteringsenhet
            modelBuilder.Entity<Rapporteringsenhet>().Property(p => p.Rapporteringsenhetsnummer).HasMaxLength(50);
            // Both identifiers are stored as text up to 50 characters, not as numbers.
            modelBuilder.Entity<Rapporteringsenhet>().Property(p => p.Foretaksnummer).HasMaxLength(50);

            //DRG
            modelBuilder.Entity<DRG>().Property(p => p.DRGKode).HasMaxLength(50);
            modelBuilder.Entity<DRG>().Property(p => p.DRGNavn).HasMaxLength(255);
            // Kostnadsvekt and DRGBasispoeng share the 19,3 precision used for the point columns
            // in OppholdPoeng.
            modelBuilder.Entity<DRG>().Property(p => p.Kostnadsvekt).HasPrecision(19, 3);
            modelBuilder.Entity<DRG>().Property(p => p.DRGBasispoeng).HasPrecision(19, 3);
            modelBuilder.Entity<DRG>().Property(p => p.DRGTjenestetype).HasMaxLength(100);
            // ProsedyreinnholdsType allows at most ten characters.
            modelBuilder.Entity<DRG>().Property(p => p.ProsedyreinnholdsType).HasMaxLength(10);

            //STG
            modelBuilder.Entity<STG>().Property(p => p.STGKode).HasMaxLength(50);
            modelBuilder.Entity<STG>().Property(p => p.STGNavn).HasMaxLength(255);
            // Periode is text, not a date column, up to 50 characters.
            modelBuilder.Entity<STG>().Property(p => p.Periode).HasMaxLength(50);
            modelBuilder.Entity<STG>().Property(p => p.STGBasispoeng).HasPrecision(19, 3);
            modelBuilder.Entity<STG>().Property(p => p.STGGruppeNavn).HasMaxLength(255);

            //TFG
            modelBuilder.Entity<TFG>().Property(p => p.TFGKode).HasMaxLength(50);
            // TFG mirrors STG in code, name and period lengths and adds its own Kostnadsvekt with
            // the same precision.
            modelBuilder.Entity<TFG>().Property(p => p.TFGNavn).HasMaxLength(255);
            modelBuilder.Entity<TFG>().Property(p => p.Periode).HasMaxLength(50);
            modelBuilder.Entity<TFG>().Property(p => p.TFGBasispoeng).HasPrecision(19, 3);
            modelBuilder.Entity<TFG>().Property(p => p.Kostnadsvekt).HasPrecision(19, 3);

            //HelsepersonellKompetanseOgDRGKombinasjoner
            modelBuilder.Entity<HelsepersonellOgDRGKombinasjoner>().Property(p => p.DRGKode).HasMaxLength(50);

            //EnhetOgDRGKombinasjon
            modelBuilder.Entity<EnhetOgDRGKombinasjoner>().Property(p => p.DRGTjenestetype).HasMaxLength(100);
            // DRGTjenestetype has length 100 here to match DRG.DRGTjenestetype.
            modelBuilder.Entity<EnhetOgDRGKombinasjoner>().Property(p => p.Organisasjonsnummer).HasMaxLength(50);

            //OppholdPoeng
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.Poengsum).HasPrecision(19, 3);
            // Every point addition and deduction in OppholdPoeng uses the same decimal(19,3)
            // shape, so sums of these fields keep three decimals when stored.
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.DRGBasispoeng).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengtilleggRehabiliteringPrimærVanlig).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengtilleggRehabiliteringPrimærKompleks).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengtilleggRehabiliteringSekundær).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengtilleggLangLiggetid).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengtilleggOrgandonasjon).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengtilleggPalliativBehandling).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengtilleggGrupperettetPasientopplæring).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengtilleggMultipleLegekonsultasjoner).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengtilleggBrannskadebehandlingHaukeland).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengtilleggMedikamentellKreftbehandling).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengfradragRituellOmskjæring).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengfradragAssistertInseminasjon).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengfradragSteriliseringSomHovedtilstand).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengtilleggKonsentrerteTverrfagligeHelsetilbud).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.ISFPoeng).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.ISFPoengAndelForventet).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.ISFPoengAndelBeregnet).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengtilleggSærskiltAmbulantKonsultasjon).HasPrecision(19, 3);
            modelBuilder.Entity<OppholdPoeng>().Property(p => p.PoengtilleggEgenandel).HasPrecision(19, 3);

            //Parametere
            modelBuilder.Entity<Parametere>().Property(p => p.OrganisatoriskNivå).HasMaxLength(50);
            // OrganisatoriskNivå, Kjørejobbsekvens and Inndatatype are required, so a Parametere
            // row without any of them fails on save.
            modelBuilder.Entity<Parametere>().Property(p => p.OrganisatoriskNivå).IsRequired();
            modelBuilder.Entity<Parametere>().Property(p => p.DRGKomponentProduktversjon).HasMaxLength(50);
            modelBuilder.Entity<Parametere>().Property(p => p.Kjørejobbsekvens).HasMaxLength(50);
            modelBuilder.Entity<Parametere>().Property(p => p.Kjørejobbsekvens).IsRequired();
            modelBuilder.Entity<Parametere>().Property(p => p.Inndatatype).HasMaxLength(50);
            modelBuilder.Entity<Parametere>().Property(p => p.Inndatatype).IsRequired();
            // This id is not stored with the parameters and holds only the value set in memory
            // during the current run.
            modelBuilder.Entity<Parametere>().Ignore(p => p.FørsteLedigeDRGBeregningResultatId);
            modelBuilder.Entity<Parametere>().Property(p => p.RituellOmskjæring_Poengfradrag).IsRequired();
            // The ritual circumcision deduction is required and stored with three decimals.
            modelBuilder.Entity<Parametere>().Property(p => p.RituellOmskjæring_Poengfradrag).HasPrecision(19, 3);

            modelBuilder.Entity<Parametere>().Property(p => p.DefinisjonsdataForSTG).HasMaxLength(255);
            modelBuilder.Entity<Parametere>().Property(p => p.DefinisjonsdataForDRG).HasMaxLength(255);
            modelBuilder.Entity<Parametere>().Property(p => p.SærskiltAmbulantKonsultasjon_Poengtillegg).HasPrecision(19, 3);
            modelBuilder.Entity<Parametere>().Property(p => p.PalliativBehandling_Poengtillegg).HasPrecision(19, 3);
            modelBuilder.Entity<Parametere>().Property(p => p.TverrfagligeHelsetilbud_Poengtillegg).HasPrecision(19, 3);
            modelBuilder.Entity<Parametere>().Property(p => p.SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB).HasPrecision(19, 3);
            // The remaining addition parameters are nullable by this configuration, unlike the
            // circumcision deduction above.
            modelBuilder.Entity<Parametere>().Property(p => p.Egenandel_Poengtillegg).HasPrecision(19, 3);


            //Pasient
            modelBuilder.Entity<Pasient>().Property(p => p.Nr).HasMaxLength(100);

            //Takst
            modelBuilder.Entity<Takst>().Property(p => p.Takstnummer).HasMaxLength(50);

            //Enhet
            modelBuilder.Entity<Enhet>().Property(p => p.OffisiellAvdelingskode).HasMaxLength(50);

            //UnikLegekontaktDRGKode
            modelBuilder.Entity<UnikLegekontaktDRGKode>().Property(p => p.DRGKode).HasMaxLength(50);

            //Særtjeneste
            modelBuilder.Entity<Særtjeneste>().HasRequired(p => p.Pasient);

            // The date column type drops the time of day, so 14:30 on a given day is read back as
            // midnight on that day.
            modelBuilder.Entity<Særtjeneste>().Property(p => p.PeriodeFraDato).HasColumnType("date");
            modelBuilder.Entity<Særtjeneste>().Property(p => p.PeriodeTilDato).HasColumnType("date");
            // TilstandsKoder is not stored and is empty or unset after a load unless the class
            // fills it.
            modelBuilder.Entity<Særtjeneste>().Ignore(p => p.TilstandsKoder);
            modelBuilder.Entity<Særtjeneste>().Property(p => p.ISFPoeng).HasPrecision(19, 3);
            modelBuilder.Entity<Særtjeneste>().Property(p => p.ABFPoeng).HasPrecision(19, 3);
            modelBuilder.Entity<Særtjeneste>().Property(p => p.ISFPoengAndelForventet).HasPrecision(19, 3);
            modelBuilder.Entity<Særtjeneste>().Property(p => p.ISFPoengAndelBeregnet).HasPrecision(19, 3);
            // Kommunenummer allows ten characters here, unlike the four used on Opphold and
            // Tjenesteforløp.
            modelBuilder.Entity<Særtjeneste>().Property(p => p.Kommunenummer).HasMaxLength(10);
            modelBuilder.Entity<Særtjeneste>().Property(p => p.Periodetype).HasMaxLength(50);
            modelBuilder.Entity<Særtjeneste>().Property(p => p.Grupperingsregel).HasMaxLength(50);
            modelBuilder.Entity<Særtjeneste>().Property(p => p.Grupperingsstreng).HasMaxLength(4000);

            //EpisodeSærtjenesteKobling
            modelBuilder.Entity<EpisodeSærtjenesteKobling>().HasKey(p => p.Særtjeneste_Id);
            // The link key is the Særtjeneste id itself, set by the code, so there can be at most
            // one link row per Særtjeneste.
            modelBuilder.Entity<EpisodeSærtjenesteKobling>().Property(p => p.Særtjeneste_Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            // These two calls describe, from the link side, the same optional relations configured
            // from Episode and from HReseptOppgjørsdata, so both foreign keys stay nullable.
            modelBuilder.Entity<EpisodeSærtjenesteKobling>().HasOptional(p => p.Episode);
            modelBuilder.Entity<EpisodeSærtjenesteKobling>().HasOptional(p => p.HReseptOppgjørsdata);

            //Logg
            modelBuilder.Entity<Model.Logg>().Property(p => p.Nivå).HasMaxLength(50);
            // Melding and Feilmelding are each capped at 2000 characters; longer log text must be
            // shortened before saving.
            modelBuilder.Entity<Model.Logg>().Property(p => p.Melding).HasMaxLength(2000);
            modelBuilder.Entity<Model.Logg>().Property(p => p.Feilmelding).HasMaxLength(2000);

            //KodeUnntak
            modelBuilder.Entity<KodeUnntak>().Property(p => p.Kode).HasMaxLength(50);
            // Both Kode and Unntakstype are required, so each exception row needs a code and a
            // type.
            modelBuilder.Entity<KodeUnntak>().Property(p => p.Kode).IsRequired();
            modelBuilder.Entity<KodeUnntak>().Property(p => p.Unntakstype).HasMaxLength(100);
            modelBuilder.Entity<KodeUnntak>().Property(p => p.Unntakstype).IsRequired();

            //HReseptOppgjørsdata
            modelBuilder.Entity<HReseptOppgjørsdata>().Property(p => p.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            // Unlike Opphold, the Id is generated by the database and is filled in on the object
            // after SaveChanges.
            modelBuilder.Entity<HReseptOppgjørsdata>().Property(p => p.EnkeltregningId).IsRequired();
            modelBuilder.Entity<HReseptOppgjørsdata>().HasOptional(p => p.Pasient);
            modelBuilder.Entity<HReseptOppgjørsdata>().HasOptional(p => p.Rapporteringsenhet);
            // The call chain applies both rules to one property: a required column of at most 100
            // characters.
            modelBuilder.Entity<HReseptOppgjørsdata>().Property(p => p.Pasientløpenummer).HasMaxLength(100).IsRequired();
            modelBuilder.Entity<HReseptOppgjørsdata>().Property(p => p.Kommunenr).IsRequired().HasMaxLength(4);
            modelBuilder.Entity<HReseptOppgjørsdata>().Property(p => p.ATCKode).HasMaxLength(50);
            modelBuilder.Entity<HReseptOppgjørsdata>().Property(p => p.Refusjonskode).HasMaxLength(50);
            // Same nullable relation as the link side's HasOptional call on HReseptOppgjørsdata; a
            // settlement row may have any number of links, including none.
            modelBuilder.Entity<HReseptOppgjørsdata>().HasMany(p => p.EpisodeSærtjenesteKoblinger).WithOptional(p => p.HReseptOppgjørsdata);


            //Tjenesteforløp
            modelBuilder.Entity<Tjenesteforløp>().HasRequired(p => p.Pasient);
            // WithMany() without an argument makes the relation one-way: Opphold has no collection
            // back to Tjenesteforløp. Many course rows may point to the same stay, and
            // IdUtløsendeOpphold is the nullable foreign key column.
            modelBuilder.Entity<Tjenesteforløp>().HasOptional(p => p.UtløsendeOpphold).WithMany().HasForeignKey(p => p.IdUtløsendeOpphold);
            // Same pattern for a triggering Særtjeneste, with its own foreign key
            // IdUtløsendeSærtjeneste.
            modelBuilder.Entity<Tjenesteforløp>().HasOptional(p => p.UtløsendeSærtjeneste).WithMany().HasForeignKey(p => p.IdUtløsendeSærtjeneste);
            modelBuilder.Entity<Tjenesteforløp>().Property(p => p.Kommunenummer).HasMaxLength(4);
            modelBuilder.Entity<Tjenesteforløp>().Property(p => p.Periodetype).HasMaxLength(50);
            modelBuilder.Entity<Tjenesteforløp>().Property(p => p.KodeUtløsendeHendelse).HasMaxLength(50);
            modelBuilder.Entity<Tjenesteforløp>().Property(p => p.Grupperingsregel).HasMaxLength(50);
            // The diagnosis code list for TFG grouping is built in memory and not stored.
            modelBuilder.Entity<Tjenesteforløp>().Ignore(p => p.TFGGrupperingDiagnosekodeListe);

            //TjenesteforløpPoeng
            modelBuilder.Entity<TjenesteforløpPoeng>().Property(p => p.TFGBasisPoeng).HasPrecision(19, 3);
            // ABF, ISF and the two sums share the 19,3 precision, so totals keep three decimals
            // when saved.
            modelBuilder.Entity<TjenesteforløpPoeng>().Property(p => p.ABFPoeng).HasPrecision(19, 3);
            modelBuilder.Entity<TjenesteforløpPoeng>().Property(p => p.ISFPoeng).HasPrecision(19, 3);
            modelBuilder.Entity<TjenesteforløpPoeng>().Property(p => p.SumABFPoengDeltjenesterISF).HasPrecision(19, 3);
            modelBuilder.Entity<TjenesteforløpPoeng>().Property(p => p.SumABFPoengDeltjenesterTotalt).HasPrecision(19, 3);

            //OppholdSærtjenesteTjenesteforløpKobling
            modelBuilder.Entity<OppholdSærtjenesteTjenesteforløpKobling>().Property(p => p.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            // Every link row must belong to a Tjenesteforløp, while its Id comes from the
            // database's identity column.
            modelBuilder.Entity<OppholdSærtjenesteTjenesteforløpKobling>().HasRequired(p => p.Tjenesteforløp);

            //Kommune
            modelBuilder.Entity<Kommune>().Property(p => p.Nummer).HasMaxLength(50);
            // Nummer is text of up to 50 characters, wider than the four-character municipality
            // numbers used on the other entities.
            modelBuilder.Entity<Kommune>().Property(p => p.Nummer).IsRequired();
            modelBuilder.Entity<Kommune>().Property(p => p.Navn).HasMaxLength(100);
            modelBuilder.Entity<Kommune>().Property(p => p.Navn).IsRequired();
            // Validity dates are stored without time of day, like the period dates on Særtjeneste.
            modelBuilder.Entity<Kommune>().Property(p => p.GyldigFraDato).HasColumnType("date");
            modelBuilder.Entity<Kommune>().Property(p => p.GyldigTilDato).HasColumnType("date");
        }
    }
}
