/*
 * Narrows thirteen DateTime columns in seven tables (Tjenesteforløp, Tidspunkt, Parametere,
 * Opphold, HReseptOppgjørsdata, EpisodeResultat and Episode) from plain datetime2, which SQL
 * Server reads as precision 7, to datetime2(3), which keeps milliseconds. Each column keeps the
 * nullability it had. EF Core's migrator calls Up when moving the database forward and Down when
 * rolling it back; both walk the same columns in the same order. BuildTargetModel describes the
 * complete model as it stands once Up has run, down to keys, indexes and relationships. Up rounds
 * stored values to three fractional digits, and Down cannot restore the digits Up removed.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

using SYLAVEL.DataAksess;

#nullable disable

namespace SYLAVEL.DataAksess.Migrations
{
    /// <summary>
    /// The DbContext attribute ties this migration to SylavelContext, so the migration tooling
    /// applies it only to that context's database. The Migration attribute's ID is the row written
    /// to the migrations history table once Up succeeds. EF Core orders migrations by sorting these
    /// IDs as strings. If the ID changes, a database that already ran this migration would treat it
    /// as new and unapplied, and would run the same AlterColumn calls again.
    /// </summary>
    [DbContext(typeof(SylavelContext))]
    [Migration("20230912125906_EndretPresisjonForDateTime2FeltFra7Til3")]
    public class EndretPresisjonForDateTime2FeltFra7Til3 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Up issues one AlterColumn per column. Each call touches a different column and none
            // depends on another, so their order carries no meaning. The new type string
            // "datetime2(3)" and precision: 3 say the same thing: the string in SQL Server terms
            // and the number in model terms, matching HasPrecision(3) in BuildTargetModel below.
            // oldClrType and oldType record what the column was before. For example, a stored
            // StartDato of 10:15:30.1234567 reads back as 10:15:30.123 afterwards. StartDato stays
            // NOT NULL, because nullable is false and oldNullable is left at its default of false.
            migrationBuilder.AlterColumn<DateTime>(
                name: "StartDato",
                table: "Tjenesteforløp",
                type: "datetime2(3)",
                precision: 3,
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2");

            // SluttDato is nullable before and after, which is why both nullable and oldNullable
            // are true. Rows holding NULL stay NULL; only non-null values are rounded to three
            // fractional digits. If one of the two flags were changed without the other, the ALTER
            // would also add or drop the NOT NULL constraint. Adding it would fail on any row
            // whose SluttDato is NULL.
            migrationBuilder.AlterColumn<DateTime>(
                name: "SluttDato",
                table: "Tjenesteforløp",
                type: "datetime2(3)",
                precision: 3,
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime2",
                oldNullable: true);

            // Verdi is the only column changed on Tidspunkt. Tidspunkt rows belong to an Episode
            // through Episode_Id, so after this step their times share the millisecond precision
            // of Episode.InnDatoTid and Episode.UtDatoTid. Comparisons between those values then
            // involve no hidden sub-millisecond difference.
            migrationBuilder.AlterColumn<DateTime>(
                name: "Verdi",
                table: "Tidspunkt",
                type: "datetime2(3)",
                precision: 3,
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2");

            // The next three calls narrow every DateTime column of Parametere: RegelsettDato,
            // GyldigPeriodeForISFTilDato and GyldigPeriodeForISFFraDato. All three are NOT NULL
            // before and after, so none of them passes oldNullable.
            migrationBuilder.AlterColumn<DateTime>(
                name: "RegelsettDato",
                table: "Parametere",
                type: "datetime2(3)",
                precision: 3,
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2");

            // SQL Server rounds, rather than cuts, when it lowers datetime2 precision. A period
            // end stored at 23:59:59.9999999 therefore becomes 00:00:00.000 of the following day
            // after this step. Code that compares against GyldigPeriodeForISFTilDato may need to
            // account for such a boundary.
            migrationBuilder.AlterColumn<DateTime>(
                name: "GyldigPeriodeForISFTilDato",
                table: "Parametere",
                type: "datetime2(3)",
                precision: 3,
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2");

            // GyldigPeriodeForISFFraDato is the lower end of the same period as the column above.
            // Narrowing both ends to the same precision keeps a from–to comparison like for like.
            // A value of 00:00:00.0004999 rounds down to 00:00:00.000.
            migrationBuilder.AlterColumn<DateTime>(
                name: "GyldigPeriodeForISFFraDato",
                table: "Parametere",
                type: "datetime2(3)",
                precision: 3,
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2");

            // Opphold gets three changes. The first is UtDatoTid, which is nullable on both sides,
            // so open stays with no end time keep NULL.
            migrationBuilder.AlterColumn<DateTime>(
                name: "UtDatoTid",
                table: "Opphold",
                type: "datetime2(3)",
                precision: 3,
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime2",
                oldNullable: true);

            // InnDatoTid on Opphold is required, so this call carries no oldNullable. Once this
            // step runs, InnDatoTid and UtDatoTid on Opphold share precision 3, and a duration
            // taken between them resolves to whole milliseconds.
            migrationBuilder.AlterColumn<DateTime>(
                name: "InnDatoTid",
                table: "Opphold",
                type: "datetime2(3)",
                precision: 3,
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2");

            // FørsteUtskrivningsklartidspunkt exists on Opphold and on EpisodeResultat, and both
            // are narrowed in this migration. Both are nullable before and after, so rows without
            // such a time keep NULL.
            migrationBuilder.AlterColumn<DateTime>(
                name: "FørsteUtskrivningsklartidspunkt",
                table: "Opphold",
                type: "datetime2(3)",
                precision: 3,
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime2",
                oldNullable: true);

            // Utleveringsdato is the only DateTime column on HReseptOppgjørsdata and is NOT NULL.
            // Only its fractional seconds change; a value of 08:00:00.0000000 reads back unchanged
            // as 08:00:00.000.
            migrationBuilder.AlterColumn<DateTime>(
                name: "Utleveringsdato",
                table: "HReseptOppgjørsdata",
                type: "datetime2(3)",
                precision: 3,
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2");

            // This is the EpisodeResultat copy of FørsteUtskrivningsklartidspunkt. Narrowing it
            // alongside the Opphold column keeps the two at the same precision, so copying a value
            // from one to the other neither gains nor loses digits.
            migrationBuilder.AlterColumn<DateTime>(
                name: "FørsteUtskrivningsklartidspunkt",
                table: "EpisodeResultat",
                type: "datetime2(3)",
                precision: 3,
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime2",
                oldNullable: true);

            // Episode gets two changes. UtDatoTid is nullable on both sides, as on Opphold, so
            // episodes without an end time keep NULL.
            migrationBuilder.AlterColumn<DateTime>(
                name: "UtDatoTid",
                table: "Episode",
                type: "datetime2(3)",
                precision: 3,
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime2",
                oldNullable: true);

            // This is the last column in Up. None of the thirteen altered columns is an index key
            // in the target model below: every HasIndex there is on a foreign-key column. As a
            // result, none of the indexes covers a column whose type changes here.
            migrationBuilder.AlterColumn<DateTime>(
                name: "InnDatoTid",
                table: "Episode",
                type: "datetime2(3)",
                precision: 3,
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down reverses Up for the same thirteen columns in the same order. It sets each type
            // back to "datetime2" with no precision argument, which SQL Server reads as precision
            // 7. The old* arguments now describe the datetime2(3) state. Widening cannot recover
            // what Up rounded away: 10:15:30.123 comes back as 10:15:30.1230000, not as the value
            // it had before Up.
            migrationBuilder.AlterColumn<DateTime>(
                name: "StartDato",
                table: "Tjenesteforløp",
                type: "datetime2",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2(3)",
                oldPrecision: 3);

            // SluttDato stays nullable on the way back too. Both flags are true, so Down changes
            // only precision and adds or drops no NOT NULL constraint.
            migrationBuilder.AlterColumn<DateTime>(
                name: "SluttDato",
                table: "Tjenesteforløp",
                type: "datetime2",
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime2(3)",
                oldPrecision: 3,
                oldNullable: true);

            // Tidspunkt.Verdi returns to the default precision. Widening never fails on existing
            // rows, because every datetime2(3) value fits in datetime2(7).
            migrationBuilder.AlterColumn<DateTime>(
                name: "Verdi",
                table: "Tidspunkt",
                type: "datetime2",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2(3)",
                oldPrecision: 3);

            // The three Parametere columns go back to the default precision in the same order Up
            // narrowed them. Each is NOT NULL on both sides, so no oldNullable is passed.
            migrationBuilder.AlterColumn<DateTime>(
                name: "RegelsettDato",
                table: "Parametere",
                type: "datetime2",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2(3)",
                oldPrecision: 3);

            migrationBuilder.AlterColumn<DateTime>(
                name: "GyldigPeriodeForISFTilDato",
                table: "Parametere",
                type: "datetime2",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2(3)",
                oldPrecision: 3);

            migrationBuilder.AlterColumn<DateTime>(
                name: "GyldigPeriodeForISFFraDato",
                table: "Parametere",
                type: "datetime2",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2(3)",
                oldPrecision: 3);

            // Opphold's three columns are widened in the same sequence as in Up: UtDatoTid, then
            // InnDatoTid, then FørsteUtskrivningsklartidspunkt. The nullable flags mirror those in
            // Up, one to one.
            migrationBuilder.AlterColumn<DateTime>(
                name: "UtDatoTid",
                table: "Opphold",
                type: "datetime2",
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime2(3)",
                oldPrecision: 3,
                oldNullable: true);

            migrationBuilder.AlterColumn<DateTime>(
                name: "InnDatoTid",
                table: "Opphold",
                type: "datetime2",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2(3)",
                oldPrecision: 3);

            migrationBuilder.AlterColumn<DateTime>(
                name: "FørsteUtskrivningsklartidspunkt",
                table: "Opphold",
                type: "datetime2",
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime2(3)",
                oldPrecision: 3,
                oldNullable: true);

            // HReseptOppgjørsdata.Utleveringsdato returns to datetime2. oldPrecision: 3 states
            // that the column held precision 3 before this call.
            migrationBuilder.AlterColumn<DateTime>(
                name: "Utleveringsdato",
                table: "HReseptOppgjørsdata",
                type: "datetime2",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2(3)",
                oldPrecision: 3);

            // This widens the EpisodeResultat copy of FørsteUtskrivningsklartidspunkt. Both flags
            // are true, as in Up.
            migrationBuilder.AlterColumn<DateTime>(
                name: "FørsteUtskrivningsklartidspunkt",
                table: "EpisodeResultat",
                type: "datetime2",
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime2(3)",
                oldPrecision: 3,
                oldNullable: true);

            // Episode.UtDatoTid is widened, still nullable on both sides.
            migrationBuilder.AlterColumn<DateTime>(
                name: "UtDatoTid",
                table: "Episode",
                type: "datetime2",
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime2(3)",
                oldPrecision: 3,
                oldNullable: true);

            // This is the last column in Down. After this call all thirteen columns are back to
            // plain datetime2, matching the model as it stood before this migration.
            migrationBuilder.AlterColumn<DateTime>(
                name: "InnDatoTid",
                table: "Episode",
                type: "datetime2",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2(3)",
                oldPrecision: 3);
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("ProductVersion", "6.0.0-preview.5.21301.9")
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // Entities are declared in three passes. The first pass, starting here, gives each
            // entity's columns, key, indexes and table. A second pass adds the relationships, and
            // a third declares collection navigations. Avdelingsopphold holds nothing but its key,
            // and Episode.Avdelingsopphold_Id points to it.
            modelBuilder.Entity("SYLAVEL.Modell.Avdelingsopphold", b =>
                {
                    // An Id with ValueGeneratedOnAdd and the IdentityColumn strategy is assigned
                    // by the database on insert. Code leaves it at 0, and EF Core reads the new
                    // value back after SaveChanges. Most entities below use this pattern. Opphold,
                    // HReseptOppgjørsdata, EpisodeResultat, EpisodeOppholdKobling and
                    // EpisodeSærtjenesteKobling do not, so code must set those five keys itself.
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.HasKey("Id");

                    b.ToTable("Avdelingsopphold");
                });

            // DRGBeregningResultat holds a grouping result. It points to one DRG, STG and TFG row
            // through three nullable foreign keys, each with its own index. EpisodeResultat,
            // Opphold, Særtjeneste and Tjenesteforløp all point to DRGBeregningResultat through
            // their own DRGBeregningResultat_Id.
            modelBuilder.Entity("SYLAVEL.Modell.DRGBeregningResultat", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // 4000 is the largest length a fixed nvarchar column can declare; anything
                    // longer has to be nvarchar(max). Grupperingsstreng is capped at 4000 here and
                    // on Særtjeneste, but is nvarchar(max) on Tjenesteforløp.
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

                    // Grupperingsregel is the only required string on this entity, so the column
                    // is NOT NULL. On Særtjeneste and Tjenesteforløp the column of the same name
                    // is optional.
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

                    // Returkode allows at most five characters. A longer value makes the insert or
                    // update fail at the database rather than being cut short.
                    b.Property<string>("Returkode")
                        .HasMaxLength(5)
                        .HasColumnType("nvarchar(5)");

                    b.Property<long?>("STG_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("TFG_Id")
                        .HasColumnType("bigint");

                    // HasIndex calls without IsUnique create ordinary indexes. Many results can
                    // therefore share one DRG, STG or TFG row, which matches the WithMany side of
                    // these relationships further down.
                    b.HasKey("Id");

                    b.HasIndex("DRG_Id");

                    b.HasIndex("STG_Id");

                    b.HasIndex("TFG_Id");

                    b.ToTable("DRGBeregningResultat");
                });

            // Enhet rows belong, optionally, to an Episode through Episode_Id. They appear on the
            // Episode side as the Enheter collection. Type is required; ISFRefusjon is a nullable
            // int, so it can be missing.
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

            // Episode requires a Pasient and a Rapporteringsenhet, because both foreign keys are
            // non-nullable longs. Avdelingsopphold and Kontakt are optional. Each of the four
            // foreign keys has its own non-unique index.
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

                    // EpisodeId is a required string of up to 50 characters. It is separate from
                    // the numeric Id key, and no index is declared on it.
                    b.Property<string>("EpisodeId")
                        .IsRequired()
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // FolkeregistrertKommune allows four characters, the same width as
                    // Kommunenummer on Opphold and Tjenesteforløp. Særtjeneste.Kommunenummer
                    // allows ten.
                    b.Property<string>("FolkeregistrertKommune")
                        .HasMaxLength(4)
                        .HasColumnType("nvarchar(4)");

                    // HasPrecision(3) together with the "datetime2(3)" type is the model-side
                    // counterpart of the precision: 3 that Up applies to the table. The same pair
                    // appears on every column that Up narrows.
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

                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Rapporteringsenhet_Id");

                    b.ToTable("Episode");
                });

            // EpisodeOppholdKobling uses Episode_Id as its primary key, with no value generation.
            // Each Episode_Id can therefore appear only once, linking an episode to at most one
            // Opphold, while an Opphold collects many links through EpisodeKoblinger. Only the
            // Opphold side is configured as a relationship; no foreign key to Episode is declared.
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

            // EpisodeResultat is keyed by Episode_Id, with no value generation, so there is at
            // most one result row per Episode_Id and code must supply the value. Its only
            // configured relationship is to DRGBeregningResultat. The Er* flags are non-nullable
            // bit columns, while the DRGGruppering* inputs are nullable.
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

                    // FørsteUtskrivningsklartidspunkt keeps precision 3 here, matching the
                    // AlterColumn on EpisodeResultat in Up.
                    b.Property<DateTime?>("FørsteUtskrivningsklartidspunkt")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.Property<bool>("InneholderHjemmebasertPeriotonealdialyse")
                        .HasColumnType("bit");

                    b.Property<bool>("InneholderPasientadministrertLegemiddelbehandling")
                        .HasColumnType("bit");

                    // decimal(19,3) stores up to sixteen digits before the decimal point and three
                    // after it (19 − 3 = 16). A value of 1.5 periods is held as 1.500. The column
                    // is nullable, so an unset value stays NULL rather than 0.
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

            // EpisodeSærtjenesteKobling is keyed by Særtjeneste_Id, with no value generation, so
            // each Særtjeneste_Id appears at most once. Each link optionally points to an Episode
            // and to an HReseptOppgjørsdata row. The relationships configured further down cover
            // only those two.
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

            // HReseptOppgjørsdata sets its own Id, because there is no value generation. Inserting
            // two rows with the same Id fails on the primary key. Kommunenr (four characters) and
            // Pasientløpenummer (up to 100) are required. The Pasient and Rapporteringsenhet
            // references are optional and have no cascade.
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
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    b.Property<long?>("Rapporteringsenhet_Id")
                        .HasColumnType("bigint");

                    b.Property<string>("Refusjonskode")
                        .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.Property<int?>("Rekvirentvirksomhet")
                        .HasColumnType("int");

                    // Utleveringsdato keeps precision 3, matching the AlterColumn on
                    // HReseptOppgjørsdata in Up.
                    b.Property<DateTime>("Utleveringsdato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.HasKey("Id");

                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Rapporteringsenhet_Id");

                    b.ToTable("HReseptOppgjørsdata");
                });

            // Helseperson can belong to a Kontakt, an originating Episode and an Opphold, all
            // through nullable foreign keys. Only OpphavEpisode is reachable from a Helseperson
            // object. The other two links are visible only from the parent's Helsepersoner
            // collection.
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

            // Kode rows hang under either a Prosedyre or a Tilstand through two nullable foreign
            // keys. Nothing here requires exactly one of them to be set, so a row with both set,
            // or with neither set, is accepted.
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

            // DRG is a lookup table with no foreign keys. DRGBasispoeng and Kostnadsvekt use
            // decimal(19,3): sixteen integer digits and three fractional.
            // DRGBeregningResultat.DRG_Id points here.
            modelBuilder.Entity("SYLAVEL.Modell.Konfigurasjon.DRG", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // As a decimal(19,3) column, DRGBasispoeng stores a value such as 0.4567 with
                    // three fractional digits.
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

            // EnhetOgDRGKombinasjoner, EpisodeseleksjonVilkår, HelsepersonellOgDRGKombinasjoner
            // and KodeUnntak below are standalone configuration tables. None of them has a foreign
            // key or an index beyond its primary key.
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

            // KodeUnntak requires both Kode and Unntakstype, so a row always has both columns
            // filled. No unique index exists, so the same pair may occur more than once.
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

            // Kommune uses the "date" type for GyldigFraDato and GyldigTilDato, so only the day is
            // stored. Any time of day on a DateTime written here is dropped. These columns are not
            // touched by Up or Down.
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

            // Parametere holds run settings. Its three DateTime columns are the ones Up narrows.
            // Inndatatype, Kjørejobbsekvens and OrganisatoriskNivå are required strings of up to
            // 50 characters.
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

                    // DefinisjonsdataForTFG and EOCDefinisjonsdataForTjenesteforløp are
                    // nvarchar(max), unlike the 255-character DRG and STG definition columns. SQL
                    // Server cannot use an nvarchar(max) column as an index key. None is declared
                    // on them here.
                    b.Property<string>("DefinisjonsdataForTFG")
                        .HasColumnType("nvarchar(max)");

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

                    // PoengPerDøgnskille is decimal(18,2) and has no HasPrecision, unlike the
                    // decimal(19,3) columns around it. Both types allow sixteen integer digits (18
                    // − 2 = 16), but this one keeps two fractional digits instead of three.
                    b.Property<decimal>("PoengPerDøgnskille")
                        .HasColumnType("decimal(18,2)");

                    // RegelsettDato, GyldigPeriodeForISFFraDato and GyldigPeriodeForISFTilDato
                    // keep precision 3 here, matching the Parametere AlterColumn calls in Up.
                    b.Property<DateTime>("RegelsettDato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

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

            // STG and TFG below are lookup tables like DRG, with no foreign keys of their own.
            // DRGBeregningResultat points to both. Særtjeneste also points to STG, and
            // Tjenesteforløp to TFG.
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

            // Kontakt has no foreign keys. Episode refers to it, and it collects Helsepersoner and
            // Takster through the optional Kontakt_Id on those tables.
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

            // The SYLAVELLogg entity maps to a table named Logg. ToTable is what makes the table
            // name differ from the entity name. Its Dato column stays plain datetime2 and is not
            // among the columns Up narrows, so it keeps SQL Server's default precision of 7.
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

            // Opphold sets its own Id, because there is no value generation. Pasient and
            // Rapporteringsenhet are required. Every other reference is a nullable foreign key
            // with its own index. These include three separate references to Episode, one to
            // OppholdPoeng and one to Tjenesteforløp.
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

                    // EOCRegler is nvarchar(max) and nullable, with no length limit. The
                    // Særtjeneste column of the same name has the same type.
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

                    // FørsteTellendeEpisode_Id, Hovedepisode_Id and SisteTellendeEpisode_Id each
                    // point to an Episode row independently. They may name the same Episode or
                    // different ones, since no constraint relates them.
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

                    // LOS24TimersperioderForPoengberegning uses decimal(19,3), but
                    // LOSDøgnskillerForPoengberegning is an int. Only the first can hold
                    // fractional periods such as 2.5.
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

                    // Tjenesteforløp_Id on Opphold and IdUtløsendeOpphold on Tjenesteforløp point
                    // at each other's tables. Both are nullable, so either row can be inserted
                    // first and the other link filled in afterwards.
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

            // OppholdPoeng holds point figures for an Opphold, which reaches it through Poeng_Id.
            // The ErGyldig…ForISF flags are non-nullable bits.
            // ErUavhengigAvTjenesteforløpForISFBeregning is bool?, so it can also be NULL.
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

                    // PoengfradragKorteOpphold is a nullable decimal(18,2). Unlike the
                    // decimal(19,3) columns beside it, it keeps two fractional digits, and it can
                    // be NULL.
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

            // This link table ties a Tjenesteforløp, which is required, to an optional Opphold and
            // an optional Særtjeneste. Regelnummer (bigint) and Rangeringsverdi (int) are required
            // numbers. Regeltype is an unbounded, nullable string.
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

            // Pasient stores Fødselsår and KjønnKode as required ints. Nr is an optional string of
            // up to 100 characters with no index, so lookups by Nr scan the table.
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
                        .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    b.HasKey("Id");

                    b.ToTable("Pasient");
                });

            // Prosedyre hangs under an originating Episode, an Opphold, or both, through nullable
            // foreign keys. It owns the Koder collection.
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

            // Rapporteringsenhet has two optional 50-character numbers and no unique index.
            // Episode and Opphold require a reference to it; Særtjeneste and HReseptOppgjørsdata
            // do not.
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

            // Særtjeneste stores PeriodeFraDato and PeriodeTilDato as "date", so only days are
            // kept. It requires a Pasient. Rapporteringsenhet, STG, Tjenesteforløp and
            // DRGBeregningResultat are optional.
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

                    // Kommunenummer here allows ten characters, while the same-named columns on
                    // Opphold and Tjenesteforløp allow four. Copying a longer value from this
                    // column into those columns would fail there.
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

            // Takst can belong to a Kontakt, an originating Episode, an Opphold and a Særtjeneste,
            // each through its own nullable foreign key and index. Only OpphavEpisode is reachable
            // from the Takst object.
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

            // Tidspunkt is one typed time value per row, under an optional Episode. Verdi keeps
            // precision 3, matching the AlterColumn on Tidspunkt in Up.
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
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.HasKey("Id");

                    b.HasIndex("Episode_Id");

                    b.ToTable("Tidspunkt");
                });

            // Tilstand can sit under an originating Episode, an Opphold and a Særtjeneste. Akse
            // and ErHovedtilstand are nullable, so a missing value is NULL rather than 0 or false.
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

            // Tjenesteforløp requires a Pasient. Its links to DRGBeregningResultat, TFG,
            // TjenesteforløpPoeng and the triggering Opphold and Særtjeneste are all optional. The
            // Antall* and Varighet* counts are nullable ints.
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

                    // IdUtløsendeOpphold and IdUtløsendeSærtjeneste are foreign-key columns even
                    // though their names do not end in _Id. HasForeignKey in the relationship pass
                    // names them explicitly.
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

                    // StartDato is required and SluttDato is optional, both at precision 3,
                    // matching the first two AlterColumn calls in Up.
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

            // TjenesteforløpPoeng holds the point sums for a Tjenesteforløp, which reaches it
            // through Poeng_Id. All its decimals are non-nullable decimal(19,3).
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

            // UnikLegekontaktDRGKode stores a DRG code under an optional Opphold. No unique index
            // is declared, so the same code can appear more than once for the same Opphold.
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

            // The relationship pass starts here. A second Entity call on the same name adds to the
            // entity declared above rather than replacing it. WithMany() without a name means the
            // principal has no collection for this link. Navigation marks the reference that the
            // dependent exposes.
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

            // Each Enhet points to at most one Episode. Episode collects them as Enheter, which
            // the third pass declares.
            modelBuilder.Entity("SYLAVEL.Modell.Enhet", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Episode", "Episode")
                        .WithMany("Enheter")
                        .HasForeignKey("Episode_Id");

                    b.Navigation("Episode");
                });

            // Cascade is set on only six links in this model. Deleting a Pasient deletes its
            // Episode, Opphold, Særtjeneste and Tjenesteforløp rows. Deleting a Rapporteringsenhet
            // deletes its Episode and Opphold rows. Deleting an Opphold deletes its
            // EpisodeOppholdKobling rows. Deleting a Tjenesteforløp deletes its
            // OppholdSærtjenesteTjenesteforløpKobling rows. The remaining links are optional and
            // set no delete behaviour.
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
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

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

            // This is the only configured relationship of EpisodeOppholdKobling. It is required
            // and cascades from Opphold.
            modelBuilder.Entity("SYLAVEL.Modell.EpisodeOppholdKobling", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Opphold", "Opphold")
                        .WithMany("EpisodeKoblinger")
                        .HasForeignKey("Opphold_Id")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Opphold");
                });

            // EpisodeResultat reaches DRGBeregningResultat only; DRGBeregningResultat has no
            // collection back to it.
            modelBuilder.Entity("SYLAVEL.Modell.EpisodeResultat", b =>
                {
                    b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                        .WithMany()
                        .HasForeignKey("DRGBeregningResultat_Id");

                    b.Navigation("DRGBeregningResultat");
                });

            // An EpisodeSærtjenesteKobling row can be listed under an Episode and under an
            // HReseptOppgjørsdata row. Both sides expose it as EpisodeSærtjenesteKoblinger.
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

            // HReseptOppgjørsdata has optional Pasient and Rapporteringsenhet links with no
            // cascade. Unlike Episode and Opphold, these rows are not removed by deleting either
            // parent.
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

            // Passing null as the navigation name means Helseperson has no property pointing back
            // to Kontakt or Opphold. Those links exist only as foreign-key columns and as the
            // parents' Helsepersoner collections.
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

            // Both of Kode's links have no navigation on the Kode side. A Kode is reached only
            // through Prosedyre.Koder or Tilstand.Koder.
            modelBuilder.Entity("SYLAVEL.Modell.Kode", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Prosedyre", null)
                        .WithMany("Koder")
                        .HasForeignKey("Prosedyre_Id");

                    b.HasOne("SYLAVEL.Modell.Tilstand", null)
                        .WithMany("Koder")
                        .HasForeignKey("Tilstand_Id");
                });

            // The three Episode links each name their own foreign-key column. This lets EF Core
            // tell them apart even though they all point at the same principal type.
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
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Poeng is configured as many-to-one, and the Poeng_Id index is not unique.
                    // The model therefore does not stop two Opphold rows from sharing one
                    // OppholdPoeng row.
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

                    // Together with UtløsendeOpphold on Tjenesteforløp, this forms a two-way
                    // reference between the Opphold and Tjenesteforløp tables. Neither direction
                    // cascades.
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

            // The link row requires its Tjenesteforløp and is deleted along with it. Its Opphold
            // and Særtjeneste links are optional and do not cascade. All three principals list the
            // rows as OppholdSærtjenesteTjenesteforløpKoblinger.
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
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Opphold");

                    b.Navigation("Særtjeneste");

                    b.Navigation("Tjenesteforløp");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Prosedyre", b =>
                {
                    // Prosedyre's OpphavEpisode link is listed on Episode as Prosedyrer. The
                    // Opphold link has no navigation on Prosedyre.
                    b.HasOne("SYLAVEL.Modell.Episode", "OpphavEpisode")
                        .WithMany("Prosedyrer")
                        .HasForeignKey("OpphavEpisode_Id");

                    b.HasOne("SYLAVEL.Modell.Opphold", null)
                        .WithMany("Prosedyrer")
                        .HasForeignKey("Opphold_Id");

                    b.Navigation("OpphavEpisode");
                });

            // Særtjeneste requires a Pasient, with cascade. Its Rapporteringsenhet is optional,
            // unlike on Episode and Opphold. Deleting a Rapporteringsenhet therefore removes no
            // Særtjeneste rows.
            modelBuilder.Entity("SYLAVEL.Modell.Særtjeneste", b =>
                {
                    b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                        .WithMany()
                        .HasForeignKey("DRGBeregningResultat_Id");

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

            // Takst reaches only OpphavEpisode as a navigation. Kontakt, Opphold and Særtjeneste
            // each list their Takst rows as Takster.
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

            // Each Tidspunkt points to at most one Episode, and Episode lists them as Tidspunkter.
            modelBuilder.Entity("SYLAVEL.Modell.Tidspunkt", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Episode", "Episode")
                        .WithMany("Tidspunkter")
                        .HasForeignKey("Episode_Id");

                    b.Navigation("Episode");
                });

            // Tilstand mirrors Takst: only OpphavEpisode is navigable from the row. Opphold and
            // Særtjeneste list their rows as Tilstander.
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

            // Tjenesteforløp's navigation names UtløsendeOpphold and UtløsendeSærtjeneste differ
            // from their foreign-key columns IdUtløsendeOpphold and IdUtløsendeSærtjeneste.
            // HasForeignKey is what ties each name to its column.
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
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Poeng points to TjenesteforløpPoeng as many-to-one with a non-unique index,
                    // the same way Opphold points to OppholdPoeng.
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

            // UnikLegekontaktDRGKode has no navigation to its Opphold. It is reached only through
            // Opphold.UnikeLegekontaktDRGKoder.
            modelBuilder.Entity("SYLAVEL.Modell.UnikLegekontaktDRGKode", b =>
                {
                    b.HasOne("SYLAVEL.Modell.Opphold", null)
                        .WithMany("UnikeLegekontaktDRGKoder")
                        .HasForeignKey("Opphold_Id");
                });

            // The third pass declares the collection navigations named in the WithMany calls
            // above. Each Navigation name here has to match the WithMany name, or the model would
            // not pair the two ends of the relationship.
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

            // Opphold has the most collections, seven in all, one for each WithMany that names
            // Opphold as principal in the relationship pass.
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

            // Særtjeneste collects link rows, Takster and Tilstander. Its own parents are set
            // through the foreign keys declared earlier.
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

            // This is the last declaration of the target model. Tjenesteforløp's single collection
            // is the link table, whose rows cascade when the Tjenesteforløp is deleted.
            modelBuilder.Entity("SYLAVEL.Modell.Tjenesteforløp", b =>
                {
                    b.Navigation("OppholdSærtjenesteTjenesteforløpKoblinger");
                });
#pragma warning restore 612, 618
        }
    }
}
