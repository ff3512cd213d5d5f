/*
 * Writes a sequence of Opphold objects into an in-memory DataTable shaped like the Opphold table
 * and passes it to LagreTabell from AdoBase for storage. Lagre builds the table with
 * LagOppholdTabell, then walks the list and gives each row a primary key and a Poeng_Id before
 * LeggTilOpphold copies the fields across. Poeng_Id numbering starts at the key passed in and
 * rises by one per row, which is the same numbering OppholdPoengAdo.Lagre uses for its own Id
 * column. The two tables therefore line up only when both get the same list in the same order with
 * the same start key. Elapsed time and memory use are logged at the end.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

namespace SYLAVEL.Ado
{
    internal class OppholdAdo : AdoBase
    {
        private readonly ILogger _logger;

        public OppholdAdo(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// inndatatype decides where row keys come from: "Opphold" takes each object's own Id, and
        /// any other value numbers rows from førsteLedigePrimærnøkkelOpphold. Poeng keys count up
        /// from førsteLedigePrimærnøkkelOppholdPoeng whatever the input type. The list is
        /// enumerated once.
        /// </summary>
        internal void Lagre(IEnumerable<Opphold> oppholdsListe, string inndatatype, long førsteLedigePrimærnøkkelOpphold, long førsteLedigePrimærnøkkelOppholdPoeng)
        {
            var stopwatch = Stopwatch.StartNew();

            _logger.Info("Lagrer tabell Opphold");
            // The using block disposes the table after the final save, so LagreTabell must have
            // stored the rows before the block ends.
            using (DataTable tabellTemp = LagOppholdTabell())
            {
                var primærnøkkel = førsteLedigePrimærnøkkelOpphold;
                var oppholdPoengNøkkel = førsteLedigePrimærnøkkelOppholdPoeng;
                var count = 0;

                foreach (var opphold in oppholdsListe)
                {
                    // Example: with inndatatype "Opphold" and objects whose Id is 7 and 9, the
                    // keys are 7 and 9. With any other type and a start key of 100, the keys are
                    // 100, 101, 102 in list order. The increment below only matters in the second
                    // case, because the first case overwrites the key on each pass.
                    if (inndatatype == "Opphold")
                        primærnøkkel = opphold.Id;

                    LeggTilOpphold(tabellTemp, primærnøkkel, opphold, oppholdPoengNøkkel);
                    // Both counters advance together once per row, so the nth row gets the Poeng
                    // start key plus n minus one as its Poeng_Id.
                    oppholdPoengNøkkel++;
                    primærnøkkel++;
                    // count is compared before it is incremented, so with LagrePerRad at 1000 the
                    // mid-loop save runs right after the 1001st row has been added.
                    if (count++ == LagrePerRad) LagreTabell(tabellTemp);
                }
                // Saves the table as it stands once every row has been added; for an empty list
                // this is a table with no rows.
                LagreTabell(tabellTemp);
            }
            stopwatch.Stop();
            _logger.Info("Lagringstid for Opphold: " + stopwatch.Elapsed);
            _logger.LogMemory("etter lagring av tabell Opphold");
        }

        /// <summary>
        /// Defines the column names and types. Each name here must match a key used in
        /// LeggTilOpphold, because indexing a DataRow by an unknown column name throws. Types are
        /// looked up by name through Type.GetType, so the strings must stay fully qualified system
        /// type names.
        /// </summary>
        private DataTable LagOppholdTabell()
        {
            var tabell = new DataTable("Opphold");

            var id = new DataColumn("Id") { DataType = Type.GetType("System.Int64") };
            tabell.Columns.Add(id);

            var AntallAvdelingsopphold = new DataColumn("AntallAvdelingsopphold") { DataType = Type.GetType("System.Int32") };
            tabell.Columns.Add(AntallAvdelingsopphold);

            var AntallKontakter = new DataColumn("AntallKontakter") { DataType = Type.GetType("System.Int32") };
            tabell.Columns.Add(AntallKontakter);

            var InnDatoTid = new DataColumn("InnDatoTid") { DataType = Type.GetType("System.DateTime") };
            tabell.Columns.Add(InnDatoTid);

            var UtDatoTid = new DataColumn("UtDatoTid") { DataType = Type.GetType("System.DateTime"), AllowDBNull = true };
            tabell.Columns.Add(UtDatoTid);

            var Kommunenummer = new DataColumn("Kommunenummer") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            tabell.Columns.Add(Kommunenummer);

            var DRGGrupperingAlder = new DataColumn("DRGGrupperingAlder") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tabell.Columns.Add(DRGGrupperingAlder);

            var DRGGrupperingAvslutningsmåte = new DataColumn("DRGGrupperingAvslutningsmåte") { DataType = Type.GetType("System.String"), AllowDBNull = true };
            tabell.Columns.Add(DRGGrupperingAvslutningsmåte);

            var DRGGrupperingVarighet = new DataColumn("DRGGrupperingVarighet") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tabell.Columns.Add(DRGGrupperingVarighet);

            var LOSDøgnskillerForPoengberegning = new DataColumn("LOSDøgnskillerForPoengberegning") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tabell.Columns.Add(LOSDøgnskillerForPoengberegning);

            var LOS24TimersperioderForPoengberegning = new DataColumn("LOS24TimersperioderForPoengberegning") { DataType = Type.GetType("System.Decimal"), AllowDBNull = true };
            tabell.Columns.Add(LOS24TimersperioderForPoengberegning);

            var DRGBeregningResultat_Id = new DataColumn("DRGBeregningResultat_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(DRGBeregningResultat_Id);

            var Pasient_Id = new DataColumn("Pasient_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(Pasient_Id);

            var Rapporteringsenhet_Id = new DataColumn("Rapporteringsenhet_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(Rapporteringsenhet_Id);

            var Poeng_Id = new DataColumn("Poeng_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(Poeng_Id);

            var FørsteTellendeEpisode_Id = new DataColumn("FørsteTellendeEpisode_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(FørsteTellendeEpisode_Id);

            var SisteTellendeEpisode_Id = new DataColumn("SisteTellendeEpisode_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(SisteTellendeEpisode_Id);

            var Hovedepisode_Id = new DataColumn("Hovedepisode_Id") { DataType = Type.GetType("System.Int64"), AllowDBNull = true };
            tabell.Columns.Add(Hovedepisode_Id);

            var TilSted = new DataColumn("TilSted") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tabell.Columns.Add(TilSted);

            var ErSærfinansiert = new DataColumn("ErSærfinansiert") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(ErSærfinansiert);

            var FørsteUtskrivningsklartidspunkt = new DataColumn("FørsteUtskrivningsklartidspunkt") { DataType = Type.GetType("System.DateTime"), AllowDBNull = true };
            tabell.Columns.Add(FørsteUtskrivningsklartidspunkt);

            var ErPHVEllerTSB = new DataColumn("ErPHVEllerTSB") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(ErPHVEllerTSB);

            var ErLaboratorietjeneste = new DataColumn("ErLaboratorietjeneste") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(ErLaboratorietjeneste);

            var Omsorgsnivå = new DataColumn("Omsorgsnivå") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tabell.Columns.Add(Omsorgsnivå);

            var ErUnntaksbehandlet = new DataColumn("ErUnntaksbehandlet") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(ErUnntaksbehandlet);

            var ErUtførtAvISFGodkjentAvdeling = new DataColumn("ErUtførtAvISFGodkjentAvdeling") { DataType = Type.GetType("System.Boolean") };
            tabell.Columns.Add(ErUtførtAvISFGodkjentAvdeling);

            var Debitor = new DataColumn("Debitor") { DataType = Type.GetType("System.Int32"), AllowDBNull = true };
            tabell.Columns.Add(Debitor);

            return tabell;
        }

        /// <summary>
        /// Copies one Opphold into a new row and appends it. Nullable values are boxed to object,
        /// so an empty value becomes null and the ?? puts DBNull.Value in the cell instead. Related
        /// objects are checked for null and stored by their Id.
        /// </summary>
        private void LeggTilOpphold(DataTable tabell, long id, Opphold opphold, long oppholdPoengId)
        {
            DataRow row = tabell.NewRow();
            row["Id"] = id;
            row["AntallAvdelingsopphold"] = opphold.AntallAvdelingsopphold;
            row["AntallKontakter"] = opphold.AntallKontakter;
            row["InnDatoTid"] = opphold.InnDatoTid;
            row["UtDatoTid"] = (object)opphold.UtDatoTid ?? DBNull.Value;
            row["Kommunenummer"] = opphold.Kommunenummer ?? (object)DBNull.Value;
            row["DRGGrupperingAlder"] = (object)opphold.DRGGrupperingAlder ?? DBNull.Value;
            row["DRGGrupperingAvslutningsmåte"] = opphold.DRGGrupperingAvslutningsmåte ?? (object)DBNull.Value;
            row["DRGGrupperingVarighet"] = (object)opphold.DRGGrupperingVarighet ?? DBNull.Value;
            row["LOSDøgnskillerForPoengberegning"] = (object)opphold.LOSDøgnskillerForPoengberegning ?? DBNull.Value;
            row["LOS24TimersperioderForPoengberegning"] = (object)opphold.LOS24TimersperioderForPoengberegning ?? DBNull.Value;
            row["DRGBeregningResultat_Id"] = opphold.DRGBeregningResultat == null ? DBNull.Value : (object)opphold.DRGBeregningResultat.Id;
            // Pasient and Rapporteringsenhet are read without a null check, so every Opphold
            // passed in needs both set, or this line throws a NullReferenceException.
            row["Pasient_Id"] = opphold.Pasient.Id;
            row["Rapporteringsenhet_Id"] = opphold.Rapporteringsenhet.Id;
            // Poeng_Id is the key computed by Lagre, not a value read from the Opphold object.
            row["Poeng_Id"] = oppholdPoengId;
            row["FørsteTellendeEpisode_Id"] = opphold.FørsteTellendeEpisode == null ? DBNull.Value : (object)opphold.FørsteTellendeEpisode.Id;
            row["SisteTellendeEpisode_Id"] = opphold.SisteTellendeEpisode == null ? DBNull.Value : (object)opphold.SisteTellendeEpisode.Id;
            row["Hovedepisode_Id"] = opphold.Hovedepisode == null ? DBNull.Value : (object)opphold.Hovedepisode.Id;
            row["TilSted"] = (object)opphold.TilSted ?? DBNull.Value;
            row["ErSærfinansiert"] = opphold.ErSærfinansiert;
            row["FørsteUtskrivningsklartidspunkt"] = (object)opphold.FørsteUtskrivningsklartidspunkt ?? DBNull.Value;
            row["ErPHVEllerTSB"] = opphold.ErPHVEllerTSB;
            row["ErLaboratorietjeneste"] = opphold.ErLaboratorietjeneste;
            row["Omsorgsnivå"] = opphold.Omsorgsnivå;
            row["ErUnntaksbehandlet"] = opphold.ErUnntaksbehandlet;
            row["ErUtførtAvISFGodkjentAvdeling"] = opphold.ErUtførtAvISFGodkjentAvdeling;
            row["Debitor"] = opphold.Debitor;
            tabell.Rows.Add(row);
        }
    }
}
