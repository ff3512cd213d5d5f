using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using SYLAVEL.DataAksess;

#nullable disable

namespace SYLAVEL.DataAksess.Migrations
{
    [DbContext(typeof(SylavelContext))]
    [Migration("20221014100414_dbo.Parametere.TverrfagligeHelsetilbud_PoengtilleggNULL")]
    partial class dboParametereTverrfagligeHelsetilbud_PoengtilleggNULL
    {
        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("ProductVersion", "6.0.0-preview.5.21301.9")
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            modelBuilder.Entity("SYLAVEL.Modell.Avdelingsopphold", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.HasKey("Id");

                    b.ToTable("Avdelingsopphold");
                });

            modelBuilder.Entity("SYLAVEL.Modell.DRGBeregningResultat", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("AndreGrupperingsegenskaper")
                        .HasMaxLength(4000)
                        .HasColumnType("nvarchar(4000)");

                    b.Property<int>("AntallDiagnoseegenskaper")
                        .HasColumnType("int");

                    b.Property<int>("AntallKomplikasjonsegenskaper")
                        .HasColumnType("int");

                    b.Property<int>("CCNivå")
                        .HasColumnType("int");

                    b.Property<long?>("DRG_Id")
                        .HasColumnType("bigint");

                    b.Property<string>("Grupperingsregel")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Grupperingsstreng")
                        .HasMaxLength(4000)
                        .HasColumnType("nvarchar(4000)");

                    b.Property<string>("Hoveddiagnosekategori")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Returkode")
                        .HasMaxLength(5)
                        .HasColumnType("nvarchar(5)");

                    b.Property<long?>("STG_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("TFG_Id")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("DRG_Id");

                    b.HasIndex("STG_Id");

                    b.HasIndex("TFG_Id");

                    b.ToTable("DRGBeregningResultat");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Enhet", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<long?>("Episode_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("ISFRefusjon")
                        .HasColumnType("int");

                    b.Property<string>("OffisiellAvdelingskode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int>("Type")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("Episode_Id");

                    b.ToTable("Enhet");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Episode", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int?>("AlderIDager")
                        .HasColumnType("int");

                    b.Property<long?>("Avdelingsopphold_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("Debitor")
                        .HasColumnType("int");

                    b.Property<string>("EpisodeId")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("FolkeregistrertKommune")
                        .HasMaxLength(4)
                        .HasColumnType("nvarchar(4)");

                    b.Property<DateTime>("InnDatoTid")
                        .HasColumnType("datetime2");

                    b.Property<int?>("InnmåteHastegrad")
                        .HasColumnType("int");

                    b.Property<int?>("Inntilstand")
                        .HasColumnType("int");

                    b.Property<long?>("Kontakt_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("Omsorgsnivå")
                        .HasColumnType("int");

                    b.Property<long>("Pasient_Id")
                        .HasColumnType("bigint");

                    b.Property<long>("Rapporteringsenhet_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("TilSted")
                        .HasColumnType("int");

                    b.Property<DateTime?>("UtDatoTid")
                        .HasColumnType("datetime2");

                    b.Property<int?>("UtTilstand")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("Avdelingsopphold_Id");

                    b.HasIndex("Kontakt_Id");

                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Rapporteringsenhet_Id");

                    b.ToTable("Episode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeOppholdKobling", b =>
                {
                    b.Property<long>("Episode_Id")
                        .HasColumnType("bigint");

                    b.Property<long>("Opphold_Id")
                        .HasColumnType("bigint");

                    b.HasKey("Episode_Id");

                    b.HasIndex("Opphold_Id");

                    b.ToTable("EpisodeOppholdKobling");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeResultat", b =>
                {
                    b.Property<long>("Episode_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("DRGBeregningResultat_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("DRGGrupperingAlder")
                        .HasColumnType("int");

                    b.Property<string>("DRGGrupperingAvslutningsmåte")
                        .HasMaxLength(1)
                        .HasColumnType("nvarchar(1)");

                    b.Property<int?>("DRGGrupperingVarighet")
                        .HasColumnType("int");

                    b.Property<bool>("ErDominantForOppholdsbeskrivelse")
                        .HasColumnType("bit");

                    b.Property<bool>("ErDødVedAnkomst")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigForOppholdsbeskrivelse")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigForOppholdskonstruksjon")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigForOpprettelseAvSærtjeneste")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigTelemedisinskHelsehjelp")
                        .HasColumnType("bit");

                    b.Property<bool>("ErIkkeReellPasientkontakt")
                        .HasColumnType("bit");

                    b.Property<bool>("ErIndirekteHelsehjelp")
                        .HasColumnType("bit");

                    b.Property<bool>("ErLaboratorietjeneste")
                        .HasColumnType("bit");

                    b.Property<bool>("ErPHVEllerTSB")
                        .HasColumnType("bit");

                    b.Property<bool>("ErPasientBosattINorge")
                        .HasColumnType("bit");

                    b.Property<bool>("ErSærfinansiert")
                        .HasColumnType("bit");

                    b.Property<bool>("ErUtførtAvISFGodkjentAvdeling")
                        .HasColumnType("bit");

                    b.Property<DateTime?>("FørsteUtskrivningsklartidspunkt")
                        .HasColumnType("datetime2");

                    b.Property<bool>("InneholderHjemmebasertPeriotonealdialyse")
                        .HasColumnType("bit");

                    b.Property<bool>("InneholderPasientadministrertLegemiddelbehandling")
                        .HasColumnType("bit");

                    b.Property<decimal?>("LOS24Timersperioder")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<int?>("LOSDager")
                        .HasColumnType("int");

                    b.Property<int?>("LOSDøgnskiller")
                        .HasColumnType("int");

                    b.Property<int>("Spesialisering")
                        .HasColumnType("int");

                    b.HasKey("Episode_Id");

                    b.HasIndex("DRGBeregningResultat_Id");

                    b.ToTable("EpisodeResultat");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeSærtjenesteKobling", b =>
                {
                    b.Property<long>("Særtjeneste_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("Episode_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("HReseptOppgjørsdata_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("Særtjenestetype")
                        .HasColumnType("int");

                    b.HasKey("Særtjeneste_Id");

                    b.HasIndex("Episode_Id");

                    b.HasIndex("HReseptOppgjørsdata_Id");

                    b.ToTable("EpisodeSærtjenesteKobling");
                });

            modelBuilder.Entity("SYLAVEL.Modell.HReseptOppgjørsdata", b =>
                {
                    b.Property<long>("Id")
                        .HasColumnType("bigint");

                    b.Property<string>("ATCKode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<long>("EnkeltregningId")
                        .HasColumnType("bigint");

                    b.Property<int>("Fødselsår")
                        .HasColumnType("int");

                    b.Property<int>("Kjønn")
                        .HasColumnType("int");

                    b.Property<string>("Kommunenr")
                        .IsRequired()
                        .HasMaxLength(4)
                        .HasColumnType("nvarchar(4)");

                    b.Property<long?>("Pasient_Id")
                        .HasColumnType("bigint");

                    b.Property<string>("Pasientløpenummer")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<long?>("Rapporteringsenhet_Id")
                        .HasColumnType("bigint");

                    b.Property<string>("Refusjonskode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int?>("Rekvirentvirksomhet")
                        .HasColumnType("int");

                    b.Property<DateTime>("Utleveringsdato")
                        .HasColumnType("datetime2");

                    b.HasKey("Id");

                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Rapporteringsenhet_Id");

                    b.ToTable("HReseptOppgjørsdata");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Helseperson", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<long?>("Kontakt_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("OpphavEpisode_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("Opphold_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("Rolle")
                        .HasColumnType("int");

                    b.Property<int>("UtførendeHelsepersonell")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("Kontakt_Id");

                    b.HasIndex("OpphavEpisode_Id");

                    b.HasIndex("Opphold_Id");

                    b.ToTable("Helseperson");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Kode", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int>("KodeNr")
                        .HasColumnType("int");

                    b.Property<string>("Kodeverk")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<long?>("Prosedyre_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("Tilstand_Id")
                        .HasColumnType("bigint");

                    b.Property<string>("Verdi")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.HasIndex("Prosedyre_Id");

                    b.HasIndex("Tilstand_Id");

                    b.ToTable("Kode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.DRG", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<decimal>("DRGBasispoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<string>("DRGKode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("DRGNavn")
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.Property<string>("DRGTjenestetype")
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    b.Property<bool>("ErGyldigForPoengtilleggAmbulantBehandling")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigForSekundærRehabilitering")
                        .HasColumnType("bit");

                    b.Property<int>("HDGKode")
                        .HasColumnType("int");

                    b.Property<decimal>("Kostnadsvekt")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<string>("ProsedyreinnholdsType")
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)");

                    b.Property<int>("TrimpunktØvre")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.ToTable("DRG");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.EnhetOgDRGKombinasjoner", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("DRGTjenestetype")
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    b.Property<string>("Organisasjonsnummer")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("EnhetOgDRGKombinasjoner");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.EpisodeseleksjonVilkår", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<bool>("ErDominantForOppholdsbeskrivelse")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigForOppholdskonstruksjon")
                        .HasColumnType("bit");

                    b.Property<int>("VilkårNr")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.ToTable("EpisodeseleksjonVilkår");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.HelsepersonellOgDRGKombinasjoner", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("DRGKode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int>("Helsepersonellkategori")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.ToTable("HelsepersonellOgDRGKombinasjoner");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.KodeUnntak", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Kode")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Unntakstype")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    b.HasKey("Id");

                    b.ToTable("KodeUnntak");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.Kommune", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<DateTime>("GyldigFraDato")
                        .HasColumnType("date");

                    b.Property<DateTime>("GyldigTilDato")
                        .HasColumnType("date");

                    b.Property<string>("Navn")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    b.Property<string>("Nummer")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("Kommune");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.Parametere", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("DRGKomponentProduktversjon")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("DefinisjonsdataForDRG")
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.Property<string>("DefinisjonsdataForSTG")
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.Property<string>("DefinisjonsdataForTFG")
                        .HasColumnType("nvarchar(max)");

                    b.Property<int>("DøgnskilleTerskelMaksimum")
                        .HasColumnType("int");

                    b.Property<int>("DøgnskilleTerskelMinimum")
                        .HasColumnType("int");

                    b.Property<string>("EOCDefinisjonsdataForTjenesteforløp")
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("GyldigPeriodeForISFFraDato")
                        .HasColumnType("datetime2");

                    b.Property<DateTime>("GyldigPeriodeForISFTilDato")
                        .HasColumnType("datetime2");

                    b.Property<string>("Inndatatype")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Kjørejobbsekvens")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<bool>("LagreDRGGrupperingStreng")
                        .HasColumnType("bit");

                    b.Property<bool>("OppholdsgrupperingMedUtvalgteProsedyrer")
                        .HasColumnType("bit");

                    b.Property<string>("OrganisatoriskNivå")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<decimal?>("PalliativBehandling_Poengtillegg")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengPerDøgnskille")
                        .HasColumnType("decimal(18,2)");

                    b.Property<DateTime>("RegelsettDato")
                        .HasColumnType("datetime2");

                    b.Property<decimal>("RituellOmskjæring_Poengfradrag")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("SærskiltAmbulantKonsultasjon_Poengtillegg")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<int>("TidsgrenseForEpisoderITimer")
                        .HasColumnType("int");

                    b.Property<int>("TrimpunktGrense")
                        .HasColumnType("int");

                    b.Property<decimal?>("TverrfagligeHelsetilbud_Poengtillegg")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.HasKey("Id");

                    b.ToTable("Parametere");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.STG", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int>("HDGKode")
                        .HasColumnType("int");

                    b.Property<string>("Periode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<decimal>("STGBasispoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<int>("STGGruppeKode")
                        .HasColumnType("int");

                    b.Property<string>("STGGruppeNavn")
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.Property<string>("STGKode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("STGNavn")
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.HasKey("Id");

                    b.ToTable("STG");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.TFG", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int>("HDGKode")
                        .HasColumnType("int");

                    b.Property<decimal>("Kostnadsvekt")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<string>("Periode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<decimal>("TFGBasispoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<string>("TFGKode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("TFGNavn")
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.HasKey("Id");

                    b.ToTable("TFG");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Kontakt", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int>("Aktivitetssted")
                        .HasColumnType("int");

                    b.Property<int?>("Aktivitetstype")
                        .HasColumnType("int");

                    b.Property<int?>("IndirekteAktivitet")
                        .HasColumnType("int");

                    b.Property<int>("Type")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.ToTable("Kontakt");
                });

            modelBuilder.Entity("SYLAVEL.Modell.SYLAVELLogg", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<DateTime>("Dato")
                        .HasColumnType("datetime2");

                    b.Property<string>("Feilmelding")
                        .HasMaxLength(2000)
                        .HasColumnType("nvarchar(2000)");

                    b.Property<string>("Melding")
                        .HasMaxLength(2000)
                        .HasColumnType("nvarchar(2000)");

                    b.Property<string>("Nivå")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("Logg");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Opphold", b =>
                {
                    b.Property<long>("Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("Aktivitetssted")
                        .HasColumnType("int");

                    b.Property<int>("AntallAvdelingsopphold")
                        .HasColumnType("int");

                    b.Property<int>("AntallKontakter")
                        .HasColumnType("int");

                    b.Property<long?>("DRGBeregningResultat_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("DRGGrupperingAlder")
                        .HasColumnType("int");

                    b.Property<string>("DRGGrupperingAvslutningsmåte")
                        .HasMaxLength(1)
                        .HasColumnType("nvarchar(1)");

                    b.Property<int?>("DRGGrupperingVarighet")
                        .HasColumnType("int");

                    b.Property<int>("Debitor")
                        .HasColumnType("int");

                    b.Property<string>("EOCRegler")
                        .HasColumnType("nvarchar(max)");

                    b.Property<bool>("ErLaboratorietjeneste")
                        .HasColumnType("bit");

                    b.Property<bool>("ErPHVEllerTSB")
                        .HasColumnType("bit");

                    b.Property<bool>("ErSærfinansiert")
                        .HasColumnType("bit");

                    b.Property<bool>("ErUnntaksbehandlet")
                        .HasColumnType("bit");

                    b.Property<bool>("ErUtførtAvISFGodkjentAvdeling")
                        .HasColumnType("bit");

                    b.Property<long?>("FørsteTellendeEpisode_Id")
                        .HasColumnType("bigint");

                    b.Property<DateTime?>("FørsteUtskrivningsklartidspunkt")
                        .HasColumnType("datetime2");

                    b.Property<long?>("Hovedepisode_Id")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("InnDatoTid")
                        .HasColumnType("datetime2");

                    b.Property<int?>("InnmåteHastegrad")
                        .HasColumnType("int");

                    b.Property<string>("Kommunenummer")
                        .HasMaxLength(4)
                        .HasColumnType("nvarchar(4)");

                    b.Property<int?>("Kontakttype")
                        .HasColumnType("int");

                    b.Property<decimal?>("LOS24TimersperioderForPoengberegning")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<int?>("LOSDøgnskillerForPoengberegning")
                        .HasColumnType("int");

                    b.Property<int>("Omsorgsnivå")
                        .HasColumnType("int");

                    b.Property<long>("Pasient_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("Poeng_Id")
                        .HasColumnType("bigint");

                    b.Property<long>("Rapporteringsenhet_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("SisteTellendeEpisode_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("TilSted")
                        .HasColumnType("int");

                    b.Property<long?>("Tjenesteforløp_Id")
                        .HasColumnType("bigint");

                    b.Property<DateTime?>("UtDatoTid")
                        .HasColumnType("datetime2");

                    b.HasKey("Id");

                    b.HasIndex("DRGBeregningResultat_Id");

                    b.HasIndex("FørsteTellendeEpisode_Id");

                    b.HasIndex("Hovedepisode_Id");

                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Poeng_Id");

                    b.HasIndex("Rapporteringsenhet_Id");

                    b.HasIndex("SisteTellendeEpisode_Id");

                    b.HasIndex("Tjenesteforløp_Id");

                    b.ToTable("Opphold");
                });

            modelBuilder.Entity("SYLAVEL.Modell.OppholdPoeng", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<decimal>("DRGBasispoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<bool>("ErGyldigBostedForISF")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigEnhetOgDRGForISF")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigFinansieringsmåteForISF")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigHelsepersonOgDRGForISF")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigOppholdsavslutningForISF")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigTjenesteinnholdForISF")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigTjenesteområdeForISF")
                        .HasColumnType("bit");

                    b.Property<bool>("ErTellendeISFOpphold")
                        .HasColumnType("bit");

                    b.Property<bool?>("ErUavhengigAvTjenesteforløpForISFBeregning")
                        .HasColumnType("bit");

                    b.Property<decimal>("ISFPoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal?>("ISFPoengAndelBeregnet")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal?>("ISFPoengAndelForventet")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengfradragAssistertInseminasjon")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal?>("PoengfradragKorteOpphold")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("PoengfradragRituellOmskjæring")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengfradragSteriliseringSomHovedtilstand")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("Poengsum")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggBrannskadebehandlingHaukeland")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggGrupperettetPasientopplæring")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggKonsentrerteTverrfagligeHelsetilbud")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggLangLiggetid")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggMedikamentellKreftbehandling")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggMultipleLegekonsultasjoner")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggOrgandonasjon")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggPalliativBehandling")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggRehabiliteringPrimærKompleks")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggRehabiliteringPrimærVanlig")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggRehabiliteringSekundær")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggSærskiltAmbulantKonsultasjon")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.HasKey("Id");

                    b.ToTable("OppholdPoeng");
                });

            modelBuilder.Entity("SYLAVEL.Modell.OppholdSærtjenesteTjenesteforløpKobling", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<long?>("Opphold_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("Rangeringsverdi")
                        .HasColumnType("int");

                    b.Property<long>("Regelnummer")
                        .HasColumnType("bigint");

                    b.Property<string>("Regeltype")
                        .HasColumnType("nvarchar(max)");

                    b.Property<long?>("Særtjeneste_Id")
                        .HasColumnType("bigint");

                    b.Property<long>("Tjenesteforløp_Id")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("Opphold_Id");

                    b.HasIndex("Særtjeneste_Id");

                    b.HasIndex("Tjenesteforløp_Id");

                    b.ToTable("OppholdSærtjenesteTjenesteforløpKobling");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Pasient", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int>("Fødselsår")
                        .HasColumnType("int");

                    b.Property<int>("KjønnKode")
                        .HasColumnType("int");

                    b.Property<string>("Nr")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("Pasient");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Prosedyre", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<long?>("OpphavEpisode_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("Opphold_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("ProsedyreNr")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("OpphavEpisode_Id");

                    b.HasIndex("Opphold_Id");

                    b.ToTable("Prosedyre");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Rapporteringsenhet", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("Foretaksnummer")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Rapporteringsenhetsnummer")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("Rapporteringsenhet");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Særtjeneste", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<decimal>("ABFPoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<long?>("DRGBeregningResultat_Id")
                        .HasColumnType("bigint");

                    b.Property<string>("EOCRegler")
                        .HasColumnType("nvarchar(max)");

                    b.Property<bool>("ErPasientBosattINorge")
                        .HasColumnType("bit");

                    b.Property<bool>("ErTellendeISFSærtjeneste")
                        .HasColumnType("bit");

                    b.Property<bool>("ErTellendeSærtjenesteInnenPeriode")
                        .HasColumnType("bit");

                    b.Property<bool?>("ErUavhengigAvTjenesteforløpForISFBeregning")
                        .HasColumnType("bit");

                    b.Property<string>("Grupperingsregel")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Grupperingsstreng")
                        .HasMaxLength(4000)
                        .HasColumnType("nvarchar(4000)");

                    b.Property<decimal>("ISFPoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal?>("ISFPoengAndelBeregnet")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal?>("ISFPoengAndelForventet")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<string>("Kommunenummer")
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)");

                    b.Property<long>("Pasient_Id")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("PeriodeFraDato")
                        .HasColumnType("date");

                    b.Property<DateTime>("PeriodeTilDato")
                        .HasColumnType("date");

                    b.Property<int?>("Periodenummer")
                        .HasColumnType("int");

                    b.Property<string>("Periodetype")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<long?>("Rapporteringsenhet_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("STG_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("Tjenesteforløp_Id")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("DRGBeregningResultat_Id");

                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Rapporteringsenhet_Id");

                    b.HasIndex("STG_Id");

                    b.HasIndex("Tjenesteforløp_Id");

                    b.ToTable("Særtjeneste");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Takst", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<long?>("Kontakt_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("OpphavEpisode_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("Opphold_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("Særtjeneste_Id")
                        .HasColumnType("bigint");

                    b.Property<string>("Takstnummer")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.HasIndex("Kontakt_Id");

                    b.HasIndex("OpphavEpisode_Id");

                    b.HasIndex("Opphold_Id");

                    b.HasIndex("Særtjeneste_Id");

                    b.ToTable("Takst");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tidspunkt", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<long?>("Episode_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("Type")
                        .HasColumnType("int");

                    b.Property<DateTime>("Verdi")
                        .HasColumnType("datetime2");

                    b.HasKey("Id");

                    b.HasIndex("Episode_Id");

                    b.ToTable("Tidspunkt");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tilstand", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int?>("Akse")
                        .HasColumnType("int");

                    b.Property<bool?>("ErHovedtilstand")
                        .HasColumnType("bit");

                    b.Property<long?>("OpphavEpisode_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("Opphold_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("Særtjeneste_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("TilstandNr")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("OpphavEpisode_Id");

                    b.HasIndex("Opphold_Id");

                    b.HasIndex("Særtjeneste_Id");

                    b.ToTable("Tilstand");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tjenesteforløp", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int?>("AntallOpphold")
                        .HasColumnType("int");

                    b.Property<int?>("AntallOppholdISF")
                        .HasColumnType("int");

                    b.Property<int?>("AntallSærtjenester")
                        .HasColumnType("int");

                    b.Property<int?>("AntallSærtjenesterISF")
                        .HasColumnType("int");

                    b.Property<long?>("DRGBeregningResultat_Id")
                        .HasColumnType("bigint");

                    b.Property<string>("Grupperingsregel")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Grupperingsstreng")
                        .HasColumnType("nvarchar(max)");

                    b.Property<long?>("IdUtløsendeOpphold")
                        .HasColumnType("bigint");

                    b.Property<long?>("IdUtløsendeSærtjeneste")
                        .HasColumnType("bigint");

                    b.Property<string>("KodeUtløsendeHendelse")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Kommunenummer")
                        .HasMaxLength(4)
                        .HasColumnType("nvarchar(4)");

                    b.Property<long>("Pasient_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("Periodenummer")
                        .HasColumnType("int");

                    b.Property<string>("Periodetype")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<long?>("Poeng_Id")
                        .HasColumnType("bigint");

                    b.Property<DateTime?>("SluttDato")
                        .HasColumnType("datetime2");

                    b.Property<DateTime>("StartDato")
                        .HasColumnType("datetime2");

                    b.Property<int?>("TFGGrupperingAlder")
                        .HasColumnType("int");

                    b.Property<int?>("TFGGrupperingVarighet")
                        .HasColumnType("int");

                    b.Property<long?>("TFG_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("VarighetDager")
                        .HasColumnType("int");

                    b.Property<int?>("VarighetDagerISF")
                        .HasColumnType("int");

                    b.Property<int?>("År")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("DRGBeregningResultat_Id");

                    b.HasIndex("IdUtløsendeOpphold");

                    b.HasIndex("IdUtløsendeSærtjeneste");

                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Poeng_Id");

                    b.HasIndex("TFG_Id");

                    b.ToTable("Tjenesteforløp");
                });

            modelBuilder.Entity("SYLAVEL.Modell.TjenesteforløpPoeng", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<decimal>("ABFPoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<bool>("ErTellendeISFTjenesteforløp")
                        .HasColumnType("bit");

                    b.Property<decimal>("ISFPoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("SumABFPoengDeltjenesterISF")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("SumABFPoengDeltjenesterTotalt")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("TFGBasisPoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.HasKey("Id");

                    b.ToTable("TjenesteforløpPoeng");
                });

            modelBuilder.Entity("SYLAVEL.Modell.UnikLegekontaktDRGKode", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<string>("DRGKode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<long?>("Opphold_Id")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("Opphold_Id");

                    b.ToTable("UnikLegekontaktDRGKode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.DRGBeregningResultat", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Konfigurasjon.DRG", "DRG")
                        .WithMany()
                        .HasForeignKey("DRG_Id");

                    b.HasOne("SYLAVEL.Modell.Konfigurasjon.STG", "STG")
                        .WithMany()
                        .HasForeignKey("STG_Id");

                    b.HasOne("SYLAVEL.Modell.Konfigurasjon.TFG", "TFG")
                        .WithMany()
                        .HasForeignKey("TFG_Id");

                    b.Navigation("DRG");

                    b.Navigation("STG");

                    b.Navigation("TFG");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Enhet", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Episode", "Episode")
                        .WithMany("Enheter")
                        .HasForeignKey("Episode_Id");

                    b.Navigation("Episode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Episode", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Avdelingsopphold", "Avdelingsopphold")
                        .WithMany()
                        .HasForeignKey("Avdelingsopphold_Id");

                    b.HasOne("SYLAVEL.Modell.Kontakt", "Kontakt")
                        .WithMany()
                        .HasForeignKey("Kontakt_Id");

                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.NoAction)
                        .IsRequired();

                    b.HasOne("SYLAVEL.Modell.Rapporteringsenhet", "Rapporteringsenhet")
                        .WithMany()
                        .HasForeignKey("Rapporteringsenhet_Id")
                        .OnDelete(DeleteBehavior.NoAction)
                        .IsRequired();

                    b.Navigation("Avdelingsopphold");

                    b.Navigation("Kontakt");

                    b.Navigation("Pasient");

                    b.Navigation("Rapporteringsenhet");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeOppholdKobling", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Opphold", "Opphold")
                        .WithMany("EpisodeKoblinger")
                        .HasForeignKey("Opphold_Id")
                        .OnDelete(DeleteBehavior.NoAction)
                        .IsRequired();

                    b.Navigation("Opphold");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeResultat", b =>
                {
                    b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                        .WithMany()
                        .HasForeignKey("DRGBeregningResultat_Id");

                    b.Navigation("DRGBeregningResultat");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeSærtjenesteKobling", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Episode", "Episode")
                        .WithMany("EpisodeSærtjenesteKoblinger")
                        .HasForeignKey("Episode_Id");

                    b.HasOne("SYLAVEL.Modell.HReseptOppgjørsdata", "HReseptOppgjørsdata")
                        .WithMany("EpisodeSærtjenesteKoblinger")
                        .HasForeignKey("HReseptOppgjørsdata_Id");

                    b.Navigation("Episode");

                    b.Navigation("HReseptOppgjørsdata");
                });

            modelBuilder.Entity("SYLAVEL.Modell.HReseptOppgjørsdata", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id");

                    b.HasOne("SYLAVEL.Modell.Rapporteringsenhet", "Rapporteringsenhet")
                        .WithMany()
                        .HasForeignKey("Rapporteringsenhet_Id");

                    b.Navigation("Pasient");

                    b.Navigation("Rapporteringsenhet");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Helseperson", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Kontakt", null)
                        .WithMany("Helsepersoner")
                        .HasForeignKey("Kontakt_Id");

                    b.HasOne("SYLAVEL.Modell.Episode", "OpphavEpisode")
                        .WithMany()
                        .HasForeignKey("OpphavEpisode_Id");

                    b.HasOne("SYLAVEL.Modell.Opphold", null)
                        .WithMany("Helsepersoner")
                        .HasForeignKey("Opphold_Id");

                    b.Navigation("OpphavEpisode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Kode", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Prosedyre", null)
                        .WithMany("Koder")
                        .HasForeignKey("Prosedyre_Id");

                    b.HasOne("SYLAVEL.Modell.Tilstand", null)
                        .WithMany("Koder")
                        .HasForeignKey("Tilstand_Id");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Opphold", b =>
                {
                    b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                        .WithMany()
                        .HasForeignKey("DRGBeregningResultat_Id");

                    b.HasOne("SYLAVEL.Modell.Episode", "FørsteTellendeEpisode")
                        .WithMany()
                        .HasForeignKey("FørsteTellendeEpisode_Id");

                    b.HasOne("SYLAVEL.Modell.Episode", "Hovedepisode")
                        .WithMany()
                        .HasForeignKey("Hovedepisode_Id");

                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.NoAction)
                        .IsRequired();

                    b.HasOne("SYLAVEL.Modell.OppholdPoeng", "Poeng")
                        .WithMany()
                        .HasForeignKey("Poeng_Id");

                    b.HasOne("SYLAVEL.Modell.Rapporteringsenhet", "Rapporteringsenhet")
                        .WithMany()
                        .HasForeignKey("Rapporteringsenhet_Id")
                        .OnDelete(DeleteBehavior.NoAction)
                        .IsRequired();

                    b.HasOne("SYLAVEL.Modell.Episode", "SisteTellendeEpisode")
                        .WithMany()
                        .HasForeignKey("SisteTellendeEpisode_Id");

                    b.HasOne("SYLAVEL.Modell.Tjenesteforløp", "Tjenesteforløp")
                        .WithMany()
                        .HasForeignKey("Tjenesteforløp_Id");

                    b.Navigation("DRGBeregningResultat");

                    b.Navigation("FørsteTellendeEpisode");

                    b.Navigation("Hovedepisode");

                    b.Navigation("Pasient");

                    b.Navigation("Poeng");

                    b.Navigation("Rapporteringsenhet");

                    b.Navigation("SisteTellendeEpisode");

                    b.Navigation("Tjenesteforløp");
                });

            modelBuilder.Entity("SYLAVEL.Modell.OppholdSærtjenesteTjenesteforløpKobling", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Opphold", "Opphold")
                        .WithMany("OppholdSærtjenesteTjenesteforløpKoblinger")
                        .HasForeignKey("Opphold_Id");

                    b.HasOne("SYLAVEL.Modell.Særtjeneste", "Særtjeneste")
                        .WithMany("OppholdSærtjenesteTjenesteforløpKoblinger")
                        .HasForeignKey("Særtjeneste_Id");

                    b.HasOne("SYLAVEL.Modell.Tjenesteforløp", "Tjenesteforløp")
                        .WithMany("OppholdSærtjenesteTjenesteforløpKoblinger")
                        .HasForeignKey("Tjenesteforløp_Id")
                        .OnDelete(DeleteBehavior.NoAction)
                        .IsRequired();

                    b.Navigation("Opphold");

                    b.Navigation("Særtjeneste");

                    b.Navigation("Tjenesteforløp");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Prosedyre", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Episode", "OpphavEpisode")
                        .WithMany("Prosedyrer")
                        .HasForeignKey("OpphavEpisode_Id");

                    b.HasOne("SYLAVEL.Modell.Opphold", null)
                        .WithMany("Prosedyrer")
                        .HasForeignKey("Opphold_Id");

                    b.Navigation("OpphavEpisode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Særtjeneste", b =>
                {
                    b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                        .WithMany()
                        .HasForeignKey("DRGBeregningResultat_Id");

                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.NoAction)
                        .IsRequired();

                    b.HasOne("SYLAVEL.Modell.Rapporteringsenhet", "Rapporteringsenhet")
                        .WithMany()
                        .HasForeignKey("Rapporteringsenhet_Id");

                    b.HasOne("SYLAVEL.Modell.Konfigurasjon.STG", "STG")
                        .WithMany()
                        .HasForeignKey("STG_Id");

                    b.HasOne("SYLAVEL.Modell.Tjenesteforløp", "Tjenesteforløp")
                        .WithMany()
                        .HasForeignKey("Tjenesteforløp_Id");

                    b.Navigation("DRGBeregningResultat");

                    b.Navigation("Pasient");

                    b.Navigation("Rapporteringsenhet");

                    b.Navigation("STG");

                    b.Navigation("Tjenesteforløp");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Takst", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Kontakt", null)
                        .WithMany("Takster")
                        .HasForeignKey("Kontakt_Id");

                    b.HasOne("SYLAVEL.Modell.Episode", "OpphavEpisode")
                        .WithMany()
                        .HasForeignKey("OpphavEpisode_Id");

                    b.HasOne("SYLAVEL.Modell.Opphold", null)
                        .WithMany("Takster")
                        .HasForeignKey("Opphold_Id");

                    b.HasOne("SYLAVEL.Modell.Særtjeneste", null)
                        .WithMany("Takster")
                        .HasForeignKey("Særtjeneste_Id");

                    b.Navigation("OpphavEpisode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tidspunkt", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Episode", "Episode")
                        .WithMany("Tidspunkter")
                        .HasForeignKey("Episode_Id");

                    b.Navigation("Episode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tilstand", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Episode", "OpphavEpisode")
                        .WithMany("Tilstander")
                        .HasForeignKey("OpphavEpisode_Id");

                    b.HasOne("SYLAVEL.Modell.Opphold", null)
                        .WithMany("Tilstander")
                        .HasForeignKey("Opphold_Id");

                    b.HasOne("SYLAVEL.Modell.Særtjeneste", null)
                        .WithMany("Tilstander")
                        .HasForeignKey("Særtjeneste_Id");

                    b.Navigation("OpphavEpisode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tjenesteforløp", b =>
                {
                    b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                        .WithMany()
                        .HasForeignKey("DRGBeregningResultat_Id");

                    b.HasOne("SYLAVEL.Modell.Opphold", "UtløsendeOpphold")
                        .WithMany()
                        .HasForeignKey("IdUtløsendeOpphold");

                    b.HasOne("SYLAVEL.Modell.Særtjeneste", "UtløsendeSærtjeneste")
                        .WithMany()
                        .HasForeignKey("IdUtløsendeSærtjeneste");

                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.NoAction)
                        .IsRequired();

                    b.HasOne("SYLAVEL.Modell.TjenesteforløpPoeng", "Poeng")
                        .WithMany()
                        .HasForeignKey("Poeng_Id");

                    b.HasOne("SYLAVEL.Modell.Konfigurasjon.TFG", "TFG")
                        .WithMany()
                        .HasForeignKey("TFG_Id");

                    b.Navigation("DRGBeregningResultat");

                    b.Navigation("Pasient");

                    b.Navigation("Poeng");

                    b.Navigation("TFG");

                    b.Navigation("UtløsendeOpphold");

                    b.Navigation("UtløsendeSærtjeneste");
                });

            modelBuilder.Entity("SYLAVEL.Modell.UnikLegekontaktDRGKode", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Opphold", null)
                        .WithMany("UnikeLegekontaktDRGKoder")
                        .HasForeignKey("Opphold_Id");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Episode", b =>
                {
                    b.Navigation("Enheter");

                    b.Navigation("EpisodeSærtjenesteKoblinger");

                    b.Navigation("Prosedyrer");

                    b.Navigation("Tidspunkter");

                    b.Navigation("Tilstander");
                });

            modelBuilder.Entity("SYLAVEL.Modell.HReseptOppgjørsdata", b =>
                {
                    b.Navigation("EpisodeSærtjenesteKoblinger");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Kontakt", b =>
                {
                    b.Navigation("Helsepersoner");

                    b.Navigation("Takster");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Opphold", b =>
                {
                    b.Navigation("EpisodeKoblinger");

                    b.Navigation("Helsepersoner");

                    b.Navigation("OppholdSærtjenesteTjenesteforløpKoblinger");

                    b.Navigation("Prosedyrer");

                    b.Navigation("Takster");

                    b.Navigation("Tilstander");

                    b.Navigation("UnikeLegekontaktDRGKoder");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Prosedyre", b =>
                {
                    b.Navigation("Koder");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Særtjeneste", b =>
                {
                    b.Navigation("OppholdSærtjenesteTjenesteforløpKoblinger");

                    b.Navigation("Takster");

                    b.Navigation("Tilstander");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tilstand", b =>
                {
                    b.Navigation("Koder");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tjenesteforløp", b =>
                {
                    b.Navigation("OppholdSærtjenesteTjenesteforløpKoblinger");
                });
#pragma warning restore 612, 618
        }
    }
}
