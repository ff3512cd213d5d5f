/*
 * Changes the HReseptOppgjørsdata primary key column Id into a bigint IDENTITY column on SQL
 * Server, while keeping EpisodeSærtjenesteKobling rows pointing at the same records. Up passes one
 * raw SQL script from GetQuerystring to EF Core Migrations. The script drops the foreign key and
 * the primary key, adds a numbered identity column, and rewrites the child foreign key values to
 * the new numbers. It then swaps the columns by drop and rename and restores both constraints.
 * BuildTargetModel describes the entities, column types, keys, indexes and relationships of the EF
 * Core model after this migration, and sends nothing to the database.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using SYLAVEL.Model;

#nullable disable
namespace SYLAVEL.DataAksess.Migrations
{
    /// <summary>
    /// Class HReseptOppgjørsdata_innfoer_IdentidyColumn_paa_Id_SQLScript.
    /// </summary>
    /// <seealso cref="Migration" />
    [DbContext(typeof(SylavelContext))]
    [Migration("20231212222803_HReseptOppgjørsdata_innfoer_IdentidyColumn_paa_Id_SQLScript")]
    public class HReseptOppgjørsdata_innfoer_IdentidyColumn_paa_Id_SQLScript : Migration
    {
        /// <summary>
        /// When overridden in a derived class, contains the same logic as the <see cref="M:Microsoft.EntityFrameworkCore.Migrations.Migration.Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder)" /> but the implementation should
        /// use the <see cref="T:Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder" /> provided instead of the one originally supplied.
        /// </summary>
        /// <param name="migrationBuilder">The <see cref="T:Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder" /> to use to build operations.</param>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The whole change is one Sql operation, so EF Core derives none of it from the model
            // in BuildTargetModel. Worked example: parent rows with Id 500 and 730 get Id_Key
            // values 1 and 2 from IDENTITY(1, 1), in an order SQL Server chooses. A child row
            // holding 730 is set to whatever number that parent received. The old Id is then
            // dropped, Id_Key is renamed to Id, and both constraints are rebuilt on the renamed
            // column. EF Core's SQL Server generator splits the script into batches at its GO
            // lines.
            migrationBuilder.Sql(GetQuerystring());
        }


        /// <summary>
        /// Returns the T-SQL that Up runs, and its step order matters. The foreign key is dropped
        /// first: the primary key cannot be dropped while it is referenced, and the later UPDATE
        /// writes values the old key would reject. Id_Key is added in its own batch so that the
        /// next batch can name it. The UPDATE joins on the old Id in one set-based statement, so
        /// each child row is rewritten once, even where an old Id equals some new number. Child
        /// rows that match no parent keep their value, and the re-added constraint WITH CHECK then
        /// rejects them.
        /// </summary>
        protected string GetQuerystring() => @"
ALTER TABLE [dbo].[EpisodeSærtjenesteKobling] DROP CONSTRAINT [FK_EpisodeSærtjenesteKobling_HReseptOppgjørsdata_HReseptOppgjørsdata_Id]
GO

/****** Object:  Index [PK_HReseptOppgjørsdata]    Script Date: 12.12.2023 15:43:00 ******/
ALTER TABLE [dbo].[HReseptOppgjørsdata] DROP CONSTRAINT [PK_HReseptOppgjørsdata] WITH ( ONLINE = OFF )
GO

ALTER TABLE  [dbo].[HReseptOppgjørsdata]
ADD Id_Key Bigint Identity(1, 1); 


GO

UPDATE k SET k.[HReseptOppgjørsdata_Id] = h.[Id_Key]
FROM [dbo].[EpisodeSærtjenesteKobling] k
INNER JOIN [dbo].[HReseptOppgjørsdata] h ON h.[Id] = k.[HReseptOppgjørsdata_Id];

Alter Table [dbo].[HReseptOppgjørsdata] DROP COLUMN Id;


EXEC sp_rename '[dbo].[HReseptOppgjørsdata].Id_Key', 'Id', 'Column'; 

--SELECT * FROM [dbo].[HReseptOppgjørsdata];


/****** Object:  Index [PK_HReseptOppgjørsdata]    Script Date: 12.12.2023 15:43:01 ******/
ALTER TABLE [dbo].[HReseptOppgjørsdata] ADD  CONSTRAINT [PK_HReseptOppgjørsdata] PRIMARY KEY CLUSTERED 
(
	[Id] ASC
)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
GO


ALTER TABLE [dbo].[EpisodeSærtjenesteKobling]  WITH CHECK ADD  CONSTRAINT [FK_EpisodeSærtjenesteKobling_HReseptOppgjørsdata_HReseptOppgjørsdata_Id] FOREIGN KEY([HReseptOppgjørsdata_Id])
REFERENCES [dbo].[HReseptOppgjørsdata] ([Id])
GO

