/*
 * Changes the Egenandel_Poengtillegg column of the Parametere table so that it stays decimal(19,3)
 * and NOT NULL but no longer carries a database default of 0, and puts that default back on
 * rollback. Up and Down each issue one AlterColumn operation against SQL Server. EF Core orders
 * migrations by the id in the Migration attribute and records that id once Up has succeeded.
 * BuildTargetModel describes the entity types, columns, keys, indexes and relationships of
 * SylavelContext as they stand after this migration, addressing entities by string name rather
 * than by CLR type. It works in three passes: scalar properties, keys, indexes and tables first,
 * then foreign-key relationships, then the collection navigations on the principal side.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace SYLAVEL.DataAksess.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SylavelContext))]
    [Migration("20241127203000_Egenandel_PoengtilleggNullable")]
    public class Egenandel_PoengtilleggNullable : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Type, precision 19, scale 3 and NOT NULL stay as they were; the only change is
            // dropping the old default of 0m, which SQL Server holds as a default constraint.
            // Existing rows keep their values. EF Core inserts still succeed, because with no
            // store default in the model the property value is always written, 0 when never set. A
            // raw INSERT that leaves this column out now fails on NOT NULL instead of receiving 0.
            migrationBuilder.AlterColumn<decimal>(
                name: "Egenandel_Poengtillegg",
                table: "Parametere",
                type: "decimal(19,3)",
                precision: 19,
                scale: 3,
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(19,3)",
                oldPrecision: 19,
                oldScale: 3,
                oldDefaultValue: 0m);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up by adding the default of 0m back, so a raw INSERT that omits
            // Egenandel_Poengtillegg receives 0 again. Values written while this migration was
            // applied are left untouched. This runs when the database is migrated back to a
            // migration whose id sorts before this one.
            migrationBuilder.AlterColumn<decimal>(
                name: "Egenandel_Poengtillegg",
                table: "Parametere",
                type: "decimal(19,3)",
                precision: 19,
                scale: 3,
                nullable: false,
                defaultValue: 0m,
                oldClrType: typeof(decimal),
                oldType: "decimal(19,3)",
                oldPrecision: 19,
                oldScale: 3);
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // MaxIdentifierLength 128 matches SQL Server's limit on the names of tables, columns,
            // indexes and constraints, so EF Core shortens any derived name that would exceed it.
            // ProductVersion records which EF Core release built this model and has no effect on
            // the schema.
            modelBuilder
                .HasAnnotation("ProductVersion", "9.0.0")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Makes IDENTITY the default key-generation strategy for this model. Entities whose Id
            // below has ValueGeneratedOnAdd and UseIdentityColumn get an IDENTITY column. Keys
            // declared without ValueGeneratedOnAdd, as on HReseptOppgjørsdata and Opphold, or on
            // composite-free link keys such as Episode_Id, get no generated value and must be set
            // by the caller before insert.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            // Avdelingsopphold holds nothing but its key; Episode points at it through the
            // optional Avdelingsopphold_Id, and no navigation leads back from it to its episodes.
            modelBuilder.Entity("SYLAVEL.Modell.Avdelingsopphold", b =>
                {
                    // ValueGeneratedOnAdd together with UseIdentityColumn below makes Id an
                    // IDENTITY(1,1) bigint. The database assigns it on insert and EF Core reads it
                    // back into the entity, so new objects are saved with Id left at 0.
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.HasKey("Id");

                    // The one-argument ToTable puts the table in the database's default schema,
                    // under the same name as the entity.
                    b.ToTable("Avdelingsopphold");
                });

            // A DRGBeregningResultat row stores one grouping outcome and may point at one row each
            // of DRG, STG and TFG. EpisodeResultat, Opphold, Særtjeneste and Tjenesteforløp each
            // refer to it through their own DRGBeregningResultat_Id.
            modelBuilder.Entity("SYLAVEL.Modell.DRGBeregningResultat", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    // 4000 is the largest fixed length nvarchar accepts; a longer value would need
                    // nvarchar(max), as Tjenesteforløp.Grupperingsstreng uses.
                    b.Property<string>("AndreGrupperingsegenskaper")
                        .HasMaxLength(4000)
                        .HasColumnType("nvarchar(4000)");

                    // Non-nullable int columns are NOT NULL in the database and are written as 0
                    // when the property is never set.
                    b.Property<int>("AntallDiagnoseegenskaper")
                        .HasColumnType("int");

                    b.Property<int>("AntallKomplikasjonsegenskaper")
                        .HasColumnType("int");

                    b.Property<int>("CCNivå")
                        .HasColumnType("int");

                    // DRG_Id, STG_Id and TFG_Id are all nullable, so a result can link to any
                    // subset of the three configuration rows, including none. The relationships
                    // that use them are declared in the second pass further down.
                    b.Property<long?>("DRG_Id")
                        .HasColumnType("bigint");

                    // The only required string on this entity: IsRequired makes the column NOT
                    // NULL, so a result cannot be saved without a Grupperingsregel. EF Core does
                    // not check HasMaxLength on save, so a value over 50 characters reaches SQL
                    // Server and fails there with a truncation error.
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

                    // At most five characters; the same truncation failure applies to anything
                    // longer.
                    b.Property<string>("Returkode")
                        .HasMaxLength(5)
                        .HasColumnType("nvarchar(5)");

                    b.Property<long?>("STG_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("TFG_Id")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    // One non-unique index per foreign key column, so joins from this table and
                    // the reference checks SQL Server runs when a DRG, STG or TFG row is deleted
                    // can seek instead of scanning.
                    b.HasIndex("DRG_Id");

                    b.HasIndex("STG_Id");

                    b.HasIndex("TFG_Id");

                    b.ToTable("DRGBeregningResultat");
                });

            // Enhet rows optionally belong to one Episode through Episode_Id and are reached from
            // the Episode side through its Enheter collection.
            modelBuilder.Entity("SYLAVEL.Modell.Enhet", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<long?>("Episode_Id")
                        .HasColumnType("bigint");

                    // Nullable int: a missing value is stored as NULL, which is distinct from 0.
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

            // Episode must reference a Pasient and a Rapporteringsenhet, may reference a Kontakt
            // and an Avdelingsopphold, and owns collections of Enhet, Tidspunkt, Tilstand,
            // Prosedyre and EpisodeSærtjenesteKobling rows. Opphold, Helseperson and Takst also
            // point at it through several separate foreign keys.
            modelBuilder.Entity("SYLAVEL.Modell.Episode", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<int?>("AlderIDager")
                        .HasColumnType("int");

                    b.Property<long?>("Avdelingsopphold_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("Debitor")
                        .HasColumnType("int");

                    // EpisodeId is a required string kept apart from the numeric Id key. No unique
                    // index is declared on it, so the database itself does not stop two rows from
                    // sharing one EpisodeId.
                    b.Property<string>("EpisodeId")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // Four characters at most; a longer value fails when saved.
                    b.Property<string>("FolkeregistrertKommune")
                        .HasMaxLength(4)
                        .HasColumnType("nvarchar(4)");

                    // datetime2(3) keeps milliseconds only: a DateTime of 10:15:30.1234 is stored
                    // and read back as 10:15:30.123, so a time compared after a round trip should
                    // be compared at millisecond precision.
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

                    // Pasient_Id and Rapporteringsenhet_Id are non-nullable, matching the required
                    // relationships with Restrict delete declared in the second pass.
                    b.Property<long>("Pasient_Id")
                        .HasColumnType("bigint");

                    b.Property<long>("Rapporteringsenhet_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("TilSted")
                        .HasColumnType("int");

                    // Unlike InnDatoTid, UtDatoTid is nullable, so an episode can be stored
                    // without an end time.
                    b.Property<DateTime?>("UtDatoTid")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.Property<int?>("UtTilstand")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    // One index per foreign key column; Pasient_Id and Rapporteringsenhet_Id are
                    // indexed here just like the optional ones.
                    b.HasIndex("Avdelingsopphold_Id");

                    b.HasIndex("Kontakt_Id");

                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Rapporteringsenhet_Id");

                    b.ToTable("Episode");
                });

            // Link rows between Episode and Opphold. The only foreign key relationship declared
            // for this entity goes to Opphold, through Opphold_Id.
            modelBuilder.Entity("SYLAVEL.Modell.EpisodeOppholdKobling", b =>
                {
                    b.Property<long>("Episode_Id")
                        .HasColumnType("bigint");

                    b.Property<long>("Opphold_Id")
                        .HasColumnType("bigint");

                    // The key is Episode_Id alone, so an episode can appear at most once and
                    // therefore map to at most one Opphold, while one Opphold can collect many
                    // rows. The key has no value generation, so the caller must set Episode_Id.
                    b.HasKey("Episode_Id");

                    b.HasIndex("Opphold_Id");

                    b.ToTable("EpisodeOppholdKobling");
                });

            // Result flags and computed values per episode, keyed by Episode_Id.
            modelBuilder.Entity("SYLAVEL.Modell.EpisodeResultat", b =>
                {
                    // Episode_Id is both the key and caller-supplied, so there is at most one
                    // EpisodeResultat row per Episode_Id and inserting a second one fails on the
                    // primary key.
                    b.Property<long>("Episode_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("DRGBeregningResultat_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("DRGGrupperingAlder")
                        .HasColumnType("int");

                    // A single character at most.
                    b.Property<string>("DRGGrupperingAvslutningsmåte")
                        .HasMaxLength(1)
                        .HasColumnType("nvarchar(1)");

                    b.Property<int?>("DRGGrupperingVarighet")
                        .HasColumnType("int");

                    // Each bool maps to a NOT NULL bit column, stored as false when never set.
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

                    // datetime2(3) like the other timestamps here, nullable so an episode can lack
                    // this time.
                    b.Property<DateTime?>("FørsteUtskrivningsklartidspunkt")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.Property<bool>("InneholderHjemmebasertPeriotonealdialyse")
                        .HasColumnType("bit");

                    b.Property<bool>("InneholderPasientadministrertLegemiddelbehandling")
                        .HasColumnType("bit");

                    // Nullable decimal(19,3): fractional period counts keep three decimals, and
                    // NULL stays distinct from 0.
                    b.Property<decimal?>("LOS24Timersperioder")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // LOSDager and LOSDøgnskiller are nullable ints, so an absent value is NULL
                    // rather than 0.
                    b.Property<int?>("LOSDager")
                        .HasColumnType("int");

                    b.Property<int?>("LOSDøgnskiller")
                        .HasColumnType("int");

                    // Non-nullable int, written as 0 when unset.
                    b.Property<int>("Spesialisering")
                        .HasColumnType("int");

                    b.HasKey("Episode_Id");

                    b.HasIndex("DRGBeregningResultat_Id");

                    b.ToTable("EpisodeResultat");
                });

            // Link rows tying a Særtjeneste_Id to an optional Episode and an optional
            // HReseptOppgjørsdata row.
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

                    // Særtjeneste_Id is the key and has no value generation, so each value occurs
                    // at most once and must be set by the caller; a second link for the same
                    // Særtjeneste_Id fails on insert.
                    b.HasKey("Særtjeneste_Id");

                    b.HasIndex("Episode_Id");

                    b.HasIndex("HReseptOppgjørsdata_Id");

                    b.ToTable("EpisodeSærtjenesteKobling");
                });

            // HReseptOppgjørsdata has an optional Pasient and Rapporteringsenhet, and reaches its
            // EpisodeSærtjenesteKobling rows through a collection.
            modelBuilder.Entity("SYLAVEL.Modell.HReseptOppgjørsdata", b =>
                {
                    // Neither ValueGeneratedOnAdd nor UseIdentityColumn is set, so Id is a plain
                    // bigint key the caller supplies; saving two new rows with the same Id fails
                    // on the primary key.
                    b.Property<long>("Id")
                        .HasColumnType("bigint");

                    b.Property<string>("ATCKode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // EnkeltregningId is a separate non-nullable bigint with no index or
                    // uniqueness, kept apart from the Id key.
                    b.Property<long>("EnkeltregningId")
                        .HasColumnType("bigint");

                    b.Property<int>("Fødselsår")
                        .HasColumnType("int");

                    b.Property<int>("Kjønn")
                        .HasColumnType("int");

                    // Kommunenr is required and capped at four characters, so empty is allowed but
                    // NULL is not.
                    b.Property<string>("Kommunenr")
                        .IsRequired()
                        .HasMaxLength(4)
                        .HasColumnType("nvarchar(4)");

                    // Pasient_Id is nullable here, unlike on Episode, Opphold, Særtjeneste and
                    // Tjenesteforløp, so these rows can exist without a Pasient.
                    b.Property<long?>("Pasient_Id")
                        .HasColumnType("bigint");

                    // Required, at most 100 characters.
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

                    // Non-nullable datetime2(3), so a value is always written, DateTime.MinValue
                    // when the property is never set.
                    b.Property<DateTime>("Utleveringsdato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.HasKey("Id");

                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Rapporteringsenhet_Id");

                    b.ToTable("HReseptOppgjørsdata");
                });

            // Helseperson can hang off a Kontakt, an originating Episode and an Opphold, each
            // through an optional foreign key; only OpphavEpisode has a reference navigation on
            // this side.
            modelBuilder.Entity("SYLAVEL.Modell.Helseperson", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<long?>("Kontakt_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("OpphavEpisode_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("Opphold_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("Rolle")
                        .HasColumnType("int");

                    // Non-nullable, unlike Rolle above, so it defaults to 0 when unset.
                    b.Property<int>("UtførendeHelsepersonell")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("Kontakt_Id");

                    b.HasIndex("OpphavEpisode_Id");

                    b.HasIndex("Opphold_Id");

                    b.ToTable("Helseperson");
                });

            // Kode rows can belong to a Prosedyre, a Tilstand, both or neither: both foreign keys
            // are nullable and nothing in the schema requires exactly one.
            modelBuilder.Entity("SYLAVEL.Modell.Kode", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    // Non-nullable int, while Kodeverk and Verdi below are nullable strings of at
                    // most 50 characters.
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

            // DRG is a configuration table referenced from DRGBeregningResultat.DRG_Id; it has no
            // foreign keys of its own.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.DRG", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    // decimal(19,3) keeps 16 digits before and 3 after the decimal point, so
                    // 1.2345 cannot be stored exactly and loses its fourth decimal.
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

                    // Two non-nullable flags, false when never set.
                    b.Property<bool>("ErGyldigForPoengtilleggAmbulantBehandling")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigForSekundærRehabilitering")
                        .HasColumnType("bit");

                    b.Property<int>("HDGKode")
                        .HasColumnType("int");

                    // Same decimal(19,3) format as DRGBasispoeng.
                    b.Property<decimal>("Kostnadsvekt")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<string>("ProsedyreinnholdsType")
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)");

                    b.Property<int>("TrimpunktØvre")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    // Passing (string)null as schema leaves the table in the database's default
                    // schema, the same outcome as the one-argument ToTable used elsewhere.
                    b.ToTable("DRG", (string)null);
                });

            // Standalone configuration rows pairing an Organisasjonsnummer with a DRGTjenestetype.
            // No relationships and no unique index are declared, so the same pair may be stored
            // more than once.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.EnhetOgDRGKombinasjoner", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<string>("DRGTjenestetype")
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    b.Property<string>("Organisasjonsnummer")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("EnhetOgDRGKombinasjoner", (string)null);
                });

            // Standalone rows holding a VilkårNr and two flags; nothing here keeps VilkårNr
            // unique.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.EpisodeseleksjonVilkår", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<bool>("ErDominantForOppholdsbeskrivelse")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigForOppholdskonstruksjon")
                        .HasColumnType("bit");

                    b.Property<int>("VilkårNr")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.ToTable("EpisodeseleksjonVilkår", (string)null);
                });

            // Standalone rows pairing a DRGKode with a Helsepersonellkategori, with no
            // relationships.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.HelsepersonellOgDRGKombinasjoner", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<string>("DRGKode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int>("Helsepersonellkategori")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.ToTable("HelsepersonellOgDRGKombinasjoner", (string)null);
                });

            // Both strings are required, so each row carries a Kode of at most 50 and an
            // Unntakstype of at most 100 characters.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.KodeUnntak", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<string>("Kode")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Unntakstype")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    b.HasKey("Id");

                    b.ToTable("KodeUnntak", (string)null);
                });

            // Kommune rows have a Navn, a Nummer and a validity interval.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.Kommune", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    // The date type keeps only the calendar day: a DateTime of 14:30 on some day
                    // is stored as midnight of that day, so checks against GyldigFraDato and
                    // GyldigTilDato compare whole days. Nothing in the schema enforces that the
                    // start precedes the end.
                    b.Property<DateTime>("GyldigFraDato")
                        .HasColumnType("date");

                    b.Property<DateTime>("GyldigTilDato")
                        .HasColumnType("date");

                    b.Property<string>("Navn")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    // Nummer allows 50 characters here, while the Kommunenummer columns on
                    // Episode, Opphold and Tjenesteforløp allow only four.
                    b.Property<string>("Nummer")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("Kommune", (string)null);
                });

            // Parametere holds the settings used in calculations, including the
            // Egenandel_Poengtillegg column that Up and Down alter.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.Parametere", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<string>("DRGKomponentProduktversjon")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("DefinisjonsdataForDRG")
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.Property<string>("DefinisjonsdataForSTG")
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    // Unlike DefinisjonsdataForDRG and DefinisjonsdataForSTG, capped at 255, this
                    // column is nvarchar(max) and has no length limit.
                    b.Property<string>("DefinisjonsdataForTFG")
                        .HasColumnType("nvarchar(max)");

                    // Two independent ints; the schema does not enforce that the minimum is not
                    // above the maximum.
                    b.Property<int>("DøgnskilleTerskelMaksimum")
                        .HasColumnType("int");

                    b.Property<int>("DøgnskilleTerskelMinimum")
                        .HasColumnType("int");

                    b.Property<string>("EOCDefinisjonsdataForTjenesteforløp")
                        .HasColumnType("nvarchar(max)");

                    // Matches the state Up leaves behind: NOT NULL decimal(19,3) with no default
                    // value configured.
                    b.Property<decimal>("Egenandel_Poengtillegg")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // The validity interval is stored as datetime2(3), not as date, so the time of
                    // day on both ends is kept.
                    b.Property<DateTime>("GyldigPeriodeForISFFraDato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.Property<DateTime>("GyldigPeriodeForISFTilDato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    // Inndatatype, Kjørejobbsekvens and OrganisatoriskNivå are the required
                    // strings here; each must be present and at most 50 characters.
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

                    // Nullable, unlike Egenandel_Poengtillegg, so NULL can be kept apart from a
                    // supplement of 0.
                    b.Property<decimal?>("PalliativBehandling_Poengtillegg")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // There is no HasPrecision here, only the column type decimal(18,2): two
                    // decimals instead of three, so a value such as 0.125 cannot be kept exactly.
                    b.Property<decimal>("PoengPerDøgnskille")
                        .HasColumnType("decimal(18,2)");

                    b.Property<DateTime>("RegelsettDato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    // Non-nullable decimal(19,3), like SærskiltAmbulantKonsultasjon_Poengtillegg;
                    // the PHVTSB and TverrfagligeHelsetilbud values below are nullable.
                    b.Property<decimal>("RituellOmskjæring_Poengfradrag")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("SærskiltAmbulantKonsultasjon_Poengtillegg")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal?>("SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // Non-nullable ints, written as 0 when unset.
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

            // STG is a configuration table referenced from DRGBeregningResultat.STG_Id and
            // Særtjeneste.STG_Id.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.STG", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<int>("HDGKode")
                        .HasColumnType("int");

                    b.Property<string>("Periode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // decimal(19,3), the same format as the other point columns.
                    b.Property<decimal>("STGBasispoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // STGGruppeKode is an int while STGKode below is a string of at most 50
                    // characters.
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

                    b.ToTable("STG", (string)null);
                });

            // TFG is a configuration table referenced from DRGBeregningResultat.TFG_Id and
            // Tjenesteforløp.TFG_Id; it is mapped with the one-argument ToTable.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.TFG", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<int>("HDGKode")
                        .HasColumnType("int");

                    // Same decimal(19,3) format as DRG.Kostnadsvekt.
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

            // Kontakt is the principal for Episode.Kontakt_Id and owns Helsepersoner and Takster
            // collections through foreign keys declared on those entities.
            modelBuilder.Entity("SYLAVEL.Modell.Kontakt", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    // Aktivitetssted is required here but nullable on Opphold, so copying a NULL
                    // from Opphold into a Kontakt has no direct column to hold it.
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
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    // Plain datetime2 has the default precision of 7, that is 100-nanosecond
                    // steps, unlike the datetime2(3) columns elsewhere.
                    b.Property<DateTime>("Dato")
                        .HasColumnType("datetime2");

                    // Feilmelding and Melding allow 2000 characters each; a longer text makes the
                    // insert fail rather than being cut.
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

                    // The entity is SYLAVELLogg but the table is Logg. Raw SQL must use the table
                    // name.
                    b.ToTable("Logg", (string)null);
                });

            // Opphold gathers episodes through EpisodeOppholdKobling, has required Pasient and
            // Rapporteringsenhet links, and holds several optional links: three to Episode, one
            // each to DRGBeregningResultat, OppholdPoeng and Tjenesteforløp.
            modelBuilder.Entity("SYLAVEL.Modell.Opphold", b =>
                {
                    // No value generation: Id is a plain bigint key supplied by the caller, so two
                    // new Opphold with the same Id collide on insert.
                    b.Property<long>("Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("Aktivitetssted")
                        .HasColumnType("int");

                    // Counts stored as plain ints; the database does not derive them from related
                    // rows.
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

                    // nvarchar(max) with no length limit.
                    b.Property<string>("EOCRegler")
                        .HasColumnType("nvarchar(max)");

                    b.Property<bool>("ErLaboratorietjeneste")
                        .HasColumnType("bit");

                    b.Property<bool>("ErPHVEllerTSB")
                        .HasColumnType("bit");

                    b.Property<bool>("ErSærfinansiert")
                        .HasColumnType("bit");

                    // ErUnntaksbehandlet has no counterpart on EpisodeResultat; the other flags
                    // here repeat names found there.
                    b.Property<bool>("ErUnntaksbehandlet")
                        .HasColumnType("bit");

                    b.Property<bool>("ErUtførtAvISFGodkjentAvdeling")
                        .HasColumnType("bit");

                    // FørsteTellendeEpisode_Id, Hovedepisode_Id and SisteTellendeEpisode_Id are
                    // three separate optional foreign keys to Episode; all three may point at the
                    // same episode.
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

                    // Four characters at most, like Episode.FolkeregistrertKommune.
                    b.Property<string>("Kommunenummer")
                        .HasMaxLength(4)
                        .HasColumnType("nvarchar(4)");

                    b.Property<int?>("Kontakttype")
                        .HasColumnType("int");

                    // The poengberegning variants of the LOS values: a nullable decimal(19,3) and
                    // a nullable int.
                    b.Property<decimal?>("LOS24TimersperioderForPoengberegning")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<int?>("LOSDøgnskillerForPoengberegning")
                        .HasColumnType("int");

                    b.Property<int>("Omsorgsnivå")
                        .HasColumnType("int");

                    b.Property<long>("Pasient_Id")
                        .HasColumnType("bigint");

                    // Poeng_Id points at an OppholdPoeng row; OppholdPoeng has no key back to
                    // Opphold, so this column is the only link between the two.
                    b.Property<long?>("Poeng_Id")
                        .HasColumnType("bigint");

                    b.Property<long>("Rapporteringsenhet_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("SisteTellendeEpisode_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("TilSted")
                        .HasColumnType("int");

                    // Optional link to a Tjenesteforløp, separate from
                    // Tjenesteforløp.IdUtløsendeOpphold, which points in the opposite direction.
                    b.Property<long?>("Tjenesteforløp_Id")
                        .HasColumnType("bigint");

                    b.Property<DateTime?>("UtDatoTid")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.HasKey("Id");

                    // One index for each of the eight foreign key columns.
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

            // OppholdPoeng holds the point breakdown for an Opphold, which reaches it through
            // Opphold.Poeng_Id; it has no foreign keys of its own.
            modelBuilder.Entity("SYLAVEL.Modell.OppholdPoeng", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<decimal>("DRGBasispoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // Seven ErGyldig flags and ErTellendeISFOpphold are stored as independent NOT
                    // NULL bits; the schema does not tie ErTellendeISFOpphold to the others.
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

                    // Nullable bit, so there are three states: true, false and NULL for not set.
                    b.Property<bool?>("ErUavhengigAvTjenesteforløpForISFBeregning")
                        .HasColumnType("bit");

                    // Non-nullable decimal(19,3) points; the Andel values below are nullable so an
                    // absent share stays NULL.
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

                    // The only decimal(18,2) column in this entity and the only nullable
                    // deduction: two decimals instead of three.
                    b.Property<decimal?>("PoengfradragKorteOpphold")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("PoengfradragRituellOmskjæring")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengfradragSteriliseringSomHovedtilstand")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // Poengsum is stored, not computed; the database does not check it against the
                    // supplements and deductions around it.
                    b.Property<decimal>("Poengsum")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggBrannskadebehandlingHaukeland")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengtilleggEgenandel")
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

            // Link rows tying a required Tjenesteforløp to an optional Opphold and an optional
            // Særtjeneste, with their own identity key.
            modelBuilder.Entity("SYLAVEL.Modell.OppholdSærtjenesteTjenesteforløpKobling", b =>
                {
                    // With an identity key and no unique index over the foreign keys, the same
                    // Opphold and Tjenesteforløp pair can be linked more than once.
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<long?>("Opphold_Id")
                        .HasColumnType("bigint");

                    // Rangeringsverdi is a non-nullable int; Regelnummer is a bigint and Regeltype
                    // an nvarchar(max) string.
                    b.Property<int>("Rangeringsverdi")
                        .HasColumnType("int");

                    b.Property<long>("Regelnummer")
                        .HasColumnType("bigint");

                    b.Property<string>("Regeltype")
                        .HasColumnType("nvarchar(max)");

                    b.Property<long?>("Særtjeneste_Id")
                        .HasColumnType("bigint");

                    // Non-nullable because the relationship to Tjenesteforløp is required.
                    b.Property<long>("Tjenesteforløp_Id")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("Opphold_Id");

                    b.HasIndex("Særtjeneste_Id");

                    b.HasIndex("Tjenesteforløp_Id");

                    b.ToTable("OppholdSærtjenesteTjenesteforløpKobling");
                });

            // Pasient is required by Episode, Opphold, Særtjeneste and Tjenesteforløp, each with
            // Restrict delete, and optional for HReseptOppgjørsdata.
            modelBuilder.Entity("SYLAVEL.Modell.Pasient", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<int>("Fødselsår")
                        .HasColumnType("int");

                    b.Property<int>("KjønnKode")
                        .HasColumnType("int");

                    // Nr is a nullable string of at most 100 characters, with no unique index.
                    b.Property<string>("Nr")
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    b.HasKey("Id");

                    b.ToTable("Pasient");
                });

            // Prosedyre belongs optionally to an originating Episode and to an Opphold, and owns a
            // Koder collection.
            modelBuilder.Entity("SYLAVEL.Modell.Prosedyre", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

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

            // Rapporteringsenhet is required by Episode and Opphold and optional for Særtjeneste
            // and HReseptOppgjørsdata.
            modelBuilder.Entity("SYLAVEL.Modell.Rapporteringsenhet", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<string>("Foretaksnummer")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Rapporteringsenhetsnummer")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("Rapporteringsenhet");
                });

            // Særtjeneste needs a Pasient and may link to a DRGBeregningResultat, a
            // Rapporteringsenhet, an STG and a Tjenesteforløp; it owns Takster, Tilstander and
            // link-row collections.
            modelBuilder.Entity("SYLAVEL.Modell.Særtjeneste", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    // ABFPoeng and ISFPoeng are non-nullable decimal(19,3); the Andel values below
                    // are nullable.
                    b.Property<decimal>("ABFPoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<long?>("DRGBeregningResultat_Id")
                        .HasColumnType("bigint");

                    b.Property<string>("EOCRegler")
                        .HasColumnType("nvarchar(max)");

                    b.Property<bool>("ErGyldigEnhetForISF")
                        .HasColumnType("bit");

                    b.Property<bool>("ErPasientBosattINorge")
                        .HasColumnType("bit");

                    b.Property<bool>("ErTellendeISFSærtjeneste")
                        .HasColumnType("bit");

                    // Non-nullable flag, false when never set.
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

                    // Kommunenummer allows ten characters here but four on Opphold and
                    // Tjenesteforløp, so a longer value stored here cannot be copied there without
                    // failing on save.
                    b.Property<string>("Kommunenummer")
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)");

                    b.Property<long>("Pasient_Id")
                        .HasColumnType("bigint");

                    // PeriodeFraDato and PeriodeTilDato use date, so any time of day is dropped on
                    // save.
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

                    // Optional link to a Tjenesteforløp; Tjenesteforløp.IdUtløsendeSærtjeneste
                    // points back the other way.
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

            // Takst rows can belong to a Kontakt, an originating Episode, an Opphold and a
            // Særtjeneste, each through an optional foreign key.
            modelBuilder.Entity("SYLAVEL.Modell.Takst", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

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

            // Tidspunkt holds one typed, non-nullable datetime2(3) value and optionally belongs to
            // one Episode.
            modelBuilder.Entity("SYLAVEL.Modell.Tidspunkt", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<long?>("Episode_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("Type")
                        .HasColumnType("int");

                    b.Property<DateTime>("Verdi")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.HasKey("Id");

                    b.HasIndex("Episode_Id");

                    b.ToTable("Tidspunkt");
                });

            // Tilstand can belong to an originating Episode, an Opphold and a Særtjeneste, and
            // owns a Koder collection.
            modelBuilder.Entity("SYLAVEL.Modell.Tilstand", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<int?>("Akse")
                        .HasColumnType("int");

                    // Nullable bit, so a Tilstand can be marked true, false or left unset.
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

            // Tjenesteforløp needs a Pasient and may link to a DRGBeregningResultat, a
            // TjenesteforløpPoeng, a TFG, and the Opphold and Særtjeneste stored in the
            // IdUtløsende columns.
            modelBuilder.Entity("SYLAVEL.Modell.Tjenesteforløp", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    // Counts stored as nullable ints; the database does not compute them from the
                    // linked rows.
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

                    // nvarchar(max) here, while DRGBeregningResultat and Særtjeneste cap
                    // Grupperingsstreng at 4000.
                    b.Property<string>("Grupperingsstreng")
                        .HasColumnType("nvarchar(max)");

                    // These two foreign key columns do not use the Name_Id pattern; the
                    // HasForeignKey calls in the second pass name them exactly as written here.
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

                    // SluttDato is nullable while StartDato is required.
                    b.Property<DateTime?>("SluttDato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.Property<DateTime>("StartDato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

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

                    // Nullable int, so an unset value stays NULL rather than 0.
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

            // TjenesteforløpPoeng holds the points for a Tjenesteforløp, which reaches it through
            // Tjenesteforløp.Poeng_Id.
            modelBuilder.Entity("SYLAVEL.Modell.TjenesteforløpPoeng", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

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

            // UnikLegekontaktDRGKode rows hold one DRGKode and optionally belong to an Opphold
            // through its UnikeLegekontaktDRGKoder collection.
            modelBuilder.Entity("SYLAVEL.Modell.UnikLegekontaktDRGKode", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    b.Property<string>("DRGKode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<long?>("Opphold_Id")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("Opphold_Id");

                    b.ToTable("UnikLegekontaktDRGKode");
                });

            // Second pass: relationships. Each HasForeignKey names a property declared in the
            // first pass; a name that matched no property would make EF Core add a separate shadow
            // property and column instead.
            modelBuilder.Entity("SYLAVEL.Modell.DRGBeregningResultat", b =>
                {
                    // WithMany with no argument means DRG has no collection back to its results.
                    // The key is optional and no delete behavior is set, so EF Core's default for
                    // optional relationships applies: a DRG row still referenced by rows not
                    // loaded in the context cannot be deleted.
                    b.HasOne("SYLAVEL.Modell.Konfigurasjon.DRG", "DRG")
                        .WithMany()
                        .HasForeignKey("DRG_Id");

                    b.HasOne("SYLAVEL.Modell.Konfigurasjon.STG", "STG")
                        .WithMany()
                        .HasForeignKey("STG_Id");

                    b.HasOne("SYLAVEL.Modell.Konfigurasjon.TFG", "TFG")
                        .WithMany()
                        .HasForeignKey("TFG_Id");

                    // Each named HasOne above has a matching reference property on this entity,
                    // listed here.
                    b.Navigation("DRG");

                    b.Navigation("STG");

                    b.Navigation("TFG");
                });

            // Enhet to Episode is optional, and Episode.Enheter is its inverse collection.
            modelBuilder.Entity("SYLAVEL.Modell.Enhet", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Episode", "Episode")
                        .WithMany("Enheter")
                        .HasForeignKey("Episode_Id");

                    b.Navigation("Episode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Episode", b =>
                {
                    // Avdelingsopphold and Kontakt are optional references with no collection back
                    // on their side.
                    b.HasOne("SYLAVEL.Modell.Avdelingsopphold", "Avdelingsopphold")
                        .WithMany()
                        .HasForeignKey("Avdelingsopphold_Id");

                    b.HasOne("SYLAVEL.Modell.Kontakt", "Kontakt")
                        .WithMany()
                        .HasForeignKey("Kontakt_Id");

                    // IsRequired with the non-nullable Pasient_Id means every Episode needs a
                    // Pasient. Restrict replaces the cascade delete EF Core would otherwise use
                    // for a required relationship, so deleting a Pasient that still has episodes
                    // fails and the episodes must be removed first.
                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // The same required, Restrict setup for Rapporteringsenhet.
                    b.HasOne("SYLAVEL.Modell.Rapporteringsenhet", "Rapporteringsenhet")
                        .WithMany()
                        .HasForeignKey("Rapporteringsenhet_Id")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Avdelingsopphold");

                    b.Navigation("Kontakt");

                    b.Navigation("Pasient");

                    b.Navigation("Rapporteringsenhet");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeOppholdKobling", b =>
                {
                    // Required with Restrict, so an Opphold cannot be deleted while link rows
                    // still point at it; each such row appears in Opphold.EpisodeKoblinger.
                    b.HasOne("SYLAVEL.Modell.Opphold", "Opphold")
                        .WithMany("EpisodeKoblinger")
                        .HasForeignKey("Opphold_Id")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Opphold");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeResultat", b =>
                {
                    // Optional link to a stored grouping result, with no collection back from
                    // DRGBeregningResultat.
                    b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                        .WithMany()
                        .HasForeignKey("DRGBeregningResultat_Id");

                    b.Navigation("DRGBeregningResultat");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeSærtjenesteKobling", b =>
                {
                    // Both parents of the link row are optional and each has an inverse
                    // EpisodeSærtjenesteKoblinger collection.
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
                    // Both relationships are optional here, so neither Pasient nor
                    // Rapporteringsenhet has Restrict set for these rows.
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
                    // A null navigation name means Helseperson has no Kontakt reference property;
                    // the link is reachable only through Kontakt.Helsepersoner or the Kontakt_Id
                    // value.
                    b.HasOne("SYLAVEL.Modell.Kontakt", null)
                        .WithMany("Helsepersoner")
                        .HasForeignKey("Kontakt_Id");

                    // Episode keeps no collection of the Helseperson rows that name it as
                    // OpphavEpisode.
                    b.HasOne("SYLAVEL.Modell.Episode", "OpphavEpisode")
                        .WithMany()
                        .HasForeignKey("OpphavEpisode_Id");

                    // Like Kontakt above, only Opphold.Helsepersoner exposes this link.
                    b.HasOne("SYLAVEL.Modell.Opphold", null)
                        .WithMany("Helsepersoner")
                        .HasForeignKey("Opphold_Id");

                    // Only OpphavEpisode is listed, because the other two relationships have no
                    // reference property on Helseperson.
                    b.Navigation("OpphavEpisode");
                });

            // Both relationships have null navigation names, so Kode has no reference properties
            // and no Navigation calls follow; the links are reached through Prosedyre.Koder and
            // Tilstand.Koder.
            modelBuilder.Entity("SYLAVEL.Modell.Kode", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Prosedyre", null)
                        .WithMany("Koder")
                        .HasForeignKey("Prosedyre_Id");

                    b.HasOne("SYLAVEL.Modell.Tilstand", null)
                        .WithMany("Koder")
                        .HasForeignKey("Tilstand_Id");
                });

            // Opphold's eight relationships; only Pasient and Rapporteringsenhet are required.
            modelBuilder.Entity("SYLAVEL.Modell.Opphold", b =>
                {
                    b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                        .WithMany()
                        .HasForeignKey("DRGBeregningResultat_Id");

                    // Three relationships to the same Episode type, each with its own foreign key
                    // column and without an inverse collection, which keeps them from being
                    // confused with one another.
                    b.HasOne("SYLAVEL.Modell.Episode", "FørsteTellendeEpisode")
                        .WithMany()
                        .HasForeignKey("FørsteTellendeEpisode_Id");

                    b.HasOne("SYLAVEL.Modell.Episode", "Hovedepisode")
                        .WithMany()
                        .HasForeignKey("Hovedepisode_Id");

                    // Required with Restrict, as on Episode: a Pasient with Opphold rows cannot be
                    // deleted until those rows are gone.
                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // WithMany lets several Opphold share one OppholdPoeng row as far as the
                    // schema is concerned; no unique index on Poeng_Id prevents it.
                    b.HasOne("SYLAVEL.Modell.OppholdPoeng", "Poeng")
                        .WithMany()
                        .HasForeignKey("Poeng_Id");

                    b.HasOne("SYLAVEL.Modell.Rapporteringsenhet", "Rapporteringsenhet")
                        .WithMany()
                        .HasForeignKey("Rapporteringsenhet_Id")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.HasOne("SYLAVEL.Modell.Episode", "SisteTellendeEpisode")
                        .WithMany()
                        .HasForeignKey("SisteTellendeEpisode_Id");

                    // Together with Tjenesteforløp.IdUtløsendeOpphold this forms a cycle between
                    // the two tables; both keys are nullable, so either row can be inserted first
                    // with its key left NULL and set afterwards.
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
                    // Opphold and Særtjeneste are optional here, and each exposes these link rows
                    // through an OppholdSærtjenesteTjenesteforløpKoblinger collection.
                    b.HasOne("SYLAVEL.Modell.Opphold", "Opphold")
                        .WithMany("OppholdSærtjenesteTjenesteforløpKoblinger")
                        .HasForeignKey("Opphold_Id");

                    b.HasOne("SYLAVEL.Modell.Særtjeneste", "Særtjeneste")
                        .WithMany("OppholdSærtjenesteTjenesteforløpKoblinger")
                        .HasForeignKey("Særtjeneste_Id");

                    // Required with Restrict, so a Tjenesteforløp cannot be deleted while link
                    // rows still reference it.
                    b.HasOne("SYLAVEL.Modell.Tjenesteforløp", "Tjenesteforløp")
                        .WithMany("OppholdSærtjenesteTjenesteforløpKoblinger")
                        .HasForeignKey("Tjenesteforløp_Id")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    b.Navigation("Opphold");

                    b.Navigation("Særtjeneste");

                    b.Navigation("Tjenesteforløp");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Prosedyre", b =>
                {
                    // Prosedyre is reachable from its originating Episode through Prosedyrer, and
                    // from Opphold.Prosedyrer without a reference property back.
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
                    // Særtjeneste's five relationships; only Pasient is required.
                    b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                        .WithMany()
                        .HasForeignKey("DRGBeregningResultat_Id");

                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // Optional here, unlike the required Rapporteringsenhet on Episode and
                    // Opphold.
                    b.HasOne("SYLAVEL.Modell.Rapporteringsenhet", "Rapporteringsenhet")
                        .WithMany()
                        .HasForeignKey("Rapporteringsenhet_Id");

                    b.HasOne("SYLAVEL.Modell.Konfigurasjon.STG", "STG")
                        .WithMany()
                        .HasForeignKey("STG_Id");

                    // Optional, and together with Tjenesteforløp.IdUtløsendeSærtjeneste it forms a
                    // second cycle, with both keys nullable.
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
                    // Three of Takst's four relationships have null navigation names and are
                    // reached through Kontakt.Takster, Opphold.Takster and Særtjeneste.Takster.
                    b.HasOne("SYLAVEL.Modell.Kontakt", null)
                        .WithMany("Takster")
                        .HasForeignKey("Kontakt_Id");

                    // The one relationship with a reference property on Takst, with no collection
                    // back on Episode.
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
                    // Optional; Episode.Tidspunkter is the inverse collection.
                    b.HasOne("SYLAVEL.Modell.Episode", "Episode")
                        .WithMany("Tidspunkter")
                        .HasForeignKey("Episode_Id");

                    b.Navigation("Episode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tilstand", b =>
                {
                    // OpphavEpisode uses Episode.Tilstander as inverse; the Opphold and
                    // Særtjeneste links below have no reference property on Tilstand.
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
                    // Tjenesteforløp's six relationships; only Pasient is required.
                    b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                        .WithMany()
                        .HasForeignKey("DRGBeregningResultat_Id");

                    // The navigation UtløsendeOpphold is bound to the column IdUtløsendeOpphold
                    // declared in the first pass.
                    b.HasOne("SYLAVEL.Modell.Opphold", "UtløsendeOpphold")
                        .WithMany()
                        .HasForeignKey("IdUtløsendeOpphold");

                    // The same pattern for UtløsendeSærtjeneste and IdUtløsendeSærtjeneste.
                    b.HasOne("SYLAVEL.Modell.Særtjeneste", "UtløsendeSærtjeneste")
                        .WithMany()
                        .HasForeignKey("IdUtløsendeSærtjeneste");

                    // Required with Restrict, like the other Pasient links.
                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.Restrict)
                        .IsRequired();

                    // Optional link to the points row; as with OppholdPoeng, there is no unique
                    // index, so sharing is not blocked by the schema.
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
                    // No reference property on UnikLegekontaktDRGKode; the rows are reached
                    // through Opphold.UnikeLegekontaktDRGKoder.
                    b.HasOne("SYLAVEL.Modell.Opphold", null)
                        .WithMany("UnikeLegekontaktDRGKoder")
                        .HasForeignKey("Opphold_Id");
                });

            // Third pass: each Navigation names a collection on the principal side that matches a
            // WithMany argument in the second pass.
            modelBuilder.Entity("SYLAVEL.Modell.Episode", b =>
                {
                    // Episode's five collections, filled from Enhet, EpisodeSærtjenesteKobling,
                    // Prosedyre, Tidspunkt and Tilstand rows.
                    b.Navigation("Enheter");

                    b.Navigation("EpisodeSærtjenesteKoblinger");

                    b.Navigation("Prosedyrer");

                    b.Navigation("Tidspunkter");

                    b.Navigation("Tilstander");
                });

            modelBuilder.Entity("SYLAVEL.Modell.HReseptOppgjørsdata", b =>
                {
                    // Filled from EpisodeSærtjenesteKobling rows whose HReseptOppgjørsdata_Id
                    // matches.
                    b.Navigation("EpisodeSærtjenesteKoblinger");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Kontakt", b =>
                {
                    // Filled from Helseperson and Takst rows whose Kontakt_Id matches.
                    b.Navigation("Helsepersoner");

                    b.Navigation("Takster");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Opphold", b =>
                {
                    // Opphold's seven collections: EpisodeKoblinger comes from the required link,
                    // the others from optional foreign keys on the child entities.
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
                    // Filled from Kode rows whose Prosedyre_Id matches.
                    b.Navigation("Koder");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Særtjeneste", b =>
                {
                    // Særtjeneste's three collections, filled from the link rows, Takst and
                    // Tilstand.
                    b.Navigation("OppholdSærtjenesteTjenesteforløpKoblinger");

                    b.Navigation("Takster");

                    b.Navigation("Tilstander");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tilstand", b =>
                {
                    // Filled from Kode rows whose Tilstand_Id matches.
                    b.Navigation("Koder");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tjenesteforløp", b =>
                {
                    // Filled from the link rows, whose Tjenesteforløp_Id is required.
                    b.Navigation("OppholdSærtjenesteTjenesteforløpKoblinger");
                });
#pragma warning restore 612, 618
        }
    }
}
