/*
 * Adds one non-nullable decimal column, SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB, to the
 * Parametere table, and removes it again when the step is reverted. Up runs when the database
 * moves forward past this step and Down when it moves back before it, so the two must stay exact
 * inverses. BuildTargetModel describes the whole entity model as it stands once Up has run. It
 * works in three passes: first each entity's columns, keys and indexes, then the relationships
 * between entities, then the collection navigations on the principal side.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace SYLAVEL.DataAksess.Migrations;

using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;

/// <summary>
/// The DbContext attribute ties this step to SylavelContext. The Migration id sorts by its leading
/// 14-digit timestamp, and that order decides where this step runs among the context's steps. Once
/// the step is applied, the id is what gets recorded in __EFMigrationsHistory. Renaming the id
/// makes a database that has already run this step treat it as pending, so Up would try to add the
/// column a second time.
/// </summary>
[DbContext(typeof(SylavelContext))]
[Migration("20240911124836_NyttFeltSærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB_ForParametere")]
public class NyttFeltSærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB_ForParametere : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The column is NOT NULL, and SQL Server will not add such a column to a table that
        // already holds rows unless a default is given. defaultValue 0m becomes the column's
        // default constraint, so each existing Parametere row reads 0 after the step. Precision 19
        // with scale 3 leaves 16 digits before the point and 3 after, so 1234.5 is stored as
        // 1234.500. The discard only drops the operation builder the call returns.
        _ = migrationBuilder.AddColumn<decimal>(
            name: "SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB",
            table: "Parametere",
            type: "decimal(19,3)",
            precision: 19,
            scale: 3,
            nullable: false,
            defaultValue: 0m);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Reverting throws away the column and every value stored in it. Running Up again
        // afterwards brings the column back with 0 in each row, not the earlier values. On SQL
        // Server the provider removes the column's default constraint before dropping the column,
        // because a column that still carries a default constraint cannot be dropped.
        _ = migrationBuilder.DropColumn(
            name: "SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB",
            table: "Parametere");
    }

    /// <inheritdoc />
    protected override void BuildTargetModel(ModelBuilder modelBuilder)
    {
        // ProductVersion records the EF Core version the model was described with.
        // Relational:MaxIdentifierLength of 128 matches SQL Server's limit on identifier length.
        // EF Core shortens names it builds itself, such as index and foreign key names, so they
        // fit within that limit.
        _ = modelBuilder
            .HasAnnotation("ProductVersion", "8.0.8")
            .HasAnnotation("Relational:MaxIdentifierLength", 128);

        // Sets IDENTITY as the model-wide default strategy for generating numeric key values. Each
        // Id below that is marked ValueGeneratedOnAdd then gets its value from the database on
        // insert, and EF Core reads that value back into the entity after SaveChanges.
        SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

        // Avdelingsopphold has nothing but its bigint identity key. Episode.Avdelingsopphold_Id
        // points at it through an optional relationship declared further down.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Avdelingsopphold", b =>
        {
            // ValueGeneratedOnAdd means EF Core sends no value for Id when inserting. The database
            // supplies the value, and EF Core then copies it back onto the tracked entity.
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            // Makes this Id an IDENTITY column with seed 1 and increment 1. The first row inserted
            // gets 1 and each later row the next number, and values freed by deletes are not
            // handed out again.
            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            // Id becomes the primary key, so two rows can never share an Id value.
            _ = b.HasKey("Id");

            _ = b.ToTable("Avdelingsopphold");
        });

        // DRGBeregningResultat holds a grouping outcome: strings and counts, plus three optional
        // references to the configuration tables DRG, STG and TFG. This block only declares
        // columns. The foreign key constraints come from a later block that configures the same
        // entity type again.
        _ = modelBuilder.Entity("SYLAVEL.Modell.DRGBeregningResultat", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            // nvarchar(4000) is the longest bounded nvarchar SQL Server allows.
            // AndreGrupperingsegenskaper and Grupperingsstreng are capped at that size, whereas
            // Tjenesteforløp.Grupperingsstreng further down is nvarchar(max).
            b.Property<string>("AndreGrupperingsegenskaper")
                .HasMaxLength(4000)
                .HasColumnType("nvarchar(4000)");

            // Non-nullable int properties map to NOT NULL columns. A row whose count was never set
            // in code is written with the CLR default of 0.
            b.Property<int>("AntallDiagnoseegenskaper")
                .HasColumnType("int");

            b.Property<int>("AntallKomplikasjonsegenskaper")
                .HasColumnType("int");

            b.Property<int>("CCNivå")
                .HasColumnType("int");

            // long? makes DRG_Id a nullable column, so a result row may exist with no DRG linked.
            // STG_Id and TFG_Id below follow the same rule.
            b.Property<long?>("DRG_Id")
                .HasColumnType("bigint");

            // IsRequired makes Grupperingsregel NOT NULL, and HasMaxLength(50) caps it at 50
            // characters. A longer string is refused by the database when it is saved.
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

            // Returkode takes at most five characters and may be null.
            b.Property<string>("Returkode")
                .HasMaxLength(5)
                .HasColumnType("nvarchar(5)");

            b.Property<long?>("STG_Id")
                .HasColumnType("bigint");

            b.Property<long?>("TFG_Id")
                .HasColumnType("bigint");

            _ = b.HasKey("Id");

            // Each of the three foreign key columns gets its own non-unique index. Many results
            // can share the same DRG, STG or TFG, and the index serves both joins and the checks
            // SQL Server runs when a referenced row is deleted.
            _ = b.HasIndex("DRG_Id");

            _ = b.HasIndex("STG_Id");

            _ = b.HasIndex("TFG_Id");

            _ = b.ToTable("DRGBeregningResultat");
        });

        // Each Enhet can belong to one Episode through the nullable Episode_Id. The relationship
        // block below exposes these rows as the Episode's Enheter collection.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Enhet", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<long?>("Episode_Id")
                .HasColumnType("bigint");

            // ISFRefusjon is int?, so the column accepts null, unlike Type below, which is NOT
            // NULL.
            b.Property<int?>("ISFRefusjon")
                .HasColumnType("int");

            b.Property<string>("OffisiellAvdelingskode")
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            b.Property<int>("Type")
                .HasColumnType("int");

            _ = b.HasKey("Id");

            _ = b.HasIndex("Episode_Id");

            _ = b.ToTable("Enhet");
        });

        // Episode has two required parents, Pasient and Rapporteringsenhet, so their non-nullable
        // key columns appear on every episode row. Avdelingsopphold and Kontakt are optional
        // links.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Episode", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<int?>("AlderIDager")
                .HasColumnType("int");

            b.Property<long?>("Avdelingsopphold_Id")
                .HasColumnType("bigint");

            b.Property<int>("Debitor")
                .HasColumnType("int");

            // EpisodeId is a required string of at most 50 characters, separate from the numeric
            // key Id. The model puts no unique index on it.
            b.Property<string>("EpisodeId")
                .IsRequired()
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            // FolkeregistrertKommune accepts at most four characters and may be null.
            b.Property<string>("FolkeregistrertKommune")
                .HasMaxLength(4)
                .HasColumnType("nvarchar(4)");

            // datetime2(3) keeps time to the millisecond, so a time of 10:15:30.1234567 is stored
            // as 10:15:30.123. The same precision applies to every datetime2(3) column in this
            // model.
            b.Property<DateTime>("InnDatoTid")
                .HasPrecision(3)
                .HasColumnType("datetime2(3)");

            b.Property<int?>("InnmåteHastegrad")
                .HasColumnType("int");

            b.Property<int?>("Inntilstand")
                .HasColumnType("int");

            b.Property<long?>("Kontakt_Id")
                .HasColumnType("bigint");

            b.Property<int>("Omsorgsnivå")
                .HasColumnType("int");

            // Pasient_Id and Rapporteringsenhet_Id are plain long, not long?, which is what makes
            // those two relationships required further down.
            b.Property<long>("Pasient_Id")
                .HasColumnType("bigint");

            b.Property<long>("Rapporteringsenhet_Id")
                .HasColumnType("bigint");

            b.Property<int?>("TilSted")
                .HasColumnType("int");

            // UtDatoTid is nullable, so an episode row can be stored without an end time. When
            // present, it has the same millisecond precision as InnDatoTid.
            b.Property<DateTime?>("UtDatoTid")
                .HasPrecision(3)
                .HasColumnType("datetime2(3)");

            b.Property<int?>("UtTilstand")
                .HasColumnType("int");

            // Id is the primary key. The four indexes that follow cover the foreign key columns
            // and are non-unique.
            _ = b.HasKey("Id");

            _ = b.HasIndex("Avdelingsopphold_Id");

            _ = b.HasIndex("Kontakt_Id");

            _ = b.HasIndex("Pasient_Id");

            _ = b.HasIndex("Rapporteringsenhet_Id");

            _ = b.ToTable("Episode");
        });

        // This link table's primary key is Episode_Id itself, with no value generation. The caller
        // must set Episode_Id before inserting, and because it is the key, each Episode_Id value
        // can appear in only one row of this table.
        _ = modelBuilder.Entity("SYLAVEL.Modell.EpisodeOppholdKobling", b =>
        {
            b.Property<long>("Episode_Id")
                .HasColumnType("bigint");

            // Opphold_Id is NOT NULL, and the relationship block below makes it a required link
            // with cascade delete to Opphold.
            b.Property<long>("Opphold_Id")
                .HasColumnType("bigint");

            // A second row with the same Episode_Id fails on the primary key, whatever its
            // Opphold_Id.
            _ = b.HasKey("Episode_Id");

            _ = b.HasIndex("Opphold_Id");

            _ = b.ToTable("EpisodeOppholdKobling");
        });

        // EpisodeResultat holds one row per Episode_Id. The key has no database-generated value,
        // so the insert must carry the episode's id.
        _ = modelBuilder.Entity("SYLAVEL.Modell.EpisodeResultat", b =>
        {
            b.Property<long>("Episode_Id")
                .HasColumnType("bigint");

            // DRGBeregningResultat_Id is the only foreign key this table declares. It is optional
            // and indexed below.
            b.Property<long?>("DRGBeregningResultat_Id")
                .HasColumnType("bigint");

            b.Property<int?>("DRGGrupperingAlder")
                .HasColumnType("int");

            // DRGGrupperingAvslutningsmåte holds a single character, or null.
            b.Property<string>("DRGGrupperingAvslutningsmåte")
                .HasMaxLength(1)
                .HasColumnType("nvarchar(1)");

            b.Property<int?>("DRGGrupperingVarighet")
                .HasColumnType("int");

            // Each bool maps to a NOT NULL bit column, so none of these flags can be null in the
            // database. A flag never set in code is written as false.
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

            b.Property<bool>("ErLysbehandling")
                .HasColumnType("bit");

            b.Property<bool>("ErPHVEllerTSB")
                .HasColumnType("bit");

            b.Property<bool>("ErPasientBosattINorge")
                .HasColumnType("bit");

            b.Property<bool>("ErSamarbeidsaktivitet")
                .HasColumnType("bit");

            b.Property<bool>("ErSærfinansiert")
                .HasColumnType("bit");

            b.Property<bool>("ErUtførtAvISFGodkjentAvdeling")
                .HasColumnType("bit");

            // A nullable datetime2(3) column. It stays null until a value is assigned.
            b.Property<DateTime?>("FørsteUtskrivningsklartidspunkt")
                .HasPrecision(3)
                .HasColumnType("datetime2(3)");

            b.Property<bool>("InneholderHjemmebasertPeriotonealdialyse")
                .HasColumnType("bit");

            b.Property<bool>("InneholderPasientadministrertLegemiddelbehandling")
                .HasColumnType("bit");

            // LOS24Timersperioder keeps three decimal places, so 2.5 periods is stored as 2.500.
            // LOSDager and LOSDøgnskiller hold whole numbers, and all three may be null.
            b.Property<decimal?>("LOS24Timersperioder")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            b.Property<int?>("LOSDager")
                .HasColumnType("int");

            b.Property<int?>("LOSDøgnskiller")
                .HasColumnType("int");

            // Spesialisering is a NOT NULL int, so a row written without a value stores 0.
            b.Property<int>("Spesialisering")
                .HasColumnType("int");

            _ = b.HasKey("Episode_Id");

            _ = b.HasIndex("DRGBeregningResultat_Id");

            _ = b.ToTable("EpisodeResultat");
        });

        // The key is Særtjeneste_Id, again with no value generation, so each Særtjeneste_Id
        // appears at most once. Episode_Id and HReseptOppgjørsdata_Id are both optional links.
        _ = modelBuilder.Entity("SYLAVEL.Modell.EpisodeSærtjenesteKobling", b =>
        {
            b.Property<long>("Særtjeneste_Id")
                .HasColumnType("bigint");

            b.Property<long?>("Episode_Id")
                .HasColumnType("bigint");

            b.Property<long?>("HReseptOppgjørsdata_Id")
                .HasColumnType("bigint");

            b.Property<int>("Særtjenestetype")
                .HasColumnType("int");

            _ = b.HasKey("Særtjeneste_Id");

            _ = b.HasIndex("Episode_Id");

            _ = b.HasIndex("HReseptOppgjørsdata_Id");

            _ = b.ToTable("EpisodeSærtjenesteKobling");
        });

        // HReseptOppgjørsdata's Id has neither ValueGeneratedOnAdd nor an identity call, so it is
        // a plain bigint key. Every insert must carry its own Id, and a repeated one fails on the
        // primary key.
        _ = modelBuilder.Entity("SYLAVEL.Modell.HReseptOppgjørsdata", b =>
        {
            b.Property<long>("Id")
                .HasColumnType("bigint");

            b.Property<string>("ATCKode")
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            // EnkeltregningId is a NOT NULL bigint with no index and no relationship in this
            // model.
            b.Property<long>("EnkeltregningId")
                .HasColumnType("bigint");

            b.Property<int>("Fødselsår")
                .HasColumnType("int");

            b.Property<int>("Kjønn")
                .HasColumnType("int");

            // Kommunenr is required and capped at four characters. Pasientløpenummer below is
            // required and capped at 100.
            b.Property<string>("Kommunenr")
                .IsRequired()
                .HasMaxLength(4)
                .HasColumnType("nvarchar(4)");

            // Pasient_Id and Rapporteringsenhet_Id are nullable here. That makes both
            // relationships optional, unlike the required ones on Episode.
            b.Property<long?>("Pasient_Id")
                .HasColumnType("bigint");

            b.Property<string>("Pasientløpenummer")
                .IsRequired()
                .HasMaxLength(100)
                .HasColumnType("nvarchar(100)");

            b.Property<long?>("Rapporteringsenhet_Id")
                .HasColumnType("bigint");

            b.Property<string>("Refusjonskode")
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            b.Property<int?>("Rekvirentvirksomhet")
                .HasColumnType("int");

            // Utleveringsdato is required and stored to the millisecond.
            b.Property<DateTime>("Utleveringsdato")
                .HasPrecision(3)
                .HasColumnType("datetime2(3)");

            _ = b.HasKey("Id");

            _ = b.HasIndex("Pasient_Id");

            _ = b.HasIndex("Rapporteringsenhet_Id");

            _ = b.ToTable("HReseptOppgjørsdata");
        });

        // Helseperson has three optional parents: Kontakt, Episode through OpphavEpisode_Id, and
        // Opphold. The relationship block gives a reference property only for OpphavEpisode.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Helseperson", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<long?>("Kontakt_Id")
                .HasColumnType("bigint");

            b.Property<long?>("OpphavEpisode_Id")
                .HasColumnType("bigint");

            b.Property<long?>("Opphold_Id")
                .HasColumnType("bigint");

            // Rolle may be null, while UtførendeHelsepersonell below is a NOT NULL int.
            b.Property<int?>("Rolle")
                .HasColumnType("int");

            b.Property<int>("UtførendeHelsepersonell")
                .HasColumnType("int");

            _ = b.HasKey("Id");

            _ = b.HasIndex("Kontakt_Id");

            _ = b.HasIndex("OpphavEpisode_Id");

            _ = b.HasIndex("Opphold_Id");

            _ = b.ToTable("Helseperson");
        });

        // Kode rows attach to a Prosedyre, a Tilstand or neither, through two nullable foreign
        // keys. As far as the database is concerned, both keys may be null or both may be set.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Kode", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            // KodeNr is a NOT NULL int. Kodeverk and Verdi are optional strings of at most 50
            // characters.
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

            _ = b.HasKey("Id");

            _ = b.HasIndex("Prosedyre_Id");

            _ = b.HasIndex("Tilstand_Id");

            _ = b.ToTable("Kode");
        });

        // The configuration entities start here, under the Konfigurasjon namespace. DRG is
        // referenced from DRGBeregningResultat and declares no foreign keys of its own.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.DRG", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            // DRGBasispoeng and Kostnadsvekt are decimal(19,3), so up to 16 digits before the
            // point and 3 after.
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

            // Two NOT NULL bit flags. A DRG row always stores true or false for each.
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

            _ = b.HasKey("Id");

            // (string)null selects the ToTable overload whose second argument is a schema name; a
            // bare null could also match another two-argument overload. A null schema leaves the
            // table in the database's default schema.
            _ = b.ToTable("DRG", (string)null);
        });

        // EnhetOgDRGKombinasjoner pairs a DRGTjenestetype with an Organisasjonsnummer. It has no
        // foreign keys and no unique index, so duplicate pairs are allowed.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.EnhetOgDRGKombinasjoner", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<string>("DRGTjenestetype")
                .HasMaxLength(100)
                .HasColumnType("nvarchar(100)");

            b.Property<string>("Organisasjonsnummer")
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            _ = b.HasKey("Id");

            _ = b.ToTable("EnhetOgDRGKombinasjoner", (string)null);
        });

        // EpisodeseleksjonVilkår stores a VilkårNr with two bit flags. It has no relationships and
        // no index besides the key.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.EpisodeseleksjonVilkår", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<bool>("ErDominantForOppholdsbeskrivelse")
                .HasColumnType("bit");

            b.Property<bool>("ErGyldigForOppholdskonstruksjon")
                .HasColumnType("bit");

            b.Property<int>("VilkårNr")
                .HasColumnType("int");

            _ = b.HasKey("Id");

            _ = b.ToTable("EpisodeseleksjonVilkår", (string)null);
        });

        // HelsepersonellOgDRGKombinasjoner pairs an int category with a DRG code string. It has no
        // unique constraint across the pair.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.HelsepersonellOgDRGKombinasjoner", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<string>("DRGKode")
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            b.Property<int>("Helsepersonellkategori")
                .HasColumnType("int");

            _ = b.HasKey("Id");

            _ = b.ToTable("HelsepersonellOgDRGKombinasjoner", (string)null);
        });

        // Both KodeUnntak columns are required, so a row cannot omit either the code or the
        // exception type.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.KodeUnntak", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<string>("Kode")
                .IsRequired()
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            b.Property<string>("Unntakstype")
                .IsRequired()
                .HasMaxLength(100)
                .HasColumnType("nvarchar(100)");

            _ = b.HasKey("Id");

            _ = b.ToTable("KodeUnntak", (string)null);
        });

        // Kommune's two validity bounds are date columns, which drop the time of day. A
        // GyldigFraDato set to 14:00 on some day reads back at midnight of that day.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.Kommune", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<DateTime>("GyldigFraDato")
                .HasColumnType("date");

            b.Property<DateTime>("GyldigTilDato")
                .HasColumnType("date");

            b.Property<string>("Navn")
                .IsRequired()
                .HasMaxLength(100)
                .HasColumnType("nvarchar(100)");

            // Nummer is required and capped at 50 characters, with no unique index on it.
            b.Property<string>("Nummer")
                .IsRequired()
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            _ = b.HasKey("Id");

            _ = b.ToTable("Kommune", (string)null);
        });

        // Parametere holds configuration values and takes part in no relationship in this model,
        // so its rows are read on their own.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.Parametere", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<string>("DRGKomponentProduktversjon")
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            b.Property<string>("DefinisjonsdataForDRG")
                .HasMaxLength(255)
                .HasColumnType("nvarchar(255)");

            b.Property<string>("DefinisjonsdataForSTG")
                .HasMaxLength(255)
                .HasColumnType("nvarchar(255)");

            // DefinisjonsdataForTFG is nvarchar(max) and has no length cap. DefinisjonsdataForDRG
            // and DefinisjonsdataForSTG above are capped at 255.
            b.Property<string>("DefinisjonsdataForTFG")
                .HasColumnType("nvarchar(max)");

            // The two Døgnskille thresholds are NOT NULL ints. Nothing in the model checks that
            // the minimum stays below the maximum.
            b.Property<int>("DøgnskilleTerskelMaksimum")
                .HasColumnType("int");

            b.Property<int>("DøgnskilleTerskelMinimum")
                .HasColumnType("int");

            b.Property<string>("EOCDefinisjonsdataForTjenesteforløp")
                .HasColumnType("nvarchar(max)");

            // The ISF validity period is stored as two required datetime2(3) values.
            b.Property<DateTime>("GyldigPeriodeForISFFraDato")
                .HasPrecision(3)
                .HasColumnType("datetime2(3)");

            b.Property<DateTime>("GyldigPeriodeForISFTilDato")
                .HasPrecision(3)
                .HasColumnType("datetime2(3)");

            // Inndatatype, Kjørejobbsekvens and OrganisatoriskNivå are required strings of at most
            // 50 characters.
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

            // PalliativBehandling_Poengtillegg is nullable, unlike the two
            // SærskiltAmbulantKonsultasjon columns. A row can leave it null, but it always holds a
            // number, possibly 0, in those two.
            b.Property<decimal?>("PalliativBehandling_Poengtillegg")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            // PoengPerDøgnskille has no HasPrecision call, and its column is decimal(18,2). It
            // therefore keeps only two decimal places, where most amounts in this model keep
            // three.
            b.Property<decimal>("PoengPerDøgnskille")
                .HasColumnType("decimal(18,2)");

            b.Property<DateTime>("RegelsettDato")
                .HasPrecision(3)
                .HasColumnType("datetime2(3)");

            // RituellOmskjæring_Poengfradrag is a required decimal(19,3) amount.
            b.Property<decimal>("RituellOmskjæring_Poengfradrag")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            b.Property<decimal>("SærskiltAmbulantKonsultasjon_Poengtillegg")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            // Matches the column Up adds: a non-nullable decimal with precision 19 and scale 3.
            // Because Up gives existing rows the default 0, an older Parametere row reads 0 here
            // rather than null.
            b.Property<decimal>("SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            // TidsgrenseForEpisoderITimer and TrimpunktGrense are NOT NULL ints.
            b.Property<int>("TidsgrenseForEpisoderITimer")
                .HasColumnType("int");

            b.Property<int>("TrimpunktGrense")
                .HasColumnType("int");

            // TverrfagligeHelsetilbud_Poengtillegg is nullable, like
            // PalliativBehandling_Poengtillegg.
            b.Property<decimal?>("TverrfagligeHelsetilbud_Poengtillegg")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            _ = b.HasKey("Id");

            _ = b.ToTable("Parametere");
        });

        // STG is referenced from DRGBeregningResultat and Særtjeneste. Its own columns carry no
        // foreign keys.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.STG", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<int>("HDGKode")
                .HasColumnType("int");

            b.Property<string>("Periode")
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            // STGBasispoeng keeps three decimal places. STGGruppeKode and HDGKode are NOT NULL
            // ints.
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

            _ = b.HasKey("Id");

            _ = b.ToTable("STG", (string)null);
        });

        // TFG is referenced from DRGBeregningResultat and Tjenesteforløp.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.TFG", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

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

            _ = b.HasKey("Id");

            // ToTable without a schema argument also places TFG in the default schema, the same
            // result as the explicit null used for STG.
            _ = b.ToTable("TFG");
        });

        // Kontakt has no foreign keys of its own. Episode, Helseperson and Takst point at it, and
        // the closing blocks give it the Helsepersoner and Takster collections.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Kontakt", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            // Aktivitetssted and Type are NOT NULL ints. Aktivitetstype and IndirekteAktivitet
            // accept null.
            b.Property<int>("Aktivitetssted")
                .HasColumnType("int");

            b.Property<int?>("Aktivitetstype")
                .HasColumnType("int");

            b.Property<int?>("IndirekteAktivitet")
                .HasColumnType("int");

            b.Property<int>("Type")
                .HasColumnType("int");

            _ = b.HasKey("Id");

            _ = b.ToTable("Kontakt");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.SYLAVELLogg", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            // datetime2 with no precision given uses SQL Server's default of seven fractional
            // digits, finer than the datetime2(3) columns elsewhere.
            b.Property<DateTime>("Dato")
                .HasColumnType("datetime2");

            // Feilmelding and Melding are each capped at 2000 characters, and a longer message is
            // refused by the database on save.
            b.Property<string>("Feilmelding")
                .HasMaxLength(2000)
                .HasColumnType("nvarchar(2000)");

            b.Property<string>("Melding")
                .HasMaxLength(2000)
                .HasColumnType("nvarchar(2000)");

            // Nivå is an optional string of at most 50 characters.
            b.Property<string>("Nivå")
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            _ = b.HasKey("Id");

            // The SYLAVELLogg entity maps to the table Logg. Any SQL written against it has to use
            // Logg, not the entity name.
            _ = b.ToTable("Logg", (string)null);
        });

        // Opphold's Id, like HReseptOppgjørsdata's, has no value generation. The caller assigns
        // it, and a repeated Id fails on the primary key.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Opphold", b =>
        {
            b.Property<long>("Id")
                .HasColumnType("bigint");

            b.Property<int?>("Aktivitetssted")
                .HasColumnType("int");

            // AntallAvdelingsopphold and AntallKontakter are NOT NULL ints, 0 unless set.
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

            // EOCRegler is nvarchar(max) and may be null.
            b.Property<string>("EOCRegler")
                .HasColumnType("nvarchar(max)");

            b.Property<bool>("ErLaboratorietjeneste")
                .HasColumnType("bit");

            // The four bit flags here are NOT NULL, so each row holds true or false.
            b.Property<bool>("ErPHVEllerTSB")
                .HasColumnType("bit");

            b.Property<bool>("ErSærfinansiert")
                .HasColumnType("bit");

            b.Property<bool>("ErUnntaksbehandlet")
                .HasColumnType("bit");

            b.Property<bool>("ErUtførtAvISFGodkjentAvdeling")
                .HasColumnType("bit");

            // FørsteTellendeEpisode_Id, Hovedepisode_Id and SisteTellendeEpisode_Id are three
            // separate optional foreign keys to Episode. The relationship block tells them apart
            // by these column names.
            b.Property<long?>("FørsteTellendeEpisode_Id")
                .HasColumnType("bigint");

            b.Property<DateTime?>("FørsteUtskrivningsklartidspunkt")
                .HasPrecision(3)
                .HasColumnType("datetime2(3)");

            b.Property<long?>("Hovedepisode_Id")
                .HasColumnType("bigint");

            b.Property<DateTime>("InnDatoTid")
                .HasPrecision(3)
                .HasColumnType("datetime2(3)");

            b.Property<int?>("InnmåteHastegrad")
                .HasColumnType("int");

            // Kommunenummer is capped at four characters, as on Tjenesteforløp, while Særtjeneste
            // allows ten.
            b.Property<string>("Kommunenummer")
                .HasMaxLength(4)
                .HasColumnType("nvarchar(4)");

            b.Property<int?>("Kontakttype")
                .HasColumnType("int");

            // LOS24TimersperioderForPoengberegning keeps three decimals.
            // LOSDøgnskillerForPoengberegning is a nullable whole number.
            b.Property<decimal?>("LOS24TimersperioderForPoengberegning")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            b.Property<int?>("LOSDøgnskillerForPoengberegning")
                .HasColumnType("int");

            b.Property<int>("Omsorgsnivå")
                .HasColumnType("int");

            // Pasient_Id and Rapporteringsenhet_Id are long, so every Opphold must name both.
            b.Property<long>("Pasient_Id")
                .HasColumnType("bigint");

            // Poeng_Id points at an OppholdPoeng row. It is optional, so an Opphold can exist
            // before its points are stored.
            b.Property<long?>("Poeng_Id")
                .HasColumnType("bigint");

            b.Property<long>("Rapporteringsenhet_Id")
                .HasColumnType("bigint");

            b.Property<long?>("SisteTellendeEpisode_Id")
                .HasColumnType("bigint");

            b.Property<int?>("TilSted")
                .HasColumnType("int");

            // Tjenesteforløp_Id is optional, and Tjenesteforløp.IdUtløsendeOpphold points back the
            // other way, so the two tables reference each other.
            b.Property<long?>("Tjenesteforløp_Id")
                .HasColumnType("bigint");

            b.Property<DateTime?>("UtDatoTid")
                .HasPrecision(3)
                .HasColumnType("datetime2(3)");

            _ = b.HasKey("Id");

            // Each of the eight foreign key columns on Opphold gets its own non-unique index.
            _ = b.HasIndex("DRGBeregningResultat_Id");

            _ = b.HasIndex("FørsteTellendeEpisode_Id");

            _ = b.HasIndex("Hovedepisode_Id");

            _ = b.HasIndex("Pasient_Id");

            _ = b.HasIndex("Poeng_Id");

            _ = b.HasIndex("Rapporteringsenhet_Id");

            _ = b.HasIndex("SisteTellendeEpisode_Id");

            _ = b.HasIndex("Tjenesteforløp_Id");

            _ = b.ToTable("Opphold");
        });

        // OppholdPoeng holds the point breakdown for an Opphold. The reference lives on
        // Opphold.Poeng_Id, not here, and the relationship is many-to-one, so the model lets
        // several Opphold rows point at the same OppholdPoeng row.
        _ = modelBuilder.Entity("SYLAVEL.Modell.OppholdPoeng", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<decimal>("DRGBasispoeng")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            // The seven ErGyldig flags and ErTellendeISFOpphold are NOT NULL bits. Each row
            // therefore records a definite true or false for every check.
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

            // bool? maps to a nullable bit, giving three states: true, false, or null when no
            // value was set.
            b.Property<bool?>("ErUavhengigAvTjenesteforløpForISFBeregning")
                .HasColumnType("bit");

            // ISFPoeng is required, while the two ISFPoengAndel values below may be null.
            b.Property<decimal>("ISFPoeng")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            b.Property<decimal?>("ISFPoengAndelBeregnet")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            b.Property<decimal?>("ISFPoengAndelForventet")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            // Each Poengfradrag and Poengtillegg amount is a required decimal(19,3), so an amount
            // that does not apply is stored as 0.
            b.Property<decimal>("PoengfradragAssistertInseminasjon")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            // PoengfradragKorteOpphold differs from its neighbours: it is nullable and
            // decimal(18,2), so it keeps only two decimal places.
            b.Property<decimal?>("PoengfradragKorteOpphold")
                .HasColumnType("decimal(18,2)");

            b.Property<decimal>("PoengfradragRituellOmskjæring")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            b.Property<decimal>("PoengfradragSteriliseringSomHovedtilstand")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            // Poengsum is required with three decimals. The model stores it as its own column,
            // next to the individual amounts.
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

            // PoengtilleggSærskiltAmbulantKonsultasjon has the same decimal(19,3) shape as the
            // Parametere columns of similar name.
            b.Property<decimal>("PoengtilleggSærskiltAmbulantKonsultasjon")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            _ = b.HasKey("Id");

            _ = b.ToTable("OppholdPoeng");
        });

        // A three-way link between Opphold, Særtjeneste and Tjenesteforløp. Only Tjenesteforløp_Id
        // is required; Opphold_Id and Særtjeneste_Id may be null.
        _ = modelBuilder.Entity("SYLAVEL.Modell.OppholdSærtjenesteTjenesteforløpKobling", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<long?>("Opphold_Id")
                .HasColumnType("bigint");

            // Rangeringsverdi is a NOT NULL int, and Regelnummer below is a NOT NULL bigint.
            b.Property<int>("Rangeringsverdi")
                .HasColumnType("int");

            b.Property<long>("Regelnummer")
                .HasColumnType("bigint");

            // Regeltype is nvarchar(max) and may be null.
            b.Property<string>("Regeltype")
                .HasColumnType("nvarchar(max)");

            b.Property<long?>("Særtjeneste_Id")
                .HasColumnType("bigint");

            // Tjenesteforløp_Id is long, not long?, which is what makes its relationship required,
            // with cascade delete, below.
            b.Property<long>("Tjenesteforløp_Id")
                .HasColumnType("bigint");

            _ = b.HasKey("Id");

            _ = b.HasIndex("Opphold_Id");

            _ = b.HasIndex("Særtjeneste_Id");

            _ = b.HasIndex("Tjenesteforløp_Id");

            _ = b.ToTable("OppholdSærtjenesteTjenesteforløpKobling");
        });

        // Pasient has no foreign keys. Episode, Opphold, Særtjeneste, Tjenesteforløp and
        // HReseptOppgjørsdata all point at it.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Pasient", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<int>("Fødselsår")
                .HasColumnType("int");

            b.Property<int>("KjønnKode")
                .HasColumnType("int");

            // Nr is optional and capped at 100 characters, with no unique index.
            b.Property<string>("Nr")
                .HasMaxLength(100)
                .HasColumnType("nvarchar(100)");

            _ = b.HasKey("Id");

            _ = b.ToTable("Pasient");
        });

        // A Prosedyre can hang off an originating Episode, an Opphold, or both, through two
        // nullable keys. Its Kode rows come through the Koder collection.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Prosedyre", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<long?>("OpphavEpisode_Id")
                .HasColumnType("bigint");

            b.Property<long?>("Opphold_Id")
                .HasColumnType("bigint");

            // ProsedyreNr is a NOT NULL int.
            b.Property<int>("ProsedyreNr")
                .HasColumnType("int");

            _ = b.HasKey("Id");

            _ = b.HasIndex("OpphavEpisode_Id");

            _ = b.HasIndex("Opphold_Id");

            _ = b.ToTable("Prosedyre");
        });

        // Rapporteringsenhet is referenced from Episode, Opphold, Særtjeneste and
        // HReseptOppgjørsdata. Only the first two make the link required.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Rapporteringsenhet", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<string>("Foretaksnummer")
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            b.Property<string>("Rapporteringsenhetsnummer")
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            _ = b.HasKey("Id");

            _ = b.ToTable("Rapporteringsenhet");
        });

        // Særtjeneste requires a Pasient. Its links to DRGBeregningResultat, Rapporteringsenhet,
        // STG and Tjenesteforløp are all optional.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Særtjeneste", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            // ABFPoeng and ISFPoeng are required decimal(19,3) values. The two ISFPoengAndel
            // values may be null.
            b.Property<decimal>("ABFPoeng")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            b.Property<long?>("DRGBeregningResultat_Id")
                .HasColumnType("bigint");

            b.Property<string>("EOCRegler")
                .HasColumnType("nvarchar(max)");

            // The four ErGyldig and ErTellende flags are NOT NULL bits.
            // ErUavhengigAvTjenesteforløpForISFBeregning below is bool? and may be null.
            b.Property<bool>("ErGyldigEnhetForISF")
                .HasColumnType("bit");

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

            // Kommunenummer here allows ten characters, wider than the four-character columns on
            // Opphold and Tjenesteforløp.
            b.Property<string>("Kommunenummer")
                .HasMaxLength(10)
                .HasColumnType("nvarchar(10)");

            b.Property<long>("Pasient_Id")
                .HasColumnType("bigint");

            // PeriodeFraDato and PeriodeTilDato are date columns, so any time of day is dropped on
            // save.
            b.Property<DateTime>("PeriodeFraDato")
                .HasColumnType("date");

            b.Property<DateTime>("PeriodeTilDato")
                .HasColumnType("date");

            // Periodenummer and Periodetype are both optional.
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

            _ = b.HasKey("Id");

            _ = b.HasIndex("DRGBeregningResultat_Id");

            _ = b.HasIndex("Pasient_Id");

            _ = b.HasIndex("Rapporteringsenhet_Id");

            _ = b.HasIndex("STG_Id");

            _ = b.HasIndex("Tjenesteforløp_Id");

            _ = b.ToTable("Særtjeneste");
        });

        // Takst has four optional parents: Kontakt, an originating Episode, Opphold and
        // Særtjeneste. Only OpphavEpisode is reachable as a property on Takst.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Takst", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<long?>("Kontakt_Id")
                .HasColumnType("bigint");

            b.Property<long?>("OpphavEpisode_Id")
                .HasColumnType("bigint");

            b.Property<long?>("Opphold_Id")
                .HasColumnType("bigint");

            b.Property<long?>("Særtjeneste_Id")
                .HasColumnType("bigint");

            // Takstnummer is an optional string of at most 50 characters.
            b.Property<string>("Takstnummer")
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            _ = b.HasKey("Id");

            _ = b.HasIndex("Kontakt_Id");

            _ = b.HasIndex("OpphavEpisode_Id");

            _ = b.HasIndex("Opphold_Id");

            _ = b.HasIndex("Særtjeneste_Id");

            _ = b.ToTable("Takst");
        });

        // Tidspunkt stores one typed time value per row, attached to an Episode through the
        // optional Episode_Id.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Tidspunkt", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<long?>("Episode_Id")
                .HasColumnType("bigint");

            b.Property<int>("Type")
                .HasColumnType("int");

            // Verdi is required and stored to the millisecond.
            b.Property<DateTime>("Verdi")
                .HasPrecision(3)
                .HasColumnType("datetime2(3)");

            _ = b.HasKey("Id");

            _ = b.HasIndex("Episode_Id");

            _ = b.ToTable("Tidspunkt");
        });

        // Tilstand can attach to an originating Episode, an Opphold and a Særtjeneste, each
        // through its own nullable key.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Tilstand", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<int?>("Akse")
                .HasColumnType("int");

            // ErHovedtilstand is a nullable bit, so true, false and null are all possible. Akse
            // above is also nullable.
            b.Property<bool?>("ErHovedtilstand")
                .HasColumnType("bit");

            b.Property<long?>("OpphavEpisode_Id")
                .HasColumnType("bigint");

            b.Property<long?>("Opphold_Id")
                .HasColumnType("bigint");

            b.Property<long?>("Særtjeneste_Id")
                .HasColumnType("bigint");

            // TilstandNr is a NOT NULL int.
            b.Property<int>("TilstandNr")
                .HasColumnType("int");

            _ = b.HasKey("Id");

            _ = b.HasIndex("OpphavEpisode_Id");

            _ = b.HasIndex("Opphold_Id");

            _ = b.HasIndex("Særtjeneste_Id");

            _ = b.ToTable("Tilstand");
        });

        // Tjenesteforløp requires a Pasient. It may point at a triggering Opphold or Særtjeneste,
        // a TFG, a DRGBeregningResultat and a TjenesteforløpPoeng row.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Tjenesteforløp", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            // The four counts are nullable ints, so an unset count reads null rather than 0.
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

            // Grupperingsstreng is nvarchar(max) here, while the columns of the same name on
            // DRGBeregningResultat and Særtjeneste are capped at 4000.
            b.Property<string>("Grupperingsstreng")
                .HasColumnType("nvarchar(max)");

            // IdUtløsendeOpphold and IdUtløsendeSærtjeneste are foreign key columns whose names
            // put Id first. The relationship block ties them to their principals by name.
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

            // SluttDato is optional, while StartDato below is required.
            b.Property<DateTime?>("SluttDato")
                .HasPrecision(3)
                .HasColumnType("datetime2(3)");

            b.Property<DateTime>("StartDato")
                .HasPrecision(3)
                .HasColumnType("datetime2(3)");

            // TFGGrupperingAlder, TFGGrupperingVarighet, VarighetDager, VarighetDagerISF and År
            // are all nullable ints.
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

            // Six non-unique indexes follow, one for each foreign key column.
            _ = b.HasKey("Id");

            _ = b.HasIndex("DRGBeregningResultat_Id");

            _ = b.HasIndex("IdUtløsendeOpphold");

            _ = b.HasIndex("IdUtløsendeSærtjeneste");

            _ = b.HasIndex("Pasient_Id");

            _ = b.HasIndex("Poeng_Id");

            _ = b.HasIndex("TFG_Id");

            _ = b.ToTable("Tjenesteforløp");
        });

        // TjenesteforløpPoeng holds the points for a Tjenesteforløp and is referenced from
        // Tjenesteforløp.Poeng_Id.
        _ = modelBuilder.Entity("SYLAVEL.Modell.TjenesteforløpPoeng", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            // The ABF and ISF amounts, and their sums, are required decimal(19,3) values.
            b.Property<decimal>("ABFPoeng")
                .HasPrecision(19, 3)
                .HasColumnType("decimal(19,3)");

            // ErTellendeISFTjenesteforløp is a NOT NULL bit.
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

            _ = b.HasKey("Id");

            _ = b.ToTable("TjenesteforløpPoeng");
        });

        // UnikLegekontaktDRGKode stores a DRG code per row and belongs to an Opphold through the
        // optional Opphold_Id.
        _ = modelBuilder.Entity("SYLAVEL.Modell.UnikLegekontaktDRGKode", b =>
        {
            b.Property<long>("Id")
                .ValueGeneratedOnAdd()
                .HasColumnType("bigint");

            _ = SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

            b.Property<string>("DRGKode")
                .HasMaxLength(50)
                .HasColumnType("nvarchar(50)");

            b.Property<long?>("Opphold_Id")
                .HasColumnType("bigint");

            _ = b.HasKey("Id");

            // Opphold_Id is indexed but not unique, and no unique constraint covers the pair of
            // Opphold_Id and DRGKode.
            _ = b.HasIndex("Opphold_Id");

            _ = b.ToTable("UnikLegekontaktDRGKode");
        });

        // From here on, Entity is called again for types already declared above. EF Core adds to
        // the existing entity type rather than creating a second one, so these blocks attach
        // foreign keys and navigations to columns declared earlier.
        _ = modelBuilder.Entity("SYLAVEL.Modell.DRGBeregningResultat", b =>
        {
            // WithMany() with no name means DRG gets no collection back to its results. There is
            // no OnDelete, so this optional link uses EF Core's default ClientSetNull: the
            // database constraint takes no action, and deleting a DRG that results still point to
            // is refused by the database.
            _ = b.HasOne("SYLAVEL.Modell.Konfigurasjon.DRG", "DRG")
                .WithMany()
                .HasForeignKey("DRG_Id");

            _ = b.HasOne("SYLAVEL.Modell.Konfigurasjon.STG", "STG")
                .WithMany()
                .HasForeignKey("STG_Id");

            _ = b.HasOne("SYLAVEL.Modell.Konfigurasjon.TFG", "TFG")
                .WithMany()
                .HasForeignKey("TFG_Id");

            // The three Navigation calls confirm the reference properties DRG, STG and TFG that
            // the relationships above named.
            _ = b.Navigation("DRG");

            _ = b.Navigation("STG");

            _ = b.Navigation("TFG");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Enhet", b =>
        {
            // Pairs Enhet.Episode with the Episode's Enheter collection, through the nullable
            // Episode_Id.
            _ = b.HasOne("SYLAVEL.Modell.Episode", "Episode")
                .WithMany("Enheter")
                .HasForeignKey("Episode_Id");

            _ = b.Navigation("Episode");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Episode", b =>
        {
            _ = b.HasOne("SYLAVEL.Modell.Avdelingsopphold", "Avdelingsopphold")
                .WithMany()
                .HasForeignKey("Avdelingsopphold_Id");

            _ = b.HasOne("SYLAVEL.Modell.Kontakt", "Kontakt")
                .WithMany()
                .HasForeignKey("Kontakt_Id");

            // A required link with cascade delete: deleting a Pasient row also deletes its Episode
            // rows in the database.
            _ = b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                .WithMany()
                .HasForeignKey("Pasient_Id")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            // Rapporteringsenhet works the same way: removing a unit removes its episodes.
            _ = b.HasOne("SYLAVEL.Modell.Rapporteringsenhet", "Rapporteringsenhet")
                .WithMany()
                .HasForeignKey("Rapporteringsenhet_Id")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            // Only the reference navigations are confirmed here. Episode's collections are
            // confirmed in the closing blocks.
            _ = b.Navigation("Avdelingsopphold");

            _ = b.Navigation("Kontakt");

            _ = b.Navigation("Pasient");

            _ = b.Navigation("Rapporteringsenhet");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.EpisodeOppholdKobling", b =>
        {
            // A required link with cascade delete: removing an Opphold removes its link rows, and
            // the Opphold's EpisodeKoblinger collection lists them.
            _ = b.HasOne("SYLAVEL.Modell.Opphold", "Opphold")
                .WithMany("EpisodeKoblinger")
                .HasForeignKey("Opphold_Id")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            _ = b.Navigation("Opphold");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.EpisodeResultat", b =>
        {
            // An optional many-to-one link. Several episode results may share one
            // DRGBeregningResultat.
            _ = b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                .WithMany()
                .HasForeignKey("DRGBeregningResultat_Id");

            _ = b.Navigation("DRGBeregningResultat");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.EpisodeSærtjenesteKobling", b =>
        {
            // Episode and HReseptOppgjørsdata each get a collection with the same name,
            // EpisodeSærtjenesteKoblinger. Each collection holds the link rows whose key points at
            // that parent.
            _ = b.HasOne("SYLAVEL.Modell.Episode", "Episode")
                .WithMany("EpisodeSærtjenesteKoblinger")
                .HasForeignKey("Episode_Id");

            _ = b.HasOne("SYLAVEL.Modell.HReseptOppgjørsdata", "HReseptOppgjørsdata")
                .WithMany("EpisodeSærtjenesteKoblinger")
                .HasForeignKey("HReseptOppgjørsdata_Id");

            _ = b.Navigation("Episode");

            _ = b.Navigation("HReseptOppgjørsdata");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.HReseptOppgjørsdata", b =>
        {
            // Both links are optional with no OnDelete, so the database blocks deleting a Pasient
            // or Rapporteringsenhet that oppgjørsdata rows still reference.
            _ = b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                .WithMany()
                .HasForeignKey("Pasient_Id");

            _ = b.HasOne("SYLAVEL.Modell.Rapporteringsenhet", "Rapporteringsenhet")
                .WithMany()
                .HasForeignKey("Rapporteringsenhet_Id");

            _ = b.Navigation("Pasient");

            _ = b.Navigation("Rapporteringsenhet");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Helseperson", b =>
        {
            // null as the navigation name means Helseperson has no property for Kontakt or
            // Opphold. Those links are reachable only from the parents' Helsepersoner collections,
            // which is why OpphavEpisode alone gets a Navigation call below.
            _ = b.HasOne("SYLAVEL.Modell.Kontakt", null)
                .WithMany("Helsepersoner")
                .HasForeignKey("Kontakt_Id");

            // WithMany() with no name leaves Episode without a collection of Helseperson rows
            // through OpphavEpisode_Id.
            _ = b.HasOne("SYLAVEL.Modell.Episode", "OpphavEpisode")
                .WithMany()
                .HasForeignKey("OpphavEpisode_Id");

            _ = b.HasOne("SYLAVEL.Modell.Opphold", null)
                .WithMany("Helsepersoner")
                .HasForeignKey("Opphold_Id");

            _ = b.Navigation("OpphavEpisode");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Kode", b =>
        {
            // Both of Kode's relationships use null as the navigation name, so this block makes no
            // Navigation call. Kode rows are reached through the Koder collections on Prosedyre
            // and Tilstand.
            _ = b.HasOne("SYLAVEL.Modell.Prosedyre", null)
                .WithMany("Koder")
                .HasForeignKey("Prosedyre_Id");

            _ = b.HasOne("SYLAVEL.Modell.Tilstand", null)
                .WithMany("Koder")
                .HasForeignKey("Tilstand_Id");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Opphold", b =>
        {
            // An optional link to the grouping result. The block then adds three links to Episode,
            // told apart only by their foreign key columns.
            _ = b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                .WithMany()
                .HasForeignKey("DRGBeregningResultat_Id");

            _ = b.HasOne("SYLAVEL.Modell.Episode", "FørsteTellendeEpisode")
                .WithMany()
                .HasForeignKey("FørsteTellendeEpisode_Id");

            _ = b.HasOne("SYLAVEL.Modell.Episode", "Hovedepisode")
                .WithMany()
                .HasForeignKey("Hovedepisode_Id");

            // Required with cascade: deleting a Pasient deletes its Opphold rows.
            _ = b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                .WithMany()
                .HasForeignKey("Pasient_Id")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            // Poeng links to OppholdPoeng as many-to-one and is optional. The database blocks
            // deleting an OppholdPoeng row that an Opphold still references.
            _ = b.HasOne("SYLAVEL.Modell.OppholdPoeng", "Poeng")
                .WithMany()
                .HasForeignKey("Poeng_Id");

            // Required with cascade, so removing a Rapporteringsenhet removes its Opphold rows.
            _ = b.HasOne("SYLAVEL.Modell.Rapporteringsenhet", "Rapporteringsenhet")
                .WithMany()
                .HasForeignKey("Rapporteringsenhet_Id")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            _ = b.HasOne("SYLAVEL.Modell.Episode", "SisteTellendeEpisode")
                .WithMany()
                .HasForeignKey("SisteTellendeEpisode_Id");

            // An optional link to Tjenesteforløp. Together with Tjenesteforløp.UtløsendeOpphold,
            // the two entities hold references to each other.
            _ = b.HasOne("SYLAVEL.Modell.Tjenesteforløp", "Tjenesteforløp")
                .WithMany()
                .HasForeignKey("Tjenesteforløp_Id");

            // The eight Navigation calls confirm the reference properties on Opphold. Its
            // collections follow in the closing blocks.
            _ = b.Navigation("DRGBeregningResultat");

            _ = b.Navigation("FørsteTellendeEpisode");

            _ = b.Navigation("Hovedepisode");

            _ = b.Navigation("Pasient");

            _ = b.Navigation("Poeng");

            _ = b.Navigation("Rapporteringsenhet");

            _ = b.Navigation("SisteTellendeEpisode");

            _ = b.Navigation("Tjenesteforløp");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.OppholdSærtjenesteTjenesteforløpKobling", b =>
        {
            // Opphold and Særtjeneste are optional here, and each exposes the link rows as its
            // OppholdSærtjenesteTjenesteforløpKoblinger collection.
            _ = b.HasOne("SYLAVEL.Modell.Opphold", "Opphold")
                .WithMany("OppholdSærtjenesteTjenesteforløpKoblinger")
                .HasForeignKey("Opphold_Id");

            _ = b.HasOne("SYLAVEL.Modell.Særtjeneste", "Særtjeneste")
                .WithMany("OppholdSærtjenesteTjenesteforløpKoblinger")
                .HasForeignKey("Særtjeneste_Id");

            // Required with cascade: deleting a Tjenesteforløp deletes every link row that names
            // it.
            _ = b.HasOne("SYLAVEL.Modell.Tjenesteforløp", "Tjenesteforløp")
                .WithMany("OppholdSærtjenesteTjenesteforløpKoblinger")
                .HasForeignKey("Tjenesteforløp_Id")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            _ = b.Navigation("Opphold");

            _ = b.Navigation("Særtjeneste");

            _ = b.Navigation("Tjenesteforløp");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Prosedyre", b =>
        {
            // OpphavEpisode is paired with Episode.Prosedyrer, while the Opphold side has no
            // property on Prosedyre and is reached through Opphold.Prosedyrer.
            _ = b.HasOne("SYLAVEL.Modell.Episode", "OpphavEpisode")
                .WithMany("Prosedyrer")
                .HasForeignKey("OpphavEpisode_Id");

            _ = b.HasOne("SYLAVEL.Modell.Opphold", null)
                .WithMany("Prosedyrer")
                .HasForeignKey("Opphold_Id");

            _ = b.Navigation("OpphavEpisode");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Særtjeneste", b =>
        {
            // Særtjeneste's link to its grouping result is optional and has no collection on the
            // result side.
            _ = b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                .WithMany()
                .HasForeignKey("DRGBeregningResultat_Id");

            // Required with cascade: deleting a Pasient deletes their Særtjeneste rows.
            _ = b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                .WithMany()
                .HasForeignKey("Pasient_Id")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            // Rapporteringsenhet is optional here and has no OnDelete, unlike the required,
            // cascading link on Episode and Opphold.
            _ = b.HasOne("SYLAVEL.Modell.Rapporteringsenhet", "Rapporteringsenhet")
                .WithMany()
                .HasForeignKey("Rapporteringsenhet_Id");

            // The STG and Tjenesteforløp links are optional, and neither principal gets a
            // collection.
            _ = b.HasOne("SYLAVEL.Modell.Konfigurasjon.STG", "STG")
                .WithMany()
                .HasForeignKey("STG_Id");

            _ = b.HasOne("SYLAVEL.Modell.Tjenesteforløp", "Tjenesteforløp")
                .WithMany()
                .HasForeignKey("Tjenesteforløp_Id");

            _ = b.Navigation("DRGBeregningResultat");

            _ = b.Navigation("Pasient");

            _ = b.Navigation("Rapporteringsenhet");

            _ = b.Navigation("STG");

            _ = b.Navigation("Tjenesteforløp");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Takst", b =>
        {
            // Three of Takst's four links carry no navigation on Takst. Kontakt, Opphold and
            // Særtjeneste each reach their rows through a Takster collection.
            _ = b.HasOne("SYLAVEL.Modell.Kontakt", null)
                .WithMany("Takster")
                .HasForeignKey("Kontakt_Id");

            // Only OpphavEpisode is a property on Takst, so it alone gets a Navigation call below.
            _ = b.HasOne("SYLAVEL.Modell.Episode", "OpphavEpisode")
                .WithMany()
                .HasForeignKey("OpphavEpisode_Id");

            _ = b.HasOne("SYLAVEL.Modell.Opphold", null)
                .WithMany("Takster")
                .HasForeignKey("Opphold_Id");

            _ = b.HasOne("SYLAVEL.Modell.Særtjeneste", null)
                .WithMany("Takster")
                .HasForeignKey("Særtjeneste_Id");

            _ = b.Navigation("OpphavEpisode");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Tidspunkt", b =>
        {
            // Pairs Tidspunkt.Episode with Episode.Tidspunkter through the optional Episode_Id.
            _ = b.HasOne("SYLAVEL.Modell.Episode", "Episode")
                .WithMany("Tidspunkter")
                .HasForeignKey("Episode_Id");

            _ = b.Navigation("Episode");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Tilstand", b =>
        {
            // OpphavEpisode is paired with Episode.Tilstander. The Opphold and Særtjeneste links
            // have no property on Tilstand and are reached through their Tilstander collections.
            _ = b.HasOne("SYLAVEL.Modell.Episode", "OpphavEpisode")
                .WithMany("Tilstander")
                .HasForeignKey("OpphavEpisode_Id");

            _ = b.HasOne("SYLAVEL.Modell.Opphold", null)
                .WithMany("Tilstander")
                .HasForeignKey("Opphold_Id");

            _ = b.HasOne("SYLAVEL.Modell.Særtjeneste", null)
                .WithMany("Tilstander")
                .HasForeignKey("Særtjeneste_Id");

            _ = b.Navigation("OpphavEpisode");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Tjenesteforløp", b =>
        {
            // The optional link to the grouping result has no collection on the result side.
            _ = b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                .WithMany()
                .HasForeignKey("DRGBeregningResultat_Id");

            // HasForeignKey names IdUtløsendeOpphold directly, so the column need not follow any
            // naming pattern. Neither Opphold nor Særtjeneste gets a collection from these links.
            _ = b.HasOne("SYLAVEL.Modell.Opphold", "UtløsendeOpphold")
                .WithMany()
                .HasForeignKey("IdUtløsendeOpphold");

            _ = b.HasOne("SYLAVEL.Modell.Særtjeneste", "UtløsendeSærtjeneste")
                .WithMany()
                .HasForeignKey("IdUtløsendeSærtjeneste");

            // Required with cascade: deleting a Pasient deletes their Tjenesteforløp rows, which
            // in turn cascades to the link rows that require a Tjenesteforløp.
            _ = b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                .WithMany()
                .HasForeignKey("Pasient_Id")
                .OnDelete(DeleteBehavior.Cascade)
                .IsRequired();

            // An optional many-to-one link to TjenesteforløpPoeng, matching how Opphold links to
            // OppholdPoeng.
            _ = b.HasOne("SYLAVEL.Modell.TjenesteforløpPoeng", "Poeng")
                .WithMany()
                .HasForeignKey("Poeng_Id");

            // An optional link to the TFG configuration row. Deleting a TFG row that is still
            // referenced is refused by the database.
            _ = b.HasOne("SYLAVEL.Modell.Konfigurasjon.TFG", "TFG")
                .WithMany()
                .HasForeignKey("TFG_Id");

            // The six Navigation calls confirm Tjenesteforløp's reference properties, including
            // both triggering links.
            _ = b.Navigation("DRGBeregningResultat");

            _ = b.Navigation("Pasient");

            _ = b.Navigation("Poeng");

            _ = b.Navigation("TFG");

            _ = b.Navigation("UtløsendeOpphold");

            _ = b.Navigation("UtløsendeSærtjeneste");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.UnikLegekontaktDRGKode", b =>
        {
            // Opphold_Id pairs with Opphold.UnikeLegekontaktDRGKoder. UnikLegekontaktDRGKode has
            // no reference property back to Opphold.
            _ = b.HasOne("SYLAVEL.Modell.Opphold", null)
                .WithMany("UnikeLegekontaktDRGKoder")
                .HasForeignKey("Opphold_Id");
        });

        // The closing blocks confirm the collection navigations on principal types. Each name
        // matches a WithMany argument in the relationship blocks above.
        _ = modelBuilder.Entity("SYLAVEL.Modell.Episode", b =>
        {
            // Episode has five collections: Enheter, EpisodeSærtjenesteKoblinger, Prosedyrer,
            // Tidspunkter and Tilstander.
            _ = b.Navigation("Enheter");

            _ = b.Navigation("EpisodeSærtjenesteKoblinger");

            _ = b.Navigation("Prosedyrer");

            _ = b.Navigation("Tidspunkter");

            _ = b.Navigation("Tilstander");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.HReseptOppgjørsdata", b =>
        {
            // The collection filled by EpisodeSærtjenesteKobling.HReseptOppgjørsdata_Id.
            _ = b.Navigation("EpisodeSærtjenesteKoblinger");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Kontakt", b =>
        {
            // Kontakt's two collections correspond to the nameless links declared on Helseperson
            // and Takst.
            _ = b.Navigation("Helsepersoner");

            _ = b.Navigation("Takster");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Opphold", b =>
        {
            // Opphold has seven collections. Every one except EpisodeKoblinger comes from a
            // relationship whose dependent side has no reference property.
            _ = b.Navigation("EpisodeKoblinger");

            _ = b.Navigation("Helsepersoner");

            _ = b.Navigation("OppholdSærtjenesteTjenesteforløpKoblinger");

            _ = b.Navigation("Prosedyrer");

            _ = b.Navigation("Takster");

            _ = b.Navigation("Tilstander");

            _ = b.Navigation("UnikeLegekontaktDRGKoder");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Prosedyre", b =>
        {
            // Prosedyre's and Tilstand's Koder collections are the only way to reach Kode rows,
            // since Kode has no reference properties.
            _ = b.Navigation("Koder");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Særtjeneste", b =>
        {
            // Særtjeneste exposes its link rows, Takst rows and Tilstand rows.
            _ = b.Navigation("OppholdSærtjenesteTjenesteforløpKoblinger");

            _ = b.Navigation("Takster");

            _ = b.Navigation("Tilstander");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Tilstand", b =>
        {
            // The collection of Kode rows whose Tilstand_Id points at this Tilstand.
            _ = b.Navigation("Koder");
        });

        _ = modelBuilder.Entity("SYLAVEL.Modell.Tjenesteforløp", b =>
        {
            // The link rows that require this Tjenesteforløp and are deleted with it.
            _ = b.Navigation("OppholdSærtjenesteTjenesteforløpKoblinger");
        });
    }
}