ALTER TABLE [dbo].[EpisodeSærtjenesteKobling] CHECK CONSTRAINT [FK_EpisodeSærtjenesteKobling_HReseptOppgjørsdata_HReseptOppgjørsdata_Id]
GO";

        /// <summary>
        /// When overridden in a derived class, contains the same logic as the <see cref="M:Microsoft.EntityFrameworkCore.Migrations.Migration.Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder)" /> but the implementation should
        /// use the <see cref="T:Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder" /> provided instead of the one originally supplied.
        /// </summary>
        /// <param name="migrationBuilder">The <see cref="T:Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder" /> to use to build operations.</param>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// Builds the target model.
        /// </summary>
        /// <param name="modelBuilder">The model builder.</param>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Model-wide annotations: identifiers are limited to 128 characters, which is the SQL
            // Server maximum, and keys that generate values use the IDENTITY column strategy by
            // default. ProductVersion records the EF Core tooling that produced this model and has
            // no effect on the schema.
            modelBuilder
                .HasAnnotation("Relational:MaxIdentifierLength", 128)
                .HasAnnotation("ProductVersion", "6.0.0-preview.5.21301.9")
                .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

            // Avdelingsopphold holds only its key in this model. Episode points at it through the
            // optional Avdelingsopphold_Id, and no collection back to Episode is configured.
            modelBuilder.Entity("SYLAVEL.Modell.Avdelingsopphold", b =>
                {
                    // This pattern repeats for most entities: a bigint key that the database fills
                    // from an IDENTITY column on insert. After SaveChanges, EF Core reads the
                    // generated value back into the entity.
                    b.Property<long>("Id")
                                                .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.HasKey("Id");

                    // A null schema puts the table in the default schema instead of a named one;
                    // the SQL script above refers to these tables under dbo.
                    b.ToTable("Avdelingsopphold", (string)null);
                });

            // DRGBeregningResultat stores one grouping outcome and can point at one DRG row, one
            // STG row and one TFG configuration row. Opphold, Særtjeneste, Tjenesteforløp and
            // EpisodeResultat each reference it through their own nullable
            // DRGBeregningResultat_Id.
            modelBuilder.Entity("SYLAVEL.Modell.DRGBeregningResultat", b =>
                {
                    b.Property<long>("Id")
                                                .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // nvarchar(4000) is the longest fixed nvarchar length SQL Server allows. A
                    // longer string makes the save fail instead of being cut short.
                    b.Property<string>("AndreGrupperingsegenskaper")
                                                .HasMaxLength(4000)
                        .HasColumnType("nvarchar(4000)");

                    // AntallDiagnoseegenskaper, AntallKomplikasjonsegenskaper and CCNivå are
                    // required int columns, so a value left at its default is written as 0, never
                    // NULL.
                    b.Property<int>("AntallDiagnoseegenskaper")
                        .HasColumnType("int");

                    b.Property<int>("AntallKomplikasjonsegenskaper")
                        .HasColumnType("int");

                    b.Property<int>("CCNivå")
                        .HasColumnType("int");

                    // DRG_Id, STG_Id and TFG_Id are all nullable, so a result can link to any
                    // subset of the three configuration tables, including none.
                    b.Property<long?>("DRG_Id")
                        .HasColumnType("bigint");

                    // Grupperingsregel is the only required string of this entity. IsRequired
                    // makes the column NOT NULL, so saving it as null is rejected by the database,
                    // while the other strings may be NULL.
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

                    // Returkode is limited to five characters, and SQL Server rejects a longer
                    // value on save.
                    b.Property<string>("Returkode")
                                                .HasMaxLength(5)
                        .HasColumnType("nvarchar(5)");

                    b.Property<long?>("STG_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("TFG_Id")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    // EF Core gives each foreign key column an index by convention. Finding the
                    // results that use a given DRG, STG or TFG row can then use an index seek.
                    b.HasIndex("DRG_Id");

                    b.HasIndex("STG_Id");

                    b.HasIndex("TFG_Id");

                    b.ToTable("DRGBeregningResultat", (string)null);
                });

            // Enhet rows belong to an Episode through the optional Episode_Id and appear in
            // Episode.Enheter. No cascade is configured for this optional link, so the database
            // keeps the constraint as NO ACTION.
            modelBuilder.Entity("SYLAVEL.Modell.Enhet", b =>
                {
                    b.Property<long>("Id")
                                                .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<long?>("Episode_Id")
                        .HasColumnType("bigint");

                    // ISFRefusjon is a nullable int, so a missing value is stored as NULL and kept
                    // apart from 0.
                    b.Property<int?>("ISFRefusjon")
                        .HasColumnType("int");

                    b.Property<string>("OffisiellAvdelingskode")
                                                .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // Type is a required int, so a value left at its CLR default is written as 0.
                    b.Property<int>("Type")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("Episode_Id");

                    b.ToTable("Enhet", (string)null);
                });

            // Episode is the hub of this model. Enheter, Tidspunkter, Prosedyrer, Tilstander and
            // EpisodeSærtjenesteKoblinger hang off it, and it must name both a Pasient and a
            // Rapporteringsenhet.
            modelBuilder.Entity("SYLAVEL.Modell.Episode", b =>
                {
                    b.Property<long>("Id")
                                                .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // AlderIDager is nullable, so an unknown age can be stored as NULL instead of
                    // being forced to 0.
                    b.Property<int?>("AlderIDager")
                        .HasColumnType("int");

                    b.Property<long?>("Avdelingsopphold_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("Debitor")
                        .HasColumnType("int");

                    // EpisodeId is a required text identifier of up to 50 characters, separate
                    // from the numeric key Id. The model puts no unique index on it.
                    b.Property<string>("EpisodeId")
                        .IsRequired()
                                                .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // FolkeregistrertKommune allows at most 4 characters: a value such as 1234
                    // fits exactly, and a five-character value is rejected on save.
                    b.Property<string>("FolkeregistrertKommune")
                                                .HasMaxLength(4)
                        .HasColumnType("nvarchar(4)");

                    // datetime2(3) keeps three fractional second digits, so a time such as
                    // 10:15:30.1234567 is held only to 10:15:30.123.
                    b.Property<DateTime>("InnDatoTid")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.Property<int?>("InnmåteHastegrad")
                        .HasColumnType("int");

                    b.Property<int?>("Inntilstand")
                        .HasColumnType("int");

                    // Kontakt_Id and Avdelingsopphold_Id are nullable, so those two links are
                    // optional, unlike the patient and reporting unit links below.
                    b.Property<long?>("Kontakt_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("Omsorgsnivå")
                        .HasColumnType("int");

                    // Pasient_Id and Rapporteringsenhet_Id are non-nullable longs, matching the
                    // required relationships configured further down, so an Episode cannot be
                    // saved without both.
                    b.Property<long>("Pasient_Id")
                        .HasColumnType("bigint");

                    b.Property<long>("Rapporteringsenhet_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("TilSted")
                        .HasColumnType("int");

                    // UtDatoTid is nullable while InnDatoTid is not, so an episode can be stored
                    // with a start time and no end time.
                    b.Property<DateTime?>("UtDatoTid")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.Property<int?>("UtTilstand")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    // There is one index per foreign key column. The four indexes here match the
                    // four outgoing relationships of Episode.
                    b.HasIndex("Avdelingsopphold_Id");

                    b.HasIndex("Kontakt_Id");

                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Rapporteringsenhet_Id");

                    b.ToTable("Episode", (string)null);
                });

            // EpisodeOppholdKobling is keyed on Episode_Id alone. Each Episode id can therefore
            // appear in at most one row and link to at most one Opphold, while one Opphold can
            // collect many rows through EpisodeKoblinger.
            modelBuilder.Entity("SYLAVEL.Modell.EpisodeOppholdKobling", b =>
                {
                    // Episode_Id has no value generation, so the entity supplies it on insert. No
                    // relationship to Episode is configured for this column in this model.
                    b.Property<long>("Episode_Id")
                        .HasColumnType("bigint");

                    b.Property<long>("Opphold_Id")
                        .HasColumnType("bigint");

                    b.HasKey("Episode_Id");

                    b.HasIndex("Opphold_Id");

                    b.ToTable("EpisodeOppholdKobling", (string)null);
                });

            // EpisodeResultat uses Episode_Id as its primary key, and the key is not generated, so
            // there is at most one result row per episode id. Its only configured relationship is
            // to DRGBeregningResultat.
            modelBuilder.Entity("SYLAVEL.Modell.EpisodeResultat", b =>
                {
                    b.Property<long>("Episode_Id")
                        .HasColumnType("bigint");

                    // DRGBeregningResultat_Id is the only foreign key of EpisodeResultat.
                    // DRGGrupperingAlder, DRGGrupperingAvslutningsmåte and DRGGrupperingVarighet
                    // next to it are nullable.
                    b.Property<long?>("DRGBeregningResultat_Id")
                        .HasColumnType("bigint");

                    b.Property<int?>("DRGGrupperingAlder")
                        .HasColumnType("int");

                    // A length of 1 allows one character at most; a second character is rejected
                    // on save.
                    b.Property<string>("DRGGrupperingAvslutningsmåte")
                                                .HasMaxLength(1)
                        .HasColumnType("nvarchar(1)");

                    b.Property<int?>("DRGGrupperingVarighet")
                        .HasColumnType("int");

                    // Every Er… and Inneholder… flag here is a non-nullable bool mapped to a NOT
                    // NULL bit, so a flag left unset is stored as 0.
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

                    // decimal(19,3) keeps three decimals and up to 16 digits before the point. For
                    // example, 2.5 periods are read back as 2.500, and digits past the third
                    // decimal are not kept.
                    b.Property<decimal?>("LOS24Timersperioder")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // LOSDager and LOSDøgnskiller are nullable ints, so a missing count stays NULL
                    // and is kept apart from 0.
                    b.Property<int?>("LOSDager")
                        .HasColumnType("int");

                    b.Property<int?>("LOSDøgnskiller")
                        .HasColumnType("int");

                    b.Property<int>("Spesialisering")
                        .HasColumnType("int");

                    b.HasKey("Episode_Id");

                    b.HasIndex("DRGBeregningResultat_Id");

                    b.ToTable("EpisodeResultat", (string)null);
                });

            // EpisodeSærtjenesteKobling is keyed on Særtjeneste_Id, which is not generated, so
            // each Særtjeneste id has at most one row. Both other foreign keys are nullable, so a
            // row can point at an Episode, an HReseptOppgjørsdata row, both or neither.
            modelBuilder.Entity("SYLAVEL.Modell.EpisodeSærtjenesteKobling", b =>
                {
                    b.Property<long>("Særtjeneste_Id")
                        .HasColumnType("bigint");

                    b.Property<long?>("Episode_Id")
                        .HasColumnType("bigint");

                    // The SQL script rewrites this column. After the migration it holds the new
                    // identity numbers of HReseptOppgjørsdata, because the re-created foreign key
                    // checks it against the renamed Id.
                    b.Property<long?>("HReseptOppgjørsdata_Id")
                        .HasColumnType("bigint");

                    b.Property<int>("Særtjenestetype")
                        .HasColumnType("int");

                    b.HasKey("Særtjeneste_Id");

                    b.HasIndex("Episode_Id");

                    // The script drops and re-adds only the foreign key constraint on this column.
                    // This index stays in place, and SQL Server updates it along with the data
                    // during the UPDATE.
                    b.HasIndex("HReseptOppgjørsdata_Id");

                    b.ToTable("EpisodeSærtjenesteKobling", (string)null);
                });

            // HReseptOppgjørsdata is the table whose key the SQL script converts. Its rows can
            // link to a Pasient and a Rapporteringsenhet, both optional, and
            // EpisodeSærtjenesteKobling references them.
            modelBuilder.Entity("SYLAVEL.Modell.HReseptOppgjørsdata", b =>
                {
                    // Unlike most keys in this model, Id carries no ValueGeneratedOnAdd here. EF
                    // Core therefore treats the key value as coming from the entity on insert.
                    b.Property<long>("Id")
                        .HasColumnType("bigint");

                    b.Property<string>("ATCKode")
                                                .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    // EnkeltregningId is a required bigint, but it is not a foreign key in this
                    // model; no relationship below ties it to another table.
                    b.Property<long>("EnkeltregningId")
                        .HasColumnType("bigint");

                    b.Property<int>("Fødselsår")
                        .HasColumnType("int");

                    b.Property<int>("Kjønn")
                        .HasColumnType("int");

                    // Kommunenr is required and limited to 4 characters. Pasientløpenummer below
                    // is also required and allows up to 100.
                    b.Property<string>("Kommunenr")
                        .IsRequired()
                                                .HasMaxLength(4)
                        .HasColumnType("nvarchar(4)");

                    // Pasient_Id and Rapporteringsenhet_Id are nullable here, unlike on Episode
                    // and Opphold, so a row can exist without either link.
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

                    // Rekvirentvirksomhet is a nullable int, not a foreign key.
                    b.Property<int?>("Rekvirentvirksomhet")
                        .HasColumnType("int");

                    // Utleveringsdato is a datetime2(3) column, so a time of day to the
                    // millisecond is kept with the date.
                    b.Property<DateTime>("Utleveringsdato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.HasKey("Id");

                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Rapporteringsenhet_Id");

                    b.ToTable("HReseptOppgjørsdata", (string)null);
                });

            // Helseperson can hang off a Kontakt, an Opphold and an originating Episode at the
            // same time. Only the Episode link has a navigation on Helseperson; the other two are
            // reached through the Helsepersoner collections on Kontakt and Opphold.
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

                    // UtførendeHelsepersonell is a required int, while Rolle above may be NULL.
                    b.Property<int>("UtførendeHelsepersonell")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.HasIndex("Kontakt_Id");

                    b.HasIndex("OpphavEpisode_Id");

                    b.HasIndex("Opphold_Id");

                    b.ToTable("Helseperson", (string)null);
                });

            // Kode rows belong to a Prosedyre or a Tilstand through their Koder collections. Both
            // foreign keys are nullable, and Kode has no navigation back to either.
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

                    b.ToTable("Kode", (string)null);
                });

            // DRG is configuration data. In this model only DRGBeregningResultat points at it, and
            // it has no outgoing relationships.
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

                    // HDGKode is a required int here, and it is also one in STG and TFG.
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

                    b.ToTable("DRG", (string)null);
                });

            // EnhetOgDRGKombinasjoner pairs an organisation number with a DRG service type as two
            // free strings. Neither column is a foreign key, so rows are matched by value, not by
            // relationship.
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

                    b.ToTable("EnhetOgDRGKombinasjoner", (string)null);
                });

            // EpisodeseleksjonVilkår stores a condition number and two flags that share their
            // names with flags on EpisodeResultat. No relationship joins the two tables.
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

                    b.ToTable("EpisodeseleksjonVilkår", (string)null);
                });

            // HelsepersonellOgDRGKombinasjoner pairs a DRG code string with a personnel category
            // int. Like the other combination tables, it has no foreign keys.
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

                    b.ToTable("HelsepersonellOgDRGKombinasjoner", (string)null);
                });

            // KodeUnntak has both strings required, so every row needs a code of up to 50
            // characters and a type of up to 100.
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

                    b.ToTable("KodeUnntak", (string)null);
                });

            // Kommune validity is held in date columns, so GyldigFraDato and GyldigTilDato drop
            // any time of day: a value at 23:59 is stored as that day with no time.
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

                    // Nummer allows 50 characters here. The municipality columns on Episode,
                    // Opphold, HReseptOppgjørsdata and Tjenesteforløp allow 4, and Særtjeneste
                    // allows 10.
                    b.Property<string>("Nummer")
                        .IsRequired()
                                                .HasMaxLength(50)
                        .HasColumnType("nvarchar(50)");

                    b.HasKey("Id");

                    b.ToTable("Kommune", (string)null);
                });

            // Parametere groups scalar settings in one table with no relationships: date ranges,
            // thresholds, point additions and deductions, and the names of definition data.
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
                    // nvarchar(max) with no length limit, unlike the 255-character DRG and STG
                    // definition columns above.
                    b.Property<string>("DefinisjonsdataForTFG")
                        .HasColumnType("nvarchar(max)");

                    // DøgnskilleTerskelMinimum and DøgnskilleTerskelMaksimum are separate required
                    // ints. The schema itself does not check that the minimum is at most the
                    // maximum.
                    b.Property<int>("DøgnskilleTerskelMaksimum")
                        .HasColumnType("int");

                    b.Property<int>("DøgnskilleTerskelMinimum")
                        .HasColumnType("int");

                    b.Property<string>("EOCDefinisjonsdataForTjenesteforløp")
                        .HasColumnType("nvarchar(max)");

                    // Both ends of the ISF validity period are required datetime2(3) values, so a
                    // Parametere row cannot leave either end open.
                    b.Property<DateTime>("GyldigPeriodeForISFFraDato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    b.Property<DateTime>("GyldigPeriodeForISFTilDato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    // Inndatatype, Kjørejobbsekvens and OrganisatoriskNivå are the required text
                    // settings, each up to 50 characters.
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

                    // PalliativBehandling_Poengtillegg and TverrfagligeHelsetilbud_Poengtillegg
                    // may be NULL, while the other point settings here are required.
                    b.Property<decimal?>("PalliativBehandling_Poengtillegg")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // PoengPerDøgnskille has no explicit precision and maps to decimal(18,2), so
                    // only two decimals are kept; a value such as 0.125 cannot be stored exactly.
                    b.Property<decimal>("PoengPerDøgnskille")
                        .HasColumnType("decimal(18,2)");

                    b.Property<DateTime>("RegelsettDato")
                        .HasPrecision(3)
                        .HasColumnType("datetime2(3)");

                    // RituellOmskjæring_Poengfradrag and SærskiltAmbulantKonsultasjon_Poengtillegg
                    // are required, so every Parametere row carries a value for both.
                    b.Property<decimal>("RituellOmskjæring_Poengfradrag")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<decimal>("SærskiltAmbulantKonsultasjon_Poengtillegg")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // TidsgrenseForEpisoderITimer is a whole number of hours; one day, for
                    // example, is stored as 24.
                    b.Property<int>("TidsgrenseForEpisoderITimer")
                        .HasColumnType("int");

                    b.Property<int>("TrimpunktGrense")
                        .HasColumnType("int");

                    b.Property<decimal?>("TverrfagligeHelsetilbud_Poengtillegg")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.HasKey("Id");

                    b.ToTable("Parametere", (string)null);
                });

            // STG is configuration data that DRGBeregningResultat and Særtjeneste reference
            // through their nullable STG_Id columns.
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

                    // STGGruppeKode is an int, while STGKode below is a string of up to 50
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

            // TFG is configuration data that DRGBeregningResultat and Tjenesteforløp reference
            // through their nullable TFG_Id columns.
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

                    b.ToTable("TFG", (string)null);
                });

            // Kontakt owns the Helsepersoner and Takster collections through their Kontakt_Id
            // columns, and Episode points at it through its own Kontakt_Id.
            modelBuilder.Entity("SYLAVEL.Modell.Kontakt", b =>
                {
                    b.Property<long>("Id")
                                                .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // Aktivitetssted and Type are required ints, while Aktivitetstype and
                    // IndirekteAktivitet may be NULL.
                    b.Property<int>("Aktivitetssted")
                        .HasColumnType("int");

                    b.Property<int?>("Aktivitetstype")
                        .HasColumnType("int");

                    b.Property<int?>("IndirekteAktivitet")
                        .HasColumnType("int");

                    b.Property<int>("Type")
                        .HasColumnType("int");

                    b.HasKey("Id");

                    b.ToTable("Kontakt", (string)null);
                });

            modelBuilder.Entity("SYLAVEL.Modell.SYLAVELLogg", b =>
                {
                    b.Property<long>("Id")
                                                .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // Dato uses datetime2 at its default precision of seven fractional digits,
                    // which is finer than the millisecond columns elsewhere in the model.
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

                    // The SYLAVELLogg entity is stored in a table named Logg, not in a table named
                    // after the class.
                    b.ToTable("Logg", (string)null);
                });

            // Opphold is linked to episodes through EpisodeOppholdKobling. It points at first
            // counting, last counting and main Episode rows, a required Pasient and
            // Rapporteringsenhet, and optional OppholdPoeng, Tjenesteforløp and DRG result rows.
            modelBuilder.Entity("SYLAVEL.Modell.Opphold", b =>
                {
                    // Like HReseptOppgjørsdata, Opphold has an Id without ValueGeneratedOnAdd in
                    // this model, so the key value comes from the entity when a row is inserted.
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

                    // EOCRegler is unbounded nvarchar(max) text.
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

                    // FørsteTellendeEpisode_Id, Hovedepisode_Id and SisteTellendeEpisode_Id are
                    // three independent nullable references to Episode, each with its own index
                    // and navigation.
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

                    // The two …ForPoengberegning columns use the same types as LOS24Timersperioder
                    // and LOSDøgnskiller on EpisodeResultat: nullable decimal(19,3) and nullable
                    // int.
                    b.Property<decimal?>("LOS24TimersperioderForPoengberegning")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    b.Property<int?>("LOSDøgnskillerForPoengberegning")
                        .HasColumnType("int");

                    b.Property<int>("Omsorgsnivå")
                        .HasColumnType("int");

                    b.Property<long>("Pasient_Id")
                        .HasColumnType("bigint");

                    // Poeng_Id points at an OppholdPoeng row. The relationship is many-to-one in
                    // this model, so the schema does not stop two Opphold rows from sharing one
                    // points row.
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

                    // There are eight indexes, one for each foreign key column of Opphold.
                    b.HasIndex("DRGBeregningResultat_Id");

                    b.HasIndex("FørsteTellendeEpisode_Id");

                    b.HasIndex("Hovedepisode_Id");

                    b.HasIndex("Pasient_Id");

                    b.HasIndex("Poeng_Id");

                    b.HasIndex("Rapporteringsenhet_Id");

                    b.HasIndex("SisteTellendeEpisode_Id");

                    b.HasIndex("Tjenesteforløp_Id");

                    b.ToTable("Opphold", (string)null);
                });

            // OppholdPoeng holds point values and validity flags for an Opphold, which refers to
            // it through Poeng_Id. OppholdPoeng has no foreign key of its own.
            modelBuilder.Entity("SYLAVEL.Modell.OppholdPoeng", b =>
                {
                    b.Property<long>("Id")
                                                .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<decimal>("DRGBasispoeng")
                        .HasPrecision(19, 3)
                        .HasColumnType("decimal(19,3)");

                    // The ErGyldig…ForISF flags are required bits.
                    // ErUavhengigAvTjenesteforløpForISFBeregning is the only nullable flag here,
                    // so it can be true, false or NULL.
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

                    // ISFPoeng and Poengsum are required, while ISFPoengAndelBeregnet and
                    // ISFPoengAndelForventet below may be NULL.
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

                    // PoengfradragKorteOpphold is the only point column here without explicit
                    // precision. It maps to decimal(18,2) and keeps two decimals where its
                    // neighbours keep three, so a value such as 1.234 cannot be held exactly.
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

                    b.ToTable("OppholdPoeng", (string)null);
                });

            // OppholdSærtjenesteTjenesteforløpKobling links a required Tjenesteforløp, which
            // cascades on delete, with an optional Opphold and an optional Særtjeneste. It also
            // carries a rule number, a rule type and a ranking value.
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

                    // Regelnummer is a bigint, Rangeringsverdi above is an int, and Regeltype
                    // below is unbounded text.
                    b.Property<long>("Regelnummer")
                        .HasColumnType("bigint");

                    b.Property<string>("Regeltype")
                        .HasColumnType("nvarchar(max)");

                    b.Property<long?>("Særtjeneste_Id")
                        .HasColumnType("bigint");

                    // Tjenesteforløp_Id is a non-nullable long, matching the required relationship
                    // below, so deleting a Tjenesteforløp removes its link rows in the database.
                    b.Property<long>("Tjenesteforløp_Id")
                        .HasColumnType("bigint");

                    b.HasKey("Id");

                    b.HasIndex("Opphold_Id");

                    b.HasIndex("Særtjeneste_Id");

                    b.HasIndex("Tjenesteforløp_Id");

                    b.ToTable("OppholdSærtjenesteTjenesteforløpKobling", (string)null);
                });

            // Episode, Opphold, Særtjeneste and Tjenesteforløp reference Pasient through required,
            // cascading relationships, and HReseptOppgjørsdata references it optionally. Deleting
            // a patient therefore deletes its rows in the first four tables.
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

                    // Nr is an optional string of up to 100 characters, and the model puts no
                    // unique index on it.
                    b.Property<string>("Nr")
                                                .HasMaxLength(100)
                        .HasColumnType("nvarchar(100)");

                    b.HasKey("Id");

                    b.ToTable("Pasient", (string)null);
                });

            // Prosedyre rows are listed under an originating Episode and under an Opphold, both as
            // Prosedyrer, and they own a Koder collection of Kode rows.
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

                    b.ToTable("Prosedyre", (string)null);
                });

            // Episode and Opphold require a Rapporteringsenhet with cascade; for Særtjeneste and
            // HReseptOppgjørsdata it is optional.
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

                    b.ToTable("Rapporteringsenhet", (string)null);
                });

            // Særtjeneste carries its own grouping, points, period and patient data. It must name
            // a Pasient and can link to a DRG result, a Rapporteringsenhet, an STG row and a
            // Tjenesteforløp.
            modelBuilder.Entity("SYLAVEL.Modell.Særtjeneste", b =>
                {
                    b.Property<long>("Id")
                                                .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // ABFPoeng and ISFPoeng are required decimals, while the two ISFPoengAndel
                    // columns may be NULL, the same split as on OppholdPoeng.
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

                    // PeriodeFraDato and PeriodeTilDato are date columns, so any time of day is
                    // dropped on save.
                    b.Property<DateTime>("PeriodeFraDato")
                        .HasColumnType("date");

                    b.Property<DateTime>("PeriodeTilDato")
                        .HasColumnType("date");

                    // Periodenummer and Periodetype are both optional, so a Særtjeneste can be
                    // stored without a period label.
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

                    b.ToTable("Særtjeneste", (string)null);
                });

            // Takst has four nullable foreign keys. Three go to Kontakt, Opphold and Særtjeneste
            // through their Takster collections, and one goes to an originating Episode through
            // its own OpphavEpisode navigation.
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

                    b.ToTable("Takst", (string)null);
                });

            // Tidspunkt stores one typed point in time per row for an Episode and is collected in
            // Episode.Tidspunkter. Type is a required int, and Verdi holds milliseconds.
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

                    b.ToTable("Tidspunkt", (string)null);
                });

            // Tilstand can belong to an originating Episode, an Opphold and a Særtjeneste, all
            // optional, and it owns a Koder collection.
            modelBuilder.Entity("SYLAVEL.Modell.Tilstand", b =>
                {
                    b.Property<long>("Id")
                                                .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    b.Property<int?>("Akse")
                        .HasColumnType("int");

                    // ErHovedtilstand and Akse above are nullable, so they can be left NULL
                    // instead of false or 0.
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

                    b.ToTable("Tilstand", (string)null);
                });

            // Tjenesteforløp groups Opphold and Særtjeneste rows through
            // OppholdSærtjenesteTjenesteforløpKobling. Through IdUtløsendeOpphold and
            // IdUtløsendeSærtjeneste it names one Opphold and one Særtjeneste as UtløsendeOpphold
            // and UtløsendeSærtjeneste.
            modelBuilder.Entity("SYLAVEL.Modell.Tjenesteforløp", b =>
                {
                    b.Property<long>("Id")
                                                .ValueGeneratedOnAdd()
                        .HasColumnType("bigint")
                        .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

                    // The four Antall counts are nullable, so an unset count stays NULL instead of
                    // 0.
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

                    // IdUtløsendeOpphold and IdUtløsendeSærtjeneste do not follow the …_Id naming
                    // used elsewhere, so the relationships further down name them explicitly as
                    // foreign keys.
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

                    // SluttDato is nullable and StartDato is required, so a Tjenesteforløp can be
                    // stored without an end date.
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

                    b.ToTable("Tjenesteforløp", (string)null);
                });

            // TjenesteforløpPoeng holds point totals and a counting flag. Tjenesteforløp refers to
            // it through Poeng_Id, and it has no foreign keys itself.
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

                    // The two SumABFPoengDeltjenester columns are required decimal(19,3) stored
                    // values; the schema does not compute or check them.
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

                    b.ToTable("TjenesteforløpPoeng", (string)null);
                });

            // Each UnikLegekontaktDRGKode row holds one DRG code string and sits in
            // Opphold.UnikeLegekontaktDRGKoder through the nullable Opphold_Id.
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

                    b.ToTable("UnikLegekontaktDRGKode", (string)null);
                });

            // From here on the model revisits entities to add their relationships, because columns
            // and keys were declared above. WithMany() with no argument means DRG, STG and TFG
            // have no collection back to the results.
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

            // Episode is the principal and exposes these rows as Enheter. Because Episode_Id is
            // nullable, an Enhet can exist without an episode.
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

                    // Pasient and Rapporteringsenhet are required and cascade, so deleting either
                    // one in the database also deletes the Episode rows that point at it.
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

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeOppholdKobling", b =>
                {
                    // The Opphold link is required with cascade, so deleting an Opphold removes
                    // its EpisodeOppholdKobling rows.
                    b.HasOne("SYLAVEL.Modell.Opphold", "Opphold")
                        .WithMany("EpisodeKoblinger")
                        .HasForeignKey("Opphold_Id")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Opphold");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeResultat", b =>
                {
                    // This link is optional, and DRGBeregningResultat has no collection of
                    // EpisodeResultat rows.
                    b.HasOne("SYLAVEL.Modell.DRGBeregningResultat", "DRGBeregningResultat")
                        .WithMany()
                        .HasForeignKey("DRGBeregningResultat_Id");

                    b.Navigation("DRGBeregningResultat");
                });

            modelBuilder.Entity("SYLAVEL.Modell.EpisodeSærtjenesteKobling", b =>
                {
                    // Both links here are optional. Episode and HReseptOppgjørsdata each expose
                    // these rows as their EpisodeSærtjenesteKoblinger collection.
                    b.HasOne("SYLAVEL.Modell.Episode", "Episode")
                        .WithMany("EpisodeSærtjenesteKoblinger")
                        .HasForeignKey("Episode_Id");

                    // This is the relationship the SQL script drops and re-creates. Its constraint
                    // name follows the EF Core pattern of FK, dependent table, principal table and
                    // foreign key column.
                    b.HasOne("SYLAVEL.Modell.HReseptOppgjørsdata", "HReseptOppgjørsdata")
                        .WithMany("EpisodeSærtjenesteKoblinger")
                        .HasForeignKey("HReseptOppgjørsdata_Id");

                    b.Navigation("Episode");

                    b.Navigation("HReseptOppgjørsdata");
                });

            modelBuilder.Entity("SYLAVEL.Modell.HReseptOppgjørsdata", b =>
                {
                    // Both links from HReseptOppgjørsdata are optional and have no collection on
                    // the principal, so Pasient and Rapporteringsenhet do not list these rows.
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
                    // A null navigation name means Helseperson has no property for this end; the
                    // link is reached only through Kontakt.Helsepersoner, and the same holds for
                    // the Opphold link below.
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
                    // Kode has no navigations of its own, which is why no Navigation calls follow
                    // in this block.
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

                    // The three relationships to Episode use different foreign key columns and
                    // navigation names, so one Episode can be the first counting, last counting
                    // and main episode of the same Opphold.
                    b.HasOne("SYLAVEL.Modell.Episode", "FørsteTellendeEpisode")
                        .WithMany()
                        .HasForeignKey("FørsteTellendeEpisode_Id");

                    b.HasOne("SYLAVEL.Modell.Episode", "Hovedepisode")
                        .WithMany()
                        .HasForeignKey("Hovedepisode_Id");

                    // Pasient and Rapporteringsenhet are the only required links of Opphold, and
                    // both cascade.
                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Poeng links to OppholdPoeng as many-to-one, and WithMany() with no argument
                    // leaves OppholdPoeng without a navigation back.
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

                    // Opphold.Tjenesteforløp and Tjenesteforløp.UtløsendeOpphold are two separate
                    // relationships going in opposite directions. Both foreign keys are nullable,
                    // so either row can be saved before the other exists.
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
                    // All three principals expose these rows under the same collection name,
                    // OppholdSærtjenesteTjenesteforløpKoblinger.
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
                    // Episode lists these rows as Prosedyrer and Prosedyre keeps an OpphavEpisode
                    // navigation, while the Opphold link below can only be reached from the
                    // collection side.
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

                    // Pasient is the only required, cascading link of Særtjeneste; the other four
                    // are optional.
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
                    // Three of Takst's four links are declared with a null navigation name and can
                    // only be reached from the collection side; OpphavEpisode is the only
                    // navigation on Takst.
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
                    // As with Prosedyre, only OpphavEpisode can be navigated from Tilstand.
                    // Episode, Opphold and Særtjeneste each expose a Tilstander collection.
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

                    // Pasient is required with cascade here, as on Episode, Opphold and
                    // Særtjeneste.
                    b.HasOne("SYLAVEL.Modell.Pasient", "Pasient")
                        .WithMany()
                        .HasForeignKey("Pasient_Id")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Poeng here refers to TjenesteforløpPoeng, a different type from the
                    // OppholdPoeng that Opphold.Poeng refers to.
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
                    // This link can only be reached from the collection side:
                    // UnikLegekontaktDRGKode has no navigation to Opphold.
                    b.HasOne("SYLAVEL.Modell.Opphold", null)
                        .WithMany("UnikeLegekontaktDRGKoder")
                        .HasForeignKey("Opphold_Id");
                });

            // This last group registers collection navigations on principal types whose
            // relationships were configured above from the dependent side; it adds no new
            // relationships.
            modelBuilder.Entity("SYLAVEL.Modell.Episode", b =>
                {
                    b.Navigation("Enheter");

                    b.Navigation("EpisodeSærtjenesteKoblinger");

                    b.Navigation("Prosedyrer");

                    b.Navigation("Tidspunkter");

                    b.Navigation("Tilstander");
                });

            // This collection is the inverse of the foreign key that the SQL script drops and
            // re-creates on the renamed Id.
            modelBuilder.Entity("SYLAVEL.Modell.HReseptOppgjørsdata", b =>
                {
                    b.Navigation("EpisodeSærtjenesteKoblinger");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Kontakt", b =>
                {
                    b.Navigation("Helsepersoner");

                    b.Navigation("Takster");
                });

            // Opphold's seven collections each match a WithMany name configured above.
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
                    // Tjenesteforløp's only collection is the inverse of the required, cascading
                    // relationship from OppholdSærtjenesteTjenesteforløpKobling.
                    b.Navigation("OppholdSærtjenesteTjenesteforløpKoblinger");
                });
#pragma warning restore 612, 618
        }
    }
}
