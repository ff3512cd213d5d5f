/*
 * Bulk-inserts a list of DRG configuration objects into the DRG table. Lagre builds an empty
 * DataTable whose column names match the destination and turns each list item into one row with
 * LeggTilDRG. It then hands the filled table to the inherited LagreTabell and logs how long the
 * whole save took. Ids are numbered from 1 in list order, and the bulk copy keeps them as given.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model.Konfigurasjon;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class DRGAdo : AdoBase
    {
        private readonly ILogger _logger;

        internal DRGAdo(ILogger logger)
        {
            _logger = logger;
        }

        internal void Lagre(List<Model.Konfigurasjon.DRG> drgListe)
        {
            var stopWatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell DRG");
            
            // Seed for the Id sequence; the first DRG in the list gets Id 1.
            long primærnøkkelNr = 1;
            // The using disposes the DataTable after LagreTabell has written and cleared it.
            using (var drgTabell = LagDRGTabell())
            {
                // Aggregate threads the running id through the list. Each call writes the current
                // id and returns it plus one, so three items get ids 1, 2 and 3, and the final
                // value 4 is discarded. An empty list adds no rows, but LagreTabell still runs.
                drgListe.Aggregate(primærnøkkelNr, (current, drg) => LeggTilDRG(drgTabell, current, drg));
                LagreTabell(drgTabell);
            }
            
            stopWatch.Stop();
            _logger.Info("Lagringstid for DRG: " + stopWatch.Elapsed);
        }


        /// <summary>
        /// Column names must equal the destination table's columns, since LagreTabell maps by name.
        /// The TableName "DRG" is also the destination table.
        /// </summary>
        private DataTable LagDRGTabell()
        {
            var drgTabell = new DataTable("DRG");

            var id = new DataColumn("Id") { DataType = System.Type.GetType("System.Int64") };
            drgTabell.Columns.Add(id);

            var drgKode = new DataColumn("DRGKode") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            drgTabell.Columns.Add(drgKode);

            var drgNavn = new DataColumn("DRGNavn") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            drgTabell.Columns.Add(drgNavn);

            var kostnadsvekt = new DataColumn("Kostnadsvekt") { DataType = System.Type.GetType("System.Decimal") };
            drgTabell.Columns.Add(kostnadsvekt);

            var trimPunktØvre = new DataColumn("TrimpunktØvre") { DataType = System.Type.GetType("System.Int32") };
            drgTabell.Columns.Add(trimPunktØvre);

            var drgBasispoeng = new DataColumn("DRGBasispoeng") { DataType = System.Type.GetType("System.Decimal") };
            drgTabell.Columns.Add(drgBasispoeng);

            var hdgKode = new DataColumn("HDGKode") { DataType = System.Type.GetType("System.Int32") };
            drgTabell.Columns.Add(hdgKode);

            var erGyldigForSekundærRehabilitering = new DataColumn("ErGyldigForSekundærRehabilitering") { DataType = System.Type.GetType("System.Boolean") };
            drgTabell.Columns.Add(erGyldigForSekundærRehabilitering);

            var drgTjenestetype = new DataColumn("DRGTjenestetype") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            drgTabell.Columns.Add(drgTjenestetype);

            var prosedyreinnholdsType = new DataColumn("ProsedyreinnholdsType") { DataType = System.Type.GetType("System.String"), AllowDBNull = true };
            drgTabell.Columns.Add(prosedyreinnholdsType);

            // AllowDBNull false makes the DataTable reject DBNull in this column when the row is
            // added.
            var erGyldigForPoengtilleggAmbulantBehandling = new DataColumn("ErGyldigForPoengtilleggAmbulantBehandling") { DataType = System.Type.GetType("System.Int32"), AllowDBNull = false };
            drgTabell.Columns.Add(erGyldigForPoengtilleggAmbulantBehandling);

            return drgTabell;
        }

        /// <summary>
        /// The post-increment stores drgId in the row and returns drgId + 1 to the Aggregate in
        /// Lagre.
        /// </summary>
        private long LeggTilDRG(DataTable tabell, long drgId, Model.Konfigurasjon.DRG drg)
        {
            var row = tabell.NewRow();

            row["Id"] = drgId++;
            row["DRGKode"] = drg.DRGKode;
            row["DRGNavn"] = drg.DRGNavn;
            row["Kostnadsvekt"] = drg.Kostnadsvekt;
            row["TrimpunktØvre"] = drg.TrimpunktØvre;
            row["DRGBasispoeng"] = drg.DRGBasispoeng;
            row["HDGKode"] = drg.HDGKode;
            row["ErGyldigForSekundærRehabilitering"] = drg.ErGyldigForSekundærRehabilitering;
            row["DRGTjenestetype"] = drg.DRGTjenestetype;
            // Only this field is turned from null into DBNull explicitly; the other fields are
            // assigned as they are.
            row["ProsedyreinnholdsType"] = drg.ProsedyreinnholdsType ?? (object)System.DBNull.Value;
            row["ErGyldigForPoengtilleggAmbulantBehandling"] = drg.ErGyldigForPoengtilleggAmbulantBehandling;

            tabell.Rows.Add(row);

            return drgId;
        }
    }
}
