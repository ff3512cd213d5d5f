/*
 * Describes to Entity Framework Core the full SQL Server model that the initiell migration leaves
 * behind: its tables, column types, keys, indexes, seed rows and relationships. EF takes this
 * model, not the live database, as the starting state when it works out the next migration, so any
 * change here changes what that migration will contain. The method makes three passes over
 * entities named by string. The first pass sets each entity's columns, key, indexes and table. The
 * second adds the foreign keys with their dependent-side navigations, and the third adds the
 * collection navigations on the principal side. Because entities are named only by string, the
 * model can be built without loading the entity classes.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System.Diagnostics.CodeAnalysis;

#nullable disable

namespace SYLAVEL.DataAksess.Migrations
{
    [ExcludeFromCodeCoverage]
    [DbContext(typeof(SylavelContext))]
    [Migration("20211021102614_initiell")]
    public partial class initiell : Migration
    {
        /// <summary>
        /// Only records the target shape on the builder and runs no SQL. A later Entity call for a
        /// name already configured adds to that entity rather than redefining it, which is how the
        /// relationship and navigation passes below extend the entities declared first.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // The 128 limit matches SQL Server's maximum length for table, column and index names;
            // EF shortens longer names it builds, such as index names, to fit.
            modelBuilder.HasAnnotation("ProductVersion", "6.0.0")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Seed 1 and increment 1 as the model-wide default, so in an empty table the first
            // inserted row gets key 1 and the next gets 2.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder, 1L, 1);

            modelBuilder.Entity("SYLAVEL.Logg.Logg.Modell.LogKategori", b =>
                {
                    b.Property<int>("LogKategoriId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    // Makes this key a SQL Server identity column, so an insert must leave
                    // LogKategoriId at 0 and let the database assign it.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("LogKategoriId"), 1L, 1);

                    // Nullable int, so a category can exist without a setting; the relationship
                    // that uses this column is declared in the second pass.
                    b.Property<int?>("LogginnstillingId")
                        .HasColumnType("int");

                    // IsRequired gives a NOT NULL column, which matters because nullable reference
                    // types are off and strings would otherwise be nullable; a value longer than
                    // five characters does not fit the column.
                    b.Property<string>("Logging")
                        .IsRequired()
                        .HasMaxLength(5)
                        .HasColumnType("nvarchar(5)");

                    b.Property<int>("Maxtid")
                        .HasColumnType("int");

                    b.HasKey("LogKategoriId");

                    // An index on the foreign-key column, like every other foreign key in this
                    // model, so finding the categories of one setting does not scan the whole
                    // table.
                    b.HasIndex("LogginnstillingId");

                    b.ToTable("LogKategori");
                });

            modelBuilder.Entity("SYLAVEL.Logg.Logg.Modell.LogKonfigurasjon", b =>
                {
                    b.Property<int>("LogKonfigurasjonId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("LogKonfigurasjonId"), 1L, 1);

                    b.Property<int?>("LoggkategoriId")
                        .HasColumnType("int");

                    // A fixed single character; SQL Server pads an empty value with a space when
                    // storing it.
                    b.Property<string>("Loggformat")
                        .IsRequired()
                        .HasColumnType("char(1)");

                    b.Property<string>("Loggid")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<string>("Loggnavn")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<int>("Loggnivå")
                        .HasColumnType("int");

                    b.HasKey("LogKonfigurasjonId");

                    // Indexes the column that links each configuration to its LogKategori in the
                    // second pass.
                    b.HasIndex("LoggkategoriId");

                    b.ToTable("LogKonfigurasjon");
                });

            modelBuilder.Entity("SYLAVEL.Logg.Logg.Modell.LogLogginnstilling", b =>
                {
                    b.Property<int>("LogginnstillingsId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("LogginnstillingsId"), 1L, 1);

                    // char with no length means char(1) in SQL Server, the same width as
                    // Loggformat above.
                    b.Property<string>("Logging")
                        .IsRequired()
                        .HasColumnType("char");

                    b.Property<string>("Logginnstillingsnavn")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.HasKey("LogginnstillingsId");

                    b.ToTable("LogLogginnstilling");
                });

            modelBuilder.Entity("SYLAVEL.Logg.Logg.Modell.LogStatus", b =>
                {
                    b.Property<int>("LogStatusId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("LogStatusId"), 1L, 1);

                    b.Property<string>("Loggstatus")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<int?>("LoggstatuskategoriId")
                        .HasColumnType("int");

                    b.Property<int>("StatusNivå")
                        .HasColumnType("int");

                    b.HasKey("LogStatusId");

                    b.HasIndex("LoggstatuskategoriId");

                    b.ToTable("LogStatus");
                });

            // Its key has the same name as LogKategori's key, but it is a separate table;
            // LogStatus refers to it through LoggstatuskategoriId, not through LogKategori.
            modelBuilder.Entity("SYLAVEL.Logg.Logg.Modell.LogStatuskategori", b =>
                {
                    b.Property<int>("LogKategoriId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("LogKategoriId"), 1L, 1);

                    b.Property<string>("StatusKategoriNavn")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.HasKey("LogKategoriId");

                    b.ToTable("LogStatuskategori");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Autorisasjon", b =>
                {
                    b.Property<int>("AutorisasjonId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("AutorisasjonId"), 1L, 1);

                    b.Property<string>("Autorisasjonsnavn")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.HasKey("AutorisasjonId");

                    b.ToTable("Autorisasjon");

                    // The migration inserts these seed rows with explicit keys 1 to 3 instead of
                    // letting the identity assign them. Editing or removing an entry here makes
                    // the next migration update or delete that row.
                    b.HasData(
                        new
                        {
                            AutorisasjonId = 1,
                            Autorisasjonsnavn = "Kontiakcess_admin"
                        },
                        new
                        {
                            AutorisasjonId = 2,
                            Autorisasjonsnavn = "Kontiakcess_medarbeider"
                        },
                        new
                        {
                            AutorisasjonId = 3,
                            Autorisasjonsnavn = "Kontiakcess_kunde"
                        });
                });

            modelBuilder.Entity("SYLAVEL.Modell.KodeSegment", b =>
                {
                    b.Property<int>("KodeSegmentId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("KodeSegmentId"), 1L, 1);

                    b.Property<string>("KodeSegmentNavn")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.HasKey("KodeSegmentId");

                    b.ToTable("KodeSegment");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Kontoplan", b =>
                {
                    b.Property<int>("KontoplanId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("KontoplanId"), 1L, 1);

                    b.Property<string>("Kontonavn")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    // Optional link to Periode; the relationship is set up in the second pass and
                    // has no collection on the Periode side.
                    b.Property<int?>("PeriodeId")
                        .HasColumnType("int");

                    b.HasKey("KontoplanId");

                    b.HasIndex("PeriodeId");

                    b.ToTable("Kontoplan");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Periode", b =>
                {
                    b.Property<int>("PeriodeId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("PeriodeId"), 1L, 1);

                    // A plain int with no foreign key in this model, so the schema checks it
                    // against no other table.
                    b.Property<int>("PeriodeEier")
                        .HasColumnType("int");

                    b.Property<string>("Periodenavn")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    // bool? maps to a nullable bit, so the column can hold true, false or no
                    // value.
                    b.Property<bool?>("Stengt")
                        .HasColumnType("bit");

                    b.HasKey("PeriodeId");

                    b.ToTable("Periode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Rolle", b =>
                {
                    b.Property<int>("RolleId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("RolleId"), 1L, 1);

                    // Unrelated to the Tråd.Ansattnr foreign key despite the shared name; that key
                    // refers to RolleId, and this column has no constraint.
                    b.Property<int>("Ansattnr")
                        .HasColumnType("int");

                    // datetime2 covers the full DateTime range and precision, unlike the older
                    // datetime type.
                    b.Property<DateTime>("Inntruffet")
                        .HasColumnType("datetime2");

                    b.Property<string>("RevisorNavn")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.HasKey("RolleId");

                    b.ToTable("Rolle");
                });

            modelBuilder.Entity("SYLAVEL.Modell.SegmentKonto", b =>
                {
                    b.Property<int>("SegmentKontoId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("SegmentKontoId"), 1L, 1);

                    // Both parent keys are nullable, so a segment account may belong to a code
                    // segment, a chart of accounts, both or neither.
                    b.Property<int?>("KodeSegmentId")
                        .HasColumnType("int");

                    b.Property<int?>("KontoplanId")
                        .HasColumnType("int");

                    b.Property<string>("SegmentKontoNavn")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<int>("Saldo")
                        .HasColumnType("int");

                    b.HasKey("SegmentKontoId");

                    b.HasIndex("KodeSegmentId");

                    b.HasIndex("KontoplanId");

                    b.ToTable("SegmentKonto");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Transaksjon", b =>
                {
                    b.Property<int>("TransaksjonId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("TransaksjonId"), 1L, 1);

                    b.Property<string>("DokumentSti")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    // Points at Kontoplan directly, separate from the path through SegmentKontoId;
                    // the schema does not require the two to reach the same Kontoplan.
                    b.Property<int?>("EierKontoplanId")
                        .HasColumnType("int");

                    b.Property<DateTime>("Registrert")
                        .HasColumnType("datetime2");

                    b.Property<int?>("SegmentKontoId")
                        .HasColumnType("int");

                    b.Property<string>("TransaksjonBeskrivelse")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    b.Property<int>("TransaksjonMengde")
                        .HasColumnType("int");

                    b.HasKey("TransaksjonId");

                    b.HasIndex("EierKontoplanId");

                    b.HasIndex("SegmentKontoId");

                    b.ToTable("Transaksjon");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tråd", b =>
                {
                    // The only string key in the model and the only key without
                    // ValueGeneratedOnAdd, so the application must set TrådId before each insert.
                    // Length 450 keeps the key within SQL Server's 900-byte index key limit, and
                    // an nvarchar(max) column cannot be a key.
                    b.Property<string>("TrådId")
                        .HasColumnType("nvarchar(450)");

                    b.Property<bool?>("Aktiv")
                        .HasColumnType("bit");

                    b.Property<int?>("Ansattnr")
                        .HasColumnType("int");

                    // Non-nullable, which makes the Autorisasjon relationship below required: each
                    // thread must reference an existing Autorisasjon row, such as one of the three
                    // seeded above.
                    b.Property<int>("AutorisasjonsId")
                        .HasColumnType("int");

                    b.Property<int?>("KundeId")
                        .HasColumnType("int");

                    b.Property<DateTime>("Registrert")
                        .HasColumnType("datetime2");

                    b.Property<int?>("TrådNummer")
                        .HasColumnType("int");

                    b.HasKey("TrådId");

                    // One index for each of the three foreign keys on this table.
                    b.HasIndex("Ansattnr");

                    b.HasIndex("AutorisasjonsId");

                    b.HasIndex("KundeId");

                    b.ToTable("Tråd");
                });

            // The customer end of Tråd.KundeId. Only its int key is known here, from that
            // foreign key.
            modelBuilder.Entity("SYLAVEL.DataAksess.SylavelKunde", b =>
                {
                    b.Property<int>("KundeId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    // Identity like the other int keys; only the key of this table is mapped here.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("KundeId"), 1L, 1);

                    b.HasKey("KundeId");

                    b.ToTable("SylavelKunde");
                });

            // Second pass: foreign keys. Each HasOne names the principal entity and this side's
            // navigation, WithMany names the principal's collection, and a nullable key column
            // makes the relationship optional.
            modelBuilder.Entity("SYLAVEL.Logg.Logg.Modell.LogKategori", b =>
                {
                    b.HasOne("SYLAVEL.Logg.Logg.Modell.LogLogginnstilling", "LogLogginnstilling")
                        .WithMany("LogKategoris")
                        .HasForeignKey("LogginnstillingId");

                    b.Navigation("LogLogginnstilling");
                });

            modelBuilder.Entity("SYLAVEL.Logg.Logg.Modell.LogKonfigurasjon", b =>
                {
                    // The navigation is named Loggkategori while the column is LoggkategoriId, so
                    // the two must be kept in step if either is renamed.
                    b.HasOne("SYLAVEL.Logg.Logg.Modell.LogKategori", "Loggkategori")
                        .WithMany("LogKonfigurasjons")
                        .HasForeignKey("LoggkategoriId");

                    b.Navigation("Loggkategori");
                });

            modelBuilder.Entity("SYLAVEL.Logg.Logg.Modell.LogStatus", b =>
                {
                    b.HasOne("SYLAVEL.Logg.Logg.Modell.LogStatuskategori", "Loggstatuskategori")
                        .WithMany("LogStatuses")
                        .HasForeignKey("LoggstatuskategoriId");

                    b.Navigation("Loggstatuskategori");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Kontoplan", b =>
                {
                    // WithMany() with no name means Periode has no collection of its Kontoplan
                    // rows, so this link can be followed only from Kontoplan.
                    b.HasOne("SYLAVEL.Modell.Periode", "Periode")
                        .WithMany()
                        .HasForeignKey("PeriodeId");

                    b.Navigation("Periode");
                });

            modelBuilder.Entity("SYLAVEL.Modell.SegmentKonto", b =>
                {
                    // Two independent optional parents, each recorded in the matching nullable
                    // column on SegmentKonto.
                    b.HasOne("SYLAVEL.Modell.KodeSegment", "KodeSegment")
                        .WithMany("SegmentKontos")
                        .HasForeignKey("KodeSegmentId");

                    b.HasOne("SYLAVEL.Modell.Kontoplan", "Kontoplan")
                        .WithMany("SegmentKontos")
                        .HasForeignKey("KontoplanId");

                    b.Navigation("KodeSegment");

                    b.Navigation("Kontoplan");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Transaksjon", b =>
                {
                    // No inverse collection on Kontoplan for this link; Kontoplan's SegmentKontos
                    // collection belongs to the SegmentKonto relationship instead.
                    b.HasOne("SYLAVEL.Modell.Kontoplan", "Kontoplan")
                        .WithMany()
                        .HasForeignKey("EierKontoplanId");

                    b.HasOne("SYLAVEL.Modell.SegmentKonto", "SegmentKonto")
                        .WithMany("Transaksjons")
                        .HasForeignKey("SegmentKontoId");

                    b.Navigation("Kontoplan");

                    b.Navigation("SegmentKonto");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Tråd", b =>
                {
                    // The navigation Ansatte targets Rolle, and the Ansattnr foreign key refers to
                    // Rolle's primary key RolleId, not to Rolle's own Ansattnr column.
                    b.HasOne("SYLAVEL.Modell.Rolle", "Ansatte")
                        .WithMany("Tråds")
                        .HasForeignKey("Ansattnr");

                    // The only required relationship and the only one with an explicit delete
                    // rule: deleting an Autorisasjon row also deletes every Tråd that references
                    // it.
                    b.HasOne("SYLAVEL.Modell.Autorisasjon", "Autorisasjon")
                        .WithMany()
                        .HasForeignKey("AutorisasjonsId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // The customer end lives in the DataAksess namespace, unlike the other
                    // entities under Modell; it is declared above with its key.
                    b.HasOne("SYLAVEL.DataAksess.SylavelKunde", "Kunder")
                        .WithMany("Tråds")
                        .HasForeignKey("KundeId");

                    b.Navigation("Ansatte");

                    b.Navigation("Autorisasjon");

                    b.Navigation("Kunder");
                });

            // Third pass: each principal declares the collection it was given in a WithMany call
            // above, so both ends of every relationship are part of the model.
            modelBuilder.Entity("SYLAVEL.Logg.Logg.Modell.LogKategori", b =>
                {
                    b.Navigation("LogKonfigurasjons");
                });

            modelBuilder.Entity("SYLAVEL.Logg.Logg.Modell.LogLogginnstilling", b =>
                {
                    b.Navigation("LogKategoris");
                });

            modelBuilder.Entity("SYLAVEL.Logg.Logg.Modell.LogStatuskategori", b =>
                {
                    b.Navigation("LogStatuses");
                });


            // Paired with the KodeSegment relationship on SegmentKonto.
            modelBuilder.Entity("SYLAVEL.Modell.KodeSegment", b =>
                {
                    b.Navigation("SegmentKontos");
                });

            // Lists only the segment accounts linked through KontoplanId; transactions linked
            // through EierKontoplanId are not in it.
            modelBuilder.Entity("SYLAVEL.Modell.Kontoplan", b =>
                {
                    b.Navigation("SegmentKontos");
                });

            modelBuilder.Entity("SYLAVEL.Modell.Rolle", b =>
                {
                    // Threads whose Ansattnr holds this role's RolleId.
                    b.Navigation("Tråds");
                });

            modelBuilder.Entity("SYLAVEL.Modell.SegmentKonto", b =>
                {
                    b.Navigation("Transaksjons");
                });
                
            // Completes the customer end of Tråd.KundeId with its collection of threads.
            modelBuilder.Entity("SYLAVEL.DataAksess.SylavelKunde", b =>
                {
                    b.Navigation("Tråds");
                });
#pragma warning restore 612, 618
        }
    }
}
