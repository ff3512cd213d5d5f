/*
 * Makes the SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB column of the Parametere table
 * nullable, keeping it decimal(19,3), and describes the whole model as it stands once that change
 * is in place. Up drops the NOT NULL constraint, and Down puts it back with 0 as the default
 * value. BuildTargetModel works in three passes. It first declares each entity's columns, keys and
 * indexes, then the relationships between entities, then the collection navigations on the
 * principal types. EF Core builds this migration's TargetModel from that description. The EF Core
 * migrator runs Up or Down in migration id order; application code does not call them.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using SYLAVEL.DataAksess;

#nullable disable

namespace SYLAVEL.DataAksess.Migrations
{
    /// <summary>
    /// DbContext ties this migration to SylavelContext, so migration commands aimed at another
    /// context do not see it. The Migration id is the key EF Core writes to __EFMigrationsHistory
    /// once Up has run, and it is also the value migrations are sorted by. If the string changes,
    /// EF Core treats the migration as new and unapplied, and Up would run again against a database
    /// that already has the nullable column.
    /// </summary>
    [DbContext(typeof(SylavelContext))]
    [Migration("20241125131942_dbo.Parametere.SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB_NULL")]
    public class dboParametereSærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB_NULL : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only nullability changes here. Type, precision and scale are passed with the same
            // values as new and old settings, so stored numbers are not converted. For example, a
            // Parametere row holding 1.500 still holds 1.500 after Up, and rows written later may
            // leave the column NULL. The old* arguments describe the column as it was before Up,
            // which is the shape Down restores.
            migrationBuilder.AlterColumn<decimal>(
                name: "SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB",
                table: "Parametere",
                type: "decimal(19,3)",
                precision: 19,
                scale: 3,
                nullable: true,
                oldClrType: typeof(decimal),
                oldType: "decimal(19,3)",
                oldPrecision: 19,
                oldScale: 3);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up by making the column NOT NULL again. Rows that took NULL while Up was in
            // force cannot keep it under NOT NULL. defaultValue 0m is the value EF Core's SQL
            // Server migrations generator writes into those NULL cells before it tightens the
            // column. A Parametere row holding NULL therefore reads 0.000 after Down, and the
            // difference between no value and zero is gone. oldNullable: true records that the
            // column starts out nullable.
            migrationBuilder.AlterColumn<decimal>(
                name: "SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB",
                table: "Parametere",
                type: "decimal(19,3)",
                precision: 19,
                scale: 3,
                nullable: false,
                defaultValue: 0m,
                oldClrType: typeof(decimal),
                oldType: "decimal(19,3)",
                oldPrecision: 19,
                oldScale: 3,
                oldNullable: true);
        }

        /// <summary>
        /// Fills modelBuilder with the model EF Core expects after Up; EF Core reads the result as
        /// this migration's TargetModel. Entities are named by full type name as strings rather
        /// than by typeof, so the description stays fixed even if classes in SYLAVEL.Modell are
        /// later renamed. Each entity can appear in up to three Entity blocks: columns and keys,
        /// then relationships, then collection navigations. EF Core merges blocks that share a name
        /// into one entity type, so the three passes can be read separately.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // ProductVersion records the EF Core release this model was built with.
            // Relational:MaxIdentifierLength 128 matches SQL Server's limit on identifier length.
            // EF Core shortens names it makes up itself, such as index and foreign key constraint
            // names, when they would exceed that limit.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.8")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Makes identity columns the default key strategy, with seed 1 and increment 1: the
            // first row inserted into an empty table gets Id 1 and the next gets 2. SQL Server can
            // leave gaps, for instance after a rolled-back insert. Ids therefore increase but need
            // not be consecutive, and code must not derive counts from them.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder, 1L, 1);

            // Avdelingsopphold has only its key column in this model. It appears here as the
            // principal that Episode.Avdelingsopphold_Id points at.
            modelBuilder.Entity("SYLAVEL.Modell.Avdelingsopphold", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    // The per-property call repeats seed 1 and increment 1 for this key, and it
                    // appears on every entity whose Id the database generates. Five entities lack
                    // both this call and ValueGeneratedOnAdd: EpisodeOppholdKobling,
                    // EpisodeResultat, EpisodeSærtjenesteKobling, HReseptOppgjørsdata and Opphold.
                    // For those, the code that inserts a row must set the key itself.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    b.HasKey("Id");

                    b.ToTable("Avdelingsopphold");
                });

            // DRGBeregningResultat can point at up to three configuration rows, a DRG, an STG and
            // a TFG, each through its own nullable key, so a result may reference any subset of
            // them. EpisodeResultat, Opphold, Særtjeneste and Tjenesteforløp all refer to it
            // through DRGBeregningResultat_Id. None of those references is unique, so the model
            // allows one result row to be shared by several referrers.
            modelBuilder.Entity("SYLAVEL.Modell.DRGBeregningResultat", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    // nvarchar(4000) holds at most 4000 Unicode characters. SQL Server refuses a
                    // longer string on insert or update rather than cutting it, so the whole save
                    // fails. Callers must keep values within the limit.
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

                    // Grupperingsregel is the only string column on this entity that must have a
                    // value. EF Core maps IsRequired to NOT NULL and does not check the value
                    // itself, so saving a result whose Grupperingsregel is null is refused by the
                    // database.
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

                    // Returkode allows at most five characters, so a six-character code makes the
                    // save fail.
                    b.Property<string>("Returkode")
                        .HasMaxLength(5)
                        .HasColumnType("nvarchar(5)");

                    b.Property<long?>("STG_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("TFG_Id")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    // Every foreign key column in this model gets a non-unique index of its own,
                    // so many results may share one DRG_Id. The index serves joins from a result
                    // to its DRG row. It also serves the lookup the database makes when someone
                    // deletes a DRG row that results still reference.
                    b.HasIndex("DRG_Id");

                    b.HasIndex("STG_Id");

                    b.HasIndex("TFG_Id");

                    b.ToTable("DRGBeregningResultat");
                });

            // Enhet rows attach to an Episode through the optional Episode_Id; an Enhet whose
            // Episode_Id is NULL belongs to no episode. Type is a required int, while ISFRefusjon
            // is int? and may stay NULL.
            modelBuilder.Entity("SYLAVEL.Modell.Enhet", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

            // Episode is keyed by the identity Id, and EpisodeId below is a separate required
            // string. Pasient_Id and Rapporteringsenhet_Id are long rather than long?, so every
            // episode must reference an existing Pasient and Rapporteringsenhet.
            // Avdelingsopphold_Id and Kontakt_Id are long? and may be NULL.
            modelBuilder.Entity("SYLAVEL.Modell.Episode", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    b.Property<int?>("AlderIDager")
                        .HasColumnType("int");

                    b.Property<long?>("Avdelingsopphold_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("Debitor")
                        .HasColumnType("int");

                    // EpisodeId is NOT NULL and at most 50 characters long. The model gives it no
                    // unique index, so this schema does not stop two Episode rows from carrying
                    // the same EpisodeId, and lookups by EpisodeId have no index to use.
                    b.Property<string>("EpisodeId")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // FolkeregistrertKommune, Opphold.Kommunenummer, Tjenesteforløp.Kommunenummer
                    // and HReseptOppgjørsdata.Kommunenr all allow four characters. Kommune.Nummer
                    // allows 50, so a Kommune number longer than four characters cannot be copied
                    // into any of these columns.
                    b.Property<string>("FolkeregistrertKommune")
                        .HasMaxLength(4)
                        .HasColumnType("nvarchar(4)");

                    // datetime2(3) keeps three digits of fractional seconds. A DateTime of
                    // 12:00:00.1234567 therefore loses its sub-millisecond ticks when stored, and
                    // two values that differ only in those ticks compare equal once read back.
                    // InnDatoTid is required, while UtDatoTid below is nullable, so an Episode row
                    // can be saved with no UtDatoTid.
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

                    b.Property<long>("Pasient_Id")
                        .HasColumnType("bigint");

                    b.Property<long>("Rapporteringsenhet_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("TilSted")
                        .HasColumnType("int");

                    b.Property<DateTime?>("UtDatoTid")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.Property<int?>("UtTilstand")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("Avdelingsopphold_Id");

                    b.HasIndex("Kontakt_Id");

                    // These four indexes back the foreign keys declared further down. Pasient_Id
                    // and Rapporteringsenhet_Id belong to required, cascading relationships, so
                    // their indexes serve the search for matching Episode rows when a Pasient or
                    // Rapporteringsenhet is deleted.
                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Rapporteringsenhet_Id");

                    b.ToTable("Episode");
                });

            // EpisodeOppholdKobling links an episode to an Opphold. Its key is Episode_Id alone
            // and the database does not generate it, so an episode appears in at most one row and
            // so belongs to at most one Opphold. A second link for the same Episode_Id violates
            // the primary key. An Opphold, by contrast, can have many rows here, collected in
            // Opphold.EpisodeKoblinger.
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

            // EpisodeResultat is keyed by Episode_Id, which the inserting code supplies, so there
            // is at most one row per episode id. Its relationships below link it only to
            // DRGBeregningResultat. In this model, Episode_Id is therefore a key value with no
            // foreign key constraint attached.
            modelBuilder.Entity("SYLAVEL.Modell.EpisodeResultat", b =>
                {
                    b.Property<long>("Episode_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("DRGBeregningResultat_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("DRGGrupperingAlder")
                        .HasColumnType("int");

                    // DRGGrupperingAvslutningsmåte holds a single character, so a longer string is
                    // refused. The three DRGGruppering* columns appear again on Opphold with the
                    // same types; age and duration are nullable ints.
                    b.Property<string>("DRGGrupperingAvslutningsmåte")
                        .HasMaxLength(1)
                        .HasColumnType("nvarchar(1)");

                    b.Property<int?>("DRGGrupperingVarighet")
                        .HasColumnType("int");

                    // The Er* and Inneholder* flags are non-nullable bit columns, so each is
                    // stored as true or false and is never NULL.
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

                    b.Property<DateTime?>("FørsteUtskrivningsklartidspunkt")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.Property<bool>("InneholderHjemmebasertPeriotonealdialyse")
                        .HasColumnType("bit");

                    b.Property<bool>("InneholderPasientadministrertLegemiddelbehandling")
                        .HasColumnType("bit");

                    // LOS24Timersperioder is decimal(19,3), allowing 16 digits before the point
                    // and 3 after. A value of 2.5 is stored exactly as 2.500, but 2.5004 does not
                    // survive unchanged because only three places are kept. LOSDager and
                    // LOSDøgnskiller beside it are whole numbers, and all three may be NULL.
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

            // EpisodeSærtjenesteKobling is keyed by Særtjeneste_Id, which the inserting code
            // supplies, so each Særtjeneste_Id appears in at most one row. The row points
            // optionally to an Episode and to an HReseptOppgjørsdata, and either or both may be
            // NULL. The model declares no relationship from Særtjeneste_Id to the Særtjeneste
            // table.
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

            // HReseptOppgjørsdata uses a long Id that the database does not generate, so each row
            // must arrive with its Id already set, and two rows with the same Id collide on the
            // primary key. Pasient_Id and Rapporteringsenhet_Id are optional here, unlike on
            // Episode and Opphold, so a row can exist without either link.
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

                    // Kommunenr and Pasientløpenummer are NOT NULL, limited to 4 and 100
                    // characters. ATCKode, Refusjonskode and Rekvirentvirksomhet may be NULL.
                    b.Property<string>("Kommunenr")
                        .IsRequired()
                        .HasMaxLength(4)
                        .HasColumnType("nvarchar(4)");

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

                    // Utleveringsdato is datetime2(3) rather than date, so the time of day is
                    // kept, to the millisecond.
                    b.Property<DateTime>("Utleveringsdato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.HasKey("Id");

                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Rapporteringsenhet_Id");

                    b.ToTable("HReseptOppgjørsdata");
                });

            // A Helseperson can hang off a Kontakt, an Opphold and an OpphavEpisode at the same
            // time. The three foreign keys are optional and independent, and the model requires
            // none of them to be set. UtførendeHelsepersonell is a required int, while Rolle may
            // be NULL.
            modelBuilder.Entity("SYLAVEL.Modell.Helseperson", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

            // A Kode row belongs to a Prosedyre, a Tilstand, both or neither, through two optional
            // foreign keys; the model does not force exactly one owner. KodeNr is required, and
            // Kodeverk and Verdi are optional strings of up to 50 characters.
            modelBuilder.Entity("SYLAVEL.Modell.Kode", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

            // The Konfigurasjon entities, from DRG through TFG, carry identity keys and declare no
            // foreign keys of their own. DRGBeregningResultat, Særtjeneste and Tjenesteforløp
            // point into DRG, STG and TFG. DRGKode is optional and has no unique index, so the
            // schema lets two DRG rows share a code.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.DRG", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    // DRGBasispoeng and Kostnadsvekt are required decimal(19,3) values. HDGKode,
                    // TrimpunktØvre and the two Er* flags are required as well, so every DRG row
                    // must supply them.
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

                    // The second argument to ToTable is the schema. Null leaves the table in the
                    // default schema, the same place as a call that gives only the table name.
                    b.ToTable("DRG", (string)null);
                });

            // EnhetOgDRGKombinasjoner pairs an Organisasjonsnummer with a DRGTjenestetype. Both
            // are optional and no index makes a pair unique, so the same pair can be stored twice,
            // and a row with both NULL is allowed.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.EnhetOgDRGKombinasjoner", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    b.Property<string>("DRGTjenestetype")
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    b.Property<string>("Organisasjonsnummer")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("EnhetOgDRGKombinasjoner", (string)null);
                });

            // EpisodeseleksjonVilkår holds a required VilkårNr and two required flags. The flags
            // carry the same names as two flags on EpisodeResultat, though the model does not link
            // the two tables.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.EpisodeseleksjonVilkår", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    b.Property<bool>("ErDominantForOppholdsbeskrivelse")
                        .HasColumnType("bit");

                    b.Property<bool>("ErGyldigForOppholdskonstruksjon")
                        .HasColumnType("bit");

                    b.Property<int>("VilkårNr")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.ToTable("EpisodeseleksjonVilkår", (string)null);
                });

            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.HelsepersonellOgDRGKombinasjoner", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    b.Property<string>("DRGKode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int>("Helsepersonellkategori")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.ToTable("HelsepersonellOgDRGKombinasjoner", (string)null);
                });

            // KodeUnntak requires both Kode, up to 50 characters, and Unntakstype, up to 100;
            // neither column is indexed.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.KodeUnntak", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.Kommune", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    // The date type drops the time of day: a DateTime of 14:30 reads back as
                    // midnight of the same day. Both bounds are NOT NULL, so an open-ended window
                    // needs a chosen end value. The schema does not check that GyldigFraDato comes
                    // before GyldigTilDato.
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

                    b.ToTable("Kommune", (string)null);
                });

            // Parametere has no relationships, and its columns hold plain values.
            // GyldigPeriodeForISFFraDato, GyldigPeriodeForISFTilDato, RegelsettDato, Inndatatype,
            // Kjørejobbsekvens and OrganisatoriskNivå are all required.
            // PalliativBehandling_Poengtillegg and TverrfagligeHelsetilbud_Poengtillegg are
            // decimal? and may be NULL; after Up, SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB
            // is nullable in the same way.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.Parametere", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    b.Property<string>("DRGKomponentProduktversjon")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("DefinisjonsdataForDRG")
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    b.Property<string>("DefinisjonsdataForSTG")
                        .HasMaxLength(255)
                        .HasColumnType("nvarchar(255)");

                    // nvarchar(max) lets DefinisjonsdataForTFG and
                    // EOCDefinisjonsdataForTjenesteforløp grow past 4000 characters, while
                    // DefinisjonsdataForDRG and DefinisjonsdataForSTG stop at 255. SQL Server does
                    // not accept a max column as an index key column.
                    b.Property<string>("DefinisjonsdataForTFG")
                        .HasColumnType("nvarchar(max)");

                    // DøgnskilleTerskelMinimum and DøgnskilleTerskelMaksimum are both required
                    // ints. The schema sets no check between them, so a minimum above the maximum
                    // is stored as given.
                    b.Property<int>("DøgnskilleTerskelMaksimum")
                        .HasColumnType("int");

                    b.Property<int>("DøgnskilleTerskelMinimum")
                        .HasColumnType("int");

                    b.Property<string>("EOCDefinisjonsdataForTjenesteforløp")
                        .HasColumnType("nvarchar(max)");

                    b.Property<DateTime>("GyldigPeriodeForISFFraDato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.Property<DateTime>("GyldigPeriodeForISFTilDato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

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

                    // PoengPerDøgnskille is decimal(18,2), unlike the decimal(19,3) columns around
                    // it. It keeps two places after the point, so 0.12 is held exactly but 0.125
                    // is not. Its scale comes from the column type string alone, with no
                    // HasPrecision call.
                    b.Property<decimal>("PoengPerDøgnskille")
                        .HasColumnType("decimal(18,2)");

                    b.Property<DateTime>("RegelsettDato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.Property<decimal>("RituellOmskjæring_Poengfradrag")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // SærskiltAmbulantKonsultasjon_Poengtillegg stays decimal and NOT NULL. Only
                    // the PHVTSB column below changes in this migration.
                    b.Property<decimal>("SærskiltAmbulantKonsultasjon_Poengtillegg")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // decimal? matches the state after Up: a Parametere row may hold NULL here.
                    // Code reading the value gets a nullable decimal and must handle the missing
                    // case rather than assume 0.
                    b.Property<decimal?>("SærskiltAmbulantKonsultasjon_PoengtilleggPHVTSB")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<int>("TidsgrenseForEpisoderITimer")
                        .HasColumnType("int");

                    b.Property<int>("TrimpunktGrense")
                        .HasColumnType("int");

                    // TverrfagligeHelsetilbud_Poengtillegg and PalliativBehandling_Poengtillegg
                    // were nullable before this migration and are not touched by Up or Down.
                    b.Property<decimal?>("TverrfagligeHelsetilbud_Poengtillegg")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.HasKey("Id");

                    b.ToTable("Parametere");
                });

            // STG rows carry a required STGBasispoeng and two required int codes, HDGKode and
            // STGGruppeKode. The string columns may be NULL. Periode is a string of up to 50
            // characters, not a date, so any ordering of periods has to be done by code that reads
            // it.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.STG", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

                    b.ToTable("STG", (string)null);
                });

            // TFG has the same layout as STG, plus a Kostnadsvekt; both TFGBasispoeng and
            // Kostnadsvekt are decimal(19,3) and required. It calls ToTable("TFG") with no schema
            // argument, which lands in the same default schema as the (string)null form.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.TFG", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

            // Kontakt has a required Aktivitetssted and Type and two optional ints. Helseperson
            // and Takst rows can point at it, and they are reached through Kontakt.Helsepersoner
            // and Kontakt.Takster, since neither dependant has a navigation back.
            modelBuilder.Entity("SYLAVEL.Modell.Kontakt", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

            // SYLAVELLogg rows carry a Dato, a Nivå and two message columns of up to 2000
            // characters each. All the strings may be NULL, and the database refuses a longer
            // message rather than cutting it, so the log write itself fails.
            modelBuilder.Entity("SYLAVEL.Modell.SYLAVELLogg", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    // Plain datetime2 without a precision uses SQL Server's default of seven
                    // fractional digits. Log times therefore keep full DateTime tick precision,
                    // unlike the datetime2(3) columns elsewhere.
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

                    // SYLAVELLogg maps to the table Logg, not to a table named after the class. SQL
                    // written by hand must use Logg.
                    b.ToTable("Logg", (string)null);
                });

            // Opphold is keyed by a long Id that the database does not generate, so the inserting
            // code assigns it, and a repeated Id collides on the primary key. Pasient_Id and
            // Rapporteringsenhet_Id are required. The other *_Id columns are optional links to
            // DRGBeregningResultat, to Episode in three roles, to OppholdPoeng and to
            // Tjenesteforløp.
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
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.Property<long?>("Hovedepisode_Id")
                        .HasColumnType("bigint");

                    b.Property<DateTime>("InnDatoTid")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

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
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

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

            // OppholdPoeng has no foreign keys; an Opphold reaches its row through
            // Opphold.Poeng_Id, and there is no link back. Almost all of its decimals are required
            // decimal(19,3). The exceptions are ISFPoengAndelBeregnet and ISFPoengAndelForventet,
            // nullable at the same scale, and PoengfradragKorteOpphold, a nullable decimal(18,2).
            modelBuilder.Entity("SYLAVEL.Modell.OppholdPoeng", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

                    // bool? maps to a nullable bit, so this column has three states, true, false
                    // and NULL, and NULL is not read as false.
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

                    // PoengfradragKorteOpphold keeps two decimal places where its neighbours keep
                    // three, so a value such as 0.125 is not held exactly here, although it would
                    // be in any other Poengfradrag column.
                    b.Property<decimal?>("PoengfradragKorteOpphold")
                        .HasColumnType("decimal(18,2)");

                    b.Property<decimal>("PoengfradragRituellOmskjæring")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("PoengfradragSteriliseringSomHovedtilstand")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // Poengsum is stored, not derived by the schema. Nothing ties it to the
                    // Poengtillegg and Poengfradrag columns, so whatever sum the code writes is
                    // kept as given.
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

            // OppholdSærtjenesteTjenesteforløpKobling ties a Tjenesteforløp to an Opphold or a
            // Særtjeneste and adds a Rangeringsverdi, a Regelnummer and a Regeltype.
            // Tjenesteforløp_Id is required and cascades. Opphold_Id and Særtjeneste_Id are both
            // optional, and the model does not require exactly one of them to be set.
            modelBuilder.Entity("SYLAVEL.Modell.OppholdSærtjenesteTjenesteforløpKobling", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    b.Property<long?>("Opphold_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("Rangeringsverdi")
                        .HasColumnType("int");

                    b.Property<long>("Regelnummer")
                        .HasColumnType("bigint");

                    // Regeltype is an optional nvarchar(max) with no length limit, so it cannot be
                    // used as an index key column.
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

            // Pasient holds Fødselsår and KjønnKode as required ints and Nr as an optional string
            // of up to 100 characters with no unique index. Episode, Opphold, Særtjeneste and
            // Tjenesteforløp depend on it through required, cascading keys, so deleting one
            // Pasient row deletes its rows in all four tables. HReseptOppgjørsdata links to it
            // optionally and does not cascade.
            modelBuilder.Entity("SYLAVEL.Modell.Pasient", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    b.Property<int>("Fødselsår")
                        .HasColumnType("int");

                    b.Property<int>("KjønnKode")
                        .HasColumnType("int");

                    b.Property<string>("Nr")
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    b.HasKey("Id");

                    b.ToTable("Pasient");
                });

            // A Prosedyre can belong to an OpphavEpisode and to an Opphold at the same time, both
            // optionally. ProsedyreNr is a required int, and Kode rows attach to it through
            // Kode.Prosedyre_Id.
            modelBuilder.Entity("SYLAVEL.Modell.Prosedyre", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

            // Rapporteringsenhet has two optional strings and no unique index. Episode and Opphold
            // depend on it with cascade, so deleting one removes their rows. Særtjeneste and
            // HReseptOppgjørsdata reference it optionally, and a delete is refused while rows
            // there still point at it, unless EF Core has nulled those links first.
            modelBuilder.Entity("SYLAVEL.Modell.Rapporteringsenhet", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    b.Property<string>("Foretaksnummer")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<string>("Rapporteringsenhetsnummer")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("Rapporteringsenhet");
                });

            // Særtjeneste requires Pasient_Id, PeriodeFraDato and PeriodeTilDato. Its links to
            // DRGBeregningResultat, Rapporteringsenhet, STG and Tjenesteforløp are optional.
            // Takst, Tilstand and the link table point at it, and none of those references
            // cascades.
            modelBuilder.Entity("SYLAVEL.Modell.Særtjeneste", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

                    // Kommunenummer allows ten characters here, wider than the four allowed on
                    // Episode, Opphold and Tjenesteforløp. A value longer than four characters
                    // copied from here into one of those columns is refused.
                    b.Property<string>("Kommunenummer")
                        .HasMaxLength(10)
                        .HasColumnType("nvarchar(10)");

                    b.Property<long>("Pasient_Id")
                        .HasColumnType("bigint");

                    // PeriodeFraDato and PeriodeTilDato are date columns with no time of day,
                    // whereas Tjenesteforløp's StartDato and SluttDato are datetime2(3).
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
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    b.Property<long?>("Episode_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("Type")
                        .HasColumnType("int");

                    // Verdi is a required datetime2(3), so every Tidspunkt carries a time to the
                    // millisecond. Type, a required int, is what tells one Tidspunkt of an episode
                    // from another.
                    b.Property<DateTime>("Verdi")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.HasKey("Id");

                    b.HasIndex("Episode_Id");

                    b.ToTable("Tidspunkt");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tilstand", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    // Akse is int? and ErHovedtilstand is bool?, so both may be NULL; NULL in
                    // ErHovedtilstand is a third state, not false.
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

            // Tjenesteforløp requires Pasient_Id, which cascades, and StartDato, while SluttDato
            // may be NULL. The counting columns such as AntallOpphold and VarighetDager are
            // nullable ints, so a row can be saved before they are filled.
            modelBuilder.Entity("SYLAVEL.Modell.Tjenesteforløp", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

                    // Grupperingsstreng is nvarchar(max) here, whereas DRGBeregningResultat and
                    // Særtjeneste cap theirs at 4000. A 5000-character string fits only in this
                    // table.
                    b.Property<string>("Grupperingsstreng")
                        .HasColumnType("nvarchar(max)");

                    // IdUtløsendeOpphold and IdUtløsendeSærtjeneste do not follow the *_Id naming,
                    // but they are foreign keys to Opphold and Særtjeneste all the same. They are
                    // tied to the UtløsendeOpphold and UtløsendeSærtjeneste navigations further
                    // down.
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

            // TjenesteforløpPoeng stores required decimal(19,3) values, including
            // SumABFPoengDeltjenesterISF and SumABFPoengDeltjenesterTotalt. The schema does not
            // compute these sums, so they hold whatever the code writes.
            modelBuilder.Entity("SYLAVEL.Modell.TjenesteforløpPoeng", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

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

            // UnikLegekontaktDRGKode rows carry a DRGKode and an optional Opphold link, reached as
            // Opphold.UnikeLegekontaktDRGKoder. No unique index covers DRGKode together with
            // Opphold_Id, so the schema alone does not keep a code from appearing twice for one
            // Opphold.
            modelBuilder.Entity("SYLAVEL.Modell.UnikLegekontaktDRGKode", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"), 1L, 1);

                    b.Property<string>("DRGKode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<long?>("Opphold_Id")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("Opphold_Id");

                    b.ToTable("UnikLegekontaktDRGKode");
                });

            // From here the blocks declare relationships. HasOne names the principal type and the
            // navigation on this entity. WithMany() with no argument means the principal has no
            // collection back, and HasForeignKey names a column from the first pass. An optional
            // relationship with no OnDelete takes EF Core's default, ClientSetNull. Here the
            // database refuses to delete a DRG, STG or TFG still referenced by a result, unless
            // the results are loaded in the same context, in which case EF Core nulls their key
            // first.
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
                    // WithMany("Enheter") names the collection on Episode, so this relationship
                    // can be reached from both ends. An Enhet whose Episode_Id is NULL appears in
                    // no episode's collection.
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

                    // Required plus Cascade means deleting a Pasient deletes its Episode rows in
                    // the database. The rows that point at Episode, such as Enhet, Tidspunkt,
                    // Prosedyre, Tilstand, Takst, Helseperson and Opphold, use optional,
                    // non-cascading keys. As modelled, the Pasient delete is refused while any of
                    // them still references one of those episodes.
                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Rapporteringsenhet uses the same required, cascading pattern on Episode as
                    // on Opphold. A Rapporteringsenhet delete therefore reaches both tables, and
                    // it meets the same refusal when optional links still point at the removed
                    // episodes.
                    b.HasOne("SYLAVEL.Modell.Rapporteringsenhet", "Rapporteringsenhet")
                        .WithMany()
                        .HasForeignKey("Rapporteringsenhet_Id")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Avdelingsopphold");

                    b.Navigation("Kontakt");

                    b.Navigation("Pasient");

                    b.Navigation("Rapporteringsenhet");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeOppholdKobling", b =>
                {
                    // Deleting an Opphold removes its EpisodeOppholdKobling rows. The linked
                    // episodes lose their Opphold link, but the Episode rows themselves stay.
                    b.HasOne("SYLAVEL.Modell.Opphold", "Opphold")
                        .WithMany("EpisodeKoblinger")
                        .HasForeignKey("Opphold_Id")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Opphold");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeResultat", b =>
                {
                    // This is EpisodeResultat's only relationship. It is optional, so a result row
                    // may exist before or without a DRGBeregningResultat.
                    b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                        .WithMany()
                        .HasForeignKey("DRGBeregningResultat_Id");

                    b.Navigation("DRGBeregningResultat");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeSærtjenesteKobling", b =>
                {
                    // Both links on EpisodeSærtjenesteKobling are optional. Each principal lists
                    // these rows in a collection named EpisodeSærtjenesteKoblinger, one on Episode
                    // and one on HReseptOppgjørsdata.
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
                    // A null navigation name means Helseperson has no property for its Kontakt;
                    // the relationship is reached only from Kontakt.Helsepersoner, and the Opphold
                    // link below works the same way. OpphavEpisode is the reverse case: a
                    // navigation on Helseperson with no collection on Episode.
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
                    // Both Kode links have null navigation names, so a Kode is reached only
                    // through Prosedyre.Koder or Tilstand.Koder. Loading a Kode on its own gives
                    // no way back to its owner except the raw key columns.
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

                    // Opphold refers to Episode three times, as FørsteTellendeEpisode,
                    // Hovedepisode and SisteTellendeEpisode. Their distinct navigation names are
                    // what let EF Core keep the three foreign keys apart. Any of them may be NULL,
                    // and one episode may fill all three roles for the same Opphold.
                    b.HasOne("SYLAVEL.Modell.Episode", "FørsteTellendeEpisode")
                        .WithMany()
                        .HasForeignKey("FørsteTellendeEpisode_Id");

                    b.HasOne("SYLAVEL.Modell.Episode", "Hovedepisode")
                        .WithMany()
                        .HasForeignKey("Hovedepisode_Id");

                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Poeng_Id points at OppholdPoeng with WithMany(), and its index is not
                    // unique, so the model allows several Opphold rows to share one OppholdPoeng
                    // row.
                    b.HasOne("SYLAVEL.Modell.OppholdPoeng", "Poeng")
                        .WithMany()
                        .HasForeignKey("Poeng_Id");

                    b.HasOne("SYLAVEL.Modell.Rapporteringsenhet", "Rapporteringsenhet")
                        .WithMany()
                        .HasForeignKey("Rapporteringsenhet_Id")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("SYLAVEL.Modell.Episode", "SisteTellendeEpisode")
                        .WithMany()
                        .HasForeignKey("SisteTellendeEpisode_Id");

                    // Opphold.Tjenesteforløp_Id and Tjenesteforløp.IdUtløsendeOpphold point in
                    // opposite directions between the same two tables. Both are optional, so a new
                    // Opphold and Tjenesteforløp that reference each other can be saved in one
                    // SaveChanges. EF Core inserts one row with its link NULL and sets the link
                    // afterwards.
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

                    // Deleting a Tjenesteforløp removes its link rows here. The Opphold and
                    // Særtjeneste links on the same table are optional and do not cascade, so
                    // deleting an Opphold or Særtjeneste is refused while link rows still
                    // reference it, unless EF Core nulls them first.
                    b.HasOne("SYLAVEL.Modell.Tjenesteforløp", "Tjenesteforløp")
                        .WithMany("OppholdSærtjenesteTjenesteforløpKoblinger")
                        .HasForeignKey("Tjenesteforløp_Id")
                        .OnDelete(DeleteBehavior.Cascade)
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

                    // Særtjeneste depends on Pasient with cascade, like Episode, Opphold and
                    // Tjenesteforløp, so one Pasient delete reaches all four tables. Its
                    // Rapporteringsenhet link, unlike theirs, is optional.
                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.Cascade)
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
                    // A Takst can belong to a Kontakt, an Opphold and a Særtjeneste, each without
                    // a navigation on Takst, and to an OpphavEpisode with one. All four keys are
                    // optional and independent of one another.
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
                    // Tidspunkt rows are listed in Episode.Tidspunkter. The link is optional and
                    // does not cascade, so they block an Episode delete until they are removed or
                    // nulled.
                    b.HasOne("SYLAVEL.Modell.Episode", "Episode")
                        .WithMany("Tidspunkter")
                        .HasForeignKey("Episode_Id");

                    b.Navigation("Episode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tilstand", b =>
                {
                    // Tilstand's OpphavEpisode pairs with the Episode.Tilstander collection,
                    // unlike the OpphavEpisode links on Helseperson and Takst, which have no
                    // collection on Episode. The Opphold and Særtjeneste links are reachable only
                    // through their Tilstander collections.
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

                    // Særtjeneste.Tjenesteforløp_Id and Tjenesteforløp.IdUtløsendeSærtjeneste form
                    // the same two-way cycle as with Opphold. Both keys are optional, so either
                    // row can be saved first.
                    b.HasOne("SYLAVEL.Modell.Opphold", "UtløsendeOpphold")
                        .WithMany()
                        .HasForeignKey("IdUtløsendeOpphold");

                    b.HasOne("SYLAVEL.Modell.Særtjeneste", "UtløsendeSærtjeneste")
                        .WithMany()
                        .HasForeignKey("IdUtløsendeSærtjeneste");

                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Tjenesteforløp.Poeng points at TjenesteforløpPoeng, a different table from
                    // the OppholdPoeng behind Opphold.Poeng, although both navigations are named
                    // Poeng.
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
                    // UnikLegekontaktDRGKode has no navigation to its Opphold; its rows are
                    // reached only through Opphold.UnikeLegekontaktDRGKoder.
                    b.HasOne("SYLAVEL.Modell.Opphold", null)
                        .WithMany("UnikeLegekontaktDRGKoder")
                        .HasForeignKey("Opphold_Id");
                });

            // These closing blocks declare the collection navigations on principal types, matching
            // the names given to WithMany in the relationships above. Episode's five collections
            // hold rows whose links to it are optional and do not cascade.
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

            // Opphold lists seven collections. EpisodeKoblinger is the only one whose rows are
            // removed when the Opphold is deleted; the other six hold optional links.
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

            // None of Særtjeneste's three collections cascades, so its dependants must be removed
            // or unlinked before the Særtjeneste row can go.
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

            // Tjenesteforløp's one collection holds the link rows that its required, cascading
            // relationship removes together with the Tjenesteforløp.
            modelBuilder.Entity("SYLAVEL.Modell.Tjenesteforløp", b =>
                {
                    b.Navigation("OppholdSærtjenesteTjenesteforløpKoblinger");
                });
#pragma warning restore 612, 618
        }
    }
}
